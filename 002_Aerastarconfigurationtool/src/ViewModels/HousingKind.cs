/*
 * Two values: Social is zero and NonSocial is one.
 */
namespace Valbetra.Dornezo.Configurator.ViewModels {
    public enum HousingKind {
        Social,
        NonSocial,
    }
}
