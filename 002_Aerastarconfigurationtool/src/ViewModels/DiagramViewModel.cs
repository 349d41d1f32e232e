/*
 * Mirrors live board readings into bindable properties for the unit diagram on the main tab.
 * SetDepending attaches one handler per DataManager value, and each handler copies that value into
 * a private-set property whose setter raises PropertyChanged. Two handlers update a pair of
 * properties together: the air quality reading with its sensor flag, and the filter level with its
 * clog flag. GetDependending names the board parameters these values rest on, and the base class
 * receives CitizenId.TabMain.
 */
using System.Collections.Generic;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Rtdb;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// The unit's diagram on the main tab: temperatures, air quality, humidity, filter, fan, bypass and alarms.
    /// </summary>
    public class DiagramViewModel : CitizenViewModel, IDiagramViewModel
    {
        /// <summary>
        /// Every reading keeps its type's default value, for example 0 for the temperatures, until
        /// its first Changed event arrives.
        /// </summary>
        private float t1;
        private float t2;
        private float t3;
        private float t4;
        private float t5;
        private bool isHeatRecovery;
        private bool isCo2;
        private uint co2Value;
        private uint humidity;
        private PollutionLevels filter;
        private bool isFilterClog;
        private uint fanSpeed;
        private MonitoringAlarms alarms;

        public DiagramViewModel()
            : base(CitizenId.TabMain)
        {
        }

        public float T1
        {
            get { return t1; }
            // Setters are private, so only the handlers attached in SetDepending change these
            // values; each assignment raises PropertyChanged without comparing to the old value.
            private set
            {
                t1 = value;
                RaisePropertyChanged("T1");
            }
        }

        public float T2
        {
            get { return t2; }
            private set
            {
                t2 = value;
                RaisePropertyChanged("T2");
            }
        }

        public float T3
        {
            get { return t3; }
            private set
            {
                t3 = value;
                RaisePropertyChanged("T3");
            }
        }

        public float T4
        {
            get { return t4; }
            private set
            {
                t4 = value;
                RaisePropertyChanged("T4");
            }
        }

        public float T5
        {
            get { return t5; }
            private set
            {
                t5 = value;
                RaisePropertyChanged("T5");
            }
        }

        /// <summary>
        /// The air goes through the heat exchanger (the bypass is closed).
        /// </summary>
        public bool IsHeatRecovery
        {
            get { return isHeatRecovery; }
            private set
            {
                isHeatRecovery = value;
                RaisePropertyChanged("IsHeatRecovery");
            }
        }

        /// <summary>
        /// <see cref="CO2Value"/> comes from the CO2 sensor; otherwise from the VOC sensor.
        /// </summary>
        public bool IsCo2
        {
            get { return isCo2; }
            private set
            {
                isCo2 = value;
                RaisePropertyChanged("IsCo2");
            }
        }

        /// <summary>
        /// The air quality reading (ppm).
        /// </summary>
        public uint CO2Value
        {
            get { return co2Value; }
            private set
            {
                co2Value = value;
                RaisePropertyChanged("CO2Value");
            }
        }

        public uint Humidity
        {
            get { return humidity; }
            private set
            {
                humidity = value;
                RaisePropertyChanged("Humidity");
            }
        }

        public PollutionLevels Filter
        {
            get { return filter; }
            private set
            {
                filter = value;
                RaisePropertyChanged("Filter");
            }
        }

        public bool IsFilterClog
        {
            get { return isFilterClog; }
            private set
            {
                isFilterClog = value;
                RaisePropertyChanged("IsFilterClog");
            }
        }

        public uint FanSpeed
        {
            get { return fanSpeed; }
            private set
            {
                fanSpeed = value;
                RaisePropertyChanged("FanSpeed");
            }
        }

        public MonitoringAlarms Alarms
        {
            get { return alarms; }
            private set
            {
                alarms = value;
                RaisePropertyChanged("Alarms");
            }
        }

        #region IRtdbDependent members

        public void SetDepending(DataManager dataManager)
        {
            // Each handler reads the DataManager value at the moment the event fires rather than a
            // captured copy, so the property takes the reading current at that time.
            dataManager.T1.Changed += () => T1 = dataManager.T1.Value;
            dataManager.T2.Changed += () => T2 = dataManager.T2.Value;
            dataManager.T3.Changed += () => T3 = dataManager.T3.Value;
            dataManager.T4.Changed += () => T4 = dataManager.T4.Value;
            dataManager.T5.Changed += () => T5 = dataManager.T5.Value;
            dataManager.IsHeatRecovery.Changed += () => IsHeatRecovery = dataManager.IsHeatRecovery.Value;
            dataManager.Co2Voc.Changed += () =>
            {
                // IsCo2 is set before CO2Value, so a binding that reacts to CO2Value already sees
                // which sensor the number comes from.
                IsCo2 = dataManager.Co2Voc.IsCo2;
                CO2Value = dataManager.Co2Voc.Value;
            };
            dataManager.RHValue.Changed += () => Humidity = dataManager.RHValue.Value;
            dataManager.FilterValue.Changed += () =>
            {
                // Filter is set before IsFilterClog, so both flags follow the same FilterValue
                // change one after the other.
                Filter = dataManager.FilterValue.Value;
                IsFilterClog = dataManager.FilterValue.IsFilterClog;
            };
            dataManager.FanSpeed.Changed += () => FanSpeed = dataManager.FanSpeed.Value;
            // Alarms keeps the whole bitmask, while AlarmsBarViewModel turns the bits from the
            // same handler into names separately.
            dataManager.MonitoringAlarms.Changed += () => Alarms = dataManager.MonitoringAlarms.Alarms;
        }

        /// <summary>
        /// Returns a new array of thirteen parameter names on each call, paired with SetDepending
        /// as this class's IRtdbDependent members.
        /// </summary>
        public IEnumerable<ParameterNames> GetDependending()
        {
            return new[]
            {
                ParameterNames.TEMPERATURE_1,
                ParameterNames.TEMPERATURE_2,
                ParameterNames.TEMPERATURE_3,
                ParameterNames.TEMPERATURE_4,
                ParameterNames.TEMPERATURE_5,
                ParameterNames.RamIdxBypassControl,
                ParameterNames.MEASURING_MODE_CO2_PPM,
                ParameterNames.MEASURING_MODE_VOC_PPM,
                ParameterNames.MEASURING_MODE_HUMIDITY,
                ParameterNames.RamIdxFilterPeriod,
                ParameterNames.RamIdxFilterTime,
                ParameterNames.RomIdxSpeedLevel,
                ParameterNames.RamIdxAlarm1
            };
        }

        #endregion
    }
}
