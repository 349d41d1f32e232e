/*
 * Builds a fixed catalogue of parameter descriptors in each instance and exposes it two ways: as
 * an ordered sequence and as a lookup by parameter name. The constructor is the only place entries
 * are created, and each one goes through Add, which appends it to the list and indexes it in the
 * dictionary, so the two collections stay in step. After construction nothing adds or removes
 * entries, so GetStorage and GetEntry can be called in any order and see the same data. The table
 * mixes unsigned, signed and floating-point descriptors, each with its own access mode and limits,
 * under a single layout generation number.
 */
using System.Collections.Generic;

namespace Valbetra.Dornezo.Rtdb
{
    /// <summary>
    /// The board's RTDB layout of generation <see cref="DbGenerationId"/>: one constant entry for every parameter
    /// (value type, access, limits), in the order of the board's table.
    /// </summary>
    public class RtdbConstStorage
    {
        /// <summary>
        /// Reported through DbGenerationId; nothing in this class ties the number to the entries
        /// below, so editing the table does not change it.
        /// </summary>
        private const uint GenerationId = 21;

        /// <summary>
        /// Keeps insertion order, which is the order GetStorage yields; GetStorage hands this list
        /// out directly rather than a copy.
        /// </summary>
        private readonly List<IRtdbConfigEntry> entries = new List<IRtdbConfigEntry>();

        /// <summary>
        /// Name index over the same entry objects as the list; its Add rejects a repeated key, so
        /// each ParameterNames value can appear at most once in the table.
        /// </summary>
        private readonly Dictionary<ParameterNames, IRtdbConfigEntry> byName = new Dictionary<ParameterNames, IRtdbConfigEntry>();

