/*
 * Start screen that scans for devices and lets the user pick one, checks it, asks for a password
 * and then opens the main configurator. The constructor scans at once, and NextCommand can run
 * only while at least one device was found. ShowUserValidation checks the customer id, unit type
 * and database generation before the password dialog. Then StartWork wires the main view,
 * initializes GeneralController, sets the role, shows the main window, raises HideWindow and runs
 * Raid. Demo mode skips the device checks and starts with no port. Choosing a UI language asks to
 * restart the application.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Valbetra.Dornezo.Configurator.Models;
using System.Collections.ObjectModel;
using Valbetra.Dornezo.Configurator.Policy;
using GalaSoft.MvvmLight.Command;
using Unity;
using Valbetra.Dornezo.Configurator.View;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Configurator.Properties;
using System.Windows.Controls;
using System.Threading;
using System.Globalization;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    [Localizable(true)]
    internal sealed class SplashViewModel : ViewModelLocal, ISplashViewModel
    {
        #region Fields
        private readonly ICommand nextCmd;
        private readonly ICommand demoCmd;
        private readonly IDeviceRunner deviceRunner;
        private readonly ObservableCollection<DeviceDescriptor> descriptors;
        private int selectedIndex;
        private readonly ICommand rescanCmd;
        private readonly ISystemSettings systemSettings;
        /// <summary>
        /// Backing delegate for HideWindow; StartWork invokes it after the main window is shown.
        /// </summary>
        private Action hideWindow;
        /// <summary>
        /// Culture names held during a language switch: the one to restore on cancel, and the one
        /// chosen.
        /// </summary>
        string curLang = "";
        string newLang = "";

        #endregion Fields

        #region Constructors

        /// <summary>
        /// The first device scan runs synchronously inside the constructor, so the list is filled
        /// before any view binds.
        /// </summary>
        public SplashViewModel(IDeviceRunner runner)
        {
            systemSettings = InstanceManager.Container.Resolve<ISystemSettings>();
            deviceRunner = runner;
            rescanCmd = new RelayCommand(DoRescanCommand);
            // NextCommand's can-execute is tied to AnyDevice, so it stays disabled while the scan
            // finds nothing.
            nextCmd = new RelayCommand(ShowUserValidation, () => AnyDevice);
            demoCmd = new RelayCommand(IntoDemoMode);
            descriptors = new ObservableCollection<DeviceDescriptor>();
            selectedIndex = 0;
            DoRescanCommand();
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Rebuilds the list in place and resets the selection to the first entry. The
        /// notifications after that are needed because DeviceFound, FoundBackground, AnyDevice and
        /// DeviceCount are all computed from descriptors and never stored.
        /// </summary>
        private void DoRescanCommand()
        {
            descriptors.Clear();
            var devices = deviceRunner.FindDevice();
            foreach(var dev in devices)
                descriptors.Add(dev);
            SelectedIndex = 0;
            RaisePropertyChanged("Descriptors");
            RaisePropertyChanged("DeviceFound");
            RaisePropertyChanged("FoundBackground");
            RaisePropertyChanged("AnyDevice");
            RaisePropertyChanged("DeviceCount");
        }

        public event Action HideWindow
        {
            add { hideWindow += value; }
            remove { hideWindow -= value; }
        }

        #endregion Events

        #region ISplashViewModel Implementation

        public ICommand NextCommand
        {
            get { return nextCmd; }
        }

        public ICommand DemoCommand
        {
            get { return demoCmd; }
        }

        public ICommand RescanCommand
        {
            get { return rescanCmd; }
        }

        [Localizable(false)]
        public int SelectedIndex
        {
            get { return selectedIndex; }
            // Also raises BoardName, because that property is read from descriptors at this index.
            set
            {
                selectedIndex = value;
                RaisePropertyChanged("SelectedIndex");
                RaisePropertyChanged("BoardName");
            }
        }

        public string BoardName
        {
            get { return descriptors[SelectedIndex].BoardName; }
        }

        [Localizable(false)]
        public IEnumerable<DeviceDescriptor> Descriptors
        {
            get { return descriptors; }
        }

        public bool AnyDevice
        {
            get { return DeviceCount > 0; }
        }

        public int DeviceCount
        {
            get { return descriptors.Count; }
        }

        public Brush FoundBackground
        {
            // A red background flags an empty scan; otherwise the background is transparent.
            get { return (DeviceCount == 0) ? Brushes.Red : Brushes.Transparent; }
        }

        public string DeviceFound
        {
            // Shows the not-found message when the list is empty; otherwise the found message
            // formatted with the count, e.g. 2 devices gives the found text with 2.
            get { return (DeviceCount == 0) ? Resources.Splash_DeviceNotFoundMessage : string.Format(Resources.Splash_DeviceFound,DeviceCount); }
        }

        #endregion ISplashViewModel Implementation

        #region Private Methods

        /// <summary>
        /// The checks run in order. A customer id other than 2 warns and stops. An unknown unit
        /// type warns and stops, except SystemType 0xFF, which is accepted without unit settings.
        /// </summary>
        private void ShowUserValidation()
        {
            var dev = descriptors[SelectedIndex];

            if (dev.CustomerId != 2)
            {
                string messages = Resources.Splashl_WarningCastomerIdMessage;
                CustomMessageBox.Show(messages, Resources.Splash_WarningMessageWindowTitle,
                                MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }


            if (systemSettings.GetUnitSettings(dev.SystemType) == null && dev.SystemType != 0xFF)
            {
                string messages = string.Format(Resources.Splashl_WarningUnitdMessage, dev.SystemType);
                CustomMessageBox.Show(messages, Resources.Splash_WarningMessageWindowTitle,
                                MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // CurrentUnit and CustomerID are set here, before the password dialog, so they stay
            // set even if the user cancels it.
            systemSettings.CurrentUnit = dev.SystemType;
            SystemNumberRtdbDataHandler.CustomerID = dev.CustomerId;


            var constRtdb = InstanceManager.Container.Resolve<RtdbConstStorage>();
            // A database generation mismatch only warns, then carries on to the password step. The
            // message shows this assembly's version, the firmware version and both generation ids.
            if (dev.RtdbGenerateVersion != constRtdb.DbGenerationId)
            {
                string messages = string.Format(Resources.Splashl_WarningRtdbIdMessage,
                    Assembly.GetExecutingAssembly().GetName().Version, dev.FirmwareVersion,
                    constRtdb.DbGenerationId, dev.RtdbGenerateVersion);
                CustomMessageBox.Show(messages, Resources.Splash_WarningMessageWindowTitle,
                                MessageBoxButton.OK, MessageBoxImage.Warning);
            }

            var pwdWnd = new PasswordWindow();

            var pwd = InstanceManager.Container.Resolve<IPasswordViewModel>();
            pwdWnd.SetViewModel(pwd);

            // ShowDialog returns a nullable bool, and only an explicit true proceeds. Cancelling
            // or closing the dialog leaves the splash open.
            bool? res = pwdWnd.ShowDialog();
            if (res.HasValue && res.Value)
            {
                Account curAcc = pwd.GetAccont();
                StartWork(AppWorkMode.Board, curAcc, dev.Port);
            }
        }

        /// <summary>
        /// The view model is attached and GeneralController initialized before the main window is
        /// shown. The role is set before Raid runs, and HideWindow fires between Show and Raid.
        /// Only in demo mode is a SwitchedToDemo notification sent, last.
        /// </summary>
        private void StartWork(AppWorkMode workMode, Account curAccount, string portName)
        {
            var mainWnd = InstanceManager.Container.Resolve<IConfiguratorView>();
            var mainModel = InstanceManager.Container.Resolve<IConfiguratorViewModel>();
            mainWnd.SetViewModel(mainModel);
            var gc = InstanceManager.Container.Resolve<GeneralController>();
            gc.Init(workMode, curAccount, portName);
            var police = InstanceManager.Container.Resolve<IPoliceman>();
            police.SetRole(curAccount.Role);
            mainWnd.Show();
            if (hideWindow != null) hideWindow();
            police.Raid();

            if (workMode == AppWorkMode.Demo)
            {
                var notifier = InstanceManager.Container.Resolve<INotifier>();
                notifier.Notify(ApplicationEventTypes.SwitchedToDemo, new InformedEventArgs());
            }
        }

        /// <summary>
        /// No device checks here. IsDemoSettings and CustomerID are set only after the password is
        /// accepted, and no port name is passed.
        /// </summary>
        private void IntoDemoMode()
        {
            var pwdWnd = new PasswordWindow();

            var pwd = InstanceManager.Container.Resolve<IPasswordViewModel>();
            pwdWnd.SetViewModel(pwd);

            bool? res = pwdWnd.ShowDialog();
            if (res.HasValue && res.Value)
            {
                systemSettings.IsDemoSettings = true; 
                SystemNumberRtdbDataHandler.CustomerID = (uint)systemSettings.CustomerSettings.CustomerId;
                Account curAcc = pwd.GetAccont();
                StartWork(AppWorkMode.Demo, curAcc, null);
            }
        }

        /// <summary>
        /// Selecting the saved culture does nothing. Otherwise the thread UI culture switches
        /// first, so the prompt's resource strings come from the new language. OK saves the
        /// culture, starts a new instance and shuts this one down. Cancel restores the previous
        /// culture.
        /// </summary>
        public void Combo_SelectedLanguage(object sender, SelectionChangedEventArgs args)
         {
             ComboBox comboBox = sender as ComboBox;
             string selectedLang = comboBox.SelectedItem as string;

             if (( selectedLang != Settings.Default.UICulture ))
             {
                 this.curLang = Settings.Default.UICulture;
                 this.newLang = selectedLang;
                 Thread.CurrentThread.CurrentUICulture = new CultureInfo(newLang);

                 if (CustomMessageBox.Show(Resources.Main_RestartApplicationMessage,
                          Resources.Main_RestartApplicationMessageTitle,
                          MessageBoxButton.OKCancel, MessageBoxImage.Asterisk) == MessageBoxResult.OK)
                 {
                     Settings.Default.UICulture = selectedLang;
                     Settings.Default.Save();
                     System.Windows.Forms.Application.Restart();
                     System.Windows.Application.Current.Shutdown();
                 }
                 else
                 {
                     Thread.CurrentThread.CurrentUICulture = new CultureInfo(curLang);
                 }
             }
         }

         /// <summary>
         /// Setter-only binding target. The culture name comes from the ComboBoxItem's Tag, and the
         /// switch, prompt and restart follow the same steps as Combo_SelectedLanguage.
         /// </summary>
         public ComboBoxItem SelectedLanguage
         {
             set
             {
                 string selectedLang = value.Tag.ToString();
                 
                 if (( selectedLang != Settings.Default.UICulture ))
                 {
                     this.curLang = Settings.Default.UICulture;
                     this.newLang = selectedLang;
                     Thread.CurrentThread.CurrentUICulture = new CultureInfo(newLang);

                     if (CustomMessageBox.Show(Resources.Main_RestartApplicationMessage,
                              Resources.Main_RestartApplicationMessageTitle,
                              MessageBoxButton.OKCancel, MessageBoxImage.Asterisk) == MessageBoxResult.OK)
                     {
                         Settings.Default.UICulture = selectedLang;
                         Settings.Default.Save();
                         System.Windows.Forms.Application.Restart();
                         System.Windows.Application.Current.Shutdown();
                     }
                     else
                     {
                         Thread.CurrentThread.CurrentUICulture = new CultureInfo(curLang);
                     }
                 }
             }
         }

         /// <summary>
         /// Shows the restart prompt in the new language with OK only and then restores the old
         /// culture. It always restarts, whatever the user does.
         /// </summary>
         void LanguageChangedNew(string curLang, string newLang)
         {
             Thread.CurrentThread.CurrentUICulture = new CultureInfo(newLang);
             CustomMessageBox.Show(Resources.Main_RestartApplicationMessage,
                     Resources.Main_RestartApplicationMessageTitle, MessageBoxButton.OK, MessageBoxImage.Asterisk);
             Thread.CurrentThread.CurrentUICulture = new CultureInfo(curLang);
             System.Windows.Forms.Application.Restart();
             System.Windows.Application.Current.Shutdown();
         }

        #endregion Private Methods
    }
}
