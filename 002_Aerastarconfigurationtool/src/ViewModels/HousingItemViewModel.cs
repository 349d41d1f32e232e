/*
 * Fixes the generic enum item view model to HousingKind, adding nothing further.
 */
namespace Valbetra.Dornezo.Configurator.ViewModels
{
    using Valbetra.Dornezo.Configurator.Models;

    public class HousingItemViewModel : EnumItemViewModel<HousingKind>
    {
    }
}
