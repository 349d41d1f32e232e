/*
 * Presents one hour slot of a weekly program as read-only flags for the view. The constructor
 * decodes a WeekProgramHourState once into cumulative fan-step flags, demand flags and a display
 * name from WeepProgramHourStateUtility, and these stay fixed afterwards. Only IsCurrent changes
 * later, and its setter raises a change notification so the view can mark the active hour.
 */
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Utils;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class ProgramHourViewModel : ViewModelLocal
    {
        private readonly string hour;
        private readonly bool fanStep1;
        private readonly bool fanStep2;
        private readonly bool fanStep3;
        private readonly bool fanStep4;

        private readonly bool isDemand;
        private readonly bool isDemand1;
        private readonly bool isDemand2;
        private readonly bool isDemand3;
        private readonly bool isIncorrect;

        /// <summary>
        /// Display name from GetGuiName. It holds the None name unless a demand or unrecognised
        /// state is decoded.
        /// </summary>
        private readonly string demand;

        private bool isCurrent;
        private readonly Hours hourKind;

        public ProgramHourViewModel(Hours hVal, WeekProgramHourState hsVal)
        {
            hourKind = hVal;
            var hInt = (byte)hVal;
            // Builds a two-digit range label from the hour's numeric value: a value of 7 gives
            // "07-08" and 23 gives "23-24".
            hour = string.Format("{0:D2}-{1:D2}", hInt, hInt + 1);

            isCurrent = false;

            // set fan stap
            fanStep1 = false;
            fanStep2 = false;
            fanStep3 = false;
            fanStep4 = false;

            // The defaults describe an empty hour with no demand and the None name. The switch
            // overrides only what applies to the given state.
            isDemand = false;
            isDemand1 = false;
            isDemand2 = false;
            isDemand3 = false;
            demand = WeepProgramHourStateUtility.GetGuiName(WeekProgramHourState.None);
            isIncorrect = false;

            switch (hsVal)
            {
                // Fan steps are cumulative, so a higher step also sets every lower one. For
                // example, FanStep3 sets steps 1 to 3 and leaves step 4 off.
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
                // Demand1 to Demand3 each have their own flag, while Demand4 and Demand5 set only
                // IsDemand and the name.
                case WeekProgramHourState.Demand1:
                    isDemand = true;
                    isDemand1 = true;
                    demand = WeepProgramHourStateUtility.GetGuiName(WeekProgramHourState.Demand1);

                    break;                            
                case WeekProgramHourState.Demand2:
                    isDemand = true;
                    isDemand2 = true;
                    demand = WeepProgramHourStateUtility.GetGuiName(WeekProgramHourState.Demand2);

                     break;                            
                case WeekProgramHourState.Demand3:
                    isDemand = true;
                    isDemand3 = true;
                    demand = WeepProgramHourStateUtility.GetGuiName(WeekProgramHourState.Demand3);
                    break;
                case WeekProgramHourState.Demand4:
                    isDemand = true;
                    demand = WeepProgramHourStateUtility.GetGuiName(WeekProgramHourState.Demand4);
                    break;
                case WeekProgramHourState.Demand5:
                    isDemand = true;
                    demand = WeepProgramHourStateUtility.GetGuiName(WeekProgramHourState.Demand5);
                    break;
                case WeekProgramHourState.None:
                    break;
                // Any state not listed above gets the Incorrect name and sets IsIncorrect, while
                // all fan and demand flags stay false.
                default:
                    demand = WeepProgramHourStateUtility.GetGuiName(WeekProgramHourState.Incorrect);
                    isIncorrect = true;
                    break;
            }

        }

        public string Hour
        {
            get { return hour; }
        }

        public string Demand
        {
            get { return demand; }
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

        public bool IsDemand1
        {
            get { return isDemand1; }
        }

        public bool IsDemand2
        {
            get { return isDemand2; }
        }

        public bool IsDemand3
        {
            get { return isDemand3; }
        }

        public bool IsIncorrect
        {
            get { return isIncorrect; }
        }

        public Hours HourKind
        {
            get { return hourKind; }
        }
        /// <summary>
        /// The only mutable state, set from outside to mark the running hour. It raises
        /// PropertyChanged on every set, even when the value does not change.
        /// </summary>
        public bool IsCurrent
        {
            get { return isCurrent; }
            set 
            {
                isCurrent = value;
                RaisePropertyChanged(() => IsCurrent);
            }
        }
    }
}
