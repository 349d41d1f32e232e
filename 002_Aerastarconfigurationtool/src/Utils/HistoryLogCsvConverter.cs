/*
 * Converts history log storage into tab-separated text and reads such text back into chart models.
 * Convert writes one header row of column titles and then one numbered row per stored entry, both
 * through the same format string. Parse treats the first non-empty line as the header and maps
 * each header cell to a Columns value by a case-insensitive substring match against the same
 * titles. It turns every later line into typed cells (double, then DateTime, then raw text) and
 * lazily builds one ChartDataModel per row by pairing each cell with the header column at its
 * index. Numbers and dates are written and parsed with the current culture, so a round trip relies
 * on the same culture at both ends.
 */
using Valbetra.Dornezo.Configurator.Properties;
using Valbetra.Dornezo.Configurator.ViewModels;
using Valbetra.Dornezo.Rtdb.Logs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Valbetra.Dornezo.Configurator.Utils
{
    public sealed class HistoryLogCsvConverter : IHistoryLogCsvConverter
    {
        /// <summary>
        /// Identifies what a column holds; header cells matching no known title become Unknown and
        /// their values are ignored by GetEntry. Any new member needs its own case in GetEntry,
        /// whose default case throws.
        /// </summary>
        private enum Columns
        {
            Unknown,
            Number,
            TimeStamp,
            BypassFRelayStatus,
            BypassRRelayStatus,
            Di1InputStatus,
            Di2InputStatus,
            Hrc2Temperature,
            T1Temperature,
            T2Temperature,
            T3Temperature,
            T4Temperature,
            Pressure1InputVoltage,
            Pressure2InputVoltage,
            Fan1TahoIn,
            Fan2TahoIn,
            RH,
            VOC,
            HACCO2,
            PreheaterDutyCycle,
        }

        public HistoryLogCsvConverter()
        {
        }

        /// <summary>
        /// Titles written to the header row and matched by GetColumnId. The two constants are
        /// fixed, while the rest are read from Resources by field initializers when the converter
        /// is constructed, so writing and parsing both use the localized text current at that
        /// moment.
        /// </summary>
        private const string Number = "Number";
        private const string TimeStamp = "Time stamp";
        private string BypassFRelayStatus = Resources.Plot_BypassFTitle;
        private string BypassRRelayStatus = Resources.Plot_BypassRTitle;
        private string Di1InputStatus = Resources.Plot_Di1InputTitle;
        private string Di2InputStatus = Resources.Plot_Di2InputTitle;
        private string Hrc2Temperature = Resources.Plot_Hrc2TemperatureTitle;
        private string T1Temperature = Resources.Plot_T1TemperatureTitle;
        private string T2Temperature = Resources.Plot_T2TemperatureTitle;
        private string T3Temperature = Resources.Plot_T3TemperatureTitle;
        private string T4Temperature = Resources.Plot_T4TemperatureTitle;
        private string Pressure1InputVoltage = Resources.Plot_Press1InVoltTitle;
        private string Pressure2InputVoltage = Resources.Plot_Press2InVoltTitle;
        private string Fan1TahoIn = Resources.Plot_Fan1TahoTitle;
        private string Fan2TahoIn = Resources.Plot_Fan2TahoTitle;
        private string PreheaterDutyCycle = Resources.Plot_PreheaterDutyCycleTitle;
        private string VOC = Resources.Plot_VOC;
        private string HACCO2 = Resources.Plot_HAC_CO2Tltle;
        private string RH = Resources.Plot_RH3CorrectedTitle;

        #region Private

        private const string FanPowerRelayStatus = "FAN POWER Relay status";
        private const string LeftSwitchStatus = "Left switch status";
        private const string NtcEnableSignal = "NTC enable signal";
        private const string RightSwitchStatus = "Right switch status";
        private const string T1SensorInputVoltage = "T1 fühler input voltage";
        private const string T2SensorInputVoltage = "T2 fühler input voltage";
        private const string T3SensorInputVoltage = "T3 fühler input voltage";
        private const string T4SensorInputVoltage = "T4 fühler input voltage";
        private const string T1SensorError = "T1 fühler error";
        private const string T2SensorError = "T2 fühler error";
        private const string T3SensorError = "T3 fühler error";
        private const string T4SensorError = "T4 fühler error";

        /// <summary>
        /// Nineteen placeholders, each followed by a tab. Trim removes the leading spaces when
        /// parsing. The trailing tab makes Split yield one extra empty cell per line, which matches
        /// none of the non-empty titles and is carried as an Unknown column.
        /// </summary>
        private const string RowFormatString = "{0}\t {1}\t {2}\t {3}\t {4}\t {5}\t {6}\t " +
                                               "{7}\t {8}\t {9}\t {10}\t {11}\t {12}\t {13}\t {14}\t {15}\t" +
                                               " {16}\t {17}\t {18}\t";

        #endregion

        /// <param name="storage">The storage.</param>
        /// <exception cref="System.ArgumentNullException">storage</exception>
        public StringBuilder Convert(IHistoryStorage storage)
        {
            if (storage == null) throw new ArgumentNullException("storage");

            StringBuilder csv = new StringBuilder();

            // Header order must match the argument order of the data rows below: the third column
            // is the Hrc2 title paired with RamIdxT5, and the bypass and DI status columns come
            // last.
            csv.AppendFormat(RowFormatString,
                Number,
                TimeStamp,
                Hrc2Temperature,
                T1Temperature,
                T2Temperature,
                T3Temperature,
                T4Temperature,
                Pressure1InputVoltage,
                Pressure2InputVoltage,
                Fan1TahoIn,
                Fan2TahoIn,
                RH,
                VOC,
                HACCO2,
                PreheaterDutyCycle,
                BypassFRelayStatus,
                BypassRRelayStatus,
                Di1InputStatus,
                Di2InputStatus).AppendLine();

            // Row numbers start at 1 and count only non-null entries, so skipped nulls leave no
            // gaps in the numbering.
            var index = 0;
            foreach (var entry in storage.Entries)
            {
                if (entry == null) continue;

                index++;

                csv.AppendFormat(RowFormatString,
                    index,
                    entry.TimeStamp,
                    entry.RamIdxT5.Value,
                    entry.RamIdxT1.Value,
                    entry.RamIdxT2.Value,
                    entry.RamIdxT3.Value,
                    entry.RamIdxT4.Value,
                    entry.HALPressIN1.Value,
                    entry.HALPressIN2.Value,
                    entry.HALTaho1.Value,
                    entry.HALTaho2.Value,
                    entry.RamIdxRh3Corrected.Value,
                    entry.VOC.Value,
                    entry.HACCO2Val.Value,
                    entry.PreheaterDutyCycle.Value,
                    entry.HALByp_F.Value,
                    entry.HALByp_R.Value,
                    entry.HALDI1.Value,
                    entry.HALDI2.Value).AppendLine();
            }

            return csv;
        }

        /// <summary>
        /// The input is read completely here, but the returned sequence maps rows lazily. GetEntry
        /// runs, and any cast error surfaces, only when the caller enumerates, and it runs again on
        /// each enumeration, producing fresh models. With no data lines the result is empty.
        /// </summary>
        public IEnumerable<ChartDataModel> Parse(IEnumerable<string> fileContent)
        {
            Columns[] header = null;

            var parsedValues = new List<object[]>();

            foreach (var line in fileContent)
            {
                // Blank lines are skipped anywhere, including before the header.
                if (string.IsNullOrEmpty(line))
                {
                    continue;
                }

                var columns = line.Split(new[] { '\t' });

                // Only the first non-empty line is treated as the header; every later line is
                // treated as data.
                if (header == null)
                {
                    header = ParseHeader(columns);
                }
                else
                {
                    parsedValues.Add(ParseValues(columns));
                }
            }

            return
                parsedValues.Select(
                    dataRow =>
                    {
                        return GetEntry(header, dataRow);
                    });
        }

        /// <summary>
        /// Fills a new model cell by cell, taking each cell's meaning from the header at the same
        /// index. The casts need the cell type produced by ParseValues: a TimeStamp cell must have
        /// parsed as DateTime and the double-valued columns as double, otherwise
        /// InvalidCastException is thrown during enumeration.
        /// </summary>
        private ChartDataModel GetEntry(Columns[] header, object[] dataRow)
        {
            var columnsCount = header.Length;

            // columns may exceed in case of invalid format
            if (columnsCount > dataRow.Length) columnsCount = dataRow.Length;

            var entry = new ChartDataModel();

            // Cells beyond the header width are ignored, and a shorter row leaves the remaining
            // model fields at their defaults.
            for (var columnIndex = 0; columnIndex < columnsCount; columnIndex++)
            {
                var value = dataRow[columnIndex];

                switch (header[columnIndex])
                {
                    case Columns.Unknown:
                        break;
                    case Columns.Number:
                        break;
                    case Columns.TimeStamp:
                        entry.TimeStamp = (DateTime)value;
                        break;
                    case Columns.BypassFRelayStatus:
                        // Status columns become booleans: any value above zero, such as 1, is
                        // true, while 0 or a negative value is false.
                        entry.HALByp_F = (double)value > 0;
                        break;
                    case Columns.BypassRRelayStatus:
                        entry.HALByp_R = (double)value > 0;
                        break;
                    case Columns.Di1InputStatus:
                        entry.HALDI1 = (double)value > 0;
                        break;
                    case Columns.Di2InputStatus:
                        entry.HALDI2 = (double)value > 0;
                        break;
                    case Columns.Hrc2Temperature:
                        entry.RamIdxT5 = (double)value;
                        break;
                    case Columns.T1Temperature:
                        entry.RamIdxT1 = (double)value;
                        break;
                    case Columns.T2Temperature:
                        entry.RamIdxT2 = (double)value;
                        break;
                    case Columns.T3Temperature:
                        entry.RamIdxT3 = (double)value;
                        break;
                    case Columns.T4Temperature:
                        entry.RamIdxT4 = (double)value;
                        break;
                    case Columns.Pressure1InputVoltage:
                        entry.HALPressIN1 = (double)value;
                        break;
                    case Columns.Pressure2InputVoltage:
                        entry.HALPressIN2 = (double)value;
                        break;
                    case Columns.Fan1TahoIn:
                        // Convert.ToInt32 rounds a double to the nearest integer with ties to
                        // even, so 2.5 becomes 2 and 3.5 becomes 4. It throws for a text cell that
                        // does not parse as a number.
                        entry.HALTaho1 = System.Convert.ToInt32(value);
                        break;
                    case Columns.Fan2TahoIn:
                        entry.HALTaho2 = System.Convert.ToInt32(value);
                        break;
                    case Columns.RH:
                        entry.RamIdxRh3Corrected = System.Convert.ToInt32(value);
                        break;
                    case Columns.VOC:
                        entry.VOC = System.Convert.ToInt32(value);
                        break;
                    case Columns.HACCO2:
                        entry.HACCO2Val = System.Convert.ToInt32(value);
                        break;
                    case Columns.PreheaterDutyCycle:
                        entry.PreheaterDutyCycle = System.Convert.ToInt32(value);
                        break;
                    default:
                        // Reached only for a Columns value that has no case above.
                        throw new ArgumentOutOfRangeException();
                }
            }

            return entry;
        }

        /// <summary>
        /// Produces one Columns value per cell, in cell order, so header[i] describes cell i of
        /// every data row. Unrecognized cells stay in place as Unknown to keep the indexes aligned.
        /// </summary>
        private Columns[] ParseHeader(IEnumerable<string> columns)
        {
            var result = new List<Columns>();

            foreach (var c in columns)
            {
                var column = c.Trim();

                var columnId = GetColumnId(column);

                result.Add(columnId);
            }

            return result.ToArray();
        }

        /// <summary>
        /// Types each trimmed cell by trying double first, then DateTime, and otherwise keeping the
        /// text. For example, "12" becomes a double, and a date-time text that is not a number
        /// becomes a DateTime. Both parses use the current culture.
        /// </summary>
        private object[] ParseValues(IEnumerable<string> columns)
        {
            var result = new List<object>();

            foreach (var c in columns)
            {
                var column = c.Trim();

                double parseDouble;
                var isDouble = double.TryParse(column, out parseDouble);

                if (isDouble)
                {
                    result.Add(parseDouble);
                }
                else
                {
                    DateTime parseTimeStamp;
                    var isTimeStamp = DateTime.TryParse(column, out parseTimeStamp);

                    if (isTimeStamp)
                    {
                        result.Add(parseTimeStamp);
                    }
                    else
                    {
                        result.Add(column);
                    }
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Checks titles in a fixed order and returns the first match, so a cell containing two
        /// titles maps to the earlier check. For example, a cell "Row number" maps to Number.
        /// </summary>
        private Columns GetColumnId(string h)
        {
            if (EqualColumnHeader(h, Number))
                return Columns.Number;

            if (EqualColumnHeader(h, TimeStamp))
                return Columns.TimeStamp;

            if (EqualColumnHeader(h, BypassFRelayStatus))
                return Columns.BypassFRelayStatus;

            if (EqualColumnHeader(h, BypassRRelayStatus))
                return Columns.BypassRRelayStatus;

            if (EqualColumnHeader(h, Di1InputStatus))
                return Columns.Di1InputStatus;

            if (EqualColumnHeader(h, Di2InputStatus))
                return Columns.Di2InputStatus;

            if (EqualColumnHeader(h, Hrc2Temperature))
                return Columns.Hrc2Temperature;

            if (EqualColumnHeader(h, T1Temperature))
                return Columns.T1Temperature;

            if (EqualColumnHeader(h, T2Temperature))
                return Columns.T2Temperature;

            if (EqualColumnHeader(h, T3Temperature))
                return Columns.T3Temperature;

            if (EqualColumnHeader(h, T4Temperature))
                return Columns.T4Temperature;

            if (EqualColumnHeader(h, Pressure1InputVoltage))
                return Columns.Pressure1InputVoltage;

            if (EqualColumnHeader(h, Pressure2InputVoltage))
                return Columns.Pressure2InputVoltage;

            if (EqualColumnHeader(h, Fan1TahoIn))
                return Columns.Fan1TahoIn;

            if (EqualColumnHeader(h, Fan2TahoIn))
                return Columns.Fan2TahoIn;

            if (EqualColumnHeader(h, RH))
                return Columns.RH;

            if (EqualColumnHeader(h, VOC))
                return Columns.VOC;

            if (EqualColumnHeader(h, HACCO2))
                return Columns.HACCO2;

            if (EqualColumnHeader(h, PreheaterDutyCycle))
                return Columns.PreheaterDutyCycle;

            return Columns.Unknown;
        }

        /// <summary>
        /// Case-insensitive containment rather than equality: true when the header cell includes
        /// the known title, so "Time stamp (local)" matches TimeStamp.
        /// </summary>
        private bool EqualColumnHeader(string str1, string str2)
        {
            var str1U = str1.ToUpperInvariant();
            var str2U = str2.ToUpperInvariant();

            return str1U.Contains(str2U);
        }
    }
}
