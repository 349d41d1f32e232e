using System;
using System.Collections.ObjectModel;
using System.Linq;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Configurator.Properties;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;
using System.Collections.Generic;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Unity;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// Settings tab. Holds the settings parts and the selected one, and turns Save, Load and Reset
    /// into events that carry device parameters; other code subscribes to those events.
    /// </summary>
    public class SettingsViewModel : CitizenViewModel, ISettingsViewModel
    {
        public readonly IBoardInfoViewModal boardInfoViewModal;

        private readonly NetworkSettingsViewModel networkSettingsViewModel;

        private readonly ObservableCollection<SettingPartViewModel> settingParts;

        private SettingPartViewModel currentSettingPart;

        private readonly ICommand saveCmd;

        private readonly ICommand loadCmd;

        private readonly WeekProgramEditorViewModel weekProgramEditorViewModel;

        private readonly AfterheatSettingsViewModel afterheatViewModel;

        private readonly HouseSettingsViewModel houseViewModel;

        private readonly ExternalOverrideSettingsViewModel extOverViewModel;

        private readonly BypassSettingsViewModel bypassViewModel;

        private readonly PreheatTestViewModel preheat;

        private readonly AutoSetpointSettingsViewModel autoSetpointViewModel;

        private readonly DefrostSettingsViewModel defrostViewModel;

        private readonly NightModeViewModal nightModeViewModal;

        private readonly IEnumerable<IInformedObject> informedObjects;

        private readonly ISystemSettings systemSettings;

        private bool isCanChange;

        private readonly ICommand resetCmd;

        public SettingsViewModel(IBoardInfoViewModal bivm)
            : base(CitizenId.TabSettings)
        {
            systemSettings = InstanceManager.Container.Resolve<ISystemSettings>();
            weekProgramEditorViewModel = InstanceManager.Container.Resolve<WeekProgramEditorViewModel>();

            boardInfoViewModal = bivm;
            networkSettingsViewModel = bivm.NetworkSettingsViewModel;
            // Applying DHCP from the network view raises SaveRequest directly. This bypasses
            // OnSave's per-part selection and the reload that follows it.
            networkSettingsViewModel.ApplyDhcp += OnSaveRequest;

            afterheatViewModel = new AfterheatSettingsViewModel();
            houseViewModel = new HouseSettingsViewModel();
            extOverViewModel = new ExternalOverrideSettingsViewModel();
            bypassViewModel = new BypassSettingsViewModel();
            autoSetpointViewModel = new AutoSetpointSettingsViewModel();
            defrostViewModel = new DefrostSettingsViewModel();
            nightModeViewModal = new NightModeViewModal();

            // Links the house part and board info in both directions: a housing kind change
            // updates the week program through board info, and a board type change reaches the
            // house part.
            houseViewModel.HousingKindChanged += boardInfoViewModal.UpdateProgramm11BySocial;
            boardInfoViewModal.BoardTypeChanged += houseViewModel.BoardSystemHandle;

            // The list order is the display order, and index 0 becomes the selected part below.
            // Plain SettingPartViewModel entries keep their data in board info or in the network
            // view model.
            settingParts = new ObservableCollection<SettingPartViewModel>
            {
                new SettingPartViewModel(CitizenId.SettingWeekProg11, ResetSettingsAvailable.Allowed),
                new SettingPartViewModel(CitizenId.SettingFilter, ResetSettingsAvailable.Allowed),
                new SettingPartViewModel(CitizenId.SettingDateTime, ResetSettingsAvailable.Allowed),
                afterheatViewModel,
                new SettingPartViewModel(CitizenId.SettingTcpIp, ResetSettingsAvailable.Allowed),
                new SettingPartViewModel(CitizenId.SettingUnitType, ResetSettingsAvailable.Allowed),
                new SettingPartViewModel(CitizenId.SettingUnitSettings, ResetSettingsAvailable.Allowed),
                houseViewModel,
                bypassViewModel,
                autoSetpointViewModel,
                extOverViewModel,
                new SettingPartViewModel(CitizenId.SettingFanSteps, ResetSettingsAvailable.Allowed),
                defrostViewModel,
                nightModeViewModal
            };
            // Assigned through the property so PartChanged and the command requery run. Nothing
            // can be subscribed yet inside the constructor, so listeners must read
            // CurrentSettingPart themselves or call CurrentPart().
            CurrentSettingPart = settingParts[0];

            saveCmd = new RelayCommand(OnSave, CanSave);
            loadCmd = new RelayCommand(OnLoad, CanLoad);
            resetCmd = new RelayCommand(OnReset, CanReset);

            // Between MdiLoadStarted and MdiLoadFinished, Save and Load are disabled.
            // InvalidateRequerySuggested makes WPF re-query CanExecute right away.
            var loadFinished = new InformedObject(ApplicationEventTypes.MdiLoadFinished);
            loadFinished.Informed += OnLoadFinished;
            var loadStarted = new InformedObject(ApplicationEventTypes.MdiLoadStarted);
            loadStarted.Informed += OnLoadStarted;
            informedObjects = new InformedObject[] { loadFinished, loadStarted };
            // Starts as true so Save and Load work before any load event arrives.
            isCanChange = true;
        }

        #region Reset

        private bool CanReset()
        {
            // Reset is enabled only when a part is selected and that part allows reset. Every part
            // built in this class uses Allowed.
            return currentSettingPart != null && currentSettingPart.ResetAvialable == ResetSettingsAvailable.Allowed;
        }

        private void OnReset()
        {
            if (currentSettingPart == null)
            {
                return;
            }

            // The part's own reset runs first. The checks below then reset shared view models for
            // parts whose data lives outside the part.
            currentSettingPart.OnReset();
            if (currentSettingPart.Id == CitizenId.SettingFilter)
            {
                boardInfoViewModal.OnResetSettings();
            }

            if (currentSettingPart.Id == CitizenId.SettingUnitType)
            {
                boardInfoViewModal.OnResetBoardName();
            }

            if (currentSettingPart.Id == CitizenId.SettingTcpIp)
            {
                NetworkSettingsViewModel.ResetNetworkSetting(systemSettings.CustomerSettings.prmDHCPEN,
                                                             systemSettings.CustomerSettings.prmCurrentIPAddress,
                                                             systemSettings.CustomerSettings.prmCurrentIPMask,
                                                             systemSettings.CustomerSettings.prmCurrentIPGateway);
            }

            if (currentSettingPart.Id == CitizenId.SettingDateTime)
            {
                boardInfoViewModal.OnResetDayLightSaving();
            }

            if (currentSettingPart.Id == CitizenId.SettingWeekProg11)
            {
                boardInfoViewModal.WeekProgramEditorViewModel.ResetWeekProgram(systemSettings.CustomerSettings.prmWeek);
            }

            if (currentSettingPart.Id == CitizenId.SettingUnitSettings)
            {
                // The unit settings part covers both bypass and preheater, so both are switched
                // back on.
                bypassViewModel.IsBypassEdabled = true;
                boardInfoViewModal.PreheaterBoardComponent.IsSelected = true;
            }

            // Only TypeReset 0 asks the device to restore defaults: NetApp_Req with raw value 2
            // goes out through RestoreToDefaults, and then everything is reloaded. Any other
            // TypeReset value changes only the local view models.
            if (systemSettings.CustomerSettings.TypeReset == 0)
            {
                var prdsData = new[] { new ParameterRawData(ParameterNames.NetApp_Req, RtdbDataConverter.ToRaw(2u)) };
                OnRestoreToDefaults(prdsData);
                OnLoad();
            }
        }

        public event Action<IEnumerable<ParameterRawData>> RestoreToDefaults;

        private void OnRestoreToDefaults(IEnumerable<ParameterRawData> prdsData)
        {
            // The handler is copied to a local so an unsubscribe between the null check and the
            // call cannot turn it null. The same pattern is used by the other raisers below.
            Action<IEnumerable<ParameterRawData>> ev = RestoreToDefaults;
            if (ev != null)
            {
                ev(prdsData);
            }
        }

        #endregion

        private void OnLoadWp11()
        {
            Action ev = LoadWp11Request;
            if (ev != null)
            {
                ev();
            }
        }

        private void OnSaveWp11()
        {
            Action ev = SaveWp11Request;
            if (ev != null)
            {
                ev();
            }
        }

        public void WeekProgramShowMessage()
        {
            weekProgramEditorViewModel.WeekProgramShowMessage();
        }

        #region Load

        private void OnLoadStarted(object sender, InformedEventArgs args)
        {
            isCanChange = false;
            CommandManager.InvalidateRequerySuggested();
        }

        private void OnLoadFinished(object sender, InformedEventArgs args)
        {
            isCanChange = true;
            CommandManager.InvalidateRequerySuggested();
        }

        private bool CanLoad()
        {
            return isCanChange;
        }

        #endregion

        #region Save

        private bool CanSave()
        {
            return isCanChange;
        }

        #endregion

        /// <summary>
        /// The week program is loaded through its own request first. LoadRequest then asks for
        /// every member of ParameterNames.
        /// </summary>
        private void OnLoad()
        {
            OnLoadWp11();

            var parameterNamesForReadDataFromRtdb = new List<ParameterNames>();

            parameterNamesForReadDataFromRtdb.AddRange(boardInfoViewModal.GetDependending());
            parameterNamesForReadDataFromRtdb.AddRange(NetworkSettingsViewModel.GetDependending());
            parameterNamesForReadDataFromRtdb.AddRange(Afterheat.GetDependending());
            parameterNamesForReadDataFromRtdb.AddRange(House.GetDependending());
            parameterNamesForReadDataFromRtdb.AddRange(Bypass.GetDependending());
            parameterNamesForReadDataFromRtdb.AddRange(AutoSetpoint.GetDependending());
            parameterNamesForReadDataFromRtdb.AddRange(Defrost.GetDependending());

            boardInfoViewModal.ResetSystemType();

            var parameterNamesValues = (ParameterNames[])Enum.GetValues(typeof(ParameterNames));
            RaiseLoadRequest(parameterNamesValues);
        }

        /// <summary>
        /// Each part sends only its own parameters, and from the shared board info data only the
        /// matching parameter names are kept. The week program uses its own event and sends no raw
        /// data here. The reload at the end always runs, even when nothing was sent.
        /// </summary>
        private void OnSave()
        {
            IEnumerable<ParameterRawData> prmRawData = null;

            switch (currentSettingPart.Id)
            {
                case CitizenId.SettingWeekProg11:
                    OnSaveWp11();
                    break;
                case CitizenId.SettingFilter:
                    prmRawData = boardInfoViewModal.GetRtdbData()
                                                   .Where(p => p.Name == ParameterNames.PrmFilterChangeInterval);
                    break;
                case CitizenId.SettingDateTime:
                    prmRawData = boardInfoViewModal.GetRtdbData()
                                                   .Where(p => p.Name == ParameterNames.PrmSummerWinterSwitch);
                    break;
                case CitizenId.SettingAfterheat:
                    prmRawData = Afterheat.GetRtdbData();
                    break;
                case CitizenId.SettingTcpIp:
                    // With DHCP on, this part sends nothing from here; ApplyDhcp raises its own
                    // save.
                    if (!networkSettingsViewModel.IsDhcp)
                    {
                        prmRawData = networkSettingsViewModel.GetRtdbData();
                    }
                    break;
                case CitizenId.SettingUnitType:
                    prmRawData = boardInfoViewModal.GetRtdbDataForUnitTypeTab();
                    break;
                case CitizenId.SettingUnitSettings:
                    // Preheater from board info and all bypass parameters go out in one request.
                    var rd = new List<ParameterRawData>(boardInfoViewModal.GetRtdbData()
                                                                          .Where(p => p.Name == ParameterNames.PrmPreheater));
                    rd.AddRange(Bypass.GetRtdbData());
                    prmRawData = rd;
                    break;
                case CitizenId.SettingHouse:
                    prmRawData = House.GetRtdbData();
                    break;
                case CitizenId.SettingBypass:
                    prmRawData = Bypass.GetRtdbData();
                    break;
                case CitizenId.SettingAutoSetpointDemand:
                    prmRawData = AutoSetpoint.GetRtdbData();
                    break;
                case CitizenId.SettingExternalOverride:
                    prmRawData = ExternalOverride.GetRtdbData();
                    break;
                case CitizenId.SettingFanSteps:
                    prmRawData = House.GetRtdbData();
                    break;
                case CitizenId.SettingDefrost:
                    prmRawData = Defrost.GetRtdbData();
                    break;
                case CitizenId.SettingNightMode:
                    prmRawData = NightMode.GetRtdbData();
                    break;
            }


            if (prmRawData != null)
            {
                OnSaveRequest(prmRawData);
            }

            OnLoad();
        }

        #region Properties

        public IBoardInfoViewModal BoardInfoViewModal
        {
            get { return boardInfoViewModal; }
        }

        public NetworkSettingsViewModel NetworkSettingsViewModel
        {
            get { return networkSettingsViewModel; }
        }

        public WeekProgramEditorViewModel WeekProgramEditorViewModel
        {
            get { return weekProgramEditorViewModel; }
        }

        public void WeekProgramEditorSet4Hours()
        {
        }

        public IEnumerable<SettingPartViewModel> SettingParts
        {
            get { return settingParts; }
        }

        public SettingPartViewModel CurrentSettingPart
        {
            get
            {
                return currentSettingPart;
            }
            // Notifies on every set, even with the same value. PartChanged is raised before
            // PropertyChanged.
            set
            {
                currentSettingPart = value;

                OnPartChanged(currentSettingPart);

                RaisePropertyChanged("CurrentSettingPart");
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Announces the current part again without changing it and without a command requery.
        /// </summary>
        public void CurrentPart()
        {
            OnPartChanged(currentSettingPart);

            RaisePropertyChanged("CurrentSettingPart");
        }

        public NightModeViewModal NightMode
        {
            get { return nightModeViewModal; }
        }

        public AfterheatSettingsViewModel Afterheat
        {
            get { return afterheatViewModel; }
        }

        public HouseSettingsViewModel House
        {
            get { return houseViewModel; }
        }

        public ExternalOverrideSettingsViewModel ExternalOverride
        {
            get { return extOverViewModel; }
        }

        public bool Is04Hours
        {
            get { return weekProgramEditorViewModel.Is04Hours; }
        }

        public bool Is44Hours
        {
            get { return weekProgramEditorViewModel.Is44Hours; }
        }

        public BypassSettingsViewModel Bypass
        {
            get { return bypassViewModel; }
        }

        public AutoSetpointSettingsViewModel AutoSetpoint
        {
            get { return autoSetpointViewModel; }
        }

        public DefrostSettingsViewModel Defrost
        {
            get { return defrostViewModel; }
        }

        #endregion Properties

        #region Commands

        public ICommand SaveSettingsCommand
        {
            get { return saveCmd; }
        }

        public ICommand LoadSettingsCommand
        {
            get { return loadCmd; }
        }

        public ICommand ResetSettingsCommand
        {
            get { return resetCmd; }
        }



        #endregion

        #region Events

        public event Action<IEnumerable<ParameterRawData>> SaveRequest;

        public event Action SaveWp11Request;

        public event Action LoadWp11Request;

        private void OnSaveRequest(IEnumerable<ParameterRawData> prmRawData)
        {
            Action<IEnumerable<ParameterRawData>> ev = SaveRequest;
            if (ev != null)
            {
                ev(prmRawData);
            }
        }
        public event Action<SettingPartViewModel> PartChanged;

        public event Action<IEnumerable<ParameterNames>> LoadRequest;

        private void RaiseLoadRequest(IEnumerable<ParameterNames> parameterNamesForReadDataFromRtdb)
        {
            Action<IEnumerable<ParameterNames>> evLoadRequest = LoadRequest;
            if (evLoadRequest != null) 
                evLoadRequest(parameterNamesForReadDataFromRtdb);
        }

        private void OnPartChanged(SettingPartViewModel partVM)
        {
            Action<SettingPartViewModel> ev = PartChanged;
            if (ev != null)
            {
                ev(partVM);
            }
        }

        #endregion Events

        #region IObserver

        /// <summary>
        /// Load-start and load-finish observers that gate CanSave and CanLoad.
        /// </summary>
        public IEnumerable<IInformedObject> InformedObjects
        {
            get { return informedObjects; }
        }

        #endregion IObserver
    }
}
