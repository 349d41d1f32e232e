/*
 * Backs the main board-information tab. It copies board parameters from the real-time database
 * into bindable properties and turns the user's edits back into raw parameter writes. SetDepending
 * wires each data handler's Changed event to a lambda that updates the matching property,
 * component selection or cached calibration value, and GetDependending lists the parameter names
 * the tab reads. GetRtdbData and GetRtdbDataForUnitTypeTab pack the current name, serial number,
 * component flags, board id, filter period and daylight-saving flag into ParameterRawData records;
 * the second one adds unit default settings when the board type was changed locally. Mode,
 * date-time and week-program changes leave through events, and two nested citizens let a policeman
 * turn serial-number editing and the exploitation-date reset on and off.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Xml.Linq;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Configurator.Properties;
using Valbetra.Dornezo.Configurator.Utils;
using Valbetra.Dornezo.Configurator.View;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Unity;
using Valbetra.Dornezo.Rtdb.Models;
using Action = System.Action;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// Passes CitizenId.TabMain to the CitizenViewModel base. It is built with a parameterless
    /// constructor, and no board value reaches it until SetDepending attaches the data handlers.
    /// </summary>
    public class BoardInfoViewModal : CitizenViewModel, IBoardInfoViewModal
    {
        #region Attributes
     
        /// <summary>
        /// Returned unchanged by GetDependending. The names written back by GetRtdbData, such as
        /// BoardSerialNum1 and BoardSerialNum2, form a separate list.
        /// </summary>
        private readonly IEnumerable<ParameterNames> depends =
            new[]
                {
                    ParameterNames.BrdSystemInfo,
                    ParameterNames.BoardName,
                    ParameterNames.BoardName1,
                    ParameterNames.BoardName2,
                    ParameterNames.BoardName3,
                    ParameterNames.BoardName4,
                    ParameterNames.BoardName5,
                    ParameterNames.BoardName6,
                    ParameterNames.BoardName7,
                    ParameterNames.BoardName8,
                    ParameterNames.BrdDateTime,
                    ParameterNames.FltFlt1Passed,
                    ParameterNames.UsrNumOfWP,
                    ParameterNames.CurrentBLState,
                    ParameterNames.SwitchAB,
                    ParameterNames.ChangeFilterPeriod,
                    ParameterNames.DayLightSavingTimeEnabled,
                    ParameterNames.ActiveComponets,
                    ParameterNames.ActiveHac1Comps
                };

        /// <summary>
        /// Component flags that GetRtdbData packs into the low bits of BrdSystemInfo and that the
        /// systemInfo handler sets. bypassVm and preheaterBrdComponent are the same instances as in
        /// components, so one selection shows in both lists.
        /// </summary>
        private readonly IEnumerable<BoardComponentViewModel> 
            boardComponents;
        /// <summary>
        /// One BoardSystem per entry in systemSettings.UnitsSettings, built in the constructor. The
        /// systemInfo handler picks CurrentBoard from this list by BoardId.
        /// </summary>
        private readonly IList<BoardSystem> brds;
        private readonly ICommand dateTimeCommand;
        private readonly ICommand dateTimeExpResetCommand;
        private readonly SerialNumberFunctionCitizen serialNumberFunction;
        private readonly ResetDateTimeExplosionFunctionCitizen dateTimeExpFunction;
        /// <summary>
        /// Tolerance for IsDataTimeSync: the board clock counts as synchronised while it is less
        /// than five minutes ahead of or behind the PC clock.
        /// </summary>
        private readonly TimeSpan fiveMinetsTimeSpan = new TimeSpan(0, 5, 0);
        private readonly ObservableCollection<BaseWeekProgramViewModel> programs;
        private readonly ICommand resetFilterTimeCommand;
        private readonly SplButtonViewModel systemModeViewModel;
        private readonly WeekProgramEditorViewModel wpevm;
        private readonly NetworkSettingsViewModel netvm ;

        private DateTime boardDateTime;
        private string boardName;
        private string boardSerialNumber;
        private BoardSystem currentBoard;
        /// <summary>
        /// Board id last reported by the board. GetRtdbDataForUnitTypeTab compares CurrentBoard
        /// against it to detect that the user picked a different unit type.
        /// </summary>
        private int oldBoardId;
        private BaseWeekProgramViewModel currentProgram;
        private readonly WeekProgram11ViewModel wp11View;
        private double filterPeriod;
        private int filterTime;
        private bool isDataTimeSync;
        private bool isWeekProgramState;
        private readonly IEnumerable<IComponentViewModel>
            components;
        private readonly IEnumerable<IComponentViewModel> 
            hac1Components;
        private readonly ICommand editTimeCommand;

        private readonly BoardComponentViewModel hac1BrdComponent;
        private BoardComponentViewModel servoflowBrdComponent;
        private bool isWeekCanEnadle;
        private BoardComponentViewModel bypassVm;
        private TimeSpan boardWorkTime;

        private BoardComponentViewModel preheaterBrdComponent;

        private ISystemSettings systemSettings;

        /// <summary>
        /// Inverse of IsServoflowComponentEnabled for bindings. It has no stored value and is
        /// raised by that property's setter.
        /// </summary>
        public bool IsServoflowComponentDisabled
        {
            get { return !isServoflowComponentEnabled; }
            private set { }
        }
        public bool IsServoflowComponentEnabled
        {
            get { return isServoflowComponentEnabled; }
            private set
            {
                isServoflowComponentEnabled = value;
                RaisePropertyChanged(() => IsServoflowComponentEnabled);
                RaisePropertyChanged(() => IsServoflowComponentDisabled);
            }
        }
        private bool isServoflowEnadle;
        /// <summary>
        /// Latest raw calibration values, cached by the four calibration handlers in AttachHandlers
        /// and combined only in RemainingRPMPercent.
        /// </summary>
        private uint initCalibrationFlowEx;
        private uint weeklyCalibrationFlowEx;
        private uint initCalibrationFlowSupl;
        private uint weeklyCalibrationFlowSupl;

        /// <summary>
        /// Recomputed on each read from the four cached calibration values. For each side the
        /// headroom is initial + 400 - weekly; the smaller headroom is taken, divided by four with
        /// integer division and clamped to 0..100. Example: init 1000 and weekly 1200 give 200,
        /// init 1000 and weekly 1300 give 100, and min 100 / 4 = 25. The private setter does
        /// nothing; change notification comes from the calibration handlers.
        /// </summary>
        public uint RemainingRPMPercent
        {
            get
            {
                // Casting to int before subtracting means a weekly value above initial + 400 gives
                // a negative number, which is clamped to 0 below instead of wrapping around as
                // uint arithmetic would.
                int diffEx = (int)initCalibrationFlowEx + 400 - (int)weeklyCalibrationFlowEx;
                int diffSupl = (int)initCalibrationFlowSupl + 400 - (int)weeklyCalibrationFlowSupl;
                int tmp = diffEx > diffSupl ? diffSupl : diffEx;
                tmp /= 4;
                tmp = tmp > 100 ? 100 : tmp;
                tmp = tmp < 0 ? 0 : tmp;

                return (uint)tmp;
            }
            private set
            { }
        }

        private bool isServoflowComponentEnabled;
        private bool isDayLightSavingTimeEnabled;

        /// <summary>
        /// Mode, board time (as Unix seconds) and week-program changes leave the view model only
        /// through these events. GetRtdbData does not include any of them.
        /// </summary>
        public event Action<BoardBusinessLogicStates> ModeChanged;
        public event Action<uint> DateTimeChanged;
        public event Action<WeekProgramNumbers> WeekProgramChanged;
        public event Action<BoardSystem> BoardTypeChanged;

        public event Action ExploitationDateTimeReset;
        
        /// <summary>
        /// Raised by ResetExploitationDateCommand. StartExploitationDate is not changed here; it
        /// only follows the stamp the board reports.
        /// </summary>
        private void RaiseExploitationDateTimeReset()
        {
            var handler = ExploitationDateTimeReset;
            if (handler != null)
            {
                handler();
            }
        }

        private void RaiseBoardTypeChanged(BoardSystem bs)
        {
            var handler = BoardTypeChanged;
            if (handler != null) BoardTypeChanged(bs);
        }

        /// <summary>
        /// Set by the user through a binding or by the systemInfo handler. Every assignment, even
        /// of the same board, raises BoardTypeChanged. GetRtdbData and GetRtdbDataForUnitTypeTab
        /// read CurrentBoard.BoardId, so a board must be set before either is called.
        /// </summary>
        public BoardSystem CurrentBoard
        {
            get { return currentBoard; }
            set
            {
                currentBoard = value;
                RaisePropertyChanged(() => CurrentBoard);
                RaiseBoardTypeChanged(currentBoard);
            }
        }

        public bool IsDayLightSavingTimeEnabled
        {
            get { return isDayLightSavingTimeEnabled; }
            set
            {
                isDayLightSavingTimeEnabled = value;
                RaisePropertyChanged(() => IsDayLightSavingTimeEnabled);
            }
        }

        public IEnumerable<BoardComponentViewModel> BoardComponents
        {
            get { return boardComponents; }
        }

        public IEnumerable<IComponentViewModel> Components
        {
            get { return components; }
        }

        /// <summary>
        /// Pixel width of the longest switch or board component name in components, measured in
        /// Segoe UI 16 with the WinForms TextRenderer. Among names of equal length the first one
        /// found is measured. The width is recomputed on each read and is never announced as
        /// changed.
        /// </summary>
        public int ComponentsWitdh
        {
            get
            {
                string longestName = "";
                foreach (var a in components.OfType<SwitchComponentViewModel>())
                {
                    if (a.Name.Length > longestName.Length) longestName = a.Name;
                }

                foreach (var a in components.OfType<BoardComponentViewModel>())
                {
                    if (a.Name.Length > longestName.Length) longestName = a.Name;
                }

                // The Font is disposed right after measuring because it holds a GDI handle.
                using (Font font = new Font("Segoe UI", 16f))
                {
                    System.Drawing.Size size = TextRenderer.MeasureText(longestName, font);

                    return size.Width;
                }
            }
        }

        public IEnumerable<IComponentViewModel> Hac1Components
        {
            get { return hac1Components; }
        }

        public IComponentViewModel ServoflowBoardComponent
        {
            get { return servoflowBrdComponent; }
        }

        public IComponentViewModel PreheaterBoardComponent
        {
            get
            {
                return preheaterBrdComponent;
            }
        }

        

        public IComponentViewModel Hac1
        {
            get { return hac1BrdComponent; }
        }

        public IEnumerable<BoardSystem> Boards
        {
            get { return brds; }
        }

        /// <summary>
        /// Set only by the board's dateTime handler. Each set compares the value with the PC's
        /// local clock by absolute difference, so a board 4 minutes ahead or behind is synced and
        /// one 6 minutes off is not.
        /// </summary>
        public DateTime BoardDateTime
        {
            get { return boardDateTime; }
            private set
            {
                boardDateTime = value;
                RaisePropertyChanged(() => BoardDateTime);
                var diff = boardDateTime-DateTime.Now;
                var difftimeSpan = diff.Duration();
                IsDataTimeSync = difftimeSpan < fiveMinetsTimeSpan.Duration();
            }
        }

        /// <summary>
        /// Asks the operating system for a fresh list on every read.
        /// </summary>
        public ReadOnlyCollection<TimeZoneInfo> TimeZones
        {
            get { return TimeZoneInfo.GetSystemTimeZones(); }
        }

        public TimeSpan BoardWorkTime
        {
            get { return boardWorkTime; }
            private set
            {
                boardWorkTime = value;
                RaisePropertyChanged(() => BoardWorkTime);
            }
        }

        /// <summary>
        /// Raises a change only when the value flips. The constructor sets it to true, so the tab
        /// starts in the synced state before any board time arrives.
        /// </summary>
        public bool IsDataTimeSync
        {
            get { return isDataTimeSync; }
            set
            {
                if (isDataTimeSync != value)
                {
                    isDataTimeSync = value;
                    RaisePropertyChanged(() => IsDataTimeSync);
                }
            }
        }

        public string BoardName
        {
            get { return boardName; }
            set
            {
                boardName = value;
                RaisePropertyChanged(() => BoardName);
            }
        }

        private TimeZoneInfo TimeZoneNew = TimeZoneInfo.Local;
        private string sTimeZoneNew = "";

        /// <summary>
        /// Target zone for OnSetNewDateTimeValue: a time picked on the PC is converted from the
        /// local zone into this zone before it is sent. It defaults to the local zone, in which
        /// case the time is not shifted.
        /// </summary>
        private TimeZoneInfo currentTimeZone = TimeZoneInfo.Local;
        public TimeZoneInfo CurrentTimeZone
        {
            get { return currentTimeZone; }
            set 
            { 
                currentTimeZone = value;
                RaisePropertyChanged(() => CurrentTimeZone);
            }
        }

        /// <summary>
        /// Takes a value only if SystemNumberRtdbDataHandler.ConvertToLong accepts it. Any
        /// exception shows an error dialog and keeps the previous value without raising a change.
        /// The board's serial-number handler also goes through this setter, so a board value that
        /// ConvertToLong rejects is reported the same way.
        /// </summary>
        public string BoardSerialNumber
        {
            get { return boardSerialNumber; }
            set
            {
                try
                {
                    SystemNumberRtdbDataHandler.ConvertToLong(value);
                    boardSerialNumber = value;
                    RaisePropertyChanged(() => BoardSerialNumber);
                    
                }
                catch
                {
                    CustomMessageBox.Show( Resources.BoardInfo_SerialNumberFormatErrorMessage, Resources.ErrorMessageDialogTitel,
                             MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
        }

        /// <summary>
        /// User selections go through this setter, which raises WeekProgramChanged only when a
        /// different instance is chosen. The numOfWeekProgram handler assigns the field directly,
        /// so a value from the board is not sent back as a change.
        /// </summary>
        public BaseWeekProgramViewModel CurrentProgram
        {
            get { return currentProgram; }
            set
            {
                if (!ReferenceEquals(currentProgram, value))
                {
                    currentProgram = value;
                    RaisePropertyChanged(() => CurrentProgram);
                    OnWeekProgramChanged();
                }
            }
        }

        public IEnumerable<BaseWeekProgramViewModel> Programs
        {
            get { return programs; }
        }

        /// <summary>
        /// True while the board's business-logic state is WeekProgram; only the boardBlState
        /// handler sets it.
        /// </summary>
        public bool IsWeekProgramState
        {
            get { return isWeekProgramState; }
            private set
            {
                if (isWeekProgramState != value)
                {
                    isWeekProgramState = value;
                    RaisePropertyChanged(() => IsWeekProgramState);
                    
                }
            }
        }

        /// <summary>
        /// BoardSystemShift is the bit position of the board id inside the BrdSystemInfo word.
        /// FilterNumberOfDaysInMonth converts between months in FilterPeriod and board days; the
        /// filterDefaultTime handler uses the same factor as the literal 30d.
        /// </summary>
        private const int BoardSystemShift = 24;
        private const int FilterNumberOfDaysInMonth = 30;

        /// <summary>
        /// Restores the filter period: with TypeReset 0 it becomes 12 months, otherwise it becomes
        /// the customer's prmFilterDefaulTime. Only the view model changes here; GetRtdbData later
        /// multiplies the value by 30, so 12 goes out as 360.
        /// </summary>
        public void OnResetSettings()
        {
            if(systemSettings.CustomerSettings.TypeReset == 0)
                FilterPeriod = 12;
            else
                FilterPeriod = systemSettings.CustomerSettings.prmFilterDefaulTime;

        }

        /// <summary>
        /// The name is reset from customer settings only when TypeReset is 1. For any other value
        /// it is left as it is.
        /// </summary>
        public void OnResetBoardName()
        {
            if(systemSettings.CustomerSettings.TypeReset == 1)
                BoardName = systemSettings.CustomerSettings.prmSystemName;
        }
        /// <summary>
        /// Same TypeReset 1 rule as OnResetBoardName, applied to the daylight-saving flag.
        /// </summary>
        public void OnResetDayLightSaving()
        {
            if(systemSettings.CustomerSettings.TypeReset == 1)
                IsDayLightSavingTimeEnabled = systemSettings.CustomerSettings.prmDayLightSavingTimeEnabled;
        }

        public WeekProgramEditorViewModel WeekProgramEditorViewModel
        {
            get { return wpevm; }
        }

        public NetworkSettingsViewModel NetworkSettingsViewModel 
        {
            get { return netvm; }
        }

        /// <summary>
        /// Remaining filter time exactly as the board reports it, cast to int. GetRtdbData does not
        /// write it back.
        /// </summary>
        public int FilterTime
        {
            get { return filterTime; }
            set
            {
                filterTime = value;
                RaisePropertyChanged(() => FilterTime);
            }
        }

        /// <summary>
        /// Filter change period in months: board days divided by 30, so 180 days shows as 6.0. On
        /// write it is multiplied by 30 and truncated, so a user-entered 3.33 goes out as 99 (3.33
        /// × 30 = 99.9).
        /// </summary>
        public double FilterPeriod
        {
            get { return filterPeriod; }
            set
            {
                filterPeriod = value;
                RaisePropertyChanged(() => FilterPeriod);
            }
        }

        public ICommand ResetFilterTimeCommand
        {
            get { return resetFilterTimeCommand; }
        }
        public ICommand EditTimeCommand
        {
            get { return editTimeCommand; }
        }

        /// <summary>
        /// Raised by ResetFilterTimeCommand. FilterTime is not changed here; it only follows the
        /// board's value.
        /// </summary>
        public event Action ResetFilterTime;

        #endregion

        /// <summary>
        /// Builds the component view models from customer settings, the board list from unit
        /// settings and the week programs from an embedded XML resource. ISystemSettings,
        /// WeekProgramEditorViewModel, NetworkSettingsViewModel and IPoliceman are resolved from
        /// the Unity container, so they must be registered before construction.
        /// </summary>
        public BoardInfoViewModal()
            : base(CitizenId.TabMain)
        {
            systemSettings = InstanceManager.Container.Resolve<ISystemSettings>();

            // Both citizens register themselves with the policeman in their constructors. They
            // keep a reference to this view model and switch IsSerialNumberEditEnable and
            // IsResetDateTimeExpEnable.
            serialNumberFunction = new SerialNumberFunctionCitizen(this);
            dateTimeExpFunction = new ResetDateTimeExplosionFunctionCitizen(this);

            // Hac1 is kept out of boardComponents, so it never adds to BrdSystemInfo. Its
            // selection comes only from the componets handler.
            hac1BrdComponent = new BoardComponentViewModel(Models.BoardComponents.Hac1) { IsSelected = false };
            // Bypass, servoflow and preheater are collapsed when the customer settings exclude
            // them. Bypass and preheater still sit in boardComponents, so their flags are still
            // packed when hidden.
            bypassVm = new BoardComponentViewModel(Models.BoardComponents.Bypass) { IsSelected = false,
                ComponentVisibility = systemSettings.CustomerSettings.IsBypassInclude ? 
                                    Visibility.Visible : Visibility.Collapsed};
            servoflowBrdComponent = new BoardComponentViewModel(Models.BoardComponents.Servoflow) { IsSelected = false,
                ComponentVisibility = systemSettings.CustomerSettings.IsServoflowInclude ?
                                    Visibility.Visible : Visibility.Collapsed};
            preheaterBrdComponent = new BoardComponentViewModel(Models.BoardComponents.IntPreheater)
            {IsSelected = false, ComponentVisibility = 
                systemSettings.CustomerSettings.IsPreheaterInclude ? 
                Visibility.Visible : Visibility.Collapsed};
                        
            // The packed value in GetRtdbData does not depend on this order, because each selected
            // entry ORs its own BoardComponents flag.
            boardComponents = new BoardComponentViewModel[]
                                  {
                                      new BoardComponentViewModel(Models.BoardComponents.Fp1) {IsSelected = false},
                                      new BoardComponentViewModel(Models.BoardComponents.Week) {IsSelected = false},
                                      bypassVm,
                                      preheaterBrdComponent,
                                      new BoardComponentViewModel(Models.BoardComponents.RhSens) { IsSelected = false },
                                      new BoardComponentViewModel(Models.BoardComponents.VocSens) {IsSelected = false},
                                      new BoardComponentViewModel(Models.BoardComponents.ExtOverride) {IsSelected = false},
                                      new BoardComponentViewModel(Models.BoardComponents.Hrc2) { IsSelected = false },
                                      new BoardComponentViewModel(Models.BoardComponents.Apps) { IsSelected = false },
                                      new BoardComponentViewModel(Models.BoardComponents.ZigBee) { IsSelected = false },
                                  };


            // Used by the components view. The VocSens and RhSens entries here are separate
            // instances from those in boardComponents, so they follow the componets handler rather
            // than systemInfo. Bypass and preheater are the shared instances.
            components = new IComponentViewModel[]
                             {
                                 new SwitchComponentViewModel ( SwitchComponentViewModel.SwitchId.A){ IsSelected = false},
                                 new SwitchComponentViewModel( SwitchComponentViewModel.SwitchId.B){ IsSelected = false},
                                 new BoardComponentViewModel ( Models.BoardComponents.VocSens) {IsSelected = false},
                                 bypassVm,
                                 preheaterBrdComponent,
                                 new BoardComponentViewModel ( Models.BoardComponents.RhSens) { IsSelected = false } ,
                                         
                             };

            // Hygrostat, pre-cooler and after-cooler are Hidden, so they keep their layout space
            // without showing. Hygrostat selection comes from hygrostatSignal; the others follow
            // hac1ComponetsHandler.
            hac1Components = new IComponentViewModel[]
                                 {
                                     new Hac1ComponentsViewModel(Models.Components.CO2Sensor) {IsSelected = false},
                                     new Hac1ComponentsViewModel(Models.Components.PreHeater)
                                         {
                                             IsSelected = false,
                                             ComponentVisibility = systemSettings.CustomerSettings.IsPreheaterInclude ?
                                             Visibility.Visible : Visibility.Collapsed
                                         },
                                     new Hac1ComponentsViewModel(Models.Components.AfterHeater) {IsSelected = false},
                                     new Hac1ComponentsViewModel(Models.Components.Hygrostat)
                                         {IsSelected = false, ComponentVisibility = Visibility.Hidden},
                                     new Hac1ComponentsViewModel(Models.Components.PreCooler)
                                         {IsSelected = false, ComponentVisibility = Visibility.Hidden},
                                     new Hac1ComponentsViewModel(Models.Components.AfterCooler)
                                         {IsSelected = false, ComponentVisibility = Visibility.Hidden}
                                 };

            brds = new List<BoardSystem>();
            foreach (var unitSettings in systemSettings.UnitsSettings)
            {
                brds.Add(new BoardSystem(unitSettings.UnitId, unitSettings.UnitName));
            }
            // Sets the board to the PC's current time, converted into currentTimeZone by
            // OnSetNewDateTimeValue.
            dateTimeCommand =
                new RelayCommand(() => OnSetNewDateTimeValue(DateTime.Now));
            dateTimeExpResetCommand = new RelayCommand(RaiseExploitationDateTimeReset);
            systemModeViewModel = new SplButtonViewModel();
            systemModeViewModel.TakeMode += OnModeChanged;
            // boardWorkTime is set through the field, so no change is raised during construction.
            IsDataTimeSync = true;
            boardWorkTime = new TimeSpan(0);

            var uri = new Uri(@"pack://application:,,,/DorviVel;component/Resource/WeekPrograms.xml");

            var file = System.Windows.Application.GetResourceStream(uri);
            var sr= new StreamReader(file.Stream);
            // XDocument.Load reads the whole document, so the reader can be closed right after.
            var xdoc = XDocument.Load(sr);
            sr.Close();

            // Program 11 is appended after the parsed programs. programs[0] is therefore the first
            // parsed program when the XML gives any, and wp11View otherwise. Its caption is the
            // resource text with 11 appended.
            wp11View = new WeekProgram11ViewModel(WeekProgramNumbers.P11,
                                                  Resources.WeekPrograms_ProgramCaption + 11);
            programs = new ObservableCollection<BaseWeekProgramViewModel>(WeekProgramsParser.Parse(xdoc))
                           {
                               wp11View
                           };

            // Assigned to the field so no WeekProgramChanged is raised during construction.
            // programs[0] is also the fallback when the board reports an unknown program number.
            currentProgram = programs[0];
            wpevm = InstanceManager.Container.Resolve<WeekProgramEditorViewModel>();
            netvm = InstanceManager.Container.Resolve<NetworkSettingsViewModel>();
           
            resetFilterTimeCommand = new RelayCommand(OnResetFilterTimeCommand);
            editTimeCommand = new RelayCommand(OnEditTimeCommand);

            // Starts as an empty string rather than null; GetRtdbData and
            // GetRtdbDataForUnitTypeTab pass it to ConvertToLong.
            boardSerialNumber = "";
        }
        /// <summary>
        /// Last BrdSystemInfo value applied by the systemInfo handler. uint.MaxValue means nothing
        /// has been applied yet, so the first report, or the first after ResetSystemType, refreshes
        /// components and CurrentBoard unless it equals uint.MaxValue.
        /// </summary>
        private uint oldSystemInfoRawValue = uint.MaxValue;

        /// <summary>
        /// Makes the next systemInfo report apply even if its raw value has not changed,
        /// overwriting local component and board selections.
        /// </summary>
        public void ResetSystemType()
        {
            oldSystemInfoRawValue = uint.MaxValue;
        }

        public void UpdateProgramm11BySocial(HousingKind hk)
        {
            this.WeekProgramEditorViewModel.UpdateBySocial(hk);
        }

        /// <summary>
        /// Sends a DateTimeEditor, pre-filled with the board's time, through the MvvmLight
        /// messenger. DialogResult is read right after Send, so the recipient must show the editor
        /// modally. A null or false result counts as cancel; otherwise the chosen time goes out
        /// through DateTimeChanged.
        /// </summary>
        private void OnEditTimeCommand()
        {
            var ed = new DateTimeEditor();
            ed.SetDateTime(boardDateTime);
            Messenger.Default.Send(ed);
            var res = ed.DialogResult ?? false;
            if (res)
            {
                var dt = ed.GetResult();
                OnSetNewDateTimeValue(dt);
            }

        }

        public ICommand DateTimeCommand
        {
            get { return dateTimeCommand; }
        }

        public ICommand ResetExploitationDateCommand
        {
            get { return dateTimeExpResetCommand; }
        }

        public SplButtonViewModel SystemModeViewModel
        {
            get { return systemModeViewModel; }
        }

        /// <summary>
        /// Reads currentProgram.Number, so currentProgram must be non-null. The CurrentProgram
        /// setter calls this only after storing the new value.
        /// </summary>
        private void OnWeekProgramChanged()
        {
            var handler = WeekProgramChanged;
            if (handler != null) WeekProgramChanged(currentProgram.Number);
        }

        private void OnDateTimeChanged(uint unixtime)
        {
            var handler = DateTimeChanged;
            if (handler != null) DateTimeChanged(unixtime);
        }

        private void OnModeChanged(BoardBusinessLogicStates newMode)
        {
            var handler = ModeChanged;
            if (handler != null) ModeChanged(newMode);
        }

        /// <summary>
        /// Treats dt as PC local time, converts it into currentTimeZone and sends it via
        /// DateTimeChanged as Unix seconds cast to uint. Example: 12:00 local at UTC+1 with
        /// currentTimeZone at UTC+3 becomes 14:00 in that zone before ConvertToUnixTimestamp.
        /// </summary>
        private void OnSetNewDateTimeValue(DateTime dt)
        {
            var convertedDT = TimeZoneInfo.ConvertTime(dt, TimeZoneInfo.Local, currentTimeZone);
            OnDateTimeChanged((uint)(convertedDT.ConvertToUnixTimestamp()));
        }

        /// <summary>
        /// Subscribes one lambda per handler. Each lambda copies the board value into a property, a
        /// component selection or a cached field, and none writes back. Subscriptions are never
        /// removed, so each call adds another full set.
        /// </summary>
        private void AttachHandlers(SystemIdRtdbDataHandler systemInfo, UIntRtdbDataHandler dateTime,
                                    StringRtdbDataHandler gBoardName, SystemNumberRtdbDataHandler gBoardSerNum,
                                    BusinessLogicStateRtdbDataHandler boardBlState,
            UIntRtdbDataHandler numOfWeekProgram, UIntRtdbDataHandler filterDefaultTime,
            SwitchAorBRtdbDataHandler switchAb, SystemComponentsRtdbDataHandler componets,
            ActiveComponetsRtdbDataHandler hac1ComponetsHandler, BoolRtdbDataHandler hygrostatSignal,
            UIntRtdbDataHandler filterRemTime, UIntRtdbDataHandler brdWorkTime, FloatRtdbDataHandler bypassTmax,
            UIntRtdbDataHandler explorationDateStapm, UIntRtdbDataHandler dayLightSavingTimeEnabled,
            UIntRtdbDataHandler initCalibrationFlowEx, UIntRtdbDataHandler weeklyCalibrationFlowEx, 
            UIntRtdbDataHandler initCalibrationFlowSupl, UIntRtdbDataHandler weeklyCalibrationFlowSupl)
        {
            systemInfo.Changed +=
                () =>
                    {
                        // Skips repeats of the same raw value, so reports that have not changed do
                        // not overwrite local component and board edits.
                        if (oldSystemInfoRawValue != systemInfo.Value)
                        {
                            oldSystemInfoRawValue = systemInfo.Value;
                            foreach (var c in boardComponents)
                            {
                                c.IsSelected = systemInfo.CheckComponent(c.BoardComponent);
                            }

                            // CurrentBoard and oldBoardId are only updated together here. A board
                            // id with no matching entry in brds leaves both unchanged.
                            foreach (var b in brds)
                            {
                                if (b.BoardId == systemInfo.BoardSystems)
                                {
                                    CurrentBoard = b;
                                    oldBoardId = b.BoardId;
                                }
                            }
                        }
                    };

            dateTime.Changed += () =>
                {
                    // Board time arrives as Unix seconds. The current program's highlight follows
                    // the board's weekday and hour.
                    BoardDateTime = ((double)dateTime.Value).UnixTimeStampToDateTime();
                    if (currentProgram != null)
                    {
                        currentProgram.UpdateCurrentSelectionByTime(BoardDateTime.DayOfWeek,
                                                                    (Hours) BoardDateTime.Hour);
                              
                    }
                };

            gBoardName.Changed += () => { BoardName = gBoardName.Value; };

            // The mode button reads mode changes through boardBlState itself. Its TakeMode event
            // is forwarded as ModeChanged through OnModeChanged.
            systemModeViewModel.SetDependency(boardBlState);

            boardBlState.Changed +=
                () => { 
                    IsWeekProgramState = (boardBlState.Value == BoardBusinessLogicStates.WeekProgram);
                };

            // Takes the program whose Number equals the board value and falls back to programs[0]
            // when none matches. Assigning the field skips the setter, so no WeekProgramChanged
            // goes back out.
            numOfWeekProgram.Changed += delegate
                                            {
                                                currentProgram = programs.FirstOrDefault(p => (uint) p.Number == numOfWeekProgram.Value)
                                                    ?? programs[0];
                                                RaisePropertyChanged(() => CurrentProgram);
                                                
                                            };

            filterRemTime.Changed += () => { FilterTime 
                = (int) filterRemTime.Value; };

            // The board value is in days, so 360 becomes 12.0 months.
            filterDefaultTime.Changed +=
                () => { FilterPeriod = filterDefaultTime.Value/30d; };

            // Switch A follows the handler's Right flag and switch B follows its Left flag.
            switchAb.Changed += () => 
                        {
                              foreach (var i in components.OfType<SwitchComponentViewModel>())
                              {
                                  if (i.Id == SwitchComponentViewModel.SwitchId.A)
                                      i.IsSelected = switchAb.Right;
                                  if (i.Id == SwitchComponentViewModel.SwitchId.B)
                                      i.IsSelected = switchAb.Left;
                              }
                        };

            componets.Changed +=
                () =>
                    {
                        // Bypass and preheater are skipped because their selection comes from
                        // systemInfo (and bypassTmax for bypass). The VocSens and RhSens instances
                        // in components follow this bit set.
                        foreach (var c in components.OfType<BoardComponentViewModel>())
                        {
                            if (c.BoardComponent != Models.BoardComponents.Bypass &&
                                c.BoardComponent != Models.BoardComponents.IntPreheater)
                                c.IsSelected = componets.CheckComponent(c.BoardComponent);
                        }

                        hac1BrdComponent.IsSelected = componets.CheckComponent(hac1BrdComponent.BoardComponent);
                        // Servoflow availability drives IsServoflowComponentEnabled rather than a
                        // component selection.
                        IsServoflowComponentEnabled = componets.CheckComponent(Models.BoardComponents.Servoflow);
                    };
                         
            hac1ComponetsHandler.Changed +=
                () =>
                    {
                        foreach (var c in hac1Components.OfType<Hac1ComponentsViewModel>())
                        {
                            // Hygrostat is skipped here; its state comes from the separate
                            // hygrostatSignal handler.
                            if(c.Id != Models.Components.Hygrostat)
                                c.IsSelected = hac1ComponetsHandler.CheckComponent(c.Id);
                        }
                    };

            hygrostatSignal.Changed += () =>
                {
                    foreach (var c in hac1Components.OfType<Hac1ComponentsViewModel>())
                    {
                        if (c.Id == Models.Components.Hygrostat)
                        {
                            c.IsSelected = hygrostatSignal.Value;
                        }
                    }
                };

            brdWorkTime.Changed += () =>
                {
                    // The board reports work time in whole hours.
                    BoardWorkTime = TimeSpan.FromHours(brdWorkTime.Value);
                };

            bypassTmax.Changed += () =>
                {
                    // Bypass counts as selected when the maximum temperature is more than 0.001
                    // away from zero, so values very close to zero read as off. It shares its
                    // instance with boardComponents, so whichever of this handler and systemInfo
                    // fires last sets the selection.
                    bypassVm.IsSelected = Math.Abs(bypassTmax.Value-0f) > 0.001;
                };

            gBoardSerNum.Changed += () =>
                {
                    // Goes through the checking setter, so a value ConvertToLong rejects shows an
                    // error dialog.
                    BoardSerialNumber = gBoardSerNum.FormatedValue;
                };

            explorationDateStapm.Changed += () =>
                {
                    // A stamp of 0 means the date is not set. IsNotSetExploitationDate is an
                    // auto-property, so its change is raised by hand here.
                    StartExploitationDate = ((double)explorationDateStapm.Value).UnixTimeStampToDateTime();
                    IsNotSetExploitationDate = (explorationDateStapm.Value == 0);
                    RaisePropertyChanged(() => IsNotSetExploitationDate);
                };

            dayLightSavingTimeEnabled.Changed += () =>
                {
                    // Only 1 means enabled; any other value, not just 0, disables daylight saving.
                    if (dayLightSavingTimeEnabled.Value == 1)
                    {
                        IsDayLightSavingTimeEnabled = true;
                    }

                    else
                    {
                        IsDayLightSavingTimeEnabled = false;
                    }
                };

            // Each calibration handler caches its value and raises RemainingRPMPercent again,
            // which recomputes from all four cached values.
            initCalibrationFlowEx.Changed += () =>
                {
                    this.initCalibrationFlowEx = initCalibrationFlowEx.Value;
                    RaisePropertyChanged(() => RemainingRPMPercent);
                };

            weeklyCalibrationFlowEx.Changed += () =>
            {
                this.weeklyCalibrationFlowEx = weeklyCalibrationFlowEx.Value;
                RaisePropertyChanged(() => RemainingRPMPercent);
            };

            initCalibrationFlowSupl.Changed += () =>
                {
                    this.initCalibrationFlowSupl = initCalibrationFlowSupl.Value;
                    RaisePropertyChanged(() => RemainingRPMPercent);
                };

            weeklyCalibrationFlowSupl.Changed += () =>
            {
                this.weeklyCalibrationFlowSupl = weeklyCalibrationFlowSupl.Value;
                RaisePropertyChanged(() => RemainingRPMPercent);
            };
        }

        public bool IsNotSetExploitationDate { get; set; }

        /// <summary>
        /// Hands program 11's raw days to the editor and, if programs holds a
        /// WeekProgram11ViewModel for P11, refreshes that view model too.
        /// </summary>
        public void UpdateWeekProgramEditorDataFromBoard(DayProgramCollection wp11)
        {
            this.WeekProgramEditorViewModel.SetCurrentRawProgramFromBoard(wp11);
            var wp11Program = programs.FirstOrDefault(p => p.Number == WeekProgramNumbers.P11) as WeekProgram11ViewModel;
            if (wp11Program != null)
            {
                wp11Program.Update(wp11);
            }
        }

        /// <summary>
        /// Passes the DataManager's handlers into AttachHandlers in the order its parameter list
        /// expects; until this runs no board value reaches the view model.
        /// </summary>
        public void SetDepending(DataManager dataManager)
        {
            AttachHandlers(dataManager.SystemID, dataManager.BrdDateTime, dataManager.BoardName,
                           dataManager.BoardSerNum, dataManager.CurrentBLState, dataManager.NumOfWeekProgram,
                dataManager.FilterDefaultTime, dataManager.SwitchAB, dataManager.Components, dataManager.Hac1Components,
                dataManager.HygrostatSignal, dataManager.FilterRemainingTime, dataManager.BrdWorkTime,
                dataManager.BypassTmax, 
                dataManager.StartExploitationDateStamp, dataManager.DayLightSavingTimeEnabled,
                dataManager.InitCalibrationFlowEx, dataManager.WeeklyCalibrationFlowEx,
                dataManager.InitCalibrationFlowSupl, dataManager.WeeklyCalibrationFlowSupl);
        }

        public IEnumerable<ParameterNames> GetDependending()
        {
            return depends;
        }
         
        /// <summary>
        /// Packs the editable state into raw writes. Selected board component flags are ORed into
        /// the low bits of BrdSystemInfo, and CurrentBoard.BoardId is shifted into bit 24 and
        /// above. Example: id 3 with flags 0x05 gives 0x03000005.
        /// </summary>
        public IEnumerable<ParameterRawData> GetRtdbData()
        {
            var systemId = 0;
            BoardComponents bc = 0;
            foreach (var component in boardComponents)
            {
                var cid = component.BoardComponent;
                if (component.IsSelected) bc |= cid;
            }
            systemId |= (int)bc;
            systemId |= (CurrentBoard.BoardId << BoardSystemShift);

            var boardName = BoardName;
            // The name is turned into raw words and copied into eight slots. Words past eight are
            // dropped and missing ones are sent as 0, so a shorter name clears the remaining
            // slots.
            var rawName = boardName.Utf8StringToRaw();
            var arrName = new uint[8];
            for (int i = 0; i < arrName.Length; i++)
            {
                if (i < rawName.Length)
                {
                    arrName[i] = rawName[i];
                }
                else
                {
                    arrName[i] = 0;
                }

            }

            // The 64-bit serial number is split: the low 32 bits go to BoardSerialNum1 and the
            // high 32 bits to BoardSerialNum2. Example: 0x0000000100000002 gives 2 and 1.
            var serialNumFull = SystemNumberRtdbDataHandler.ConvertToLong(boardSerialNumber);
            var serialNum1 = (int)(serialNumFull);
            var serialNum2 = (int)(serialNumFull >> 32);
            var dayLightSavingTimeEnabled = 0;
            if (IsDayLightSavingTimeEnabled)
            {
                dayLightSavingTimeEnabled = 1;
            }

            return new[]{
                new ParameterRawData( ParameterNames.BrdSystemInfo,systemId.ToRaw()), 
                new ParameterRawData(ParameterNames.ChangeFilterPeriod ,((int)(FilterPeriod * FilterNumberOfDaysInMonth )).ToRaw()),
                new ParameterRawData(ParameterNames.BoardName1, arrName[0].ToRaw()),
                new ParameterRawData(ParameterNames.BoardName2, arrName[1].ToRaw()),
                new ParameterRawData(ParameterNames.BoardName3, arrName[2].ToRaw()),
                new ParameterRawData(ParameterNames.BoardName4, arrName[3].ToRaw()),
                new ParameterRawData(ParameterNames.BoardName5, arrName[4].ToRaw()),
                new ParameterRawData(ParameterNames.BoardName6, arrName[5].ToRaw()),
                new ParameterRawData(ParameterNames.BoardName7, arrName[6].ToRaw()),
                new ParameterRawData(ParameterNames.BoardName8, arrName[7].ToRaw()),
                new ParameterRawData(ParameterNames.BoardSerialNum1,serialNum1.ToRaw()),
                new ParameterRawData(ParameterNames.BoardSerialNum2,serialNum2.ToRaw()),
                new ParameterRawData(ParameterNames.DayLightSavingTimeEnabled,dayLightSavingTimeEnabled.ToRaw()), 
            };
        }

        /// <summary>
        /// Writes only the name and serial number unless the board type was changed locally. In
        /// that case the user must confirm: on any answer but OK the same name and serial records
        /// are returned, and on OK the unit's default settings come first, then a BrdSystemType
        /// record of 29, then the name and serial records.
        /// </summary>
        public IEnumerable<ParameterRawData> GetRtdbDataForUnitTypeTab()
        {
            var boardName = BoardName;
            var rawName = boardName.Utf8StringToRaw();
            var arrName = new uint[8];
            for (int i = 0; i < arrName.Length; i++)
            {
                if (i < rawName.Length)
                {
                    arrName[i] = rawName[i];
                }
                else
                {
                    arrName[i] = 0;
                }

            }

            var serialNumFull = SystemNumberRtdbDataHandler.ConvertToLong(boardSerialNumber);
            var serialNum1 = (int)(serialNumFull);
            var serialNum2 = (int)(serialNumFull >> 32);

            var r = new[]
                        {
                            new ParameterRawData( ParameterNames.BoardName1, arrName[0].ToRaw()),
                            new ParameterRawData(ParameterNames.BoardName2, arrName[1].ToRaw()),
                            new ParameterRawData(ParameterNames.BoardName3, arrName[2].ToRaw()),
                            new ParameterRawData(ParameterNames.BoardName4, arrName[3].ToRaw()),
                            new ParameterRawData(ParameterNames.BoardName5, arrName[4].ToRaw()),
                            new ParameterRawData(ParameterNames.BoardName6, arrName[5].ToRaw()),
                            new ParameterRawData(ParameterNames.BoardName7, arrName[6].ToRaw()),
                            new ParameterRawData(ParameterNames.BoardName8, arrName[7].ToRaw()),
                            new ParameterRawData(ParameterNames.BoardSerialNum1,serialNum1.ToRaw()),
                            new ParameterRawData(ParameterNames.BoardSerialNum2,serialNum2.ToRaw())
                            
                        };

            if (CurrentBoard.BoardId != oldBoardId)
            {
                string msg = Resources.BoardInfo_WarningUnitChangedMessage;
                var ret = CustomMessageBox.Show(msg,
                                 Resources.Splash_WarningMessageWindowTitle, 
                                 MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
                if (ret != MessageBoxResult.OK)
                {
                    return r;
                }

                // Looks up the newly chosen unit's settings by board id, then loads its default
                // parameter set by unit name.
                var unitSettings = systemSettings.GetUnitSettings(CurrentBoard.BoardId);

                uint d5_data = 29;
                var d5 = new ParameterRawData(ParameterNames.BrdSystemType, d5_data.ToRaw());

                IEnumerable<ParameterRawData> final;
                var newBoardCalibrationData = new ParameterRawData[] { d5 };
                var unitSettingAsParameterRawData = systemSettings.GetParameterRawData(
                    systemSettings.OpenUnitDefaultSettings(unitSettings.UnitName));
                final = unitSettingAsParameterRawData.Concat(newBoardCalibrationData);

                final = final.Concat(r);
                return final.ToArray();
            }
            return r;
        }

        private void OnResetFilterTimeCommand()
        {
            var handler = ResetFilterTime;
            if (handler != null) handler();
        }

        /// <summary>
        /// Bound enabled state of serial-number editing. Only SerialNumberFunctionCitizen's Arrest
        /// and Release change it.
        /// </summary>
        public bool IsSerialNumberEditEnable
        {
            get { return isSerialNumberEditEnable; }
            private set
            {
                isSerialNumberEditEnable = value; RaisePropertyChanged(() => IsSerialNumberEditEnable);
            }
        }

        /// <summary>
        /// Bound enabled state of the exploitation-date reset. Only
        /// ResetDateTimeExplosionFunctionCitizen's Arrest and Release change it.
        /// </summary>
        public bool IsResetDateTimeExpEnable
         {
             get { return isResetDateTimeExpEnable; }
             private set
             {
                 isResetDateTimeExpEnable = value; RaisePropertyChanged(() => IsResetDateTimeExpEnable ); 
             }
         }

        /// <summary>
        /// Set only from the board's exploitation stamp, and raises a change only when the date
        /// differs.
        /// </summary>
        public DateTime StartExploitationDate
        {
            get { return explDate; }
            private set
            { 
                if(explDate == value) return;
                explDate = value; RaisePropertyChanged(() => StartExploitationDate ); 
            }
        }

        private bool isSerialNumberEditEnable;
        private DateTime explDate;
        private bool isResetDateTimeExpEnable;

        /// <summary>
        /// Lets the policeman lock serial-number editing. Arrest disables and Release enables it by
        /// writing IsSerialNumberEditEnable on the owning view model, and IsFree reads that
        /// property back. The flag starts false, so editing stays off until Release is called.
        /// </summary>
        private class SerialNumberFunctionCitizen : ICitizen
        {
            private readonly BoardInfoViewModal target;

            public SerialNumberFunctionCitizen(BoardInfoViewModal target)
            {
                this.target = target;
                var policeman = InstanceManager.Container.Resolve<IPoliceman>();
                policeman.Register(this);
            }

            #region ICitizen Members

            public void Arrest()
            {
                IsFree = false;
            }

            public void Release()
            {
                IsFree = true;
            }

            public bool IsFree
            {
                get { return target.IsSerialNumberEditEnable; }
                private set { target.IsSerialNumberEditEnable = value; }
            }

            public CitizenId Id { get { return CitizenId.EditSerialNumberFunction; } }
            #endregion
        }

        /// <summary>
        /// Same pattern as SerialNumberFunctionCitizen, driving IsResetDateTimeExpEnable for the
        /// exploitation-date reset under CitizenId.ResetDateTimeExpFunction.
        /// </summary>
        private class ResetDateTimeExplosionFunctionCitizen : ICitizen
        {
            private readonly BoardInfoViewModal target;

            public ResetDateTimeExplosionFunctionCitizen(BoardInfoViewModal target)
            {
                this.target = target;
                var policeman = InstanceManager.Container.Resolve<IPoliceman>();
                policeman.Register(this);
            }

            #region ICitizen Members

            public void Arrest()
            {
                IsFree = false;
            }

            public void Release()
            {
                IsFree = true;
            }

            public bool IsFree
            {
                get { return target.IsResetDateTimeExpEnable; }
                private set { target.IsResetDateTimeExpEnable = value; }
            }

            public CitizenId Id { get { return CitizenId.ResetDateTimeExpFunction ; } }

            #endregion
        }
    }
}
