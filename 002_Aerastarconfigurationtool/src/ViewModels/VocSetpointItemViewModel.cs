namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// View model for Voc setpoint item.
    /// </summary>
    public class VocSetpointItemViewModel : EnumItemViewModel<VocSetPointKind>
    {
        #region Constructors

        /// <summary>
        /// Public constructor.
        /// </summary>
        public VocSetpointItemViewModel()
        {
        }

        #endregion
    }
}
