/*
 * Checks that a history log written as CSV by HistoryLogCsvConverter.Convert parses back through
 * Parse into the chart points ChartDataFactory builds from the board's entries. It also checks
 * that a line cut short still yields a point, and that a value which is no number makes Parse
 * throw.
 */
using System;
using System.Linq;
using Valbetra.Dornezo.Configurator.DeviceLogsManager;
using Valbetra.Dornezo.Configurator.Utils;
using Valbetra.Dornezo.Configurator.ViewModels;
using Valbetra.Dornezo.Rtdb.Logs;
using Xunit;

namespace DorviVel.Tests
{
    /// <summary>
    /// The plot tab's CSV file: PlotViewModel.OnSave writes Convert's text, OnImportCsv hands the file's lines to Parse
    /// and shows the points in the chart (a failing Parse is reported in a message box).
    /// </summary>
    public class HistoryLogCsvTests
    {
        private const int T0 = 1488369600;

        [Fact]
        public void ExportedHistoryLogImportsBackAsTheChartsPointsAndAValueThatIsNoNumberIsRefused()
        {
            var parser = new HistoryParser();
            // The first record's T2 of -35 tenths (-3.5) is handed over as its 16-bit
            // two's-complement pattern, 0xFFDD.
            var entries = new[]
            {
                parser.ParseEntry(T0, 1, 0, 0, 1, 215, 180, unchecked((ushort)-35), 200, 190, 2400, 1450, 1500, 1480, 45, 120, 650, 30),
                parser.ParseEntry(T0 + 600, 0, 1, 1, 0, 220, 175, 20, 205, 195, 2350, 1400, 1520, 1490, 47, 130, 700, 0)
            };
            var converter = new HistoryLogCsvConverter();

            // lines[1] and lines[2] are taken as the two records, so lines[0] is a heading; the
            // three expected points mean only the record lines, with the one appended below,
            // produce points.
            var lines = converter.Convert(new HistoryStorage(new HistoryLogHeader(17, 0), entries)).ToString()
                                 .Split(new[] { Environment.NewLine }, StringSplitOptions.None).ToList();
            // a line cut short is read as far as it goes
            lines.Add(string.Join("\t", lines[1].Split('\t').Take(3)));
            var points = converter.Parse(lines).ToArray();

            Assert.Equal(3, points.Length);
            for (int i = 0; i < entries.Length; i++)
            {
                // Each point is checked against the chart point built straight from the same
                // entry; values that pass through decimal text are compared to three decimal
                // places.
                var fromBoard = ChartDataFactory.CreateData(entries[i]);
                Assert.Equal(fromBoard.TimeStamp, points[i].TimeStamp);
                Assert.Equal(fromBoard.RamIdxT2, points[i].RamIdxT2, 3);
                Assert.Equal(fromBoard.HALPressIN1, points[i].HALPressIN1, 3);
                Assert.Equal(fromBoard.HALTaho2, points[i].HALTaho2);
                Assert.Equal(fromBoard.HACCO2Val, points[i].HACCO2Val);
                Assert.Equal(fromBoard.PreheaterDutyCycle, points[i].PreheaterDutyCycle);
                Assert.Equal(new[] { fromBoard.HALByp_F, fromBoard.HALByp_R, fromBoard.HALDI1, fromBoard.HALDI2 },
                             new[] { points[i].HALByp_F, points[i].HALByp_R, points[i].HALDI1, points[i].HALDI2 });
            }
            // The cut line keeps T5 (215 tenths, 21.5), while T1, past the cut, comes back as 0.
            Assert.Equal(21.5, points[2].RamIdxT5, 3);
            Assert.Equal(0.0, points[2].RamIdxT1);

            // "17.5" appears only in the second record, as its T1 (175 tenths).
            lines[2] = lines[2].Replace("17.5", "x");
            // ToArray forces the whole sequence to be read, so the failure shows inside the
            // lambda.
            Assert.ThrowsAny<InvalidCastException>(() => converter.Parse(lines).ToArray());
        }
    }
}
