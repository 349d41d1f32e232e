/*
 * Keeps the night mode switch and its start and end times in step with the device's real-time
 * database. SetDepending subscribes to the unit mode word and to four hour and minute parameters.
 * GetDependending names the same five parameters, and GetRtdbData encodes the current state back
 * into raw values. Start and end are each rebuilt from both their hour and minute parameters
 * whenever either changes. OnReset can restore stored defaults.
 */
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Configurator.Utils;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;
using Unity;
using System;
using System.Collections.Generic;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class NightModeViewModal : SettingPartViewModel, IRtdbDependent, IRtdbUpdates
    {
        private readonly ISystemSettings systemSettings;

        #region fields
        private bool isNightModeEnable;
        private TimeSpan startTime;
        private TimeSpan endTime;
        /// <summary>
        /// Last unit mode read from the board, starting at the enum's zero value. IsNightModeEnable
        /// is rewritten only when this word actually changes, so the user's toggle is kept until
        /// then.
        /// </summary>
        private UnitModes ramIdxUnitModeValue;
        #endregion

        public NightModeViewModal()
            : base(CitizenId.SettingNightMode, ResetSettingsAvailable.Allowed)
        {
            this.systemSettings = InstanceManager.Container.Resolve<ISystemSettings>();
        }

        #region properties

        public bool IsNightModeEnable
        {
            get
            {
                return this.isNightModeEnable;
            }

            set
            {
                this.isNightModeEnable = value;
                this.RaisePropertyChanged("IsNightModeEnable");
            }
        }

        public TimeSpan StartTime
        {
            get
            {
                return this.startTime;
            }
            set
            {
                this.startTime = value;
                this.RaisePropertyChanged("StartTime");
            }
        }

        public TimeSpan EndTime
        {
            get
            {
                return this.endTime;
            }
            set
            {
                this.endTime = value;
                this.RaisePropertyChanged("EndTime");
            }
        }
        #endregion

        #region IRtdbDependent members

        public void SetDepending(DataManager dataManager)
        {
            dataManager.RamIdxUnitMode.Changed += () =>
            {
                // The raw value passes through int, so any fractional part is dropped before the
                // enum cast.
                UnitModes newValue = (UnitModes)(int)dataManager.RamIdxUnitMode.Value;
                if (this.ramIdxUnitModeValue != newValue)
                {
                    this.ramIdxUnitModeValue = newValue;
                    // Only the Night flag decides the switch; other bits in the mode word are
                    // ignored.
                    this.IsNightModeEnable = (newValue & UnitModes.Night) == UnitModes.Night;
                }
            };

            // Hour and minute arrive as separate notifications, so StartTime can briefly mix a new
            // hour with an old minute. Going from 22:30 to 23:15 passes through 23:30.
            dataManager.RomIdxNightModeStartHour.Changed += () =>
                this.StartTime = new TimeSpan((int)dataManager.RomIdxNightModeStartHour.Value, (int)dataManager.RomIdxNightModeStartMin.Value, 0);
            dataManager.RomIdxNightModeStartMin.Changed += () =>
                this.StartTime = new TimeSpan((int)dataManager.RomIdxNightModeStartHour.Value, (int)dataManager.RomIdxNightModeStartMin.Value, 0);

            // The end time is rebuilt the same way, from both of its parameters, on either change.
            dataManager.RomIdxNightModeEndHour.Changed += () =>
                this.EndTime = new TimeSpan((int)dataManager.RomIdxNightModeEndHour.Value, (int)dataManager.RomIdxNightModeEndMin.Value, 0);
            dataManager.RomIdxNightModeEndMin.Changed += () =>
                this.EndTime = new TimeSpan((int)dataManager.RomIdxNightModeEndHour.Value, (int)dataManager.RomIdxNightModeEndMin.Value, 0);
        }

        public IEnumerable<ParameterNames> GetDependending()
        {
            return new ParameterNames[]
            {
                ParameterNames.RamIdxUnitMode,
                ParameterNames.RomIdxNightModeStartHour,
                ParameterNames.RomIdxNightModeStartMin,
                ParameterNames.RomIdxNightModeEndHour,
                ParameterNames.RomIdxNightModeEndMin,
            };
        }

        #endregion

        #region IRtdbUpdates members

        public IEnumerable<ParameterRawData> GetRtdbData()
        {
            return new[]
            {
                new ParameterRawData(ParameterNames.RamIdxUnitMode, RtdbDataConverter.ToRaw((uint)(this.isNightModeEnable ? 0x20 : 0x8020))),
                new ParameterRawData(ParameterNames.RomIdxNightModeStartHour, RtdbDataConverter.ToRaw((uint)this.StartTime.Hours)),
                new ParameterRawData(ParameterNames.RomIdxNightModeStartMin, RtdbDataConverter.ToRaw((uint)this.StartTime.Minutes)),
                new ParameterRawData(ParameterNames.RomIdxNightModeEndHour, RtdbDataConverter.ToRaw((uint)this.EndTime.Hours)),
                new ParameterRawData(ParameterNames.RomIdxNightModeEndMin, RtdbDataConverter.ToRaw((uint)this.EndTime.Minutes)),
            };
        }

        /// <summary>
        /// Only TypeReset 1 restores anything here. TimeSpan.Parse reads strings such as "22:00"
        /// and throws on a malformed value.
        /// </summary>
        public override void OnReset()
        {
            if (this.systemSettings.CustomerSettings.TypeReset == 1)
            {
                this.IsNightModeEnable = this.systemSettings.CustomerSettings.prmNightModeEnable;
                this.StartTime = TimeSpan.Parse(this.systemSettings.CustomerSettings.prmNightModeStart);
                this.EndTime = TimeSpan.Parse(this.systemSettings.CustomerSettings.prmNightModeEnd);
            }
        }
        #endregion
    }
}
