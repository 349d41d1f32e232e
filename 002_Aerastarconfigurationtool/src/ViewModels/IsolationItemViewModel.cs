/*
 * Closes the generic enum item view model over IsolationOfHouseKind without adding any members.
 */
namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class IsolationItemViewModel : EnumItemViewModel<IsolationOfHouseKind>
    {
    }
}
