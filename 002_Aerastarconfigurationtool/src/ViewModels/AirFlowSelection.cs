/*
 * Four selection values numbered 0 to 3: None, Image, Pair and Speed.
 */
namespace Valbetra.Dornezo.Configurator.ViewModels {
    public enum AirFlowSelection {
        None,
        Image,
        Pair,
        Speed,
    }
}
