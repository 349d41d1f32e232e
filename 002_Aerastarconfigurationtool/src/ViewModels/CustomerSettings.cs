/*
 * Plain data holder for one customer's settings, with no logic of its own. Every member is an
 * auto-property, so the dictionary, the table, each RangeSettingViewModel and each string stay
 * null until a caller assigns them, and numbers and flags stay zero or false. The groups cover
 * defrost, bypass, demand and afterheater limits, which accessories are present, the fan settings
 * for each kind of insulation, the pollution setpoint table and the values used on reset.
 */
using System.Collections.Generic;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// The customer's system settings (CustomerSettings.xml): limits and defaults of the settings pages
    /// and the values they reset to.
    /// </summary>
    public class CustomerSettings
    {
        public int CustomerId { get; set; }
        public string CustomerName { get; set; }

        /// <summary>
        /// Keyed by kind of insulation, but nothing here adds entries, so indexing with a kind that
        /// has no entry, Undefined included, throws KeyNotFoundException.
        /// </summary>
        public Dictionary<IsolationOfHouseKind, IsolationHouseParameters> HousesSettings { get; set; }
        /// <summary>
        /// Table's Low, Medium and High columns are null until set, but each column, once created,
        /// builds its own Voc and Co2 limits.
        /// </summary>
        public Table SetpointsTable { get; set; }

        #region Defrost

        public RangeSettingViewModel OutdorTempLimit { get; set; }
        public RangeSettingViewModel ExhaustTempLowLimit { get; set; }
        public RangeSettingViewModel ExhaustTempUpLimit { get; set; }
        public RangeSettingViewModel MinEfficiency { get; set; }
        public RangeSettingViewModel MinTimeBeforeDefrost { get; set; }
        public RangeSettingViewModel MinDefrostTime { get; set; }

        #endregion

        #region Bypass, demand, afterheater

        public RangeSettingViewModel Tmin { get; set; }
        public RangeSettingViewModel Tmax { get; set; }
        public RangeSettingViewModel ManualBypassTimeout { get; set; }
        public RangeSettingViewModel SetDemand { get; set; }
        public RangeSettingViewModel SupplyAirTemp { get; set; }
        public RangeSettingViewModel ExtractAirTemp { get; set; }
        public RangeSettingViewModel RoomTemp { get; set; }

        #endregion

        #region Accessories

        public bool IsServoflowInclude { get; set; }
        public bool IsPreheaterInclude { get; set; }
        public bool IsBypassInclude { get; set; }

        #endregion

        #region On reset

        /// <summary>
        /// 0: the pages reset through the board's own defaults; 1: they reset to the prm* values below.
        /// </summary>
        public int TypeReset { get; set; }

        public double prmFilterDefaulTime { get; set; }
        public int prmWeek { get; set; }
        public bool prmDayLightSavingTimeEnabled { get; set; }
        public bool prmDHCPEN { get; set; }
        /// <summary>
        /// Addresses, masks and gateways are kept as text; nothing here parses or checks them.
        /// </summary>
        public string prmCurrentIPAddress { get; set; }
        public string prmDefaultIPAddress { get; set; }
        public string prmCurrentIPMask { get; set; }
        public string prmDefaultIPMask { get; set; }
        public string prmCurrentIPGateway { get; set; }
        public string prmDefaultIPGateway { get; set; }
        public string prmSystemName { get; set; }
        public double prmBypassTminval { get; set; }
        public double prmBypassTmaxval { get; set; }
        public double prmRamIdxBypassManualTimeout { get; set; }
        public double prmRomIdxRhSetPointval { get; set; }
        /// <summary>
        /// These are doubles, while Table.SensorLimit holds its ppm limits as uint.
        /// </summary>
        public double prmPPM1Unit { get; set; }
        public double prmPPM2Unit { get; set; }
        public double prmPPM3Unit { get; set; }
        public double prmPPM1External { get; set; }
        public double prmPPM2External { get; set; }
        public double prmPPM3External { get; set; }
        public int prmDI1OverrideUsingMode { get; set; }
        public int prmDI2OverrideUsingMode { get; set; }
        /// <summary>
        /// Unlike the other prm values, the afterheater setpoints are RangeSettingViewModel
        /// objects, null until assigned.
        /// </summary>
        public RangeSettingViewModel prmRomIdxAfterHeaterT2SetPoint { get; set; }
        public RangeSettingViewModel prmRomIdxAfterHeaterT3SetPoint { get; set; }
        public RangeSettingViewModel prmRomIdxAfterHeaterT5SetPoint { get; set; }
        public bool prmNightModeEnable { get; set; }
        /// <summary>
        /// Night mode start and end are plain strings that nothing here parses.
        /// </summary>
        public string prmNightModeStart { get; set; }
        public string prmNightModeEnd { get; set; }

        #endregion
    }
}
