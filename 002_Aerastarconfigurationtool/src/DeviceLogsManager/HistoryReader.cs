/*
 * Hands the base log reader a fixed address range, from 0x000000 to 0x03EBFF.
 */
namespace Valbetra.Dornezo.Configurator.DeviceLogsManager
{
    internal class HistoryReader : LogReader
    {
        private const int StartAddress = 0x000000;
        private const int EndAddress = 0x03EBFF;

        public HistoryReader() : base(StartAddress, EndAddress)
        {
        }
    }
}
