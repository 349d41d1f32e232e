/*
 * Declares what the main window binds to: the WPF Dispatcher of its UI thread and one view model
 * for each tab or panel, each exposed read-only through its interface. The Dispatcher gives access
 * to the window's thread for work that starts elsewhere.
 */
using System.Windows.Threading;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// View model of the main window: the panels of its tabs and the dispatcher of the window.
    /// </summary>
    public interface IConfiguratorViewModel
    {
        Dispatcher Dispatcher { get; }

        IBoardCommunicationViewModel BoardCommViewModel { get; }

        IManualCalibrationViewModel ManualCalibrationViewModel { get; }

        IPlotViewModel PlotViewModel { get; }

        ICalibrationViewModel CalibrationViewModel { get; }

        IAlarmLogViewModel AlarmLogViewModel { get; }

        IDatabaseViewModel DatabaseViewModel { get; }

        IHelpViewModel HelpViewModel { get; }

        IMainTabViewModel MainTabViewModel { get; }

        ISoftwareUpgradeViewModel SoftwareUpgradeViewModel { get; }

        IGeneralInformationViewModel GeneralInformationViewModel { get; }

        ISettingsViewModel SettingsViewModel { get; }

        ITestViewModel TestsViewModel { get; }

        IDemandModeViewModel DemandModeViewModel { get; }

        IAlarmsBarViewModel AlarmsBarViewModel { get; }
    }
}
