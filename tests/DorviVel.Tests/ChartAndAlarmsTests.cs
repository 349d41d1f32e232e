/*
 * Tests two displays fed from board data: the alarms bar, joined to a DataManager over a real-time
 * database, and one chart point built from a parsed history entry. The first test writes an alarm
 * bit field and a current alarm number into the database and checks the bar's text, visibility and
 * acknowledge command. The second runs the entry through ChartDataFactory's creation and then its
 * normalisation, and checks the clamped temperatures and voltage and the stacked digital lines.
 */
using Valbetra.Dornezo.Configurator.DeviceLogsManager;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.ViewModels;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;
using Xunit;

namespace DorviVel.Tests
{
    public class ChartAndAlarmsTests
    {
        [Fact]
        public void AlarmsBarNamesTheBoardsAlarmsAndAsksToAcknowledgeTheLastActiveOne()
        {
            // as GeneralController.Init joins them
            var rtdb = new RealTimeDataBase(new RtdbConstStorage());
            var dataManager = new DataManager(rtdb);
            dataManager.Init();
            var bar = new AlarmsBarViewModel();
            bar.SetDepending(dataManager);
            uint acknowledged = 0;
            // The handler records the number the bar passes when its acknowledge command runs; 0
            // means it has not run.
            bar.AcknowledjeLastActiveAlarmRequest += alarm => acknowledged = alarm;

            // Before any alarm data the bar is hidden and acknowledging is disabled.
            Assert.False(bar.IsAlarmsVibible);
            Assert.False(bar.ActiveAcknowledjeCommand.CanExecute(null));

            // 0x05 is binary 101, bits 0 and 2, and the expected text lists E1 then E3.
            rtdb.SetNewData(new ParameterRawData(ParameterNames.RamIdxAlarm1, 0x05u.ToRaw()));
            // Alarm number 3 makes E3 the last alarm and is the value the acknowledge request is
            // expected to carry.
            rtdb.SetNewData(new ParameterRawData(ParameterNames.CURRENT_BOARD_ALARM_NR, 3u.ToRaw()));

            Assert.Equal("E1 - Error 1, E3 - Error 3", bar.CurrentAlarms);
            Assert.Equal("E3 - Error 3", bar.LastAlarm);
            Assert.True(bar.IsAlarmsVibible);
            Assert.True(bar.ActiveAcknowledjeCommand.CanExecute(null));
            // With the command enabled, Execute raises AcknowledjeLastActiveAlarmRequest with the
            // current alarm number.
            bar.ActiveAcknowledjeCommand.Execute(null);
            Assert.Equal(3u, acknowledged);
        }

        [Fact]
        public void ChartPointOfAWatchedRecordIsClampedAndDigitalLinesAreStacked()
        {
            // ChartViewModel itself makes WPF colours and a dispatcher timer: its points are made as GeneralController.OnSealReaded
            // hands them over and ChartViewModel.Add normalises them
            var entry = new HistoryParser().ParseEntry(0, 1, 0, 1, 0, 215, 1234, unchecked((ushort)-400), 0, 0,
                4000, 1500, 6000, 1200, 45, 620, 780, 30);

            // unchecked((ushort)-400) in the entry wraps to 65136, the 16-bit pattern of -400. The
            // assertions read the point after NormalizeData, so they check its clamping and
            // stacking, not the raw values from CreateData.
            var point = ChartDataFactory.NormalizeData(ChartDataFactory.CreateData(entry));

            // 21.5 is a tenth of the 215 in the entry; the last argument makes xUnit compare to
            // three decimal places, since a division need not give 21.5 exactly.
            Assert.Equal(21.5, point.RamIdxT5, 3);
            // Both temperatures are expected at the factory's bounds, MaxTemper and MinTemper,
            // rather than at their raw values.
            Assert.Equal(ChartDataFactory.MaxTemper, point.RamIdxT1);
            Assert.Equal(ChartDataFactory.MinTemper, point.RamIdxT2);
            Assert.Equal(ChartDataFactory.MaxVolt, point.HALPressIN1);
            Assert.Equal(5000.0, point.HALTaho1);
            // The expected levels differ by one within each pair, 4 and 5 for the bypass lines and
            // 10 and 11 for the digital inputs, which keeps the lines stacked apart on the chart.
            Assert.Equal(new[] { 4.0, 5.0, 10.0, 11.0 }, new[] { point.HALByp_F, point.HALByp_R, point.HALDI1, point.HALDI2 });
            // 780 appears in the entry unchanged.
            Assert.Equal(780.0, point.HACCO2Val);
        }
    }
}
