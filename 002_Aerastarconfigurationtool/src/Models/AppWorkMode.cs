/*
 * Two work modes: Board is value 0 and Demo is value 1.
 */
namespace Valbetra.Dornezo.Configurator.Models {
    public enum AppWorkMode {
        Board,
        Demo,
    }
}