        /// <summary>
        /// Registers every entry in sequence. If a parameter name is repeated, Dictionary.Add
        /// throws ArgumentException and the constructor fails, so a duplicated line shows up as
        /// soon as an instance is built instead of quietly sitting beside the earlier entry. Blank
        /// lines only group entries visually and have no effect on order.
        /// </summary>
        public RtdbConstStorage()
        {
            // A range of 0 to uint.MaxValue covers every 32-bit unsigned value, so for entries
            // like this the limits add no restriction beyond the type itself.
            Add(new UIntRtdbConfigEntry(ParameterNames.RTDBgenerateVers, ParameterAccess.RO, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.FWVersion, ParameterAccess.RO, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.BrdSystemInfo, ParameterAccess.RW, 0, uint.MaxValue));
            // An upper bound of 255 keeps the value within a single byte's range, although the
            // entry type is 32-bit unsigned.
            Add(new UIntRtdbConfigEntry(ParameterNames.BrdSystemType, ParameterAccess.RW, 0, 255));
            Add(new UIntRtdbConfigEntry(ParameterNames.ActiveComponets, ParameterAccess.RO, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.ActiveHac1Comps, ParameterAccess.RO, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.RamIdxHac1ActiveComponent, ParameterAccess.RO, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.BoardSerialNum1, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.BoardSerialNum2, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.BoardName1, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.BoardName2, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.BoardName3, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.BoardName4, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.BoardName5, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.BoardName6, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.BoardName7, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.BoardName8, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.NOW, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.CmdExecContolSetup, ParameterAccess.RW, 0, uint.MaxValue));
            // A 0..1 range admits only the values 0 and 1; many entries in the table use it.
            Add(new UIntRtdbConfigEntry(ParameterNames.DayLightSavingTimeEnabled, ParameterAccess.RW, 0, 1));
            Add(new UIntRtdbConfigEntry(ParameterNames.WorkTime, ParameterAccess.RO, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.StartExploitationDateStamp, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.BLOCKADE_STATUS, ParameterAccess.RO, 0, uint.MaxValue));

            // Limits differ even within one group, for example 0..16 here and 0..4 two lines
            // below, so read each entry's own Min and Max rather than assuming a shared range.
            Add(new UIntRtdbConfigEntry(ParameterNames.CurrentBLState, ParameterAccess.RO, 0, 16));
            Add(new UIntRtdbConfigEntry(ParameterNames.MASTER_REQUEST, ParameterAccess.RW, 0, 255));
            Add(new UIntRtdbConfigEntry(ParameterNames.SclcStateActive, ParameterAccess.RO, 0, 4));
            Add(new UIntRtdbConfigEntry(ParameterNames.RamIdxUnitMode, ParameterAccess.RW, 0, 65535));
            Add(new UIntRtdbConfigEntry(ParameterNames.Current_week_program, ParameterAccess.RW, 0, 10));
            Add(new UIntRtdbConfigEntry(ParameterNames.FIRE_ESTIMATION, ParameterAccess.RO, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.RomIdxSpeedLevel, ParameterAccess.RO, 0, 4));
            Add(new UIntRtdbConfigEntry(ParameterNames.MRW_COMMAND, ParameterAccess.RW, 0, uint.MaxValue));

            // Float entries carry float limits. The range -50f to 100f allows negative values,
            // which an unsigned entry could not hold.
            Add(new FloatRtdbConfigEntry(ParameterNames.TEMPERATURE_1, ParameterAccess.RO, -50f, 100f));
            Add(new FloatRtdbConfigEntry(ParameterNames.TEMPERATURE_2, ParameterAccess.RO, -50f, 100f));
            Add(new FloatRtdbConfigEntry(ParameterNames.TEMPERATURE_3, ParameterAccess.RO, -50f, 100f));
            Add(new FloatRtdbConfigEntry(ParameterNames.TEMPERATURE_4, ParameterAccess.RO, -50f, 100f));
            Add(new FloatRtdbConfigEntry(ParameterNames.TEMPERATURE_5, ParameterAccess.RO, -50f, 100f));
            Add(new FloatRtdbConfigEntry(ParameterNames.TEMPERATURE_OUT, ParameterAccess.RO, -50f, 100f));
            // Float and unsigned descriptors are interleaved, so code walking GetStorage cannot
            // assume one value type per section; the entry's concrete class decides.
            Add(new UIntRtdbConfigEntry(ParameterNames.MEASURING_MODE_HUMIDITY, ParameterAccess.RO, 0, 100));
            Add(new UIntRtdbConfigEntry(ParameterNames.MEASURING_MODE_VOC_PPM, ParameterAccess.RO, 0, 5000));
            Add(new UIntRtdbConfigEntry(ParameterNames.MEASURING_MODE_CO2_PPM, ParameterAccess.RO, 0, 5000));
            Add(new UIntRtdbConfigEntry(ParameterNames.MEASURING_MODE_VOC_LEVEL, ParameterAccess.RO, 0, 3));
            Add(new UIntRtdbConfigEntry(ParameterNames.MEASURING_MODE_REQUIRED_AIR_EXCHANGE, ParameterAccess.RO, 0, 100));
            Add(new UIntRtdbConfigEntry(ParameterNames.RamIdxHac1Co2, ParameterAccess.RO, 0, 5000));
            Add(new UIntRtdbConfigEntry(ParameterNames.RamIdxHygrostatSignal, ParameterAccess.RO, 0, 1));
            Add(new UIntRtdbConfigEntry(ParameterNames.CO2_TIME_FRESH, ParameterAccess.RO, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.VOC_TIME_FRESH, ParameterAccess.RO, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.HUM_TIME_FRESH, ParameterAccess.RO, 0, uint.MaxValue));
            Add(new FloatRtdbConfigEntry(ParameterNames.PressOut1, ParameterAccess.RO, 0f, 3.3f));
            Add(new FloatRtdbConfigEntry(ParameterNames.PressOut2, ParameterAccess.RO, 0f, 3.3f));
            Add(new UIntRtdbConfigEntry(ParameterNames.APS_VALVE_POSITION, ParameterAccess.RO, 0, 100));
            Add(new UIntRtdbConfigEntry(ParameterNames.SIGNAL_UV, ParameterAccess.RO, 0, 1));
            Add(new UIntRtdbConfigEntry(ParameterNames.ALLOW_UV_RESET, ParameterAccess.RO, 0, 1));
            Add(new UIntRtdbConfigEntry(ParameterNames.HALByp_F, ParameterAccess.RO, 0, 1));
            Add(new UIntRtdbConfigEntry(ParameterNames.HALByp_R, ParameterAccess.RO, 0, 1));
            Add(new UIntRtdbConfigEntry(ParameterNames.HALDI1, ParameterAccess.RO, 0, 1));
            Add(new UIntRtdbConfigEntry(ParameterNames.HALDI2, ParameterAccess.RO, 0, 1));
            Add(new FloatRtdbConfigEntry(ParameterNames.HalPressIN1, ParameterAccess.RO, 0f, 3.3f));
            Add(new FloatRtdbConfigEntry(ParameterNames.HalPressIN2, ParameterAccess.RO, 0f, 3.3f));
            Add(new FloatRtdbConfigEntry(ParameterNames.HalTaho1, ParameterAccess.RO, 0f, 5000f));
            Add(new FloatRtdbConfigEntry(ParameterNames.HalTaho2, ParameterAccess.RO, 0f, 5000f));
            Add(new UIntRtdbConfigEntry(ParameterNames.SwitchAB, ParameterAccess.RO, 0, 1));
            Add(new UIntRtdbConfigEntry(ParameterNames.HALRight, ParameterAccess.RO, 0, 1));

            // 0x1FFFFFF is 33554431, the largest value that fits in 25 bits; all five step entries
            // share that cap.
            Add(new UIntRtdbConfigEntry(ParameterNames.FANStep0Setting, ParameterAccess.RW, 0, 0x1FFFFFF));
            Add(new UIntRtdbConfigEntry(ParameterNames.FANStep1Setting, ParameterAccess.RW, 0, 0x1FFFFFF));
            Add(new UIntRtdbConfigEntry(ParameterNames.FANStep2Setting, ParameterAccess.RW, 0, 0x1FFFFFF));
            Add(new UIntRtdbConfigEntry(ParameterNames.FANStep3Setting, ParameterAccess.RW, 0, 0x1FFFFFF));
            Add(new UIntRtdbConfigEntry(ParameterNames.FANStep4Setting, ParameterAccess.RW, 0, 0x1FFFFFF));
            // These two entries each allow 0..5000 on their own; the table does not relate one
            // limit to the other.
            Add(new UIntRtdbConfigEntry(ParameterNames.NominalRpmSetmin, ParameterAccess.RW, 0, 5000));
            Add(new UIntRtdbConfigEntry(ParameterNames.NominalRpmSetMax, ParameterAccess.RW, 0, 5000));
            Add(new UIntRtdbConfigEntry(ParameterNames.RefValEx, ParameterAccess.RO, 0, 5000));
            Add(new UIntRtdbConfigEntry(ParameterNames.RefValSupl, ParameterAccess.RO, 0, 5000));
            Add(new UIntRtdbConfigEntry(ParameterNames.SUPPLY_FAN_SPEED, ParameterAccess.RO, 0, 5000));
            Add(new UIntRtdbConfigEntry(ParameterNames.EXHAUST_FAN_SPEED, ParameterAccess.RO, 0, 5000));
            Add(new UIntRtdbConfigEntry(ParameterNames.MRW_SUPPLY_FAN_SPEED_SETPOINT, ParameterAccess.RW, 0, 5000));
            Add(new UIntRtdbConfigEntry(ParameterNames.MRW_EXHAUST_FAN_SPEED_SETPOINT, ParameterAccess.RW, 0, 5000));
            Add(new UIntRtdbConfigEntry(ParameterNames.FireplacePresent, ParameterAccess.RW, 0, 1));

            Add(new UIntRtdbConfigEntry(ParameterNames.MRW_CALIBR_SPEED, ParameterAccess.RW, 0, 1000));
            // First signed entry in the table. Its -100..100 range needs IntRtdbConfigEntry
            // because the unsigned entries cannot go below 0.
            Add(new IntRtdbConfigEntry(ParameterNames.MRW_CALIBR_STATE, ParameterAccess.RW, -100, 100));
            Add(new UIntRtdbConfigEntry(ParameterNames.MRW_EXFLOW, ParameterAccess.RO, 0, 1000));
            Add(new UIntRtdbConfigEntry(ParameterNames.MRW_SPLFLOW, ParameterAccess.RO, 0, 1000));
            Add(new FloatRtdbConfigEntry(ParameterNames.MRW_SYSTEM_FLOW_EXHAUST_SETPOINT, ParameterAccess.RW, 0f, 1000f));
            Add(new FloatRtdbConfigEntry(ParameterNames.MRW_SYSTEM_FLOW_SUPPLY_SETPOINT, ParameterAccess.RW, 0f, 1000f));
            Add(new FloatRtdbConfigEntry(ParameterNames.MRW_SYSTEM_FLOW_EXHAUST_SEAL_SETPOINT_LIMIT_H, ParameterAccess.RO, 0f, 1000f));
            Add(new FloatRtdbConfigEntry(ParameterNames.MRW_SYSTEM_FLOW_EXHAUST_SEAL_SETPOINT_LIMIT_L, ParameterAccess.RO, 0f, 1000f));
            Add(new FloatRtdbConfigEntry(ParameterNames.MRW_SYSTEM_FLOW_SUPPLY_SEAL_SETPOINT_LIMIT_H, ParameterAccess.RO, 0f, 1000f));
            Add(new FloatRtdbConfigEntry(ParameterNames.MRW_SYSTEM_FLOW_SUPPLY_SEAL_SETPOINT_LIMIT_L, ParameterAccess.RO, 0f, 1000f));
            // Signed entries are also used for ranges with no negative part, such as 0..1 and
            // 0..12 here, so a signed class does not mean negative values are within limits.
            Add(new IntRtdbConfigEntry(ParameterNames.MRW_FIRST_DATE_START, ParameterAccess.RW, 0, 1));
            Add(new IntRtdbConfigEntry(ParameterNames.MRW_FIRST_DATE_MONTH, ParameterAccess.RW, 0, 12));
            Add(new IntRtdbConfigEntry(ParameterNames.MRW_FIRST_DATE_YEAR, ParameterAccess.RW, 0, 99));
            Add(new IntRtdbConfigEntry(ParameterNames.MRW_FIRST_DATE_HOUR, ParameterAccess.RW, 0, 23));
            Add(new IntRtdbConfigEntry(ParameterNames.MRW_FILTER_DATE_START, ParameterAccess.RW, 0, 1));
            Add(new UIntRtdbConfigEntry(ParameterNames.CALIBR_LOG_SIZE, ParameterAccess.RO, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.CALR_LOG_STATES, ParameterAccess.RO, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.CalFlowEx, ParameterAccess.RO, 0, 1000));
            Add(new UIntRtdbConfigEntry(ParameterNames.InitCalEx, ParameterAccess.RO, 0, 5000));
            Add(new UIntRtdbConfigEntry(ParameterNames.WeeklyCalEx, ParameterAccess.RO, 0, 5000));
            Add(new UIntRtdbConfigEntry(ParameterNames.InitCalSupl, ParameterAccess.RO, 0, 5000));
            Add(new UIntRtdbConfigEntry(ParameterNames.WeeklyCalSupl, ParameterAccess.RO, 0, 5000));
            Add(new UIntRtdbConfigEntry(ParameterNames.InitialCalDone, ParameterAccess.RO, 0, 1));
            Add(new UIntRtdbConfigEntry(ParameterNames.WeeklyCalEn, ParameterAccess.RW, 0, 1));
            Add(new UIntRtdbConfigEntry(ParameterNames.ServoflowEN, ParameterAccess.RW, 0, 1));
            Add(new UIntRtdbConfigEntry(ParameterNames.WeeklyServoIsBad, ParameterAccess.RO, 0, 1));
            Add(new FloatRtdbConfigEntry(ParameterNames.InitialNominalFlowEx, ParameterAccess.RO, 0f, 1000f));
            Add(new FloatRtdbConfigEntry(ParameterNames.InitialNominalFlowSup, ParameterAccess.RO, 0f, 1000f));

            // The minimum is 30, not 0, so values 0 to 29 fall outside this entry's limits. The
            // read-only entries just below all start at 0.
            Add(new UIntRtdbConfigEntry(ParameterNames.ChangeFilterPeriod, ParameterAccess.RW, 30, 360));
            Add(new UIntRtdbConfigEntry(ParameterNames.FILTER_REMAIN_TIME, ParameterAccess.RO, 0, 360));
            Add(new UIntRtdbConfigEntry(ParameterNames.RamIdxFilterPeriod, ParameterAccess.RO, 0, 360));
            Add(new UIntRtdbConfigEntry(ParameterNames.RamIdxFilterTime, ParameterAccess.RO, 0, 360));
            Add(new UIntRtdbConfigEntry(ParameterNames.FilterDirtinessDegree, ParameterAccess.RO, 0, 255));
            Add(new UIntRtdbConfigEntry(ParameterNames.FilterAlarm, ParameterAccess.RO, 0, 1));

            // The limits belong to each entry separately: 5..30 here and 5..35 on the next line.
            // For example, 30 for this entry and 25 for the next each fall inside their own range.
            Add(new FloatRtdbConfigEntry(ParameterNames.RamIdxBypassTmin, ParameterAccess.RW, 5f, 30f));
            Add(new FloatRtdbConfigEntry(ParameterNames.RamIdxBypassTmax, ParameterAccess.RW, 5f, 35f));
            // Signed limits of -50..100 sit next to the float bypass entries above, so
            // neighbouring entries in one group can differ in value type.
            Add(new IntRtdbConfigEntry(ParameterNames.DbgIdxBypass_tminval, ParameterAccess.RW, -50, 100));
            Add(new IntRtdbConfigEntry(ParameterNames.DbgIdxBypass_tmaxval, ParameterAccess.RW, -50, 100));
            // 0x15180 is 86400 in decimal, the upper limit for this unsigned entry.
            Add(new UIntRtdbConfigEntry(ParameterNames.RomIdxBypassManualTimeout, ParameterAccess.RW, 0, 0x15180));
            Add(new UIntRtdbConfigEntry(ParameterNames.ACTUAL_BYPASS_MODE, ParameterAccess.RO, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.TestBypass_test_state, ParameterAccess.RW, 0, 2));
            Add(new UIntRtdbConfigEntry(ParameterNames.TestBypass_timeout, ParameterAccess.RO, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.TestBypass_control_state, ParameterAccess.RO, 0, 255));
            Add(new UIntRtdbConfigEntry(ParameterNames.TestBypass_heaters_permissible_state, ParameterAccess.RO, 0, 1));
            Add(new UIntRtdbConfigEntry(ParameterNames.NeedInverseBypassState, ParameterAccess.RO, 0, 1));

            // The upper limit of 101 is one above the 0..100 range used by CURRENT_PREHEATER_POWER
            // two lines below.
            Add(new UIntRtdbConfigEntry(ParameterNames.MP_B0_TEST_LMT_T2, ParameterAccess.RW, 0, 101));
            Add(new UIntRtdbConfigEntry(ParameterNames.RamPreheaterTestTimeout, ParameterAccess.RO, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.CURRENT_PREHEATER_POWER, ParameterAccess.RO, 0, 100));
            Add(new UIntRtdbConfigEntry(ParameterNames.ACTUAL_PREHEATER_STATUS, ParameterAccess.RO, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.ACTUAL_PREHEATER_MODE, ParameterAccess.RO, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.DIGITAL_PREHEATER_STATUS, ParameterAccess.RO, 0, uint.MaxValue));
            // The three signed entries each allow 0..40 separately; they share no limit.
            Add(new IntRtdbConfigEntry(ParameterNames.prmRomIdxAfterHeaterT2SetPoint, ParameterAccess.RW, 0, 40));
            Add(new IntRtdbConfigEntry(ParameterNames.prmRomIdxAfterHeaterT3SetPoint, ParameterAccess.RW, 0, 40));
            Add(new IntRtdbConfigEntry(ParameterNames.prmRomIdxAfterHeaterT5SetPoint, ParameterAccess.RW, 0, 40));
            Add(new UIntRtdbConfigEntry(ParameterNames.ACTUAL_AFTERHEAT_STATUS, ParameterAccess.RO, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.ACTUAL_AFTERHEAT_MODE, ParameterAccess.RO, 0, uint.MaxValue));

            Add(new UIntRtdbConfigEntry(ParameterNames.SaveSetpoint, ParameterAccess.RW, 0, 100));
            // The six demand entries share a 400..2000 range, so 0 lies below their minimum.
            Add(new UIntRtdbConfigEntry(ParameterNames.prmIdxCO2_SetDemandLow, ParameterAccess.RW, 400, 2000));
            Add(new UIntRtdbConfigEntry(ParameterNames.prmIdxCO2_SetDemandMedium, ParameterAccess.RW, 400, 2000));
            Add(new UIntRtdbConfigEntry(ParameterNames.prmIdxCO2_SetDemandHigh, ParameterAccess.RW, 400, 2000));
            Add(new UIntRtdbConfigEntry(ParameterNames.prmIdxVOC_SetDemandLow, ParameterAccess.RW, 400, 2000));
            Add(new UIntRtdbConfigEntry(ParameterNames.prmIdxVOC_SetDemandMedium, ParameterAccess.RW, 400, 2000));
            Add(new UIntRtdbConfigEntry(ParameterNames.prmIdxVOC_SetDemandHigh, ParameterAccess.RW, 400, 2000));

            // Negative float limits such as -30f..10f work here because the entry is a float. The
            // nearby DefrostExhaustUp is unsigned with 0..30.
            Add(new FloatRtdbConfigEntry(ParameterNames.DefrostOutTemp, ParameterAccess.RW, -30f, 10f));
            Add(new FloatRtdbConfigEntry(ParameterNames.DefrostExhaustLow, ParameterAccess.RW, -10f, 20f));
            Add(new UIntRtdbConfigEntry(ParameterNames.DefrostExhaustUp, ParameterAccess.RW, 0, 30));
            Add(new FloatRtdbConfigEntry(ParameterNames.DefrostMinEffOff, ParameterAccess.RW, 0f, 100f));
            Add(new UIntRtdbConfigEntry(ParameterNames.DefrostMinTimeBeforeDefr, ParameterAccess.RW, 0, 240));
            Add(new UIntRtdbConfigEntry(ParameterNames.DefrostMinTimeOfDefrostHAL, ParameterAccess.RW, 0, 240));
            Add(new UIntRtdbConfigEntry(ParameterNames.DEFROST_STATUS, ParameterAccess.RO, 0, uint.MaxValue));

            // The night-mode hour entries are capped at 23 and the minute entries at 59, so each
            // one is limited on its own and not as a combined time.
            Add(new UIntRtdbConfigEntry(ParameterNames.NightModeEnable, ParameterAccess.RW, 0, 1));
            Add(new UIntRtdbConfigEntry(ParameterNames.RomIdxNightModeStartHour, ParameterAccess.RW, 0, 23));
            Add(new UIntRtdbConfigEntry(ParameterNames.RomIdxNightModeStartMin, ParameterAccess.RW, 0, 59));
            Add(new UIntRtdbConfigEntry(ParameterNames.RomIdxNightModeEndHour, ParameterAccess.RW, 0, 23));
            Add(new UIntRtdbConfigEntry(ParameterNames.RomIdxNightModeEndMin, ParameterAccess.RW, 0, 59));
            Add(new UIntRtdbConfigEntry(ParameterNames.ACTUAL_NIGHT_MODE_MODE, ParameterAccess.RO, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.SUMMER_NIGHT_MODE_FUNCT_STATUS, ParameterAccess.RO, 0, uint.MaxValue));

            Add(new UIntRtdbConfigEntry(ParameterNames.DI1_OVERRIDING_MODE, ParameterAccess.RW, 0, 255));
            Add(new UIntRtdbConfigEntry(ParameterNames.DI2_OVERRIDING_MODE, ParameterAccess.RW, 0, 255));

            // A writable entry with a small cap of 13, while most entries after it use the full
            // unsigned range.
            Add(new UIntRtdbConfigEntry(ParameterNames.CURRENT_BOARD_ALARM_NR, ParameterAccess.RW, 0, 13));
            Add(new UIntRtdbConfigEntry(ParameterNames.RamIdxAlarm1, ParameterAccess.RO, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.ALARMlOG_APPROVE_EVENT, ParameterAccess.RW, 0, uint.MaxValue));
            // A signed 0..1 entry among unsigned neighbours; its class still decides how the value
            // is typed.
            Add(new IntRtdbConfigEntry(ParameterNames.LOG_ERASE, ParameterAccess.RW, 0, 1));
            Add(new UIntRtdbConfigEntry(ParameterNames.CLR_LOG_STATES, ParameterAccess.RO, 0, uint.MaxValue));

            // Each of these is one 32-bit unsigned value with the full range, so any 32-bit
            // pattern is within its limits.
            Add(new UIntRtdbConfigEntry(ParameterNames.DefIpAddr, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.DefIpGateway, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.DefIpMask, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.NetApp_Req, ParameterAccess.RW, 0, 2));
            Add(new UIntRtdbConfigEntry(ParameterNames.DhcpEnable, ParameterAccess.RW, 0, 1));
            // Capped at 65535, the 16-bit maximum, while the next entry allows the full 32-bit
            // range.
            Add(new UIntRtdbConfigEntry(ParameterNames.MacAddrBh, ParameterAccess.RW, 0, 65535));
            Add(new UIntRtdbConfigEntry(ParameterNames.MacAddrBl, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.CurrentIPAddress, ParameterAccess.RO, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.CurrentIPGateway, ParameterAccess.RO, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.CurrentIPMask, ParameterAccess.RO, 0, uint.MaxValue));

            // Twenty-one writable entries, seven numbered groups of three, all with the full
            // unsigned range.
            Add(new UIntRtdbConfigEntry(ParameterNames.P1PW1, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.P1PW2, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.P1PW3, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.P2PW1, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.P2PW2, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.P2PW3, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.P3PW1, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.P3PW2, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.P3PW3, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.P4PW1, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.P4PW2, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.P4PW3, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.P5PW1, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.P5PW2, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.P5PW3, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.P6PW1, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.P6PW2, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.P6PW3, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.P7PW1, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.P7PW2, ParameterAccess.RW, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.P7PW3, ParameterAccess.RW, 0, uint.MaxValue));

            Add(new UIntRtdbConfigEntry(ParameterNames.SealDateSecond, ParameterAccess.RO, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.SealDateMinute, ParameterAccess.RO, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.SealDateHours, ParameterAccess.RO, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.SealDateDay, ParameterAccess.RO, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.SealDateMonth, ParameterAccess.RO, 0, uint.MaxValue));
            // From here to VDP the float entries use the wide -1000f..10000f range; the final
            // entries go back to full-range unsigned.
            Add(new FloatRtdbConfigEntry(ParameterNames.SealDateYearLow, ParameterAccess.RO, -1000f, 10000f));
            Add(new FloatRtdbConfigEntry(ParameterNames.DAT3, ParameterAccess.RO, -1000f, 10000f));
            Add(new FloatRtdbConfigEntry(ParameterNames.DAT4, ParameterAccess.RO, -1000f, 10000f));
            Add(new FloatRtdbConfigEntry(ParameterNames.DAT5, ParameterAccess.RO, -1000f, 10000f));
            Add(new FloatRtdbConfigEntry(ParameterNames.DAT6, ParameterAccess.RO, -1000f, 10000f));
            Add(new FloatRtdbConfigEntry(ParameterNames.DAT1, ParameterAccess.RO, -1000f, 10000f));
            Add(new FloatRtdbConfigEntry(ParameterNames.DAT2, ParameterAccess.RO, -1000f, 10000f));
            Add(new FloatRtdbConfigEntry(ParameterNames.PDR, ParameterAccess.RO, -1000f, 10000f));
            Add(new FloatRtdbConfigEntry(ParameterNames.VDP, ParameterAccess.RO, -1000f, 10000f));
            Add(new UIntRtdbConfigEntry(ParameterNames.Speed, ParameterAccess.RO, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.SealRemindTR, ParameterAccess.RO, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.SealRemindA, ParameterAccess.RO, 0, uint.MaxValue));
            Add(new UIntRtdbConfigEntry(ParameterNames.SealRemindR, ParameterAccess.RO, 0, uint.MaxValue));
            // The last Add call, so this is the final item GetStorage yields. An entry appended
            // after it would come after it in that sequence.
            Add(new UIntRtdbConfigEntry(ParameterNames.CustomerId, ParameterAccess.RO, 0, uint.MaxValue));
        }

