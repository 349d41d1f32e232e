/*
 * Checks the fan-status panel of the calibration page against a real-time database. Readings
 * written into the database reach the panel through a DataManager, and the panel's speed and flow
 * strings are asserted after each step. The test expects derived flows while InitialCalDone is 1
 * and no calibration runs, and "-" for both flows when a calibration runs or InitialCalDone is 0.
 */
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.ViewModels;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;
using Xunit;

namespace DorviVel.Tests
{
    public class CalibrationTests
    {
        [Fact]
        public void FansStatusShowsTheSpeedsAndTheFlowsDerivedFromTheWeeklyCalibrationOnlyOutsideACalibration()
        {
            // as CalibrationViewModel.SetDepending joins its fan-status panel
            var rtdb = new RealTimeDataBase(new RtdbConstStorage());
            // The database, the manager and the panel are joined before any reading is written,
            // and every assertion below rests on readings set after this point.
            var dataManager = new DataManager(rtdb);
            dataManager.Init();
            var fans = new CalibrationFansStatusViewModel();
            fans.SetDepending(dataManager);

            rtdb.SetNewData(new ParameterRawData(ParameterNames.InitialCalDone, 1u.ToRaw()));
            rtdb.SetNewData(new ParameterRawData(ParameterNames.CalFlowEx, 150u.ToRaw()));
            // The expected flows fit speed × CalFlowEx ÷ that fan's weekly calibration value:
            // exhaust 60 × 150 ÷ 45 = 200, supply 50 × 150 ÷ 50 = 150.
            rtdb.SetNewData(new ParameterRawData(ParameterNames.WeeklyCalEx, 45u.ToRaw()));
            rtdb.SetNewData(new ParameterRawData(ParameterNames.WeeklyCalSupl, 50u.ToRaw()));
            rtdb.SetNewData(new ParameterRawData(ParameterNames.EXHAUST_FAN_SPEED, 60u.ToRaw()));
            rtdb.SetNewData(new ParameterRawData(ParameterNames.SUPPLY_FAN_SPEED, 50u.ToRaw()));
            // the nominal flow is polled: each reading derives the flows anew
            var nominalFlow = new ParameterRawData(ParameterNames.MRW_CALIBR_SPEED, 120u.ToRaw());
            rtdb.SetNewData(nominalFlow);

            Assert.Equal(new[] { "60", "50" }, new[] { fans.ExhaustSpeed, fans.SupplySpeed });
            Assert.Equal(new[] { "200", "150" }, new[] { fans.ExhaustFlow, fans.SupplyFlow });
            // and so does each fan speed read
            rtdb.SetNewData(new ParameterRawData(ParameterNames.EXHAUST_FAN_SPEED, 90u.ToRaw()));
            // Only the exhaust speed changed: 90 × 150 ÷ 45 = 300.
            Assert.Equal("300", fans.ExhaustFlow);

            // With a calibration running, the unchanged nominal-flow reading is set again so that
            // the flows are derived under the new status; both then read "-".
            fans.ChangeCalibrationStatus(true);
            rtdb.SetNewData(nominalFlow);
            Assert.Equal(new[] { "-", "-" }, new[] { fans.ExhaustFlow, fans.SupplyFlow });

            fans.ChangeCalibrationStatus(false);
            // InitialCalDone is set to 0 before the flows are derived again, so this block checks
            // that flag alone, with no calibration running.
            rtdb.SetNewData(new ParameterRawData(ParameterNames.InitialCalDone, 0u.ToRaw()));
            rtdb.SetNewData(nominalFlow);
            Assert.Equal(new[] { "-", "-" }, new[] { fans.ExhaustFlow, fans.SupplyFlow });
        }
    }
}
