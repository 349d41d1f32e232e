/*
 * Registers the configurator's services, windows and view models in a Unity container so they can
 * later be resolved by interface. Most registrations use ContainerControlledLifetimeManager, which
 * gives one shared instance per container. The splash and password windows and the password view
 * model have no lifetime manager, so Unity's default transient lifetime creates a new object on
 * each resolve. The action distributor is resolved right after its registration and registered
 * again as INotifier, so both interfaces give the same object. Designate has to run before
 * anything resolves from the container, since each later resolve depends on these mappings.
 */
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Configurator.Utils;
using Valbetra.Dornezo.Rtdb;
using Unity;
using Unity.Lifetime;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.View;
using Valbetra.Dornezo.Configurator.ViewModels;
using Valbetra.Dornezo.Core;

namespace Valbetra.Dornezo.Configurator
{
    public sealed class RelationsDefine
    {
        /// <summary>
        /// Steps run top to bottom, and later registrations that are instances need their
        /// dependencies constructed first, so reordering the instance lines can break construction.
        /// </summary>
        public void Designate(UnityContainer container)
        {
            container
                .RegisterType<IActionDistributor, ActionDistributor>(new ContainerControlledLifetimeManager());

            // Resolving here creates the singleton now, so the same object can be registered as
            // INotifier; the cast only holds while IActionDistributor is mapped to
            // ActionDistributor above.
            var distrebutor = (ActionDistributor) container.Resolve<IActionDistributor>();
            container
                .RegisterInstance<INotifier>(distrebutor);

            container
                .RegisterType<IAccountManager, AccountManager>(new ContainerControlledLifetimeManager())
                .RegisterType<IPoliceman, Policeman>(new ContainerControlledLifetimeManager())
                .RegisterType<IXmlRtdbHandler, XmlRtdbHandler>(new ContainerControlledLifetimeManager());

            // The storage is created before the database because RealTimeDataBase takes it in its
            // constructor, and both then stay shared for the container's lifetime.
            var dataStorage = new RtdbConstStorage();
            container
                .RegisterInstance(dataStorage, new ContainerControlledLifetimeManager());

            var dataBase = new RealTimeDataBase(dataStorage);
            container
                .RegisterInstance(dataBase, new ContainerControlledLifetimeManager())
                .RegisterInstance(new WeekProgramEditorViewModel(), new ContainerControlledLifetimeManager());

            // Splash and password windows are transient, so each resolve opens a fresh window,
            // while the configurator window is shared.
            container
                .RegisterType<ISplashView, SplashWindow>()
                .RegisterType<IPasswordView, PasswordWindow>()
                .RegisterType<IConfiguratorView, ConfiguratorWindow>(new ContainerControlledLifetimeManager());

            container
                .RegisterType<ISplashViewModel, SplashViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<IConfiguratorViewModel, ConfiguratorViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<IPasswordViewModel, PasswordViewModel>()
                .RegisterType<IDatabaseViewModel, DatabaseViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<IHelpViewModel, HelpViewModel>(new ContainerControlledLifetimeManager());

            container
                .RegisterType<IMainTabViewModel, MainTabViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<IDiagramViewModel, DiagramViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<IGeneralInformationViewModel, GeneralInformationViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<IBoardInfoViewModal, BoardInfoViewModal>(new ContainerControlledLifetimeManager())
                .RegisterType<ISoftwareUpgradeViewModel,SoftwareUpgradeViewModel>(new ContainerControlledLifetimeManager());

            container
                .RegisterType<IAlarmLogViewModel, AlarmLogViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<ICalibrationViewModel, CalibrationViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<IPlotViewModel, PlotViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<IBoardCommunicationViewModel, BoardCommunicationViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<IManualCalibrationViewModel, ManualCalibrationViewModel>(new ContainerControlledLifetimeManager());

            container
                .RegisterType<ISettingsViewModel, SettingsViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<ITestViewModel, TestViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<IDemandModeViewModel, DemandModeViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<IAlarmsBarViewModel, AlarmsBarViewModel>(new ContainerControlledLifetimeManager());

            container
                .RegisterType<IDeviceRunner, DeviceRunner>(new ContainerControlledLifetimeManager())
                .RegisterType<GeneralController>(new ContainerControlledLifetimeManager());

            container
                .RegisterType<ISystemSettings, SystemSettings>(new ContainerControlledLifetimeManager());
        }
    }
}
