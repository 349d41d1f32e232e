/*
 * Reads the alarm log by giving the shared log reader one fixed byte address range.
 */
namespace Valbetra.Dornezo.Configurator.DeviceLogsManager
{
    class AlarmsReader : LogReader
    {
        private const int StartAddress = 257536;
        private const int EndAddress = 258048;

        public AlarmsReader()
            : base(StartAddress, EndAddress)
        {
        }
    }
}
