/*
 * Drives the calibration tab. The Initial and Weekly commands raise events asking the host to
 * start a board calibration, and a two-second DispatcherTimer turns elapsed time into a 0–100
 * ProgressValue. The board's business-logic state, wired in through SetDepending, decides when a
 * run really starts or is cut short. A three-state machine gates the commands. The board's nominal
 * exhaust flow and supply imbalance are mirrored into editable values whose limits come from
 * per-unit system settings, and WriteDataCommand sends them back. UpdateLogData turns stored logs
 * into entries.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using System.Collections.Generic;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

using Unity;

using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Logs;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Policy;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    internal sealed class CalibrationViewModel : LogManagerViewModel, ICalibrationViewModel, ILogViewModel<ICalibrationStorage>, IRtdbDependent
    {
        /// <summary>
        /// Tick period in seconds. TimerTick adds this amount to timerCounter on every tick, so it
        /// has to match the timer's Interval.
        /// </summary>
        private const int TimerIntervalSecond = 2;

        /// <summary>
        /// Expected run lengths in seconds: 1200 s (20 minutes) for initial and auto-started runs,
        /// 720 s (12 minutes) for weekly. TimerPush uses them as the counter's end value.
        /// </summary>
        private const int InitTimePeriodSecond = 1200;
        private const int WeekTimePeriodSecond = 720;

        private readonly ISystemSettings systemSettings;
        private readonly ObservableCollection<CalibrationEntryViewModel> entries;
        /// <summary>
        /// Holds the supply-imbalance value and its limits; the SupFlotImb properties read and
        /// write through it.
        /// </summary>
        private readonly RangeSettingViewModel supFlotImb = new RangeSettingViewModel();
        private readonly ICommand initCmd;
        private readonly DispatcherTimer timer;
        private readonly ICommand weekCmd;
        private readonly ICommand exitCmd;
        private readonly ICommand wrtCmd;
        private readonly CalibrationFansStatusViewModel fansStatus;

        /// <summary>
        /// Ready allows the Initial and Weekly commands. WaitServoflowState is set after a command
        /// and lasts until the board reports Servoflow; Run follows once it does.
        /// </summary>
        private enum States
        {
            Ready,
            WaitServoflowState,
            Run
        }
        public CalibrationViewModel()
            : base(CitizenId.TabCalibration)
        {
            systemSettings = InstanceManager.Container.Resolve<ISystemSettings>();

            entries = new ObservableCollection<CalibrationEntryViewModel>();
            initCmd = new RelayCommand(DoInit, CanInit);
            weekCmd = new RelayCommand(DoWeek, CanWeek);
            exitCmd = new RelayCommand(DoExit, CanExit);
            wrtCmd = new RelayCommand(DoWrite);
            fansStatus = new CalibrationFansStatusViewModel();

            isWeekCanEnadle = false;
            state = States.Ready;
            // AmountStates is the starting "last" value, so the first board state reported to
            // CheckBl counts as a change unless it is AmountStates itself.
            lastBlState = BoardBusinessLogicStates.AmountStates;
            ProgressValue = 0;
            // The counter starts at the initial period while timerFinishValue is still 0. The
            // direct TimerTick call below therefore computes 1202 > 0 and immediately stops the
            // timer that IsEnabled started, leaving state Ready, IsPerforming false and
            // ProgressValue 0.
            timerCounter = InitTimePeriodSecond;
            timer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 0, TimerIntervalSecond), IsEnabled = true };
            timer.Tick += TimerTick;
            TimerTick(null, null);
        }

        private bool isVisible;

        public IEnumerable<CalibrationEntryViewModel> Entries
        {
            get
            {
                return entries;
            }
        }

        private int normalFlowExVal;

        public int NormalFlowExVal
        {
            get
            {
                return normalFlowExVal;
            }
            set
            {
                normalFlowExVal = value;
                RaisePropertyChanged("NormalFlowExVal");
            }
        }

        private int normalFlowExMin;

        public int NormalFlowExMin
        {
            get
            {
                return normalFlowExMin;
            }
            set
            {
                normalFlowExMin = value;
                RaisePropertyChanged("NormalFlowExMin");
            }
        }

        private int normalFlowExMax;

        public int NormalFlowExMax
        {
            get
            {
                return normalFlowExMax;
            }
            set
            {
                normalFlowExMax = value;
                RaisePropertyChanged("NormalFlowExMax");
            }
        }


        public double SupFlotImbVal
        {
            get
            {
                return supFlotImb.Value;
            }
            set
            {
                supFlotImb.Value = value;
                RaisePropertyChanged("SupFlotImbVal");
            }
        }

        public double SupFlotImbMax
        {
            get
            {
                return supFlotImb.Maximum;
            }
            set
            {
                supFlotImb.Maximum = value;
                RaisePropertyChanged("SupFlotImbMax");
            }
        }

        public double SupFlotImbMin
        {
            get
            {
                return supFlotImb.Minimum;
            }
            set
            {
                supFlotImb.Minimum = value;
                RaisePropertyChanged("SupFlotImbMin");
            }
        }

        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                isVisible = value;
                RaisePropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// Rebuilds the entry list from scratch; a null storage leaves it empty. Null log entries
        /// are skipped and do not use up the Initial label.
        /// </summary>
        public void UpdateLogData(ICalibrationStorage storage)
        {
            entries.Clear();

            if (storage != null)
            {
                bool isFirstEntryPassed = false;

                foreach (CalibrationLogEntry entry in storage.Entries)
                {
                    if (entry != null)
                    {
                        // Only the first non-null entry is labelled Initial; every later one is
                        // Weekly.
                        var state = isFirstEntryPassed ? CalibrationState.Weekly : CalibrationState.Initial;
                        isFirstEntryPassed = true;
                        // Only bit 0 of Status is kept as the result. For example, a Status of 0x3
                        // gives 1 and 0x2 gives 0.
                        var status = (CalibrationResult)(entry.Status & 0x1);
                        var exhSpeed = entry.ExhaustSpeed;
                        var inletSpeed = entry.InletSpeed;
                        entries.Add(new CalibrationEntryViewModel(entry.TimeStamp, state, status, exhSpeed, inletSpeed));
                    }
                }
            }
            // Each entry's Flow is set to the current calibration-flow value. This only happens
            // after SetDepending has stored calFlow; before that, Flow is not set here.
            if (Entries!=null && calFlow != null)
            {
                foreach (CalibrationEntryViewModel item in Entries)
                {
                    item.Flow = calFlow.Value;
                }
            }
        }

        /// <summary>
        /// True from TimerPush until the timer runs out or StopCalibration runs, and it enables
        /// ExitCommand through CanExit. The auto-property setter does not notify, so every change
        /// is followed by an explicit RaisePropertyChanged.
        /// </summary>
        public bool IsPerforming
        {
            get;
            private set;
        }

        public CalibrationFansStatusViewModel FansStatus
        {
            get
            {
                return fansStatus;
            }
        }

       
        /// <summary>
        /// Percentage of the current run, computed in TimerTick. Like IsPerforming, it is announced
        /// by explicit RaisePropertyChanged calls.
        /// </summary>
        public int ProgressValue
        {
            get;
            private set;
        }

        public ICommand InitialCommand
        {
            get
            {
                return initCmd;
            }
        }

        public ICommand WeeklyCommand
        {
            get
            {
                return weekCmd;
            }
        }

        public ICommand ExitCommand
        {
            get
            {
                return exitCmd;
            }
        }

        public ICommand WriteDataCommand
        {
            get
            {
                return wrtCmd;
            }
        }

        /// <summary>
        /// Carries the edited nominal exhaust flow and supply imbalance; it is raised only through
        /// WriteDataCommand.
        /// </summary>
        public event Action<uint, int> RequestWriteData;

        public event Action InitStart;
        public event Action WeekStart;
        public event Action Exit;

        /// <summary>
        /// Connects this view model to live board data. Until it is called, runs are governed only
        /// by the timer and entries get no flow value.
        /// </summary>
        public void SetDepending(DataManager dataManager)
        {
            AttachHandlers(dataManager.CurrentBLState, dataManager.SystemID, dataManager.NominalFlowEx, dataManager.SupplyFlowImbalance, dataManager.CalibrationFlow, dataManager.WeeklyCanEnable);
            fansStatus.SetDepending(dataManager);
        }

        public IEnumerable<ParameterNames> GetDependending()
        {
            return null;
        }

        /// <summary>
        /// Sends the flow from the NormalFlowExVal backing field and the imbalance truncated toward
        /// zero, so 2.7 becomes 2.
        /// </summary>
        private void DoWrite()
        {
            OnRequestWriteData((uint) normalFlowExVal, (int) supFlotImb.Value);
        }

        private bool CanWeek()
        {
            return state == States.Ready && isWeekCanEnadle;
        }

        private bool CanInit()
        {
            return state == States.Ready;
        }

        /// <summary>
        /// Exit is offered only while a run is being timed.
        /// </summary>
        private bool CanExit()
        {
            return IsPerforming;
        }

        /// <summary>
        /// Only raises Exit. The state returns to Ready later, when the board leaves Servoflow or
        /// the timer runs out.
        /// </summary>
        private void DoExit()
        {
            OnExit();
        }

        /// <summary>
        /// Starts the progress timer at once, then asks the host to start. The state then waits for
        /// the board to report Servoflow before becoming Run.
        /// </summary>
        private void DoInit()
        {
            TimerPush(InitTimePeriodSecond);
            OnInitStart();
            state = States.WaitServoflowState;
        }

        /// <summary>
        /// Same sequence with the 720-second period; CanWeek also requires the board's
        /// weekly-enable flag.
        /// </summary>
        private void DoWeek()
        {
            TimerPush(WeekTimePeriodSecond);
            OnWeekStart();
            state = States.WaitServoflowState;
        }

        /// <summary>
        /// Last value of the board's weekly-can-enable flag. CanWeek reads it, so the Weekly
        /// command follows it the next time commands are requeried.
        /// </summary>
        private bool isWeekCanEnadle;
        
        /// <summary>
        /// Starts at 0, so a board reporting system 0 never triggers the settings load below.
        /// </summary>
        private int currentBoardSystem;

        /// <summary>
        /// Handlers are only added here, never removed, so each call of SetDepending adds another
        /// set of subscriptions.
        /// </summary>
        private void AttachHandlers(BusinessLogicStateRtdbDataHandler currentBl, SystemIdRtdbDataHandler systemId,
            UIntRtdbDataHandler nominalFlow, IntRtdbDataHandler supplyImbalance, UIntRtdbDataHandler calibFlow, BoolRtdbDataHandler weeklyCanEnable)
        {
            currentBl.Changed +=() => CheckBl(currentBl.Value);

            systemId.Changed +=
                () =>
                {
                    // Only a change of board system reloads settings. It selects that unit in
                    // systemSettings and copies the unit's flow table and supply-imbalance limits
                    // into the bound properties.
                    if (currentBoardSystem!=systemId.BoardSystems)
                    {
                        currentBoardSystem = systemId.BoardSystems;
                        systemSettings.CurrentUnit = currentBoardSystem;
                        var unitSettings = systemSettings.GetUnitSettings(currentBoardSystem);
                        var flow = unitSettings.ConfigarationFlowTable;
                        NormalFlowExMax = flow.Max;
                        NormalFlowExMin = flow.Min;
                        NormalFlowExVal = flow.Val;
                        var supFlotImbSettings = systemSettings.GetUnitSettings(currentBoardSystem).SupplyFlowImbalance;
                        SupFlotImbVal = supFlotImbSettings.Value;
                        SupFlotImbMax = supFlotImbSettings.Maximum;
                        SupFlotImbMin = supFlotImbSettings.Minimum;
                    }

                };

            // A device value overwrites the user's edit only when it differs from the last device
            // value pushed. Example: the device reports 300 (last pushed 0), so NormalFlowExVal
            // becomes 300; the user edits it to 350; another report of 300 leaves 350 in place,
            // while a report of 320 replaces it with 320.
            nominalFlow.Changed +=
                () =>
                {
                    nominalFlowExVal = (int)nominalFlow.Value;
                    if (onceNominalFlowExVal != nominalFlowExVal)
                    {
                        NormalFlowExVal = nominalFlowExVal;
                        onceNominalFlowExVal = nominalFlowExVal;
                    }
                };

            supplyImbalance.Changed +=
            () =>
            {
                // Every imbalance report replaces the displayed value, including an edit that has
                // not been written yet.
                SupFlotImbVal = supplyImbalance.Value;
            };

            // Kept so that UpdateLogData can stamp entries with the calibration flow.
            calFlow = calibFlow;

            weeklyCanEnable.Changed+=
                () =>
                    {
                        isWeekCanEnadle = weeklyCanEnable.Value;
                    };
                        
            ChangeExFlow();
        }

        /// <summary>
        /// Forces the editable flow back to the latest device value and makes that value the new
        /// baseline for the nominalFlow handler. When AttachHandlers calls it, this pushes 0 unless
        /// a report has already been recorded.
        /// </summary>
        public void ChangeExFlow()
        {
            NormalFlowExVal = nominalFlowExVal;
            onceNominalFlowExVal = nominalFlowExVal;
        }

        /// <summary>
        /// nominalFlowExVal is the latest device value. onceNominalFlowExVal is the last device
        /// value copied into NormalFlowExVal and is used to detect a real change.
        /// </summary>
        private int nominalFlowExVal;
        private int onceNominalFlowExVal;

        private void OnWeekStart()
        {
            var handler = WeekStart;
            if (handler != null)
            {
                handler();
            }
        }

        private void OnRequestWriteData(uint norFlowEx, int supFlowImb)
        {
            var handler = RequestWriteData;
            if (handler != null)
            {
                handler(norFlowEx, supFlowImb);
            }
        }

        private void OnInitStart()
        {
            var handler = InitStart;
            if (handler != null)
            {
                handler();
            }  
        }

        private void OnExit()
        {
            var handler = Exit;
            if (handler != null)
            {
                handler();
            } 
        }

        private BoardBusinessLogicStates lastBlState;

        /// <summary>
        /// On a state change, leaving Servoflow stops any run. Entering Servoflow moves
        /// WaitServoflowState to Run, or from Ready treats the change as a calibration the board
        /// started itself and starts an initial-length timer. Without a change, a non-Servoflow
        /// report while not Ready also stops the run, which cancels a pending WaitServoflowState if
        /// the board re-reports its old state.
        /// </summary>
        private void CheckBl(BoardBusinessLogicStates bbls)
        {
            if (lastBlState != bbls)
            {
                if (bbls != BoardBusinessLogicStates.Servoflow)
                {
                    StopCalibration();
                }
                else
                {
                    if (state == States.WaitServoflowState)
                    {
                        state = States.Run;
                    }
                    else if (state == States.Ready) //Может стартануть Авто-калибровка
                    {
                        TimerPush(InitTimePeriodSecond);
                        state = States.Run;
                    }
                    // The fans' calibration flag is set on every entry into Servoflow, whatever
                    // the previous state.
                    fansStatus.ChangeCalibrationStatus(true);
                }

                lastBlState = bbls;
                // The commands' CanExecute depends on state, so WPF is asked to requery them.
                CommandManager.InvalidateRequerySuggested();
            }
            else if (state != States.Ready)
            {
                if (bbls != BoardBusinessLogicStates.Servoflow)
                {
                    StopCalibration();
                }
            }
        }

        /// <summary>
        /// Returns to Ready and clears progress and the fans' calibration flag. It leaves
        /// lastBlState untouched, since CheckBl maintains that field.
        /// </summary>
        private void StopCalibration()
        {
            state = States.Ready;
            ProgressValue = 0;
            timer.Stop();
            IsPerforming = false;
            fansStatus.ChangeCalibrationStatus(false);
            RaisePropertyChanged("IsPerforming");
            RaisePropertyChanged("ProgressValue");
        }

        private States state;
        /// <summary>
        /// Restarts progress from 0 for a run of periodValue seconds and starts the timer; the
        /// caller sets the state.
        /// </summary>
        private void TimerPush(int periodValue)
        {
            ProgressValue = 0;
            timerCounter = 0;
            timerFinishValue = periodValue;
            timer.Start();
            IsPerforming = true;
            RaisePropertyChanged("IsPerforming");
            RaisePropertyChanged("ProgressValue");
        }
        private double timerCounter;
        private double timerFinishValue;

        /// <summary>
        /// Advances by the tick period and converts elapsed time to a percentage. For 1200 s, a
        /// counter of 20 gives round(100/1200*20) = 2 and 1200 gives 100; the next tick reaches
        /// 1202, exceeds the end and finishes the run. Unlike StopCalibration, this path leaves the
        /// fans' calibration flag unchanged.
        /// </summary>
        private void TimerTick(object sender, EventArgs e)
        {
            timerCounter += TimerIntervalSecond;
            if (timerCounter > timerFinishValue)
            {
                ProgressValue = 0;
                timer.Stop();
                state = States.Ready;
                IsPerforming = false;
                RaisePropertyChanged("IsPerforming");
            }
            else
            {
                ProgressValue = Convert.ToInt32(Math.Round(100 / timerFinishValue * timerCounter));
            }
            RaisePropertyChanged("ProgressValue");
        }

        /// <summary>
        /// Null until SetDepending runs.
        /// </summary>
        private UIntRtdbDataHandler calFlow;
    }
}
