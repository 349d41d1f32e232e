/*
 * Tests view models that take their dependencies from the shared container, which the Designate
 * helper fills before each one is built. The tests cover the after-heater reset, and the policeman
 * freeing pages by the logged-in role. They check that one poll cycle updates everything the
 * diagram and tests tab show. They also cover the week program warnings and the database tab's
 * split into read-only and writable rows, with its clamping of written values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Unity;
using Unity.Lifetime;
using Valbetra.Dornezo.Configurator;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Configurator.Properties;
using Valbetra.Dornezo.Configurator.ViewModels;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;
using Xunit;

namespace DorviVel.Tests
{
    /// <summary>
    /// The view models that load without WPF, joined in InstanceManager.Container as RelationsDefine joins them.
    /// </summary>
    [Collection("InstanceManager.Container")]
    public class ViewModelTests
    {
        /// <summary>
        /// Registers a singleton Policeman, a constant storage, a database over it and the
        /// customer's settings, then resolves the policeman; view models built afterwards find
        /// these in the container.
        /// </summary>
        private static IPoliceman Designate(CustomerSettings customer)
        {
            var container = InstanceManager.Container;
            container.RegisterType<IPoliceman, Policeman>(new ContainerControlledLifetimeManager());
            var dataStorage = new RtdbConstStorage();
            container.RegisterInstance(dataStorage, new ContainerControlledLifetimeManager());
            container.RegisterInstance(new RealTimeDataBase(dataStorage), new ContainerControlledLifetimeManager());
            container.RegisterInstance<ISystemSettings>(new CustomerSystemSettings(customer), new ContainerControlledLifetimeManager());
            return container.Resolve<IPoliceman>();
        }

        private static RangeSettingViewModel Setting(double value, bool isEnabled)
        {
            return new RangeSettingViewModel { Value = value, IsEnabled = isEnabled };
        }

        [Fact]
        public void AfterheatPartResetsToTheCustomerValuesAndWritesThemAsSetpoints()
        {
            // The reset takes the customer's after-heater setpoints: 18 stays 18, 21.6 is written
            // as 22, and the disabled T5 setpoint is written as 0 whatever its value.
            Designate(new CustomerSettings
            {
                TypeReset = 1,
                SupplyAirTemp = Setting(30, true),
                ExtractAirTemp = Setting(30, true),
                RoomTemp = Setting(30, true),
                prmRomIdxAfterHeaterT2SetPoint = Setting(18, true),
                prmRomIdxAfterHeaterT3SetPoint = Setting(21.6, true),
                prmRomIdxAfterHeaterT5SetPoint = Setting(20, false)
            });
            var afterheat = new AfterheatSettingsViewModel();

            // the reset button of the page, then its save button (SettingsViewModel.OnSave hands these to SaveRequest)
            afterheat.OnReset();
            var writes = afterheat.GetRtdbData().ToDictionary(p => p.Name, p => p.Data);

            Assert.Equal(RtdbDataConverter.ToRaw(18), writes[ParameterNames.prmRomIdxAfterHeaterT2SetPoint]);
            Assert.Equal(RtdbDataConverter.ToRaw(22), writes[ParameterNames.prmRomIdxAfterHeaterT3SetPoint]);
            Assert.Equal(RtdbDataConverter.ToRaw(0), writes[ParameterNames.prmRomIdxAfterHeaterT5SetPoint]);
        }

        [Fact]
        public void PolicemanFreesAndArrestsCitizensByTheRoleOfTheLogin()
        {
            var policeman = Designate(new CustomerSettings());
            var demand = new DemandModeViewModel();
            var house = new HouseSettingsViewModel();
            var database = new DatabaseViewModel();
            var accounts = new AccountManager();

            // A wrong password, or another account's password, gives no account.
            Assert.Null(accounts.GetAccount(Resources.Authentication_LoginName_Admin, "wrong"));
            Assert.Null(accounts.GetAccount(Resources.Authentication_LoginName_Installer, "<ADMIN_PASSWORD>"));

            // as PasswordViewModel and SplashViewModel.StartWork hand the account's role to the policeman
            policeman.SetRole(accounts.GetAccount(Resources.Authentication_LoginName_Installer, "<INSTALLER_PASSWORD>").Role);
            // Raid applies the current role to the view models built earlier: the installer frees
            // the house page but not the demand mode or the database.
            policeman.Raid();
            Assert.False(demand.IsFree);
            Assert.True(house.IsFree);
            Assert.False(database.IsFree);

            // The user account takes an empty password, and with its role the house page is no
            // longer free.
            policeman.SetRole(accounts.GetAccount(Resources.Authentication_LoginName_User, "").Role);
            policeman.Raid();
            Assert.False(house.IsFree);

            // With the admin role all three are free.
            policeman.SetRole(accounts.GetAccount(Resources.Authentication_LoginName_Admin, "<ADMIN_PASSWORD>").Role);
            policeman.Raid();
            Assert.True(demand.IsFree);
            Assert.True(house.IsFree);
            Assert.True(database.IsFree);
        }

        private static void ReadBoard(RealTimeDataBase rtdb, IEnumerable<ParameterNames> names, uint raw)
        {
            foreach (var name in names)
                rtdb.SetNewData(new ParameterRawData(name, new RawData(raw)));
        }

        private static object[] LiveValues(DiagramViewModel diagram, DataManager dataManager)
        {
            // the bypass test's view model holds a WPF Visibility: the tests tab is read at the handlers its parts read
            return new object[]
            {
                diagram.T1, diagram.T2, diagram.T3, diagram.T4, diagram.T5, diagram.IsHeatRecovery, diagram.IsCo2,
                diagram.CO2Value, diagram.Humidity, diagram.Filter, diagram.IsFilterClog, diagram.FanSpeed, diagram.Alarms,
                dataManager.BypassActualState.Value, dataManager.BypassTestTimeout.Value,
                dataManager.PreheaterTestTimeout.Value, dataManager.PreheaterDutyCycle.Value, dataManager.SwitchAB.Value
            };
        }

        [Fact]
        public void OnePollCycleBringsTheDiagramAndTheTestsTabWhatReadingEverythingBrings()
        {
            Designate(new CustomerSettings());
            var rtdb = InstanceManager.Container.Resolve<RealTimeDataBase>();
            var dataManager = new DataManager(rtdb);
            dataManager.Init();
            var diagram = new DiagramViewModel();
            diagram.SetDepending(dataManager);
            // Every value of the enum is a parameter name, read once at start.
            var everything = (ParameterNames[])Enum.GetValues(typeof(ParameterNames));

            // GeneralController.Init reads every parameter once, then every value on the board changes and one poll cycle reads them
            ReadBoard(rtdb, everything, 0);
            // Only the polled parameters change to 301 at first. The snapshot taken then must
            // equal the values after every parameter changes, so each value the diagram and tests
            // tab show comes from a polled parameter.
            ReadBoard(rtdb, GeneralController.GetPolledParameters(), 301);
            var polled = LiveValues(diagram, dataManager);
            ReadBoard(rtdb, everything, 301);

            Assert.Equal(LiveValues(diagram, dataManager), polled);

            // the filter's dirtiness alone changes
            rtdb.SetNewData(new ParameterRawData(ParameterNames.FilterDirtinessDegree, new RawData(2)));
            Assert.Equal(PollutionLevels.Medium, diagram.Filter);
        }

        private static DayProgramCollection MondayWithHoursInARow(WeekProgramHourState state, int hours)
        {
            var wp11 = DayProgramCollection.CreateDemo();
            // Sets Monday from hour 8 on to the given state for the given number of hours; the
            // rest of the demo program stays as it is.
            for (var hour = 8; hour < 8 + hours; hour++)
            {
                wp11[DayOfWeek.Monday][(Hours)hour] = state;
            }
            return wp11;
        }

        [Fact]
        public void WeekProgramEditorWarnsFromFourHoursInARowAtSpeedZeroOrFour()
        {
            // as BoardInfoViewModal.UpdateWeekProgramEditorDataFromBoard hands it the program 11 read
            var editor = new WeekProgramEditorViewModel();
            // Three hours in a row at step four give no warning; four give one.
            editor.SetCurrentRawProgramFromBoard(MondayWithHoursInARow(WeekProgramHourState.FanStep4, 3));
            Assert.False(editor.Is44Hours);
            editor.SetCurrentRawProgramFromBoard(MondayWithHoursInARow(WeekProgramHourState.FanStep4, 4));
            Assert.True(editor.Is44Hours);

            editor = new WeekProgramEditorViewModel();
            // Four hours at None set Is04Hours and not Is44Hours, and loading a program with only
            // three step-four hours clears the flag.
            editor.SetCurrentRawProgramFromBoard(MondayWithHoursInARow(WeekProgramHourState.None, 4));
            Assert.True(editor.Is04Hours);
            Assert.False(editor.Is44Hours);
            editor.SetCurrentRawProgramFromBoard(MondayWithHoursInARow(WeekProgramHourState.FanStep4, 3));
            Assert.False(editor.Is04Hours);
        }

        [Fact]
        public void DatabaseSplitsReadOnlyAndWritableRowsAndWritesWithinTheRange()
        {
            Designate(new CustomerSettings());
            var database = new DatabaseViewModel();
            ParameterRawData[] written = null;
            database.WriteRequest += prds => written = prds;

            Assert.Contains(database.ReadOnlyParameters, p => p.ParamName == ParameterNames.FWVersion);
            Assert.DoesNotContain(database.WritableParameters, p => p.ParamName == ParameterNames.FWVersion);
            var weekProgram = database.WritableParameters.Single(p => p.ParamName == ParameterNames.Current_week_program);
            weekProgram.IsSelected = true;
            // 25 is beyond the week program row's range and is written as 10.
            weekProgram.Editor = "25";
            database.WriteCommand.Execute(null);

            Assert.Equal(ParameterNames.Current_week_program, written.Single().Name);
            Assert.Equal(RtdbDataConverter.ToRaw(10u), written.Single().Data);

            // an entry that is no number is not written; a float's range is read with its dot in any culture
            weekProgram.Editor = "";
            var bypassTmax = database.WritableParameters.Single(p => p.ParamName == ParameterNames.RamIdxBypassTmax);
            bypassTmax.IsSelected = true;
            // The range maximum is a string with a dot, and under the invariant culture the entry
            // 30 is written as 22.5.
            bypassTmax.Range.Max = "22.5";
            bypassTmax.Editor = "30";
            var culture = CultureInfo.CurrentCulture;
            // The culture is restored in finally, so a failed write doesn't leave the invariant
            // culture to later tests.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                database.WriteCommand.Execute(null);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            // Only the bypass row is written: the week program row is still selected, but its
            // empty entry is skipped.
            Assert.Equal(ParameterNames.RamIdxBypassTmax, written.Single().Name);
            Assert.Equal(RtdbDataConverter.ToRaw(22.5f), written.Single().Data);
        }
    }
}
