using System.Collections.Generic;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Configurator.Properties;
using Valbetra.Dornezo.Configurator.ViewModels;
using Valbetra.Dornezo.Core;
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

            vm.Role = Roles.Installer;
            distributor.Notify(ApplicationEventTypes.ApplicationReady, new InformedEventArgs());

            Assert.Contains("StringRole", changed);
            Assert.Equal(Resources.Authentication_LoginName_Installer, vm.StringRole);
            Assert.True(vm.IsDemo);
        }
    }
}
