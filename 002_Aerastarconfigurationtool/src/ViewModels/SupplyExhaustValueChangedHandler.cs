/*
 * Delegate for handlers told of new exhaust and supply values.
 */
namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public delegate void SupplyExhaustValueChangedHandler(double exhaust, double supply);
}
