using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Valbetra.Dornezo.Rtdb.Models;
using Range = Valbetra.Dornezo.Rtdb.Models.Range;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Core.Exceptions;

namespace Valbetra.Dornezo.Configurator.Utils
{
	/// <summary>
	/// Converts RTDB rows to and from flat XML: one rtdb root carrying rtdbId, with one row element
	/// per parameter. Import reads back only parameter, raw and the optional overMin/overMax pair.
	/// The data, access and type attributes are written but never read here.
	/// </summary>
	public class XmlRtdbHandler : IXmlRtdbHandler
	{
		const string RootXName = "rtdb";
		const string RowXName = "row";
		const string ParameterXName = "parameter";
		const string RawXName = "raw";
		const string DataXName = "data";
		const string AccessXName = "access";
		const string TypeXName = "type";
        const string RtdbIdXName = "rtdbId";


        const string MinAttributName = "overMin";
        const string MaxAttributName = "overMax";

        /// <summary>
        /// table must not be null. ranges may be null or lack an entry for a row; such rows get no
        /// overMin/overMax attributes.
        /// </summary>
        public XDocument Export(long rtdbId, IEnumerable<IRtdbRow> table, IEnumerable<Range> ranges)
		{
			if (table == null)
			{
				throw new ArgumentNullException("table");
			}

			var root = new XElement(RootXName);
			root.Add(new XAttribute(RtdbIdXName, rtdbId));

			foreach (var row in table)
			{
				var rowElement = new XElement(RowXName);

				var parameterAttribute = new XAttribute(ParameterXName, row.Name.ToString());
				// Import rebuilds the value from this attribute, so it must stay the converter's
				// numeric RawValue. On import, a row whose raw text does not parse as uint is
				// skipped.
				var rawAttribute = new XAttribute(RawXName, RtdbDataConverter.ToRaw(row).RawValue.ToString());
				var dataAttribute = new XAttribute(DataXName, row.Data.ToString());
				var accessAttribure = new XAttribute(AccessXName, row.Config.Access.ToString());
				var typeAttribure = new XAttribute(TypeXName, row.Config.Type.ToString());

				rowElement.Add(parameterAttribute);
				rowElement.Add(rawAttribute);
				rowElement.Add(dataAttribute);
				rowElement.Add(accessAttribure);
				rowElement.Add(typeAttribure);

				root.Add(rowElement);

                if (ranges != null)
                {
                    // The range list is scanned once per row. If names repeat, only the first
                    // matching range is written.
                    var range = ranges.Where(ran => ran.Name == row.Name).FirstOrDefault();
                    if (range != null)
                    {
                        rowElement.Add(new XAttribute(MinAttributName, range.Min));
                        rowElement.Add(new XAttribute(MaxAttributName, range.Max));
                    }
                }
			}

			var xdoc = new XDocument();
			xdoc.AddFirst(root);

            return xdoc;
		}

		/// <summary>
		/// A null xdoc throws ArgumentNullException, and a missing or wrong root throws
		/// DornezoException. Parameters absent from the file are only logged, so the result may be
		/// partial.
		/// </summary>
		public RtbdXmlImportResult Import(XDocument xdoc)
		{
			if (xdoc == null)
			{
				throw new ArgumentNullException("xdoc");
			}

            if (xdoc.Root == null || xdoc.Root.Name != RootXName)
            {
                throw new DornezoException("Rtdb xml file parse error, root element not correct.");
            }

			var rowElements = xdoc.Root.Elements(RowXName);

            var rtdbIdAttribute = xdoc.Root.Attributes(RtdbIdXName).FirstOrDefault();

            // A missing or unparsable rtdbId gives 0 without throwing. TryParse leaves 0 on
            // failure.
            long rtdbId = 0;
            if (rtdbIdAttribute != null)
            {
                long.TryParse(rtdbIdAttribute.Value, out rtdbId);
            }

            var data = new List<ParameterRawData>();
            var ranges = new List<Range>();
            foreach (var row in rowElements)
			{
				var prmAttribute = row.Attribute(ParameterXName);
                var rawAttribute = row.Attribute(RawXName);
                var minAttribute = row.Attribute(MinAttributName);
                var maxAttribute = row.Attribute(MaxAttributName);
				// A row lacking parameter or raw aborts the whole import. A row whose values fail
				// to parse is logged and skipped in the catch below.
				if (prmAttribute != null && rawAttribute != null)
				{
					try
					{
                        // Enum.Parse is case-sensitive and throws on an unknown name; the catch
                        // turns that into a skipped row.
                        var parameterName = (ParameterNames)Enum.Parse(typeof(ParameterNames), prmAttribute.Value);
                        // Negative values and values above uint.MaxValue throw, so the row is
                        // skipped.
                        var rawValue = uint.Parse(rawAttribute.Value);
                        // A range is kept only when both bounds are present, and its bounds keep
                        // the file's text. A lone overMin or overMax is dropped.
                        if (minAttribute != null && maxAttribute != null)
                        {
                            var range = new Range(parameterName) { Max = maxAttribute.Value, Min = minAttribute.Value };
                            ranges.Add(range);
                        }
                        data.Add(new ParameterRawData(parameterName, new RawData(rawValue)));
					}
					catch (Exception ex)
					{
                        NLog.LogManager.GetCurrentClassLogger().FatalException("Parameter in RTDB xml file not corrert. Parameter name: " + prmAttribute.Value, ex);
					}
				}
				else
				{
					throw new DornezoException("Rtdb xml file parse error, root element not correct.");
				}
			}

            // проверка на то, что есть все параметры
            foreach (ParameterNames param in Enum.GetValues(typeof(ParameterNames)))
            {
                // This checks only for absence. A parameter listed twice passes and appears twice
                // in the result.
                var index = data.FindIndex(prd => prd.Name == param);
                if (index == -1)
                {
                    NLog.LogManager.GetCurrentClassLogger().Fatal("Parameter in RTDB xml file not found. Parameter name: " + param);
                }
            }

            return new RtbdXmlImportResult(rtdbId, data, ranges);
		}

        /// <summary>
        /// Keeps, in input order, the entries whose configured access is RW. Each entry is looked
        /// up in rtdbConfig.
        /// </summary>
        public ParameterRawData[] OnlyWritable(RtbdXmlImportResult result, RtdbConstStorage rtdbConfig)
        {
            IEnumerable<ParameterRawData> table = from parameterRawData in result.Data
                                                  select new { parameterRawData = parameterRawData, cnf = rtdbConfig.GetEntry(parameterRawData.Name) } into a
                                                  where a.cnf.Access == ParameterAccess.RW
                                                  select a.parameterRawData;
            return table.ToArray();
        }
    }
}
