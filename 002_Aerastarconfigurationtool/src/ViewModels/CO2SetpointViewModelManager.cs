/*
 * Configures the generic enum view-model manager for setpoint kinds. None is the default value,
 * and Low, Medium and High are the selectable items. A static function supplies the title for each
 * kind.
 */
using Valbetra.Dornezo.Configurator.Properties;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// View model manager for Voc setpoint.
    /// </summary>
    public class CO2SetpointViewModelManager : EnumViewModelManager<VocSetPointKind, VocSetpointItemViewModel>
    {
        #region Constructors

        /// <summary>
        /// Public constructor.
        /// </summary>
        public CO2SetpointViewModelManager()
            : base(VocSetPointKind.None, new[] { VocSetPointKind.Low, VocSetPointKind.Medium, VocSetPointKind.High },
                   GetTitle)
        {
        }

        /// <summary>
        /// Title lookup passed to the base constructor. Low, Medium and High map to localized
        /// resource strings.
        /// </summary>
        private static string GetTitle(VocSetPointKind value)
        {
            switch (value)
            {
                case VocSetPointKind.Low:
                    return Resources.SettingsTab_Autosetpoint_VocSetpointLow;
                case VocSetPointKind.Medium:
                    return Resources.SettingsTab_Autosetpoint_VocSetpointMedium;
                case VocSetPointKind.High:
                    return Resources.SettingsTab_Autosetpoint_VocSetpointHigh;
                // Any other kind, including the None default, falls back to the enum member name.
                default:
                    return value.ToString();
            }
        }

        #endregion
    }
}
