namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// Fan step 1 setting the customer gives for a kind of house insulation.
    /// </summary>
    public class IsolationHouseParameters
    {
        public byte SpeedRatio
        {
            get;
            set;
        }

        public byte AutoSetback
        {
            get;
            set;
        }

        public byte DutyCycle
        {
            get;
            set;
        }
    }
}
