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
        public void PreheaterTestWritesItsPowerStepsAndShowsTheDutyCycleAndTheSupplyTemperature()
        {
            InstanceManager.Container.RegisterType<IPoliceman, Policeman>(new ContainerControlledLifetimeManager());
            var rtdb = new RealTimeDataBase(new RtdbConstStorage());
            var dataManager = new DataManager(rtdb);
            dataManager.Init();
            var preheat = new PreheatTestViewModel();
            preheat.SetDepending(dataManager);
            var written = new List<ParameterRawData>();
            // GeneralController writes to the board what SetTestType hands over
            preheat.SetTestType += data => written.AddRange(data);

            preheat.ZeroPreheaterCommand.Execute(null);
            preheat.MaxPreheaterCommand.Execute(null);
            preheat.EndPreheaterTestCommand.Execute(null);

            Assert.All(written, p => Assert.Equal(ParameterNames.MP_B0_TEST_LMT_T2, p.Name));
            Assert.Equal(new[] { 1u, 101u, 0u }, written.Select(p => p.Data.RawValue));

            rtdb.SetNewData(new ParameterRawData(ParameterNames.CURRENT_PREHEATER_POWER, 45u.ToRaw()));
            rtdb.SetNewData(new ParameterRawData(ParameterNames.TEMPERATURE_2, 18.2f.ToRaw()));
            Assert.Equal("45 %", preheat.PreheaterState);
            Assert.Equal("18° C", preheat.PreheaterSupply);
        }
    }
}
