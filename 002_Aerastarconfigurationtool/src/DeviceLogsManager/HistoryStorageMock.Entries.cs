/*
 * Gives the mock history log a fixed header and made-up records, built with
 * HistoryParser.ParseEntry and time-stamped back from the current clock.
 */
using System;
using System.Collections.Generic;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb.Logs;

namespace Valbetra.Dornezo.Configurator.DeviceLogsManager
{
    public partial class HistoryStorageMock
    {
        #region Fields

        private const int RecordCount = 17;
        private const int RecordInterval = 600;

        #endregion Fields

        #region Properties

        public HistoryLogHeader Header
        {
            get
            {
                // A new header is built on every read, always with RecordCount and a zero second
                // argument.
                return new HistoryLogHeader(RecordCount, 0);
            }
        }

        /// <summary>
        /// One record every ten minutes up to now, oldest first, the CO2 level rising.
        /// </summary>
        public IEnumerable<HistoryLogEntry> Entries
        {
            get
            {
                var parser = new HistoryParser();
                // Time stamps are unix seconds. Entry i lies (Length - 1 - i) * 600 s before now,
                // so the last entry is at now. With 17 entries, the first lies 9600 s earlier.
                var now = (int)DateTimeConverter.ConvertToUnixTimestamp(DateTime.Now);
                var entries = new HistoryLogEntry[Count];
                for (int i = 0; i < entries.Length; i++)
                {
                    // Only some arguments vary with i; the rest are the same in every record. For
                    // i = 2 the varying ones are 5.0, 18.1, 8.2 and 730.
                    entries[i] = parser.ParseEntry(now - (entries.Length - 1 - i) * RecordInterval,
                                                   0, 1, 0, 0,
                                                   20.5, 6.0 - i * 0.5, 18.5 - i * 0.2, 21.6, 9.0 - i * 0.4,
                                                   2400, 2350, 1450, 1420,
                                                   45.0, 120, (ushort)(650 + i * 40), 0);
                }
                return entries;
            }
        }

        #endregion Properties
    }
}
