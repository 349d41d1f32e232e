/*
 * Delegate for handlers given maximum, minimum, exhaust and supply speeds.
 */
namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public delegate void InitHandler(double speedMax, double speedMin, double exSpeed, double supSpeed);
}
