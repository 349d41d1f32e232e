/*
 * Tests the status bar view model. One test checks that the role and demo mode reach it through
 * the property and through the action distributor's notification. The other checks that in board
 * mode, once joined to a data manager, it builds the board name from consecutive raw name
 * parameters.
 */
using System.Collections.Generic;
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
    public class StatusBarTests
    {
        [Fact]
        public void StatusBarShowsTheRoleSetAfterBindingAndDemoModeOnceTheSplashReportsIt()
        {
            // Program registers the view model as an observer; GeneralController sets the role, the splash notifies in demo mode
            var distributor = new ActionDistributor();
            var vm = new GeneralInformationViewModel();
            distributor.RegisterObserver(vm);
            var changed = new List<string>();
            vm.PropertyChanged += (sender, args) => changed.Add(args.PropertyName);

            // The role is set after the view model is registered, and setting it also raises a
            // change for StringRole.
            vm.Role = Roles.Installer;
            distributor.Notify(ApplicationEventTypes.SwitchedToDemo, new InformedEventArgs());

            Assert.Contains("StringRole", changed);
            Assert.Equal(Resources.Authentication_LoginName_Installer, vm.StringRole);
            Assert.True(vm.IsDemo);
        }

        [Fact]
        public void StatusBarOfABoardShowsTheNameTheBoardHolds()
        {
            // as GeneralController.Init joins them in board mode
            var rtdb = new RealTimeDataBase(new RtdbConstStorage());
            var dataManager = new DataManager(rtdb);
            dataManager.Init();
            dataManager.AppInfo.Mode = AppWorkMode.Board;
            var statusBar = new GeneralInformationViewModel();
            ((IRtdbDependent)statusBar).SetDepending(dataManager);

            // The name's raw words go to BoardName1 and the parameter names that follow it in
            // order, one word each, and the view model joins them back into the string.
            var name = "Aerastar 400".Utf8StringToRaw();
            for (var i = 0; i < name.Length; i++)
            {
                rtdb.SetNewData(new ParameterRawData(ParameterNames.BoardName1 + i, name[i].ToRaw()));
            }

            Assert.Equal("Aerastar 400", statusBar.BoardName);
        }
    }
}
