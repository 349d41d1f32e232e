/*
 * Keeps the bypass temperature limits and manual bypass timeout in step with the device's
 * real-time database. The constructor takes its three range settings from the resolved
 * ISystemSettings customer settings. GetDependending names the parameters to watch and clears the
 * Tmax change filter. SetDepending attaches handlers that copy incoming board values into the
 * settings, and GetRtdbData turns the current values back into raw parameters to write. A board
 * Tmax of zero means the bypass is off, and a disabled bypass is written back as Tmax zero.
 */
namespace Valbetra.Dornezo.Configurator.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using Valbetra.Dornezo.Configurator.Models;
    using Valbetra.Dornezo.Configurator.Policy;
    using Valbetra.Dornezo.Configurator.Utils;
    using Valbetra.Dornezo.Core;
    using Valbetra.Dornezo.Rtdb;
    using Valbetra.Dornezo.Rtdb.Models;
    using Unity;

    public class BypassSettingsViewModel : SettingPartViewModel, IRtdbDependent, IRtdbUpdates
    {
        private readonly ISystemSettings systemSettings;
        #region fields
        private readonly RangeSettingViewModel tmin;
        private readonly RangeSettingViewModel tmax;
        private readonly RangeSettingViewModel manualBypassTimeout;

        private bool isBpEdabled;
        /// <summary>
        /// Last Tmax received from the board. The -100 start value means the first report after
        /// GetDependending is not skipped, unless the board reports -100 itself.
        /// </summary>
        private double bypassTmaxOldValueFromBoard = -100;
        #endregion

        #region constructors

        public BypassSettingsViewModel()
            : base(CitizenId.SettingBypass, ResetSettingsAvailable.Allowed)
        {
            this.systemSettings = InstanceManager.Container.Resolve<ISystemSettings>();
            this.isBpEdabled = false;
            this.tmin = this.systemSettings.CustomerSettings.Tmin;
            this.tmax = this.systemSettings.CustomerSettings.Tmax;
            this.manualBypassTimeout = this.systemSettings.CustomerSettings.ManualBypassTimeout;
            // Visibility is decided once, at construction; a later change to IsBypassInclude is
            // not picked up here.
            this.ComponentVisibility = this.systemSettings.CustomerSettings.IsBypassInclude ? Visibility.Visible : Visibility.Collapsed;
        }
        #endregion

        #region properties
        
        public RangeSettingViewModel Tmin
        {
            get { return this.tmin; }
        }

        public RangeSettingViewModel Tmax
        {
            get { return this.tmax; }
        }

        public RangeSettingViewModel ManualBypassTimeout
        {
            get { return this.manualBypassTimeout; }
        }

        public Visibility ComponentVisibility { get; set; }
        #endregion

        #region IDependent members

        public void SetDepending(DataManager dataManager)
        {
            // Each handler also sets IsEnabled, so a field becomes editable once its value has
            // arrived from the board.
            dataManager.BypassTmin.Changed += () =>
            {
                this.Tmin.Value = dataManager.BypassTmin.Value;
                this.Tmin.IsEnabled = true;
            };
            dataManager.BypassTmax.Changed += () =>
            {
                // A repeated Tmax report within 0.001 of the last one is ignored, so a Tmax the
                // user has edited is kept until the board sends a different value.
                if (Math.Abs(this.bypassTmaxOldValueFromBoard - dataManager.BypassTmax.Value) < 0.001)
                {
                    return;
                }
                this.bypassTmaxOldValueFromBoard = dataManager.BypassTmax.Value;
                // Zero from the board means the bypass is off. The Tmax field then shows its
                // Minimum rather than 0.
                if (Math.Abs(dataManager.BypassTmax.Value - 0) < 0.001)
                {
                    this.IsBypassEdabled = false;
                    this.Tmax.Value = this.Tmax.Minimum;                  
                }
                else
                {
                    this.IsBypassEdabled = true;
                    this.Tmax.Value = dataManager.BypassTmax.Value;                   
                }
                this.Tmax.IsEnabled = true;
            };
            dataManager.BypassTimeout.Changed += () =>
            {
                // The board reports seconds, and the result rounds up to whole minutes. For 150 s:
                // 2.5 min rounds to 2 (banker's rounding), 2.5 > 2, so 3. For 90 s: 1.5 rounds to
                // 2, which is not exceeded, so 2.
                double valueInMinutes = (double)dataManager.BypassTimeout.Value / 60;
                double roundValue = Math.Round(valueInMinutes);
                this.ManualBypassTimeout.Value = valueInMinutes > roundValue ? roundValue + 1 : roundValue;
                this.ManualBypassTimeout.IsEnabled = true;
            };
        }

        public IEnumerable<ParameterNames> GetDependending()
        {
            // Resetting the filter here means the next Tmax report after subscribing is applied
            // even if it equals the last value seen.
            this.bypassTmaxOldValueFromBoard = -100;
            return new[]
            {
                ParameterNames.RamIdxBypassTmin,
                ParameterNames.RamIdxBypassTmax,
                ParameterNames.RomIdxBypassManualTimeout,
            };
        }

        public IEnumerable<ParameterRawData> GetRtdbData()
        {
            double tminValue = this.tmin.Value;
            double tmaxValue = this.tmax.Value;
            // The cast applies before the multiplication, so fractional minutes are truncated
            // first: 2.7 becomes 2, then 120 seconds.
            uint bypassTimeout = (uint)this.manualBypassTimeout.Value * 60;
            // A disabled bypass is encoded as Tmax 0, the same value the board handler reads as
            // "off".
            if (!this.isBpEdabled)
            {
                tmaxValue = 0;
            }
            // The debug entries get the temperatures truncated to int, so 21.8 is sent as 21.
            return new[]
            {
                new ParameterRawData(ParameterNames.RomIdxBypassManualTimeout, RtdbDataConverter.ToRaw(bypassTimeout)),
                new ParameterRawData(ParameterNames.RamIdxBypassTmin, RtdbDataConverter.ToRaw(tminValue)),
                new ParameterRawData(ParameterNames.RamIdxBypassTmax, RtdbDataConverter.ToRaw(tmaxValue)),
                new ParameterRawData(ParameterNames.DbgIdxBypass_tminval, RtdbDataConverter.ToRaw((int)tminValue)),
                new ParameterRawData(ParameterNames.DbgIdxBypass_tmaxval, RtdbDataConverter.ToRaw((int)tmaxValue)),
            };
        }

        public bool IsBypassEdabled
        {
            get
            {
                return this.isBpEdabled;
            }
            set
            {
                this.isBpEdabled = value;
                this.RaisePropertyChanged("IsBypassEdabled");
            }
        }

        #endregion

        public event Action<IEnumerable<ParameterRawData>> SetTestType;

        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe between the null check and the
        /// call cannot leave the delegate null.
        /// </summary>
        private void OnSetTestTypeRequest(IEnumerable<ParameterRawData> prmRawData)
        {
            Action<IEnumerable<ParameterRawData>> handler = this.SetTestType;
            if (handler != null)
            {
                handler(prmRawData);
            }
        }

        /// <summary>
        /// The base reset runs only when TypeReset is 0. The bypass fields are touched only while
        /// the bypass is enabled. They first take the enabled state and value of the customer
        /// settings. With TypeReset 1, their values are then overridden by the prm* defaults.
        /// </summary>
        public override void OnReset()
        {
            if (this.systemSettings.CustomerSettings.TypeReset == 0)
            {
                base.OnReset();
            }
            if (this.IsBypassEdabled)
            {
                this.Tmin.IsEnabled = this.systemSettings.CustomerSettings.Tmin.IsEnabled;
                this.Tmin.Value = this.systemSettings.CustomerSettings.Tmin.Value;

                this.Tmax.IsEnabled = this.systemSettings.CustomerSettings.Tmax.IsEnabled;
                this.Tmax.Value = this.systemSettings.CustomerSettings.Tmax.Value;

                this.ManualBypassTimeout.IsEnabled = this.systemSettings.CustomerSettings.ManualBypassTimeout.IsEnabled;
                this.ManualBypassTimeout.Value = this.systemSettings.CustomerSettings.ManualBypassTimeout.Value;

                // This override runs after the copy above, so with TypeReset 1 the prm* values win
                // over the CustomerSettings values.
                if (this.systemSettings.CustomerSettings.TypeReset == 1)
                {
                    this.Tmin.Value = this.systemSettings.CustomerSettings.prmBypassTminval;
                    this.Tmax.Value = this.systemSettings.CustomerSettings.prmBypassTmaxval;
                    this.ManualBypassTimeout.Value = this.systemSettings.CustomerSettings.prmRamIdxBypassManualTimeout;
                }
            }
        }
    }
}
