/*
 * Enum item view model for FireplaceInHouse values, adding nothing to its base.
 */
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Properties;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class FireplaceItemViewModel : EnumItemViewModel<FireplaceInHouse>
    {
    }
}
