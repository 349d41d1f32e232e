/*
 * Passes the fixed bounds 0x0003EC00 to 0x0003EDFF to the LogReader base.
 */
namespace Valbetra.Dornezo.Configurator.DeviceLogsManager {
    internal class CalibrationReader : LogReader {
        private const int StartAddress = 0x0003EC00;
        private const int EndAddress = 0x0003EDFF;

        public CalibrationReader():base(StartAddress,EndAddress){ }
    }
}
