namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// The customer's demand setpoints of the pollution sensors, one column per sensitivity.
    /// </summary>
    public class Table
    {
        public Collumn Low
        {
            get;
            set;
        }

        public Collumn Medium
        {
            get;
            set;
        }

        public Collumn High
        {
            get;
            set;
        }

        /// <summary>
        /// Setpoints of one sensitivity for the VOC and the CO2 sensor.
        /// </summary>
        public class Collumn
        {
            private readonly SensorLimit voc;
            private readonly SensorLimit co2;

            public Collumn()
            {
                voc = new SensorLimit();
                co2 = new SensorLimit();
            }

            public VocSetPointKind SetPointKind
            {
                get;
                set;
            }

            public SensorLimit Voc
            {
                get { return voc; }
            }

            public SensorLimit Co2
            {
                get { return co2; }
            }
        }

        /// <summary>
        /// The three ppm limits of one sensor.
        /// </summary>
        public class SensorLimit
        {
            public PoluttionSensorKinde PoluttionSensor
            {
                get;
                set;
            }

            public uint Ppm1
            {
                get;
                set;
            }

            public uint Ppm2
            {
                get;
                set;
            }

            public uint Ppm3
            {
                get;
                set;
            }
        }
    }
}
