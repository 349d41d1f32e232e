/*
 * Drives a week-program editing grid with one cell per weekday and Hours value; selected cells
 * receive a fan or demand step through SetSpeedCommand. OnSetSpeed applies the step and scans all
 * cells in day-major order for runs of FanStep4 or None. When such a run reaches five cells it
 * reverts a cell, it also warns about demand steps without sensors, and it hands the result to
 * SetCurrentRawProgramFromBoard. That method re-syncs every cell and ResultProgram and recomputes
 * Is44Hours and Is04Hours for runs of four. Under NonSocial housing None cannot be set and is
 * reported as FanStep1, and SetDepending feeds the sensor flags that gate demand steps.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Valbetra.Dornezo.Configurator.Models;
using GalaSoft.MvvmLight.Command;
using Valbetra.Dornezo.Configurator.Properties;
using System.Windows;


namespace Valbetra.Dornezo.Configurator.ViewModels
{
    // ReSharper disable ClassWithVirtualMembersNeverInherited.Global
    // ReSharper disable CompareOfFloatsByEqualityOperator
    public class WeekProgramEditorViewModel : ViewModelLocal
    // ReSharper restore CompareOfFloatsByEqualityOperator
    // ReSharper restore ClassWithVirtualMembersNeverInherited.Global
    {
        /// <summary>
        /// Enum.GetValues returns the values sorted by their numeric value, which fixes the order
        /// of cells within each day.
        /// </summary>
        private static readonly Hours[] HoursValues = (Hours[])Enum.GetValues(typeof(Hours));
        /// <summary>
        /// Monday-first order. The cell array follows this order, so runs are counted across
        /// midnight from one day into the next, but not from Sunday back to Monday.
        /// </summary>
        private static readonly DayOfWeek[] DayOfWeeksValues = new[]
                                                                   {
                                                                       DayOfWeek.Monday, DayOfWeek.Tuesday,
                                                                       DayOfWeek.Wednesday, DayOfWeek.Thursday,
                                                                       DayOfWeek.Friday, DayOfWeek.Saturday,
                                                                       DayOfWeek.Sunday
                                                                   };

        /// <summary>
        /// Starts as NonSocial and is changed by UpdateBySocial; it decides whether None may be set
        /// and whether it is reported as FanStep1.
        /// </summary>
        private HousingKind housingKind;
        private readonly WeekProgram11ViewModel resultProgram;
        private readonly ICommand setSpeedCmd;
        /// <summary>
        /// Day-major layout: Tuesday's third hour sits at index N + 2, where N is the number of
        /// Hours values.
        /// </summary>
        private readonly ProgramHourEditViewModel[] hours;
        // Property to show the messagebox if a program has 4 times fanstep 4 in a row
        private bool b44Hours;
        private bool b04Hours;
        /// <summary>
        /// Each is set once its run warning has been shown, and cleared only when the matching run
        /// flag is found false, so a warning appears once per run rather than on every edit.
        /// </summary>
        public bool bShow44Hours = false;
        public bool bShow04Hours = false;
        /// <summary>
        /// Set by OnSetSpeed when any cell holds a Demand step. bShowDemand keeps the no-sensor
        /// warning to one showing until no Demand cell remains.
        /// </summary>
        private bool bDemand;
        private bool bShowDemand = false;

        public bool Is44Hours { get { return b44Hours; } }
        public bool Is04Hours { get { return b04Hours; } }

        /// <summary>
        /// Every cell starts unselected as None; under the initial NonSocial kind, GetWeek11Program
        /// still reports those cells as FanStep1.
        /// </summary>
        public WeekProgramEditorViewModel()
        {
            housingKind = HousingKind.NonSocial;
            hours = new ProgramHourEditViewModel[HoursValues.Length * DayOfWeeksValues.Length];
            int counter = 0;
            foreach (DayOfWeek dow in DayOfWeeksValues)
            {
                foreach (Hours hVal in HoursValues)
                {
                    hours[counter] = new ProgramHourEditViewModel(dow, hVal, WeekProgramHourState.None);
                    ++counter;
                }
            }
            
            resultProgram = new WeekProgram11ViewModel(WeekProgramNumbers.P11, "");
            setSpeedCmd = new RelayCommand<WeekProgramHourState>(OnSetSpeed, CanSetSpeed);
        }

        /// <summary>
        /// Written by the SetDepending handlers. While RHEnabled, VOCEnabled and CO2Enabled are all
        /// false, OnSetSpeed refuses Demand steps. Each set raises PropertyChanged even when the
        /// value is unchanged.
        /// </summary>
        public bool RHEnabled
        {
            get
            {
                return rHEnabled;
            }
            set
            {
                rHEnabled = value;
                RaisePropertyChanged("RHEnabled");
            }
        }

        public bool VOCEnabled
        {
            get
            {
                return vOCEnabled;
            }
            set
            {
                vOCEnabled = value;
                RaisePropertyChanged("VOCEnabled");

            }
        }

        public bool CO2Enabled
        {
            get
            {
                return cO2Enabled;
            }
            set
            {
                cO2Enabled = value;
                RaisePropertyChanged("CO2Enabled");
            }
        }

        private bool rHEnabled;
        private bool vOCEnabled;
        private bool cO2Enabled;

        /// <summary>
        /// Refreshes the sensor flags whenever either data handler raises Changed. Until an event
        /// fires, the flags keep their current values, which are false after construction.
        /// </summary>
        public void SetDepending(DataManager dataManager)
        {
            SystemComponentsRtdbDataHandler cmpnts = dataManager.Components;
            cmpnts.Changed += delegate
                              {
                                  VOCEnabled = cmpnts.CheckComponent(BoardComponents.VocSens);
                                  RHEnabled = cmpnts.CheckComponent(BoardComponents.RhSens);
                              };
          
            ActiveComponetsRtdbDataHandler hacCmpn = dataManager.Hac1Components;
            hacCmpn.Changed += delegate
                                   {
                                       CO2Enabled = hacCmpn.CheckComponent(Components.CO2Sensor);
                                   };
        }

        /// <summary>
        /// Runs for SetSpeedCommand: writes the step into every selected cell, builds a new
        /// collection from all cells, and applies it through SetCurrentRawProgramFromBoard, which
        /// also carries any reverted value back into the grid.
        /// </summary>
        private void OnSetSpeed(WeekProgramHourState speed)
        {
           
            int counter4 = 0;
            int counter0 = 0;
            // Snapshot taken before any cell changes, used to restore a reverted cell. Under
            // NonSocial its None cells read as FanStep1, so a restored None cell comes back as
            // FanStep1.
            DayProgramCollection wp11Old = GetWeek11Program();
            DayProgramCollection wp11New = DayProgramCollection.CreateEmpty();
            // Without an enabled sensor, a Demand step is rejected with a warning before any cell
            // changes.
            if ((VOCEnabled || RHEnabled || CO2Enabled) == false)
            {
                if ((speed == WeekProgramHourState.Demand1) || (speed == WeekProgramHourState.Demand2) || (speed == WeekProgramHourState.Demand3) || (speed == WeekProgramHourState.Demand4) || (speed == WeekProgramHourState.Demand5))
                {
                    CustomMessageBox.Show(Resources.WeekProgramSettings_AttensionStepDemand, Resources.ErrorMessageDialogTitel, MessageBoxButton.OK);
                    return;
                }
            }


            // These flags drive the warnings and the bShow resets below;
            // SetCurrentRawProgramFromBoard overwrites b44Hours and b04Hours before they are
            // published.
            b44Hours = false;
            b04Hours = false;
            bDemand = false;
            // Latest selected cell reached so far in the scan; it is the cell reverted when a run
            // hits five. While it is still null, nothing is reverted.
            ProgramHourEditViewModel lastSelectedHourElment = null;
            foreach (ProgramHourEditViewModel hourElement in HoursVm)
            {
                if (hourElement.IsSelected)
                {
                    hourElement.Update(speed);
                    lastSelectedHourElment = hourElement;
                }

                wp11New[hourElement.DayOfWeek][hourElement.HourKind] = hourElement.HourState;
                // Look for more than 4 hours of fan step 4 in a row and block the speed setting if necessary
                if (wp11New[hourElement.DayOfWeek][hourElement.HourKind] == WeekProgramHourState.FanStep4) 
                {
                     if (b44Hours == false) ++counter4;
                     // The count stops rising once b44Hours is set, so a run triggers only at its
                     // fifth cell. Example: Monday's first four hours are FanStep4 and the fifth
                     // is newly selected as FanStep4. The fifth cell brings counter4 to 5, so that
                     // cell is put back to its old value, which leaves a run of four.
                     if (counter4 == 5)
                      {     
                          b44Hours = true;
                          if(lastSelectedHourElment != null)
                          {
                                // Only wp11New is reverted here. The cell already holds the new
                                // step and is set back when SetCurrentRawProgramFromBoard updates
                                // every cell from wp11New.
                                wp11New[lastSelectedHourElment.DayOfWeek][lastSelectedHourElment.HourKind] = wp11Old[lastSelectedHourElment.DayOfWeek][lastSelectedHourElment.HourKind];
                                if (bShow44Hours == false)
                                {
                                    CustomMessageBox.Show(Resources.WeekProgramSettings_AttensionStep04Message, Resources.ErrorMessageDialogTitel, MessageBoxButton.OK);
                                    
                                }
                                bShow44Hours = true;
                          }
                      }
                
                }
                else
                {
                    // Any other state ends the run and clears b44Hours, so after the scan b44Hours
                    // stays true only if a five-cell run reaches the last cell.
                    if (counter4 > 0) counter4 = 0;
                    b44Hours = false;
                }
                // Look for more than 4 hours of fan step 0 in a row and block the speed setting if necessary
                if (wp11New[hourElement.DayOfWeek][hourElement.HourKind] == WeekProgramHourState.None)
                {
                    // Same check for None runs at a length of five. Nothing below clears b04Hours,
                    // so once it is set it stays true for the rest of the scan, and counter0 no
                    // longer counts.
                    if (b04Hours == false) ++counter0;
                    if (counter0 == 5)
                    {   
                        b04Hours = true;
                        if (lastSelectedHourElment != null)
                        {
                            wp11New[lastSelectedHourElment.DayOfWeek][lastSelectedHourElment.HourKind] = wp11Old[lastSelectedHourElment.DayOfWeek][lastSelectedHourElment.HourKind];
                            if (bShow04Hours == false)
                            {
                                CustomMessageBox.Show(Resources.WeekProgramSettings_AttensionStep00Message, Resources.ErrorMessageDialogTitel, MessageBoxButton.OK);
                            }
                            bShow04Hours = true;
                        }
                     }
                }
                else
                {
                 
                    if (counter0 > 0) counter0 = 0;
                }
                // Any Demand cell sets bDemand, including ones set while a sensor was enabled or
                // loaded through SetCurrentRawProgramFromBoard.
                if (wp11New[hourElement.DayOfWeek][hourElement.HourKind] == WeekProgramHourState.Demand1 ||
                    wp11New[hourElement.DayOfWeek][hourElement.HourKind] == WeekProgramHourState.Demand2 ||
                    wp11New[hourElement.DayOfWeek][hourElement.HourKind] == WeekProgramHourState.Demand3 ||
                    wp11New[hourElement.DayOfWeek][hourElement.HourKind] == WeekProgramHourState.Demand4 ||
                    wp11New[hourElement.DayOfWeek][hourElement.HourKind] == WeekProgramHourState.Demand5)

                {
                    bDemand = true;
                }
            }

            // Clearing the shown flags once a condition is gone lets the same warning appear again
            // the next time it arises.
            if (b04Hours == false)
            {
                bShow04Hours = false;
            }
            if (b44Hours == false)
            {
                bShow44Hours = false;
            }
            if (bDemand == false)
            {
                bShowDemand = false;
            }
            
            RaisePropertyChanged("Is44Hours");
            RaisePropertyChanged("Is04Hours");

            SetCurrentRawProgramFromBoard(wp11New);
            // Warns once about Demand cells kept while no sensor is enabled. bShowDemand is
            // cleared again only by a scan that finds no Demand cell.
            if (bDemand == true && ((VOCEnabled || RHEnabled || CO2Enabled) == false) && bShowDemand == false)
            {
                CustomMessageBox.Show(Resources.WeekProgramSettings_AttensionStepDemand, Resources.ErrorMessageDialogTitel, MessageBoxButton.OK);
                bShowDemand = true;
            }
        }

        /// <summary>
        /// None is unavailable under NonSocial housing; otherwise the command is enabled as soon as
        /// at least one cell is selected.
        /// </summary>
        private bool CanSetSpeed(WeekProgramHourState speed)
        {
            if (speed == WeekProgramHourState.None)
            {
                if (housingKind == HousingKind.NonSocial)
                {
                    return false;
                }
            }

            bool res = false;
            foreach (ProgramHourEditViewModel hourElement in HoursVm)
            {
                if (hourElement.IsSelected)
                {
                    res = true;
                }
            }
            return res;
        }

        /// <summary>
        /// Sets every cell, selected or not, to FanStep3 and pushes the result so that
        /// ResultProgram and the run flags follow.
        /// </summary>
        public void ResetWeekProgram()
        {
            DayProgramCollection wp11New = DayProgramCollection.CreateEmpty();
            foreach (ProgramHourEditViewModel hourElement in HoursVm)
            {
                hourElement.Update(WeekProgramHourState.FanStep3); 
                wp11New[hourElement.DayOfWeek][hourElement.HourKind] = hourElement.HourState;
            }
            SetCurrentRawProgramFromBoard(wp11New);
        }

        public void ResetWeekProgram(int FanStep)
        {
            DayProgramCollection wp11New = DayProgramCollection.CreateEmpty();
            foreach (ProgramHourEditViewModel hourElement in HoursVm)
            {
                // The int is cut to its low byte before the cast, so 257 becomes 1. A value that
                // names no WeekProgramHourState leaves every cell with IsIncorrect set.
                hourElement.Update((WeekProgramHourState)(byte)FanStep);
                wp11New[hourElement.DayOfWeek][hourElement.HourKind] = hourElement.HourState;
            }
            SetCurrentRawProgramFromBoard(wp11New);
        }

        public DayProgramCollection GetWeek11Program()
        {
            DayProgramCollection wp11 = DayProgramCollection.CreateEmpty();

            foreach (ProgramHourEditViewModel hourElement in HoursVm)
            {
                // Under NonSocial, None cells are reported as FanStep1 in the returned collection,
                // while the cell's own HourState stays None.
                if ((housingKind == HousingKind.NonSocial) && (hourElement.HourState == WeekProgramHourState.None))
                {
                    wp11[hourElement.DayOfWeek][hourElement.HourKind] = WeekProgramHourState.FanStep1;
                }
                else
                {
                    wp11[hourElement.DayOfWeek][hourElement.HourKind] = hourElement.HourState;
                }
            }
            return wp11;
        }

        /// <summary>
        /// Loads a complete program into ResultProgram and every cell, then recomputes the run
        /// flags at a length of four. A run that OnSetSpeed trimmed to four cells therefore still
        /// sets Is44Hours or Is04Hours.
        /// </summary>
        public void SetCurrentRawProgramFromBoard(DayProgramCollection wp11)
        {
            int counter4 = 0;
            int counter0 = 0;
            b44Hours = false;
            b04Hours = false;
            ResultProgram.Update(wp11);
            foreach (ProgramHourEditViewModel hourElement in HoursVm)
            {
                hourElement.Update(wp11[hourElement.DayOfWeek][hourElement.HourKind]);     
                // HourState equals the value just passed to Update, so this write leaves wp11
                // unchanged.
                wp11[hourElement.DayOfWeek][hourElement.HourKind] = hourElement.HourState;

                // Look for 4 fan step 4 in a row; if there are 4 set it to true
                if (wp11[hourElement.DayOfWeek][hourElement.HourKind] == WeekProgramHourState.FanStep4)
                {
                    if (b44Hours == false) ++counter4;
                    // Once set, a flag stays true, because its count stops rising and no other
                    // cell clears it. Runs cross day boundaries: if Monday's last three cells and
                    // Tuesday's first cell are all None, b04Hours is set.
                    if (counter4 == 4)
                    {
                        b44Hours = true;
                    }
                }
                else {
                    if (counter4 > 0) counter4 = 0;
                }
                // Look for 4 fan step 0 in a row; if there are 4 set it to true
                if (wp11[hourElement.DayOfWeek][hourElement.HourKind] == WeekProgramHourState.None)
                {
                    if (b04Hours == false) ++counter0;
                    if (counter0 == 4)
                    {
                        b04Hours = true;
                    }
                }
                else
                {
                    if (counter0 > 0) counter0 = 0;
                }
            }
            // Clearing the shown flags lets WeekProgramShowMessage warn again once a run comes
            // back.
            if (b04Hours == false)
            {
                bShow04Hours = false;
            }
            if (b44Hours == false)
            {
                bShow44Hours = false;
            }
            RaisePropertyChanged("Is44Hours");
            RaisePropertyChanged("Is04Hours");
            RaisePropertyChanged("ResultProgram");
        }

        /// <summary>
        /// Shows at most one dialog for the current run flags. It uses combined text when both
        /// flags are set and the matching single message otherwise. It skips the dialog when the
        /// warning has already been shown, then marks the warning as shown.
        /// </summary>
        public void WeekProgramShowMessage()
        {
            if (b04Hours == true && b44Hours == false)   // Show PopUp only if it hasn't been shown
            {
                if (bShow04Hours == false)
                {
                    CustomMessageBox.Show(Resources.WeekProgramSettings_AttensionStep00Message, Resources.ErrorMessageDialogTitel, MessageBoxButton.OK);
                }
                bShow04Hours = true;
            }
            if (b04Hours == true && b44Hours == true)   // Show PopUp only if it hasn't been shown
            {
                if (bShow04Hours == false || bShow44Hours == false)
                {
                    CustomMessageBox.Show(Resources.WeekProgramSettings_AttensionStep00Message + "\n" + Resources.WeekProgramSettings_AttensionStep04Message, Resources.ErrorMessageDialogTitel, MessageBoxButton.OK);
                }
                bShow04Hours = true;
                bShow44Hours = true;
            }
            if (b04Hours == false && b44Hours == true)
            {
                if (bShow44Hours == false)
                {
                    CustomMessageBox.Show(Resources.WeekProgramSettings_AttensionStep04Message, Resources.ErrorMessageDialogTitel, MessageBoxButton.OK);
                }
                bShow44Hours = true;
            }
        }

        public WeekProgram11ViewModel ResultProgram
        {
            get { return resultProgram; }
        }

        public ICommand SetSpeedCommand
        {
            get { return setSpeedCmd; }
        }

        /// <summary>
        /// Switching to NonSocial turns every None cell into FanStep1 and pushes the program. For
        /// any other kind the cells keep their steps and only the kind changes.
        /// </summary>
        public void UpdateBySocial(HousingKind hk)
        {
            if (hk == HousingKind.NonSocial)
            {
                DayProgramCollection dpc = DayProgramCollection.CreateEmpty();

                foreach (ProgramHourEditViewModel hourElement in HoursVm)
                {
                    if (hourElement.HourState == WeekProgramHourState.None)
                    {
                        hourElement.Update(WeekProgramHourState.FanStep1);
                    }
                    dpc[hourElement.DayOfWeek][hourElement.HourKind] = hourElement.HourState;
                }
                SetCurrentRawProgramFromBoard(dpc);
            }
            housingKind = hk;
        }

        /// <summary>
        /// Cells in day-major order; the run checks in OnSetSpeed and SetCurrentRawProgramFromBoard
        /// depend on that order.
        /// </summary>
        public IEnumerable<ProgramHourEditViewModel> HoursVm
        {
            get
            {
                return hours;
            }
        }


    }

    /// <summary>
    /// One grid cell with a fixed day and hour, a changeable step and selection state, and flags
    /// derived from the step.
    /// </summary>
    public class ProgramHourEditViewModel : ViewModelLocal
    {
        private bool fanStep1;
        private bool fanStep2;
        private bool fanStep3;
        private bool fanStep4;
        private bool isDemand;
        private bool isIncorrect;

        private bool isSelected;
        private readonly Hours hourKind;
        private readonly DayOfWeek dow;
        private WeekProgramHourState wphs;

        public ProgramHourEditViewModel(DayOfWeek dow, Hours hVal, WeekProgramHourState hsVal)
        {
            hourKind = hVal;
            this.dow = dow;
            wphs = hsVal;
            isSelected = false;
            fanStep1 = false;
            fanStep2 = false;
            fanStep3 = false;
            fanStep4 = false;
            isDemand = false;
            isIncorrect = false;
            Update(hsVal);
        }

        public bool FanStep1
        {
            get { return fanStep1; }
        }

        public bool FanStep2
        {
            get { return fanStep2; }
        }

        public bool FanStep3
        {
            get { return fanStep3; }
        }

        public bool FanStep4
        {
            get { return fanStep4; }
        }

        public bool IsDemand
        {
            get { return isDemand; }
        }

        public bool IsIncorrect
        {
            get { return isIncorrect; }
        }

        public Hours HourKind
        {
            get { return hourKind; }
        }

        public DayOfWeek DayOfWeek
        {
            get { return dow; }
        }

        public WeekProgramHourState HourState
        {
            get { return wphs; }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Stores the step and rebuilds every flag from false, so no flag from a previous step
        /// survives.
        /// </summary>
        public void Update(WeekProgramHourState hsVal)
        {
            wphs = hsVal;
            fanStep1 = false;
            fanStep2 = false;
            fanStep3 = false;
            fanStep4 = false;
            isDemand = false;
            isIncorrect = false;

            switch (hsVal)
            {
                // Fan-step flags are cumulative: FanStep3 sets FanStep1, FanStep2 and FanStep3,
                // and leaves only FanStep4 false.
                case WeekProgramHourState.FanStep1:
                    fanStep1 = true;
                    break;
                case WeekProgramHourState.FanStep2:
                    fanStep1 = true;
                    fanStep2 = true;
                    break;
                case WeekProgramHourState.FanStep3:
                    fanStep1 = true;
                    fanStep2 = true;
                    fanStep3 = true;
                    break;
                case WeekProgramHourState.FanStep4:
                    fanStep1 = true;
                    fanStep2 = true;
                    fanStep3 = true;
                    fanStep4 = true;
                    break;
                // The five Demand steps share one flag and set no fan-step flag.
                case WeekProgramHourState.Demand1:
                case WeekProgramHourState.Demand2:
                case WeekProgramHourState.Demand3:
                case WeekProgramHourState.Demand4:
                case WeekProgramHourState.Demand5:
                    isDemand = true;
                    break;
                case WeekProgramHourState.None:
                    break;
                // A value outside the named states sets only IsIncorrect; None sets no flag at
                // all.
                default:
                    isIncorrect = true;
                    break;
                
            }

            // Every call raises all seven notifications, even when the step is unchanged.
            RaisePropertyChanged("FanStep1");
            RaisePropertyChanged("FanStep2");
            RaisePropertyChanged("FanStep3");
            RaisePropertyChanged("FanStep4");
            RaisePropertyChanged("IsDemand");
            RaisePropertyChanged("IsIncorrect");
            RaisePropertyChanged("HourState");
        }
    }
}
