/*
 * Defrost settings panel that presents six range settings, keeps them in step with the device data
 * manager, and converts them back to raw parameters for writing. Five settings are taken directly
 * from the system customer settings. Minimum efficiency is built anew from that setting's minimum,
 * maximum and value, with its own exponent and two-decimal format. SetDepending pushes incoming
 * device values into these settings, GetDependending names the six parameters they track, and
 * GetRtdbData encodes the current values in that same order.
 */
using System.Collections.Generic;

using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;

using Unity;

using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Policy;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// Provides settings for defrost behavior.
    /// </summary>
    public class DefrostSettingsViewModel : SettingPartViewModel, IRtdbDependent, IRtdbUpdates
    {
        #region Fields

        /// <summary>
        /// Outdoor temperature limit for defrost ON
        /// </summary>
        private readonly RangeSettingViewModel outdorTempLimit;

        /// <summary>
        /// Minimal temperature limit of exhaust for defrost ON
        /// </summary>
        private readonly RangeSettingViewModel exhaustTempLowLimit;

        /// <summary>
        /// Maximal temperature limit of exhaust for defrost ON
        /// </summary>
        private readonly RangeSettingViewModel exhaustTempUpLimit;

        /// <summary>
        /// Min. efficiency value
        /// </summary>
        private readonly RangeSettingViewModel minEfficiency;

        /// <summary>
        /// Min. time before defrost ON
        /// </summary>
        private readonly RangeSettingViewModel minTimeBeforeDefrost;

        /// <summary>
        /// Duration of free defrost cycle
        /// </summary>
        private readonly RangeSettingViewModel minDefrostTime;
        /// <summary>
        /// Resolved from the container in the constructor and used there as the source of the
        /// initial setting objects.
        /// </summary>
        private readonly ISystemSettings systemSettings;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public DefrostSettingsViewModel()
            : base(CitizenId.SettingDefrost, ResetSettingsAvailable.Allowed)
        {
            systemSettings = InstanceManager.Container.Resolve<ISystemSettings>();
            outdorTempLimit = systemSettings.CustomerSettings.OutdorTempLimit;
            exhaustTempLowLimit = systemSettings.CustomerSettings.ExhaustTempLowLimit;
            exhaustTempUpLimit = systemSettings.CustomerSettings.ExhaustTempUpLimit;
            // Only minimum efficiency is rebuilt, with Exponent 0.05 and format "0.00". For
            // example, a value of 0.7 is displayed as 0.70.
            minEfficiency = new RangeSettingViewModel
            {
                Minimum = systemSettings.CustomerSettings.MinEfficiency.Minimum,
                Maximum = systemSettings.CustomerSettings.MinEfficiency.Maximum,
                Value = systemSettings.CustomerSettings.MinEfficiency.Value,
                Exponent = 0.05,
                ValueFormat = "0.00"
            };
            minTimeBeforeDefrost = systemSettings.CustomerSettings.MinTimeBeforeDefrost;
            minDefrostTime = systemSettings.CustomerSettings.MinDefrostTime;
        }
        
        #endregion

        #region Properties

        /// <summary>
        /// Temperature limit for defrost ON
        /// </summary>
        public RangeSettingViewModel OutdorTempLimit
        {
            get { return outdorTempLimit; }
        }

        /// <summary>
        /// Minimal temperature limit of exhaust for defrost ON
        /// </summary>
        public RangeSettingViewModel ExhaustTempLowLimit
        {
            get { return exhaustTempLowLimit; }
        }

        /// <summary>
        /// Maximal temperature limit of exhaust for defrost ON
        /// </summary>
        public RangeSettingViewModel ExhaustTempUpLimit
        {
            get { return exhaustTempUpLimit; }
        }

        /// <summary>
        /// Min. efficiency value
        /// </summary>
        public RangeSettingViewModel MinEfficiency
        {
            get { return minEfficiency; }
        }

        /// <summary>
        /// Min. time before defrost ON
        /// </summary>
        public RangeSettingViewModel MinTimeBeforeDefrost
        {
            get { return minTimeBeforeDefrost; }
        }

        /// <summary>
        /// Duration of free defrost cycle
        /// </summary>
        public RangeSettingViewModel MinDefrostTime
        {
            get { return minDefrostTime; }
        }
        #endregion

        #region Implement IRtdbDependent

        /// <summary>
        /// Attaches one handler per data-manager entry, each copying the device value into the
        /// matching setting. A second call attaches a second handler for each entry, so every
        /// change is then applied twice.
        /// </summary>
        public void SetDepending(DataManager dataManager)
        {
            // Entries pair with parameter names through the fields. OutdoorTempLimit goes with
            // DefrostOutTemp, DefrostEffLimit with DefrostMinEffOff, DefrostMinTime with
            // DefrostMinTimeOfDefrostHAL, and so on.
            dataManager.OutdoorTempLimit.Changed += () => outdorTempLimit.Value = dataManager.OutdoorTempLimit.Value;
            dataManager.DefrostTempLowLimit.Changed += () => exhaustTempLowLimit.Value = dataManager.DefrostTempLowLimit.Value;
            dataManager.DefrostTempUpLimit.Changed += () => exhaustTempUpLimit.Value = dataManager.DefrostTempUpLimit.Value;
            dataManager.DefrostEffLimit.Changed += () => minEfficiency.Value = dataManager.DefrostEffLimit.Value;
            dataManager.DefrostMinTimeBefore.Changed += () => minTimeBeforeDefrost.Value = dataManager.DefrostMinTimeBefore.Value;
            dataManager.DefrostMinTime.Changed += () => minDefrostTime.Value = dataManager.DefrostMinTime.Value;
        }

        /// <summary>
        /// Lists the six parameters this panel depends on, in the same order GetRtdbData writes
        /// them.
        /// </summary>
        public IEnumerable<ParameterNames> GetDependending()
        {
            return new[] {
                ParameterNames.DefrostOutTemp,
                ParameterNames.DefrostExhaustLow,
                ParameterNames.DefrostExhaustUp,
                ParameterNames.DefrostMinEffOff,
                ParameterNames.DefrostMinTimeBeforeDefr,
                ParameterNames.DefrostMinTimeOfDefrostHAL,
            };

        }
        #endregion

        #region Implement IRtdbUpdates

        /// <summary>
        /// Builds the write-back list from the current values. Outdoor temperature, the exhaust low
        /// limit and minimum efficiency are passed to ToRaw as they are. The exhaust upper limit
        /// and both times are cast to uint first, which, for a floating Value, drops the fraction,
        /// so 12.7 becomes 12.
        /// </summary>
        public IEnumerable<ParameterRawData> GetRtdbData()
        {
            return new []
                       {
                           new ParameterRawData(ParameterNames.DefrostOutTemp, RtdbDataConverter.ToRaw(outdorTempLimit.Value)),
                           new ParameterRawData(ParameterNames.DefrostExhaustLow, RtdbDataConverter.ToRaw(exhaustTempLowLimit.Value)),
                           new ParameterRawData(ParameterNames.DefrostExhaustUp, RtdbDataConverter.ToRaw((uint)exhaustTempUpLimit.Value)),
                           new ParameterRawData(ParameterNames.DefrostMinEffOff, RtdbDataConverter.ToRaw(minEfficiency.Value)),
                           new ParameterRawData(ParameterNames.DefrostMinTimeBeforeDefr, RtdbDataConverter.ToRaw((uint)minTimeBeforeDefrost.Value)),
                           new ParameterRawData(ParameterNames.DefrostMinTimeOfDefrostHAL, RtdbDataConverter.ToRaw((uint)minDefrostTime.Value))
                       };
        }

        #endregion

    }
}