        /// <summary>
        /// Generation of the RTDB layout this table describes.
        /// </summary>
        public uint DbGenerationId
        {
            // Returns the constant whatever the entries are, so the value is 21 for every
            // instance.
            get { return GenerationId; }
        }

        /// <summary>
        /// Returns the list itself, typed as IEnumerable, not a snapshot. Enumeration follows Add
        /// order, starting with RTDBgenerateVers and ending with CustomerId.
        /// </summary>
        public IEnumerable<IRtdbConfigEntry> GetStorage()
        {
            return entries;
        }

        /// <summary>
        /// Uses the dictionary indexer, so lookup is by key rather than a scan. A name that no Add
        /// call registered throws KeyNotFoundException instead of returning null.
        /// </summary>
        public IRtdbConfigEntry GetEntry(ParameterNames name)
        {
            return byName[name];
        }

        /// <summary>
        /// The only code that writes to either collection. It is private and called only from the
        /// constructor, so the list and the dictionary are filled by the same calls.
        /// </summary>
        private void Add(IRtdbConfigEntry entry)
        {
            // The entry is appended before it is indexed. On a duplicate name the list already
            // holds the new entry when the dictionary throws, but the exception leaves the
            // constructor, so that instance is never handed out.
            entries.Add(entry);
            byName.Add(entry.Parameter, entry);
        }
    }
}
