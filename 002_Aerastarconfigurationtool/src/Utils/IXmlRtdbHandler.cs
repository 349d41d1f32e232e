/*
 * Exports RTDB rows and ranges under an id into an XDocument, and imports an XDocument into an
 * RtbdXmlImportResult.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;

namespace Valbetra.Dornezo.Configurator.Utils {
    public interface IXmlRtdbHandler {
        XDocument Export(long rtdbId, IEnumerable<IRtdbRow> table, IEnumerable<Range> ranges);
        RtbdXmlImportResult Import(XDocument xdoc);
    }
}
