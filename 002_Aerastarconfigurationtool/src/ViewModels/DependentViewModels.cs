/*
 * Gives the generic enum view-model manager the housing kinds NonSocial and Social, in that order,
 * with titles read from the project's string resources. (HousingKind)(-1) is passed as the first
 * base argument.
 */
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Properties;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class HousingViewModelManager : EnumViewModelManager<HousingKind, HousingItemViewModel>
    {
        public HousingViewModelManager() : base((HousingKind)(-1), new[]{HousingKind.NonSocial, HousingKind.Social}, GetTitle)
        {
        }

        private static string GetTitle(HousingKind value)
        {
            switch (value)
            {
                case HousingKind.Social:
                    return Resources.SettingsTab_House_HousingSocial;
                case HousingKind.NonSocial:
                    return Resources.SettingsTab_House_HousingNonSocial;
                default:
                    // Any other value falls back to its enum text, so an undefined value such as
                    // -1 yields "-1".
                    return value.ToString();
            }
        }
    }
}
