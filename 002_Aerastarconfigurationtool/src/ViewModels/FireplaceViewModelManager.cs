/*
 * Sets up the generic enum manager for the fireplace setting, with NotPresent and Present as its
 * choices and a lookup that maps each one to a localized title.
 */
using System;
using C = Valbetra.Dornezo.Configurator.Properties.Resources;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class FireplaceViewModelManager : EnumViewModelManager<FireplaceInHouse, FireplaceItemViewModel>
    {

        public FireplaceViewModelManager() : base(FireplaceInHouse.NotPresent, new[] {
                FireplaceInHouse.NotPresent,
                FireplaceInHouse.Present
            }, GetTitle)
        {
            
        }

        private static string GetTitle(FireplaceInHouse value)
        {
            switch (value)
            {
                case FireplaceInHouse.NotPresent:
                    return C.SettingsTab_House_FareplaseNotPresent;
                case FireplaceInHouse.Present:
                    return C.SettingsTab_House_FareplasePresent;
                default:
                    // Any value outside the two listed choices throws, so a new enum member needs
                    // a matching case here.
                    throw new ArgumentOutOfRangeException("value");
            }
        }
    }
}
