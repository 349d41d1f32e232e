/*
 * Implements IHistoryStorage with a Count that always returns five and a SortByTimeStamp that does
 * nothing.
 */
using Valbetra.Dornezo.Rtdb.Logs;

namespace Valbetra.Dornezo.Configurator.DeviceLogsManager
{
    public partial class HistoryStorageMock : IHistoryStorage
    {
        #region Properties

        public int Count
        {
            get
            {
                return 5;
            }
        }

        #endregion Properties

        #region Methods

        public void SortByTimeStamp()
        {
        }

        #endregion Methods
    }
}
