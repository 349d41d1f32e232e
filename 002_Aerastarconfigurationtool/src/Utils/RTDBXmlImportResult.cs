/*
 * Immutable result that bundles an identifier with parameter raw data and ranges. The constructor
 * stores both sequences as passed, without copying or enumerating them, and the properties hand
 * back those same references.
 */
using System;
using System.Collections.Generic;

using Valbetra.Dornezo.Rtdb.Models;
using Range = Valbetra.Dornezo.Rtdb.Models.Range;

namespace Valbetra.Dornezo.Configurator.Utils {

 public sealed class RtbdXmlImportResult {
  private readonly IEnumerable<ParameterRawData> data;
  private readonly IEnumerable<Range> ranges;
  private readonly long id;

  /// <summary>
  /// No argument is checked, so null sequences are stored and later returned as null.
  /// </summary>
  public RtbdXmlImportResult(long id,IEnumerable<ParameterRawData> data, IEnumerable<Range> ranges) {
   this.id = id;
   this.data = data;
   this.ranges = ranges;
  }

  public IEnumerable<ParameterRawData> Data {
   get { return data; }
  }

  public IEnumerable<Range> Ranges {
   get { return ranges; }
  }

  public long RtdbId {
   get { return id; }
  }
 }
}
