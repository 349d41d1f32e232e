/*
 * Keeps the house settings (housing kind, isolation level, fireplace presence) in step with five
 * fan-step parameters that are read from and written back to the real-time database. SetDepending
 * wires DataManager handlers that push incoming values into the fan-step view models. Changes on
 * fan step 0 then reselect the housing kind, and changes on fan step 1 reselect the isolation
 * level, both through SetSelectedWithoutNotify. In the other direction, housing and isolation
 * selections write into those same fan steps. GetRtdbData packs the fireplace choice and all five
 * fan steps back into raw parameters, and the Fans collection stays empty until BoardSystemHandle
 * fills it.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Configurator.Properties;
using Unity;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;
using System.Collections.Generic;
using Valbetra.Dornezo.Rtdb.Models;
using ParameterRawData = Valbetra.Dornezo.Rtdb.Models.ParameterRawData;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class HouseSettingsViewModel : SettingPartViewModel, IRtdbDependent, IRtdbUpdates
    {
        #region Private Class Member Declarations

        private readonly ISystemSettings systemSettings;

        /// <summary>
        /// Five fan-step models. Only step 0 is user-editable. Step 0 is tied to the housing kind
        /// and step 1 to the isolation level, while steps 2 to 4 are only relayed between the
        /// database and GetRtdbData.
        /// </summary>
        private readonly FanStepViewModel FANStep0Setting;
        private readonly FanStepViewModel FANStep1Setting;
        private readonly FanStepViewModel FANStep2Setting;
        private readonly FanStepViewModel FANStep3Setting;
        private readonly FanStepViewModel FANStep4Setting;

        private readonly HousingViewModelManager housing;
        private readonly FireplaceViewModelManager fireplace;
        private readonly IsolationViewModelManager isolation;
        /// <summary>
        /// Backing list for Fans, which the view binds to. It has no entries until
        /// BoardSystemHandle runs.
        /// </summary>
        private readonly ObservableCollection<FanStepViewModel> fans;

       

        #endregion

        #region Events

        public HouseSettingsViewModel()
            : base(CitizenId.SettingHouse, ResetSettingsAvailable.Allowed)
        {
            // CustomerSettings.HousesSettings on these settings maps each isolation kind to its
            // speed ratio, duty cycle and auto setback. Both isolation handlers below depend on
            // that map.
            systemSettings = InstanceManager.Container.Resolve<ISystemSettings>();
            housing = new HousingViewModelManager();
            isolation = new IsolationViewModelManager();
            fireplace = new FireplaceViewModelManager();
            // Fireplace gets no Changed subscription here, because its value only arrives from the
            // database in SetDepending.
            isolation.Changed += IsolationChanged;
            housing.Changed += HousingChanged;
            fans = new ObservableCollection<FanStepViewModel>();
            FANStep0Setting = new FanStepViewModel(ParameterNames.FANStep0Setting, Resources.Settings_System_FanStep0Caption)
            {
                IsEditable = true
            };
            FANStep1Setting = new FanStepViewModel(ParameterNames.FANStep1Setting, Resources.Settings_System_FanStep1Caption)
            {
                IsEditable = false
            };
            FANStep2Setting = new FanStepViewModel(ParameterNames.FANStep2Setting, Resources.Settings_System_FanStep2Caption)
            {
                IsEditable = false
            };
            FANStep3Setting = new FanStepViewModel(ParameterNames.FANStep3Setting, Resources.Settings_System_FanStep3Caption)
            {
                IsEditable = false
            };
            FANStep4Setting = new FanStepViewModel(ParameterNames.FANStep4Setting, Resources.Settings_System_FanStep4Caption)
            {
                IsEditable = false
            };
            // The two-way sync: step 0 drives the housing selection and step 1 drives the
            // isolation selection.
            FANStep0Setting.Changed += ForHousingSynq;
            FANStep1Setting.Changed += ForIsolationSynk;
            // IsSocial only changes afterwards in HousingChanged.
            IsSocial = false;

        }
        public event Action<HousingKind> HousingKindChanged;

        /// <summary>
        /// Copies the delegate to a local before the null check, so an unsubscribe that happens
        /// between the check and the call cannot cause a null invocation.
        /// </summary>
        public void OnHousingChanged(HousingKind newValue)
        {
            Action<HousingKind> eh = HousingKindChanged;
            if (eh != null)
                eh(newValue);
        }

        #endregion

        #region Public Class Properties

        #endregion

        #region Using Class Member Declarations

        #endregion

        #region ILayout Implementation

        public IEnumerable<FanStepViewModel> Fans
        {
            get { return fans; }
        }

        #endregion

        #region Overrides of SettingPartViewModel

        /// <summary>
        /// After the base reset, restores the defaults: non-social housing, poor isolation and no
        /// fireplace.
        /// </summary>
        public override void OnReset()
        {
            base.OnReset();
            Housing.SetSelected(HousingKind.NonSocial);
            Isolation.SetSelected(IsolationOfHouseKind.Poor);
            Fireplace.SetSelected(FireplaceInHouse.NotPresent);
        }

        #endregion

        #region Private Class Methods

        /// <summary>
        /// Finds the isolation kind whose configured speed ratio exactly equals step 1's ratio. The
        /// value -1 cast to the enum marks "no match". If several kinds share that ratio, the last
        /// one enumerated wins.
        /// </summary>
        private void ForIsolationSynk(FanStepViewModel obj)
        {
            // Steps stay hidden until BoardSystemHandle makes them visible, so events that arrive
            // before that are ignored.
            if (!obj.IsVisible) return;
            var selecInd = (IsolationOfHouseKind)(-1);

            foreach (var kvp in systemSettings.CustomerSettings.HousesSettings)
            {
                if (obj.SpeedRatio == kvp.Value.SpeedRatio)
                    selecInd = kvp.Key;
            }
            var current = Isolation.Selected;
            if (current == null)
            {
                // With no current selection and no match, the selection stays empty. With an
                // existing selection, a mismatch (including the -1 sentinel) is written over it.
                if (!(selecInd == (IsolationOfHouseKind)(-1)))
                    Isolation.SetSelectedWithoutNotify(selecInd);
            }
            else if (current.Value != selecInd)  Isolation.SetSelectedWithoutNotify(selecInd);
            // The isolation selector is enabled only when some configured ratio matched.
            Isolation.IsEnabled = !(selecInd == (IsolationOfHouseKind)(-1));
        }

        /// <summary>
        /// Derives the housing kind from step 0's enabled flag: enabled means Social, disabled
        /// means NonSocial. An empty selection is always filled.
        /// </summary>
        private void ForHousingSynq(FanStepViewModel obj)
        {
            if (!obj.IsVisible) return;
            var selecInd = obj.IsEnabled ? HousingKind.Social : HousingKind.NonSocial;
            var currect = Housing.Selected;
            if (currect == null)
            {
                Housing.SetSelectedWithoutNotify(selecInd);
                return;
            }
            if (currect.Value != selecInd) Housing.SetSelectedWithoutNotify(selecInd);
        }

        /// <summary>
        /// Only Social enables fan step 0. IsSocial has a plain private setter, so the
        /// PropertyChanged notification is raised here by hand before listeners of
        /// HousingKindChanged are told.
        /// </summary>
        private void HousingChanged(HousingItemViewModel obj)
        {
            var isNonSocial = obj.Value != HousingKind.Social;
            IsSocial = !isNonSocial;
            RaisePropertyChanged("IsSocial");
            FANStep0Setting.IsEnabled = !isNonSocial;
            OnHousingChanged(obj.Value);
        }

        /// <summary>
        /// Looks up the chosen isolation kind's configured values, then enables step 1 and copies
        /// auto setback, speed ratio and duty cycle into it.
        /// </summary>
        private void IsolationChanged(IsolationItemViewModel obj)
        {
            var isolation = systemSettings.CustomerSettings.HousesSettings[obj.Value];

            var speedRatio = isolation.SpeedRatio;

            FANStep1Setting.IsEnabled = true;
            FANStep1Setting.AutoSetback = isolation.AutoSetback;
            FANStep1Setting.SpeedRatio = speedRatio;
            FANStep1Setting.DutyCycle = isolation.DutyCycle;
        }

        #endregion

        #region Public Class Methods

        public HousingViewModelManager Housing { get { return housing; } }

        public bool IsSocial { get; private set; }

        public IsolationViewModelManager Isolation { get { return isolation; } }

        public FireplaceViewModelManager Fireplace { get { return fireplace; } }

        /// <summary>
        /// Each call adds another set of subscriptions, so this is meant to run once per
        /// DataManager. The raw fireplace value is cast straight to FireplaceInHouse.
        /// </summary>
        public void SetDepending(DataManager dataManager)
        {
            dataManager.FireplacePresent.Changed += () => Fireplace.SetSelected((FireplaceInHouse)dataManager.FireplacePresent.Value);
            // These locals are captured by the lambdas below, so each handler reads its own
            // parameter's current Value when it fires.
            var fanStep0Setting = dataManager.FANStep0Setting;
            var fanStep1Setting = dataManager.FANStep1Setting;
            var fanStep2Setting = dataManager.FANStep2Setting;
            var fanStep3Setting = dataManager.FANStep3Setting;
            var fanStep4Setting = dataManager.FANStep4Setting;
            fanStep0Setting.Changed += () => FANStep0Setting.UpdateValue(fanStep0Setting.Value);
            fanStep1Setting.Changed += () => FANStep1Setting.UpdateValue(fanStep1Setting.Value);
            fanStep2Setting.Changed += () => FANStep2Setting.UpdateValue(fanStep2Setting.Value);
            fanStep3Setting.Changed += () => FANStep3Setting.UpdateValue(fanStep3Setting.Value);
            fanStep4Setting.Changed += () => FANStep4Setting.UpdateValue(fanStep4Setting.Value);
        }

        #endregion

        #region Using Class Method Declarations

        #endregion

        #region IRtdbDependency Implementation

        /// <summary>
        /// Lists the same six parameters that GetRtdbData writes.
        /// </summary>
        public IEnumerable<ParameterNames> GetDependending()
        {
            return new[]
            {
                ParameterNames.FireplacePresent,
                ParameterNames.FANStep0Setting,
                ParameterNames.FANStep1Setting,
                ParameterNames.FANStep2Setting,
                ParameterNames.FANStep3Setting,
                ParameterNames.FANStep4Setting
            };
        }

        #endregion

        #region IRtdbUpdates Implementation

        /// <summary>
        /// Reads fireplace.Selected.Value directly, so a fireplace selection must exist before this
        /// is called. The enum is converted through uint into raw form.
        /// </summary>
        public IEnumerable<ParameterRawData> GetRtdbData()
        {
            return new[]
            {
                new ParameterRawData(ParameterNames.FireplacePresent, RtdbDataConverter.ToRaw((uint)fireplace.Selected.Value)),
                new ParameterRawData(ParameterNames.FANStep0Setting, FANStep0Setting.GetParamData()),
                new ParameterRawData(ParameterNames.FANStep1Setting, FANStep1Setting.GetParamData()),
                new ParameterRawData(ParameterNames.FANStep2Setting, FANStep2Setting.GetParamData()),
                new ParameterRawData(ParameterNames.FANStep3Setting, FANStep3Setting.GetParamData()),
                new ParameterRawData(ParameterNames.FANStep4Setting, FANStep4Setting.GetParamData())
            };
        }

        /// <summary>
        /// The bs argument is not read. All five steps become visible, and the list is cleared
        /// before re-adding steps 0 to 4 in order, so repeated calls do not duplicate entries.
        /// </summary>
        public void BoardSystemHandle(BoardSystem bs)
        {
            FANStep0Setting.IsVisible = true;
            FANStep1Setting.IsVisible = true;
            FANStep2Setting.IsVisible =  true;
            FANStep3Setting.IsVisible = true;
            FANStep4Setting.IsVisible = true;
            fans.Clear();
            fans.Add(FANStep0Setting);
            fans.Add(FANStep1Setting);
            fans.Add(FANStep2Setting);
            fans.Add(FANStep3Setting);
            fans.Add(FANStep4Setting);
        }

        #endregion
    }
}
