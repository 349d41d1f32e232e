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
    /// The house settings page and the preheater test page, joined in InstanceManager.Container as RelationsDefine joins them.
    /// </summary>
    [Collection("InstanceManager.Container")]
    public class HouseAndPreheaterPagesTests
    {
        // SystemSettings reads its files from a Windows path: one unit with no default database is handed over here
        private sealed class OneUnitSystemSettings : ISystemSettings
        {
            private readonly CustomerSettings customer = new CustomerSettings();
            private readonly UnitSettings[] units = { new UnitSettings { UnitId = 1, UnitName = "1" } };

            public int CurrentUnit { get; set; }

            public bool IsDemoSettings { get; set; }

            public CustomerSettings CustomerSettings
            {
                get { return customer; }
            }

            public IEnumerable<UnitSettings> UnitsSettings
            {
                get { return units; }
            }

            public UnitSettings GetUnitSettings(int id)
            {
                return units[0];
            }

            public IEnumerable<ParameterWithRange> OpenUnitDefaultSettings(string unitName)
            {
                return new ParameterWithRange[0];
            }

            public ParameterRawData[] GetParameterRawData(IEnumerable<ParameterWithRange> parameterWithRanges)
            {
                return parameterWithRanges.Select(p => p.ParameterRawData).ToArray();
            }
        }

        private static RealTimeDataBase Designate()
        {
            var container = InstanceManager.Container;
            container.RegisterType<IPoliceman, Policeman>(new ContainerControlledLifetimeManager());
            var dataStorage = new RtdbConstStorage();
            var rtdb = new RealTimeDataBase(dataStorage);
            container.RegisterInstance(dataStorage, new ContainerControlledLifetimeManager());
            container.RegisterInstance(rtdb, new ContainerControlledLifetimeManager());
            container.RegisterInstance<ISystemSettings>(new OneUnitSystemSettings(), new ContainerControlledLifetimeManager());
            return rtdb;
        }

        [Fact]
        public void HousingChoiceStaysAndSavesStepZeroEnabledOnlyForSocialHousing()
        {
            Designate();
            var house = new HouseSettingsViewModel();
            // BoardInfoViewModal.BoardTypeChanged shows the fan steps once the board's type is read
            house.BoardSystemHandle(null);
            house.Fireplace.SetSelected(FireplaceInHouse.NotPresent);

            // the combo's Selected setter raises the same Changed as SetSelected (its message-box check needs WPF)
            house.Housing.SetSelected(HousingKind.Social);
            Assert.Equal(HousingKind.Social, house.Housing.Selected.Value);
            Assert.True(house.IsSocial);
            var writes = house.GetRtdbData().ToDictionary(p => p.Name, p => p.Data);
            Assert.Equal(RtdbDataConverter.ToRaw(0x01000000), writes[ParameterNames.FANStep0Setting]);

            house.Housing.SetSelected(HousingKind.NonSocial);
            Assert.Equal(HousingKind.NonSocial, house.Housing.Selected.Value);
            writes = house.GetRtdbData().ToDictionary(p => p.Name, p => p.Data);
            Assert.Equal(RtdbDataConverter.ToRaw(0), writes[ParameterNames.FANStep0Setting]);

            Assert.Equal(Resources.SettingsTab_Parts_HouseTitle.ToUpper(), house.Title);
        }

        [Fact]
        public void DatabaseTabWritesBackThePreheaterTestValuesUnclamped()
        {
            var rtdb = Designate();
            var preheater = new PreheatTestViewModel();
            var database = new DatabaseViewModel();
            var tests = new List<ParameterRawData>();
            preheater.SetTestType += prds => tests.AddRange(prds);
            ParameterRawData[] written = null;
            database.WriteRequest += prds => written = prds;

            preheater.ZeroPreheaterCommand.Execute(null);
            preheater.MaxPreheaterCommand.Execute(null);
            preheater.EndPreheaterTestCommand.Execute(null);
            Assert.Equal(3, tests.Count);

            // the board reports each test value back; the user writes the shown value again from the database tab
            var row = database.WritableParameters.Single(p => p.ParamName == ParameterNames.MP_B0_TEST_LMT_T2);
            row.IsSelected = true;
            foreach (var test in tests)
            {
                rtdb.SetNewData(test);
                row.Editor = row.Value;
                database.WriteCommand.Execute(null);
                Assert.Equal(test.Data, written.Single().Data);
            }
        }
    }
}
