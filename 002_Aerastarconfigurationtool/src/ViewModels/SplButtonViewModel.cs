/*
 * View model for a split button offering five board modes, each as a sub-button view model.
 * Picking a sub-button makes its mode the current Mode and its title LastModeTitle, closes the
 * drop-down and raises TakeMode. Clicking the main part raises TakeMode again with that Mode.
 * SetDependency ties the button to a BusinessLogicStateRtdbDataHandler, so each change updates
 * CurrentModeTitle and passes the new state to every sub-button. It starts in Demand mode.
 */
using System;

using Valbetra.Dornezo.Configurator.Models;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public sealed class SplButtonViewModel : ViewModelLocal
    {
        private readonly SplBtnSupButtonViewModel auto;
        private readonly SplBtnSupButtonViewModel manual;
        private readonly SplBtnSupButtonViewModel week;
        private readonly SplBtnSupButtonViewModel away;
        private readonly SplBtnSupButtonViewModel fireplace;
        private string lastModeTitle;
        private string currentModeTitle;
        private bool isDropDownOpen;

        public SplButtonViewModel()
        {
            this.auto = new SplBtnSupButtonViewModel(BoardBusinessLogicStates.Demand);
            this.manual = new SplBtnSupButtonViewModel(BoardBusinessLogicStates.Manual);
            this.week = new SplBtnSupButtonViewModel(BoardBusinessLogicStates.WeekProgram);
            this.away = new SplBtnSupButtonViewModel(BoardBusinessLogicStates.Away);
            this.fireplace = new SplBtnSupButtonViewModel(BoardBusinessLogicStates.Fireplace);

            // All five sub-buttons share one Selected handler, which learns which one fired from
            // its argument.
            this.auto.Selected += this.Selected;
            this.manual.Selected += this.Selected;
            this.week.Selected += this.Selected;
            this.away.Selected += this.Selected;
            this.fireplace.Selected += this.Selected;

            // Mode starts as Demand, so OnClick before any pick requests Demand.
            this.Mode = this.auto.Mode;
            this.LastModeTitle = this.auto.Title;
        }

        /// <summary>
        /// Each call adds a Changed handler that reads blstate.Value at the moment of each change.
        /// A null blstate throws NullReferenceException.
        /// </summary>
        public void SetDependency(BusinessLogicStateRtdbDataHandler blstate)
        {
            blstate.Changed += () =>
                               {
                                   // CurrentModeTitle follows the handler's reported state, while
                                   // LastModeTitle follows the last pick, so the two can differ.
                                   this.CurrentModeTitle = SplBtnSupButtonViewModel.GetString(blstate.Value);

                                   this.auto.UpdateMode(blstate.Value);
                                   this.manual.UpdateMode(blstate.Value);
                                   this.week.UpdateMode(blstate.Value);
                                   this.away.UpdateMode(blstate.Value);
                                   this.fireplace.UpdateMode(blstate.Value);
                               };
        }

        /// <summary>
        /// Mode is set before OnTakeMode, so subscribers and any later OnClick see the new mode.
        /// Setting IsOpen notifies the view to close the drop-down.
        /// </summary>
        private void Selected(SplBtnSupButtonViewModel obj)
        {
            this.Mode = obj.Mode;
            this.LastModeTitle = obj.Title;
            this.IsOpen = false;

            this.OnTakeMode(this.Mode);
        }

        public SplBtnSupButtonViewModel AutoSub
        {
            get
            {
                return this.auto;
            }
        }

        public SplBtnSupButtonViewModel ManualSub
        {
            get
            {
                return this.manual;
            }
        }

        public SplBtnSupButtonViewModel WeekSub
        {
            get
            {
                return this.week;
            }
        }

        public SplBtnSupButtonViewModel AwaySub
        {
            get
            {
                return this.away;
            }
        }

        public SplBtnSupButtonViewModel FireSub
        {
            get
            {
                return this.fireplace;
            }
        }

        public string LastModeTitle
        {
            get
            {
                return this.lastModeTitle;
            }

            private set
            {
                this.lastModeTitle = value;
                this.RaisePropertyChanged("LastModeTitle");
            }
        }

        public string CurrentModeTitle
        {
            get
            {
                return this.currentModeTitle;
            }

            set
            {
                this.currentModeTitle = value;
                this.RaisePropertyChanged("CurrentModeTitle");
            }
        }

        /// <summary>
        /// A plain auto-property with no change notification. It holds the mode that OnClick sends.
        /// </summary>
        public BoardBusinessLogicStates Mode { get; set; }

        public bool IsOpen
        {
            get
            {
                return this.isDropDownOpen;
            }

            set
            {
                this.isDropDownOpen = value;
                this.RaisePropertyChanged("IsOpen");
            }
        }

        public void OnClick()
        {
            this.OnTakeMode(this.Mode);
        }

        public event Action<BoardBusinessLogicStates> TakeMode;

        public void OnTakeMode(BoardBusinessLogicStates newMode)
        {
            // The handler is copied to a local before the null check, so a subscriber removed
            // between the check and the call cannot cause a null invocation. With no subscribers
            // nothing happens.
            var handler = this.TakeMode;

            if (handler != null)
            {
                handler(newMode);
            }
        }
    }
}
