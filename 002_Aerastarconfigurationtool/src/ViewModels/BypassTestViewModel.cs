/*
 * Drives the bypass part of the test tab: a base class supplies an upper-cased localized title and
 * a reset flag, and the bypass view model adds open, close and end-test commands plus live state
 * and progress. Each command builds one write of TestBypass_test_state and hands it out through
 * the SetTestType event, so nothing is sent if no one subscribes. Incoming values flow the other
 * way: after SetDepending is called with a DataManager, change notifications for the bypass state
 * and test timeout update the bound text, progress bar and End Test availability. GetDependending
 * lists the parameters this view model needs to be subscribed to.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Configurator.Properties;
using Valbetra.Dornezo.Rtdb;
using GalaSoft.MvvmLight.Command;
using Unity;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb.Models;
using NLog;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class TestPartViewModel : CitizenViewModel
    {
        private readonly string title;
        private readonly ResetSettingsAvailable resetAvailable;

        public TestPartViewModel(CitizenId id, ResetSettingsAvailable canReset) :
            base(id)
        {
            // ToUpper uses the current culture, so the title's casing follows the UI language.
            title = GetTitle(id).ToUpper();
            resetAvailable = canReset;
        }

        private static string GetTitle(CitizenId id)
        {
            switch (id)
            {
                case CitizenId.TestBypass:
                    return Resources.TestTab_Parts_BypassTitle;

                case CitizenId.TestPreheat:
                    return Resources.TestTab_Parts_PreheaterTitle;
            }

            // Any id other than the two test parts falls back to the enum name, with a warning
            // logged.
            LogManager.GetCurrentClassLogger()
                      .Warn("Title of settings part not support.");
            return id.ToString();
        }

        /// <summary>
        /// Empty hook; derived parts override it to handle a reset.
        /// </summary>
        public virtual void OnReset() { }

        internal ResetSettingsAvailable ResetAvialable
        {
            get { return resetAvailable; }
        }

        public string Title
        {
            get { return title; }
        }
    }

    public class BypassTestViewModel : TestPartViewModel, IRtdbDependent
    {
        public BypassTestViewModel()
            : base(CitizenId.TestBypass, ResetSettingsAvailable.Allowed)
        {
            // Resolves from the global container, so registrations must already be in place when
            // this view model is constructed.
            systemSettings = InstanceManager.Container.Resolve<ISystemSettings>();
            closeBypassCommand = new RelayCommand(OnBypassCloseCommand);
            openBypassCommand = new RelayCommand(OnBypassOpenCommand);
            endBypassTestCommand = new RelayCommand(OnBypassEndCommand);
            isBpEdabled = false;
            // Visibility is decided once here from customer settings and does not follow later
            // changes to them.
            ComponentVisibility = systemSettings.CustomerSettings.IsBypassInclude ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Raw codes reported by the device; a value outside these four leaves BypassState
        /// unchanged.
        /// </summary>
        private enum BypassActualState
        {
            Closed  = 0x00,
            Closing = 0x20,
            Opening = 0x40,
            Opened  = 0xff
        }

        /// <summary>
        /// Codes written to TestBypass_test_state to request a test action.
        /// </summary>
        private enum BypassTestTypes
        {
            EndTest = 0x00,
            Open    = 0x01,
            Close   = 0x02
        }

        private void OnBypassEndCommand()
        {
            // A single-parameter write, passed to subscribers of SetTestType.
            var prmRawData = new[]
            {
                new ParameterRawData(ParameterNames.TestBypass_test_state, RtdbDataConverter.ToRaw((uint)BypassTestTypes.EndTest)), 
            };
            OnSetTestTypeRequest(prmRawData);
        }

        private void OnBypassOpenCommand()
        {
            var prmRawData = new[]
            {
                new ParameterRawData(ParameterNames.TestBypass_test_state, RtdbDataConverter.ToRaw((uint)BypassTestTypes.Open)), 
            };
            OnSetTestTypeRequest(prmRawData);
        }

        private void OnBypassCloseCommand()
        {
            var prmRawData = new[]
            {
                new ParameterRawData(ParameterNames.TestBypass_test_state, RtdbDataConverter.ToRaw((uint)BypassTestTypes.Close)), 
            };
            OnSetTestTypeRequest(prmRawData);
        }

        public Visibility ComponentVisibility { get; set; }

        public void SetDepending(DataManager dataManager)
        {
            // Each call to SetDepending adds new handlers, so calling it twice updates properties
            // twice per change.
            dataManager.BypassActualState.Changed += () =>
            {
                var state = (BypassActualState) dataManager.BypassActualState.Value;
                switch (state)
                {
                    case BypassActualState.Closed:
                        BypassState = Resources.BypassSettings_BypassClosedTitle;
                        break;
                        
                    case BypassActualState.Closing:
                        BypassState = Resources.BypassSettings_BypassClosingTitle;
                        break;

                    case BypassActualState.Opening:
                        BypassState = Resources.BypassSettings_BypassOpeningTitle;
                        break;

                    case BypassActualState.Opened:
                        BypassState = Resources.BypassSettings_BypassOpenedTitle;
                        break;
                }
            };
            dataManager.BypassTestTimeout.Changed += () =>
            {
                // A timeout larger than the current max, or any value while max is the
                // uint.MaxValue sentinel, becomes the new max; otherwise progress is elapsed time.
                // Example: values 30, 29, 10 give max 30, then progress 1 and 20; a value of 0
                // sets progress to 0.
                if (BypassProgressMax < dataManager.BypassTestTimeout.Value || BypassProgressMax == uint.MaxValue)
                {
                    BypassProgressMax = dataManager.BypassTestTimeout.Value;
                }
                else
                {
                    BypassTestProgress = dataManager.BypassTestTimeout.Value == 0
                                             ? 0
                                             : BypassProgressMax - dataManager.BypassTestTimeout.Value;
                }

                // When progress reaches max (for example a 0 timeout arriving while max is still
                // 0), both are reset and max is set to the sentinel, so the next timeout starts a
                // new range.
                if (BypassTestProgress == BypassProgressMax)
                {
                    BypassTestProgress = 0;
                    BypassProgressMax = uint.MaxValue;
                }
                // End Test is only enabled while a test is counting down.
                IsEndTestEnable = BypassTestProgress != 0 ? true : false;
            };
        }

        /// <summary>
        /// Parameters this view model needs change notifications for.
        /// </summary>
        public IEnumerable<ParameterNames> GetDependending()
        {
            return new[] { ParameterNames.TestBypass_control_state,
                           ParameterNames.TestBypass_timeout,
                           ParameterNames.TestBypass_heaters_permissible_state
            };
        }

        #region Fields

        private readonly ISystemSettings systemSettings;
        private readonly ICommand closeBypassCommand;
        private readonly ICommand openBypassCommand;
        private readonly ICommand endBypassTestCommand;

        private bool isBpEdabled;

        private string bypassState;

        /// <summary>
        /// Starts at 0; uint.MaxValue acts as a sentinel meaning the next timeout value is taken as
        /// the new maximum.
        /// </summary>
        private uint bypassProgressMax;

        private uint bypassProgress;

        private bool isEndTestEnable;

        #endregion

        public bool IsEndTestEnable
        {
            get { return isEndTestEnable; }
            set
            {
                isEndTestEnable = value;
                RaisePropertyChanged("IsEndTestEnable");                
            }
        }

        public bool IsBypassEdabled
        {
            get { return isBpEdabled; }
            set
            {
                isBpEdabled = value;
                RaisePropertyChanged("IsBypassEdabled");
            }
        }

        public string BypassState
        {
            get
            {
                return bypassState;
            }
            set
            {
                bypassState = value;
                RaisePropertyChanged("BypassState");
            }
        }

        /// <summary>
        /// Setters raise PropertyChanged on every assignment, even when the value is unchanged.
        /// </summary>
        public uint BypassProgressMax
        {
            get { return bypassProgressMax; }
            set
            {
                bypassProgressMax = value;
                RaisePropertyChanged("BypassProgressMax");
            }
        }

        public uint BypassTestProgress
        {
            get { return bypassProgress; }
            set
            {
                bypassProgress = value;
                RaisePropertyChanged("BypassTestProgress");                
            }
        }

        public ICommand CloseBypassCommand
        {
            get { return closeBypassCommand; }
        }

        public ICommand OpenBypassCommand
        {
            get { return openBypassCommand; }
        }

        public ICommand EndBypassTestCommand
        {
            get { return endBypassTestCommand; }
        }

        #region Request for reading/writing parameters (Actions)

        /// <summary>
        /// Subscribers receive the parameter writes built by the bypass commands and perform them.
        /// </summary>
        public event Action<IEnumerable<ParameterRawData>> SetTestType;

        private void OnSetTestTypeRequest(IEnumerable<ParameterRawData> prmRawData)
        {
            // Copying the delegate first keeps the null check and the call on the same delegate if
            // a handler is removed in between.
            Action<IEnumerable<ParameterRawData>> handler = SetTestType;
            if (handler != null) handler(prmRawData);
        }
        #endregion
    }
}
