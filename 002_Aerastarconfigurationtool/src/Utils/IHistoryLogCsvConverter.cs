/*
 * Converts an IHistoryStorage into CSV text held in a StringBuilder.
 */
using System.Text;
using Valbetra.Dornezo.Rtdb.Logs;

namespace Valbetra.Dornezo.Configurator.Utils {
    public interface IHistoryLogCsvConverter{
        StringBuilder Convert(IHistoryStorage storage);
    }
}
