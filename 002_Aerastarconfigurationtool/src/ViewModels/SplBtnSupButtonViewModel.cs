/*
 * Represents one selectable business-logic mode button. Its mode and localized title are fixed at
 * construction. It hides itself when the board is already in that mode. Its Select command raises
 * Selected with the button itself as the argument. Callers drive visibility by passing each new
 * board state to UpdateMode.
 */
using Unity;
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Configurator.Properties;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    using Valbetra.Dornezo.Configurator.Policy;

    public sealed class SplBtnSupButtonViewModel : ViewModelLocal
    {
        public SplBtnSupButtonViewModel(BoardBusinessLogicStates mode)
        {
            // The RelayCommand has no CanExecute predicate, so Select can always execute and
            // simply raises Selected.
            this.selectCmd = new RelayCommand(OnSelect);
            this.mode = mode;
            this.title = GetString(mode);
            this.owner = owner;
        }

        readonly ICommand selectCmd;
        readonly string title;
        readonly BoardBusinessLogicStates mode;
        readonly SplButtonViewModel owner;
        /// <summary>
        /// Backing delegate for the explicit add and remove accessors of the public Selected event.
        /// </summary>
        event Action<SplBtnSupButtonViewModel> selected;

        void OnSelect()
        {
            OnSelected();
        }

        /// <summary>
        /// False until UpdateMode is first called, so a newly created button starts hidden.
        /// </summary>
        public bool Visible { get; private set; }

        /// <summary>
        /// Visible is true for every state except this button's own mode. For example, a Manual
        /// button hides when curState is Manual and shows for Standby. Notification is raised on
        /// each call, even when the value did not change.
        /// </summary>
        internal void UpdateMode(BoardBusinessLogicStates curState)
        {
            this.Visible = curState != mode;
            RaisePropertyChanged("Visible");
        }

        public BoardBusinessLogicStates Mode
        {
            get { return this.mode; }
        }

        public string Title
        {
            get { return this.title; }
        }

        public ICommand Select
        {
            get { return this.selectCmd; }
        }

        public event Action<SplBtnSupButtonViewModel> Selected
        {
            add { this.selected += value; }

            remove { this.selected -= value; }
        }

        /// <summary>
        /// Reads the delegate once into a local, so the null check and the call use the same value
        /// even if handlers are added or removed in between.
        /// </summary>
        public void OnSelected()
        {
            var f = this.selected;
            if (null != f)
                f(this);
        }

        /// <summary>
        /// Maps each state to its localized label; Demand uses the Auto label. Any value without a
        /// case, including an undefined number, gets the Unknown label.
        /// </summary>
        public static string GetString(BoardBusinessLogicStates val)
        {
            switch (val)
            {
                case BoardBusinessLogicStates.Standby:
                    return Resources.System_BLState_Standby;
                case BoardBusinessLogicStates.Manual:
                    return Resources.System_BLState_Manual;
                case BoardBusinessLogicStates.Demand:
                    return Resources.System_BLState_Auto;
                case BoardBusinessLogicStates.WeekProgram:
                    return Resources.System_BLState_WeekProgram;
                case BoardBusinessLogicStates.Servoflow:
                    return Resources.System_BLState_ServoFlow;
                case BoardBusinessLogicStates.Away:
                    return Resources.System_BLState_Away;
                case BoardBusinessLogicStates.Summer:
                    return Resources.System_BLState_Summer;
                case BoardBusinessLogicStates.DiOverride:
                    return Resources.System_BLState_DIOverride;
                case BoardBusinessLogicStates.BmsOverride:
                    return Resources.System_BLState_BmsOverride;
                case BoardBusinessLogicStates.Fireplace:
                    return Resources.System_BLState_FirePlace;
                case BoardBusinessLogicStates.Installer:
                    return Resources.System_BLState_Installer;
                case BoardBusinessLogicStates.FailSafe1:
                    return Resources.System_BLState_FailSafe1;
                case BoardBusinessLogicStates.FailSafe2:
                    return Resources.System_BLState_FailSafe2;
                case BoardBusinessLogicStates.FailOff:
                    return Resources.System_BLState_FailOff;
                case BoardBusinessLogicStates.DefrostOff:
                    return Resources.System_BLState_DefrostOff;
                case BoardBusinessLogicStates.Defrost:
                    return Resources.System_BLState_Defrost;
                case BoardBusinessLogicStates.Night:
                    return Resources.System_BLState_Night;
                default:
                    return Resources.System_BLState_Unknown;
            }
        }
    }
}
