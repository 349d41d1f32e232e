/*
 * Tests the settings pages that load without WPF, one page per test, each against this class's
 * database and data manager. Each test registers the customer's settings first and then builds the
 * page. It joins the page with SetDepending and then feeds board values into the database. It
 * checks what the page shows and the raw words GetRtdbData hands over for saving. Several tests
 * also check what those words become after OnReset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Unity;
using Unity.Lifetime;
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
    /// The settings pages whose view models load without WPF: each shows the board's values (SetDepending), saves
    /// (SettingsViewModel.OnSave writes GetRtdbData) and resets to the customer's values (TypeReset 1, as shipped).
    /// SettingsViewModel itself and BoardInfoViewModal (filter, date/time, unit type, unit accessories pages) and
    /// BypassSettingsViewModel touch WPF and can't be loaded here.
    /// </summary>
    [Collection("InstanceManager.Container")]
    public class SettingsPagesTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own database over a
        /// constant storage and its own data manager.
        /// </summary>
        private readonly RealTimeDataBase rtdb = new RealTimeDataBase(new RtdbConstStorage());

        private readonly DataManager dataManager;

        public SettingsPagesTests()
        {
            // Init runs before any page joins this manager through SetDepending; every page in
            // this class joins this one manager.
            dataManager = new DataManager(rtdb);
            dataManager.Init();
        }

        /// <summary>
        /// Called first in each test, before the page is built, so the page finds the customer's
        /// settings and a single Policeman in the shared container; registering again replaces what
        /// an earlier test left there.
        /// </summary>
        private static void Designate(CustomerSettings customer)
        {
            customer.TypeReset = 1;
            InstanceManager.Container.RegisterType<IPoliceman, Policeman>(new ContainerControlledLifetimeManager());
            InstanceManager.Container.RegisterInstance<ISystemSettings>(new CustomerSystemSettings(customer), new ContainerControlledLifetimeManager());
        }

        // a value read from the board: GeneralController sets it into the RTDB
        private void Board(ParameterNames name, RawData raw)
        {
            rtdb.SetNewData(new ParameterRawData(name, raw));
        }

        private static uint[] Written(IRtdbUpdates page, params ParameterNames[] names)
        {
            // ToDictionary throws if the page hands over one name twice, and the lookup below
            // throws if a named parameter isn't among the writes, so either one fails the test.
            var writes = page.GetRtdbData().ToDictionary(p => p.Name, p => p.Data.RawValue);
            return names.Select(n => writes[n]).ToArray();
        }

        private static byte[] Shown(IpAddressViewModel address)
        {
            // Data0 is the first octet: the word 0xC0A8010A shows as 192, 168, 1, 10.
            return new[] { address.Data0, address.Data1, address.Data2, address.Data3 };
        }

        [Fact]
        public void NetworkPageSavesTheStaticAddressesAndMacAndWithDhcpShowsTheBoardsCurrentOnes()
        {
            // The customer's static addressing only comes back with the reset at the end of the
            // test.
            Designate(new CustomerSettings { prmDHCPEN = false, prmCurrentIPAddress = "192.168.0.100", prmCurrentIPMask = "255.255.255.0", prmCurrentIPGateway = "192.168.0.1" });
            var network = new NetworkSettingsViewModel();
            network.SetDepending(dataManager);
            // The board's values come after SetDepending, as they would once the page is joined;
            // each address word holds its first octet in the top byte.
            Board(ParameterNames.DefIpAddr, 0xC0A8010Au.ToRaw());
            Board(ParameterNames.DefIpMask, 0xFFFFFF00u.ToRaw());
            Board(ParameterNames.DefIpGateway, 0xC0A80101u.ToRaw());
            Board(ParameterNames.MacAddrBh, 0x0012u.ToRaw());
            Board(ParameterNames.MacAddrBl, 0x3456789Au.ToRaw());
            Board(ParameterNames.CurrentIPAddress, 0x0A000005u.ToRaw());
            Board(ParameterNames.CurrentIPMask, 0xFF000000u.ToRaw());
            Board(ParameterNames.CurrentIPGateway, 0x0A000001u.ToRaw());
            Board(ParameterNames.DhcpEnable, 0u.ToRaw());

            Assert.Equal(new byte[] { 192, 168, 1, 10 }, Shown(network.NIp));
            // Changing the last octet from 10 to 20 makes the saved address 0xC0A80114. Mask,
            // gateway, DHCP flag 0 and both MAC halves are written as the board gave them.
            network.NIp.Data3 = 20;
            Assert.Equal(new[] { 0xC0A80114u, 0xFFFFFF00u, 0xC0A80101u, 0u, 0x0012u, 0x3456789Au },
                         Written(network, ParameterNames.DefIpAddr, ParameterNames.DefIpMask, ParameterNames.DefIpGateway,
                                 ParameterNames.DhcpEnable, ParameterNames.MacAddrBh, ParameterNames.MacAddrBl));

            Board(ParameterNames.DhcpEnable, 1u.ToRaw());
            Assert.True(network.IsDhcp);
            Assert.Equal(new byte[] { 10, 0, 0, 5 }, Shown(network.NIp));
            Assert.Equal(new byte[] { 255, 0, 0, 0 }, Shown(network.NMask));
            Assert.Equal(new byte[] { 10, 0, 0, 1 }, Shown(network.NGateway));

            // SettingsViewModel.OnReset hands the customer's network settings over: static addressing again
            var customer = InstanceManager.Container.Resolve<ISystemSettings>().CustomerSettings;
            network.ResetNetworkSetting(customer.prmDHCPEN, customer.prmCurrentIPAddress, customer.prmCurrentIPMask, customer.prmCurrentIPGateway);
            Assert.False(network.IsDhcp);
            // The reset's prmDHCPEN false is written as DhcpEnable 0.
            Assert.Equal(new[] { 0u }, Written(network, ParameterNames.DhcpEnable));
        }

        [Fact]
        public void HousePageKeepsTheHousingChoiceSavesStepZeroEnabledOnlyForSocialHousingAndResetsToPrivateAndPoorIsolation()
        {
            // Good and Poor differ in all three values, which the fan step words carry.
            Designate(new CustomerSettings
            {
                HousesSettings = new Dictionary<IsolationOfHouseKind, IsolationHouseParameters>
                {
                    { IsolationOfHouseKind.Good, new IsolationHouseParameters { SpeedRatio = 40, AutoSetback = 20, DutyCycle = 50 } },
                    { IsolationOfHouseKind.Poor, new IsolationHouseParameters { SpeedRatio = 60, AutoSetback = 30, DutyCycle = 70 } }
                }
            });
            var house = new HouseSettingsViewModel();
            house.SetDepending(dataManager);
            // BoardInfoViewModal.BoardTypeChanged shows the fan steps once the board's type is read
            house.BoardSystemHandle(null);
            // Step zero 0x01000014 shows social housing; the same step saved for non-social
            // housing below is 0x14, without the 0x01000000. Step one 0x01321428 carries 0x32,
            // 0x14 and 0x28, that is 50, 20 and 40: the Good entry's DutyCycle, AutoSetback and
            // SpeedRatio, so Isolation shows Good.
            Board(ParameterNames.FireplacePresent, 0u.ToRaw());
            Board(ParameterNames.FANStep0Setting, 0x01000014u.ToRaw());
            Board(ParameterNames.FANStep1Setting, 0x01321428u.ToRaw());
            Assert.Equal(HousingKind.Social, house.Housing.Selected.Value);
            Assert.Equal(IsolationOfHouseKind.Good, house.Isolation.Selected.Value);
            // The title is the resource string in upper case.
            Assert.Equal(Resources.SettingsTab_Parts_HouseTitle.ToUpper(), house.Title);

            // the combo's Selected setter raises the same Changed as SetSelected (its message-box check needs WPF)
            house.Housing.SetSelected(HousingKind.NonSocial);
            Assert.Equal(HousingKind.NonSocial, house.Housing.Selected.Value);
            // Switching the housing changes only the saved step zero word: 0x14 for non-social,
            // then 0x01000014 again for social.
            Assert.Equal(new[] { 0x14u }, Written(house, ParameterNames.FANStep0Setting));
            house.Housing.SetSelected(HousingKind.Social);
            Assert.Equal(HousingKind.Social, house.Housing.Selected.Value);
            Assert.Equal(new[] { 0x01000014u }, Written(house, ParameterNames.FANStep0Setting));

            // The reset saves no fireplace and step zero without its top byte, as for private
            // housing. It saves step one as 0x01461E3C, whose 0x46, 0x1E and 0x3C are 70, 30 and
            // 60 from the Poor entry.
            house.OnReset();
            Assert.Equal(new[] { 0u, 0x14u, 0x01461E3Cu }, Written(house, ParameterNames.FireplacePresent, ParameterNames.FANStep0Setting, ParameterNames.FANStep1Setting));
        }

        private static Table.Collumn Column(uint voc, uint co2)
        {
            // The ppm thresholds rise by 100 for VOC and by 200 for CO2, so Column(400, 1000)
            // gives VOC 400, 500, 600 and CO2 1000, 1200, 1400.
            var column = new Table.Collumn();
            column.Voc.Ppm1 = voc;
            column.Voc.Ppm2 = voc + 100;
            column.Voc.Ppm3 = voc + 200;
            column.Co2.Ppm1 = co2;
            column.Co2.Ppm2 = co2 + 200;
            column.Co2.Ppm3 = co2 + 400;
            return column;
        }

        [Fact]
        public void AutoSetpointPageShowsTheBoardsSensitivitiesAndResetsToMedium()
        {
            // The three columns differ in every threshold, so three values from the board match at
            // most one column.
            var table = new Table { High = Column(200, 600), Medium = Column(300, 800), Low = Column(400, 1000) };
            Designate(new CustomerSettings
            {
                SetpointsTable = table,
                SetDemand = new RangeSettingViewModel(),
                prmRomIdxRhSetPointval = 55
            });
            var page = new AutoSetpointSettingsViewModel();
            page.SetDepending(dataManager);
            var setpoints = new[] { ParameterNames.SaveSetpoint,
                ParameterNames.prmIdxVOC_SetDemandLow, ParameterNames.prmIdxVOC_SetDemandMedium, ParameterNames.prmIdxVOC_SetDemandHigh,
                ParameterNames.prmIdxCO2_SetDemandLow, ParameterNames.prmIdxCO2_SetDemandMedium, ParameterNames.prmIdxCO2_SetDemandHigh };
            // VOC 400, 500, 600 equal the Low column's VOC and CO2 600, 800, 1000 equal the High
            // column's CO2; 45 is the humidity setpoint.
            var board = new[] { 45u, 400u, 500u, 600u, 600u, 800u, 1000u };
            for (int i = 0; i < setpoints.Length; i++)
            {
                Board(setpoints[i], board[i].ToRaw());
            }

            Assert.Equal(45, page.Rh.Value);
            Assert.Equal(VocSetPointKind.Low, page.Voc.Selected.Value);
            Assert.Equal(VocSetPointKind.High, page.CO2.Selected.Value);
            Assert.Equal(board, Written(page, setpoints));
            // a setpoint the board reports after the save leaves the customer's table as it is
            Board(ParameterNames.prmIdxVOC_SetDemandLow, 450u.ToRaw());
            Assert.Equal(400u, table.Low.Voc.Ppm1);

            // The reset saves the customer's humidity 55 and the Medium column: VOC 300, 400, 500
            // and CO2 800, 1000, 1200.
            page.OnReset();
            Assert.Equal(new[] { 55u, 300u, 400u, 500u, 800u, 1000u, 1200u }, Written(page, setpoints));
        }

        [Fact]
        public void ExternalOverridePageShowsAndSavesTheInputsFunctionsAndResetsToTheCustomers()
        {
            // The customer's choices differ from the board's, so the reset's writes can be told
            // apart from the save's.
            Designate(new CustomerSettings { prmDI1OverrideUsingMode = (int)DigitalInput1Kind.FanStepFour, prmDI2OverrideUsingMode = (int)DigitalInput2Kind.SmokeAlarm });
            var page = new ExternalOverrideSettingsViewModel();
            page.SetDepending(dataManager);
            Board(ParameterNames.DI1_OVERRIDING_MODE, ((uint)DigitalInput1Kind.FanStepThree).ToRaw());
            Board(ParameterNames.DI2_OVERRIDING_MODE, ((uint)DigitalInput2Kind.FanStepZero).ToRaw());

            Assert.Equal(DigitalInput1Kind.FanStepThree, page.DI1.Selected.Value);
            Assert.Equal(DigitalInput2Kind.FanStepZero, page.DI2.Selected.Value);
            // The page saves the codes the board reported, 4 and 1.
            Assert.Equal(new[] { 4u, 1u }, Written(page, ParameterNames.DI1_OVERRIDING_MODE, ParameterNames.DI2_OVERRIDING_MODE));

            page.OnReset();
            // After the reset the page saves the customer's FanStepFour and SmokeAlarm as 5 and 0.
            Assert.Equal(new[] { 5u, 0u }, Written(page, ParameterNames.DI1_OVERRIDING_MODE, ParameterNames.DI2_OVERRIDING_MODE));
        }

        [Fact]
        public void DefrostPageSavesTheBoardsLimitsInTheirTypes()
        {
            // the page has no reset of its own: with TypeReset 1 its reset button changes nothing
            Designate(new CustomerSettings
            {
                OutdorTempLimit = new RangeSettingViewModel(), ExhaustTempLowLimit = new RangeSettingViewModel(),
                ExhaustTempUpLimit = new RangeSettingViewModel(), MinEfficiency = new RangeSettingViewModel(),
                MinTimeBeforeDefrost = new RangeSettingViewModel(), MinDefrostTime = new RangeSettingViewModel()
            });
            var page = new DefrostSettingsViewModel();
            page.SetDepending(dataManager);
            var limits = new[] { ParameterNames.DefrostOutTemp, ParameterNames.DefrostExhaustLow, ParameterNames.DefrostExhaustUp,
                ParameterNames.DefrostMinEffOff, ParameterNames.DefrostMinTimeBeforeDefr, ParameterNames.DefrostMinTimeOfDefrostHAL };
            // Three limits are floats and three are whole numbers; the save must hand back each
            // raw word as the board gave it, with no conversion to the other type.
            var board = new[] { (-3.5f).ToRaw(), 1.5f.ToRaw(), 5u.ToRaw(), 0.65f.ToRaw(), 45u.ToRaw(), 12u.ToRaw() };
            for (int i = 0; i < limits.Length; i++)
            {
                Board(limits[i], board[i]);
            }

            // The outdoor limit shows as the float -3.5.
            Assert.Equal(-3.5, page.OutdorTempLimit.Value);
            Assert.Equal(board.Select(r => r.RawValue), Written(page, limits));
        }

        [Fact]
        public void NightModePageShowsTheBoardsPeriodAndSavesItAsTheModeCommandAndTimes()
        {
            Designate(new CustomerSettings { prmNightModeEnable = false, prmNightModeStart = "23:00", prmNightModeEnd = "07:00" });
            var page = new NightModeViewModal();
            page.SetDepending(dataManager);
            // A unit mode word of 0x28 shows night mode as on, with the period 22:30 to 06:15.
            Board(ParameterNames.RamIdxUnitMode, 0x28u.ToRaw());
            Board(ParameterNames.RomIdxNightModeStartHour, 22u.ToRaw());
            Board(ParameterNames.RomIdxNightModeStartMin, 30u.ToRaw());
            Board(ParameterNames.RomIdxNightModeEndHour, 6u.ToRaw());
            Board(ParameterNames.RomIdxNightModeEndMin, 15u.ToRaw());
            var night = new[] { ParameterNames.RamIdxUnitMode, ParameterNames.RomIdxNightModeStartHour, ParameterNames.RomIdxNightModeStartMin,
                ParameterNames.RomIdxNightModeEndHour, ParameterNames.RomIdxNightModeEndMin };

            Assert.True(page.IsNightModeEnable);
            Assert.Equal(new TimeSpan(22, 30, 0), page.StartTime);
            // The mode word isn't echoed: 0x28 from the board is saved as 0x20, followed by the
            // hours and minutes as read.
            Assert.Equal(new[] { 0x20u, 22u, 30u, 6u, 15u }, Written(page, night));

            page.OnReset();
            // With the customer's night mode off and its period 23:00 to 07:00, the reset saves
            // 0x8020 and then 23, 0, 7 and 0.
            Assert.Equal(new[] { 0x8020u, 23u, 0u, 7u, 0u }, Written(page, night));
        }
    }
}
