/*
 * Top-level view model that resolves every panel view model once, in its constructor, from the
 * shared Unity container and exposes each through a read-only property. It keeps the view only to
 * hand out that view's Dispatcher. It subscribes to the help panel's two language-change events
 * and answers both with a restart prompt. The two-argument variant shows the prompt in the newly
 * chosen language by swapping the thread's UI culture around the message box.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

using GalaSoft.MvvmLight;

using Unity;

using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Configurator.ViewModels;
using Valbetra.Dornezo.Configurator.Properties;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// Configurator View Model.
    /// </summary>
    public class ConfiguratorViewModel : ViewModelBase, IConfiguratorViewModel
    {
        #region Fields

        /// <summary>
        /// Held only so Dispatcher can return the view's dispatcher; it is never null after
        /// construction.
        /// </summary>
        private readonly IConfiguratorView view;

        #region Models

        private readonly IBoardCommunicationViewModel boardCommViewModel;

        private readonly IManualCalibrationViewModel manualCalibrationViewModel;

        private readonly IPlotViewModel plotViewModel;

        private readonly ICalibrationViewModel calibrationViewModel;

        private readonly IAlarmLogViewModel alarmLogViewModel;

        private readonly IDatabaseViewModel databaseViewModel;

        private readonly IHelpViewModel helpViewModel;

        private readonly IMainTabViewModel mainTabViewModel;

        private readonly ISoftwareUpgradeViewModel softwareUpgradeViewModel;

        private readonly IGeneralInformationViewModel generalInformationViewModel;

        private readonly ISettingsViewModel settingsViewModel;
        private readonly ITestViewModel testsViewModel;
        private readonly IDemandModeViewModel demandViewModel;
        private readonly IAlarmsBarViewModel alarmsBar;

        #endregion Models

        #endregion Fields

        #region Constructors

        /// <summary>
        ///DI constructor
        /// </summary>
        /// <param name="view"><see cref="IConfiguratorView"/></param>
        public ConfiguratorViewModel(IConfiguratorView view)
        {
            // The view is checked up front because Dispatcher later reads view.Dispatcher without
            // a check.
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            this.view = view;

            // The container registrations decide whether these instances are shared with other
            // code; this class only keeps the references it receives.
            databaseViewModel = InstanceManager.Container.Resolve<IDatabaseViewModel>();

            helpViewModel = InstanceManager.Container.Resolve<IHelpViewModel>();
            // The handlers are attached through the HelpViewModel property, which returns
            // helpViewModel. That field is assigned on the line above, so moving these
            // subscriptions earlier would dereference null.
            HelpViewModel.LanguageChanged += LanguageChanged;
            HelpViewModel.LanguageChangedNew += LanguageChangedNew;

            mainTabViewModel = InstanceManager.Container.Resolve<IMainTabViewModel>();

            softwareUpgradeViewModel = InstanceManager.Container.Resolve<ISoftwareUpgradeViewModel>();

            alarmLogViewModel = InstanceManager.Container.Resolve<IAlarmLogViewModel>();

            calibrationViewModel = InstanceManager.Container.Resolve<ICalibrationViewModel>();

            plotViewModel = InstanceManager.Container.Resolve<IPlotViewModel>();

            boardCommViewModel = InstanceManager.Container.Resolve<IBoardCommunicationViewModel>();

            manualCalibrationViewModel = InstanceManager.Container.Resolve<IManualCalibrationViewModel>();

            generalInformationViewModel = InstanceManager.Container.Resolve<IGeneralInformationViewModel>();

            settingsViewModel = InstanceManager.Container.Resolve<ISettingsViewModel>();

            testsViewModel = InstanceManager.Container.Resolve<ITestViewModel>();

            demandViewModel = InstanceManager.Container.Resolve<IDemandModeViewModel>();

            alarmsBar = InstanceManager.Container.Resolve<IAlarmsBarViewModel>();
            
            //// Set default visibilities
            ManualCalibrationViewModel.IsVisible = true;
            // Default visibility: the manual calibration panel is shown and the calibration panel
            // is hidden. This must come after the resolves, because both properties read the
            // fields assigned there.
            CalibrationViewModel.IsVisible = false;
        }

        #endregion Constructors

        #region Private methods

        #region Implement IConfiguratorViewModel

        /// <summary>
        /// Owner <see cref="Dispatcher"/>
        /// </summary>
        public Dispatcher Dispatcher
        {
            // Lets code that holds only this view model marshal work onto the UI thread that owns
            // the view.
            get { return view.Dispatcher; }
        }

        /// <summary>
        /// Models.BoardCommunication panel.
        /// </summary>
        public IBoardCommunicationViewModel BoardCommViewModel
        {
            get { return boardCommViewModel; }
        }

        /// <summary>
        /// ManualCalibration panel.
        /// </summary>
        public IManualCalibrationViewModel ManualCalibrationViewModel
        {
            get { return manualCalibrationViewModel; }
        }

        /// <summary>
        /// Plot panel.
        /// </summary>
        public IPlotViewModel PlotViewModel
        {
            get { return plotViewModel; }
        }

        /// <summary>
        /// Models.Calibration panel.
        /// </summary>
        public ICalibrationViewModel CalibrationViewModel
        {
            get { return calibrationViewModel; }
        }

        /// <summary>
        /// AlarmLog panel.
        /// </summary>
        public IAlarmLogViewModel AlarmLogViewModel
        {
            get { return alarmLogViewModel; }
        }

        /// <summary>
        /// Database panel.
        /// </summary>
        public IDatabaseViewModel DatabaseViewModel
        {
            get { return databaseViewModel; }
        }

        /// <summary>
        /// Help panel.
        /// </summary>
        public IHelpViewModel HelpViewModel
        {
            get { return helpViewModel; }
        }

        /// <summary>
        /// Main tab panel.
        /// </summary>
        public IMainTabViewModel MainTabViewModel
        {
            get { return mainTabViewModel; }
        }

        /// <summary>
        /// BoardUpdate panel.
        /// </summary>
        public ISoftwareUpgradeViewModel SoftwareUpgradeViewModel
        {
            get { return softwareUpgradeViewModel; }
        }

        /// <summary>
        /// ShortStatusView (the top side) of ConfiguratorView.
        /// </summary>
        public IGeneralInformationViewModel GeneralInformationViewModel
        {
            get { return generalInformationViewModel; }
        }

        /// <summary>
        /// Like the other panel properties, this is a plain getter over a field set once in the
        /// constructor, so it never changes afterwards.
        /// </summary>
        public ISettingsViewModel SettingsViewModel
        {
            get { return settingsViewModel; }
        }

        public ITestViewModel TestsViewModel
        {
            get { return testsViewModel; }
        }

        public IDemandModeViewModel DemandModeViewModel
        {
            get { return demandViewModel;}
        }

        public IAlarmsBarViewModel AlarmsBarViewModel
        {
            get { return alarmsBar; }
        }
        #endregion Implement IConfiguratorViewModel

        /// <summary>
        /// Handler for the parameterless event. It shows the restart prompt with resources in the
        /// current UI culture and does not change any culture.
        /// </summary>
        private void LanguageChanged()
        {
            CustomMessageBox.Show(Resources.Main_RestartApplicationMessage,
                                  Resources.Main_RestartApplicationMessageTitle,
                                  MessageBoxButton.OK,
                                  MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// Handler that receives both culture names. It switches the thread's UI culture to newLang
        /// so the resource lookups below resolve in the new language, then switches back to
        /// curLang.
        /// </summary>
        private void LanguageChangedNew(string curLang, string newLang)
        {
            // The CultureInfo constructor throws CultureNotFoundException for an unknown name, in
            // which case no prompt is shown.
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(newLang);
            CustomMessageBox.Show(Resources.Main_RestartApplicationMessage,
                                  Resources.Main_RestartApplicationMessageTitle,
                                  MessageBoxButton.OK,
                                  MessageBoxImage.Asterisk);
            // Restoring curLang keeps the rest of the running UI on the old language. For example,
            // with curLang "en-US" and newLang "de-DE", only the prompt uses German resources,
            // with the usual resource fallback, and the thread then returns to en-US.
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(curLang);
        }

        #endregion Private methods
    }
}
