/*
 * Two values: NotPresent is zero and Present is one.
 */
namespace Valbetra.Dornezo.Configurator.ViewModels {
    public enum FireplaceInHouse {
        NotPresent,
        Present,
    }
}
