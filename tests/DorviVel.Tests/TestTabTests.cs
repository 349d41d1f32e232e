/*
 * Tests the preheater test view model. It registers its dependencies in the shared container and
 * joins it to a data manager, then captures what its commands hand to SetTypeType's subscriber.
 * Each captured value is then fed back into the database and written again through the database
 * tab, which must hand it over unchanged. Last, the test checks how the duty cycle and supply
 * temperature are shown.
 */
using System.Collections.Generic;
using System.Linq;
using Unity;
using Unity.Lifetime;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Configurator.ViewModels;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;
using Xunit;

namespace DorviVel.Tests
{
    /// <summary>
    /// The tests tab. BypassTestViewModel holds a WPF Visibility and can't be loaded here.
    /// </summary>
    [Collection("InstanceManager.Container")]
    public class TestTabTests
    {
        [Fact]
        public void PreheaterTestWritesItsPowerStepsWithinTheirRangeAndShowsTheDutyCycleAndTheSupplyTemperature()
        {
            // The container is shared with the other classes in the collection; these
            // registrations replace any an earlier test left there.
            var container = InstanceManager.Container;
            container.RegisterType<IPoliceman, Policeman>(new ContainerControlledLifetimeManager());
            var dataStorage = new RtdbConstStorage();
            var rtdb = new RealTimeDataBase(dataStorage);
            container.RegisterInstance(dataStorage, new ContainerControlledLifetimeManager());
            container.RegisterInstance(rtdb, new ContainerControlledLifetimeManager());
            container.RegisterInstance<ISystemSettings>(new CustomerSystemSettings(new CustomerSettings()), new ContainerControlledLifetimeManager());
            var dataManager = new DataManager(rtdb);
            dataManager.Init();
            var preheat = new PreheatTestViewModel();
            preheat.SetDepending(dataManager);
            var written = new List<ParameterRawData>();
            // GeneralController writes to the board what SetTestType hands over
            preheat.SetTestType += data => written.AddRange(data);

            // The three commands hand over 1, 101 and 0, all for MP_B0_TEST_LMT_T2.
            preheat.ZeroPreheaterCommand.Execute(null);
            preheat.MaxPreheaterCommand.Execute(null);
            preheat.EndPreheaterTestCommand.Execute(null);

            Assert.All(written, p => Assert.Equal(ParameterNames.MP_B0_TEST_LMT_T2, p.Name));
            Assert.Equal(new[] { 1u, 101u, 0u }, written.Select(p => p.Data.RawValue));

            // the board reports each test value back; written again from the database tab, it is not clamped
            var database = new DatabaseViewModel();
            ParameterRawData[] rewritten = null;
            database.WriteRequest += prds => rewritten = prds;
            var row = database.WritableParameters.Single(p => p.ParamName == ParameterNames.MP_B0_TEST_LMT_T2);
            row.IsSelected = true;
            foreach (var test in written)
            {
                rtdb.SetNewData(test);
                // Copying the row's shown value into its editor and writing it must give back the
                // exact raw value the test wrote, 101 included.
                row.Editor = row.Value;
                database.WriteCommand.Execute(null);
                Assert.Equal(test.Data, rewritten.Single().Data);
            }

            rtdb.SetNewData(new ParameterRawData(ParameterNames.CURRENT_PREHEATER_POWER, 45u.ToRaw()));
            rtdb.SetNewData(new ParameterRawData(ParameterNames.TEMPERATURE_2, 18.2f.ToRaw()));
            // The duty cycle shows as a whole percent, and 18.2 degrees shows as 18.
            Assert.Equal("45 %", preheat.PreheaterState);
            Assert.Equal("18° C", preheat.PreheaterSupply);
        }
    }
}
