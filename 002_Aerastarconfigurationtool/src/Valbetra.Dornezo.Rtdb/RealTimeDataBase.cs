/*
 * Builds one typed row for each parameter the constant storage lists and keeps the rows two ways:
 * a list in table order for GetBuffer, and a dictionary by parameter name for the named properties
 * and for SetNewData. Rows are created only in the constructor and never added or removed
 * afterwards. The properties therefore return the same row objects for the life of the instance,
 * and handlers attached to a row's Changed event stay attached. Incoming raw values are routed by
 * name to the row's Update.
 */
using System.Collections.Generic;
using Valbetra.Dornezo.Rtdb.Models;

namespace Valbetra.Dornezo.Rtdb
{
    /// <summary>
    /// Live copy of the board's RTDB: one row for every parameter of the <see cref="RtdbConstStorage"/>,
    /// typed by the parameter's value type. Values read from the board come in through <see cref="SetNewData"/>.
    /// </summary>
    public class RealTimeDataBase
    {
        /// <summary>
        /// Rows in the order the storage yields them; both collections hold the same row objects.
        /// </summary>
        private readonly List<RtdbRow> buffer = new List<RtdbRow>();

        /// <summary>
        /// Dictionary.Add in the constructor throws ArgumentException when the storage lists a
        /// parameter twice, so each name maps to exactly one row.
        /// </summary>
        private readonly Dictionary<ParameterNames, RtdbRow> rows = new Dictionary<ParameterNames, RtdbRow>();

        /// <summary>
        /// Throws on a null storage before building anything. Until their first update, Int and
        /// Float rows hold 0 by the default of their data field.
        /// </summary>
        public RealTimeDataBase(RtdbConstStorage storage)
        {
            if (storage == null)
                throw new System.ArgumentNullException("storage");

            foreach (var entry in storage.GetStorage())
            {
                RtdbRow row;
                // The row class follows the entry's declared Type, and the entry is cast to the
                // matching config class. An entry whose Type disagrees with its class throws
                // InvalidCastException; for example, an entry of Type Float must be a
                // FloatRtdbConfigEntry.
                switch (entry.Type)
                {
                    case ParameterTypes.Int:
                        row = new IntRtdbRow((IntRtdbConfigEntry)entry);
                        break;
                    case ParameterTypes.Float:
                        row = new FloatRtdbRow((FloatRtdbConfigEntry)entry);
                        break;
                    // Uint, and any value outside the enum, falls through to the unsigned row, so
                    // such an entry must be a UIntRtdbConfigEntry.
                    default:
                        row = new UIntRtdbRow((UIntRtdbConfigEntry)entry);
                        break;
                }

                // The same object goes into both collections, so a value stored through SetNewData
                // also shows in the rows from GetBuffer.
                buffer.Add(row);
                rows.Add(entry.Parameter, row);
            }
        }

        #region Rows

        /// <summary>
        /// Each property looks its row up by key on every read and casts it to the row class. A key
        /// missing from the storage throws KeyNotFoundException, and a row of another type throws
        /// InvalidCastException.
        /// </summary>
        public UIntRtdbRow RTDBgenerateVers
        {
            get { return (UIntRtdbRow)rows[ParameterNames.RTDBgenerateVers]; }
        }

        /// <summary>
        /// In many properties the name differs from the key, and the row returned is the one under
        /// the key in brackets; RamIdxT1 to RamIdxT5, for example, are TEMPERATURE_1 to
        /// TEMPERATURE_5.
        /// </summary>
        public FloatRtdbRow RamIdxT1
        {
            get { return (FloatRtdbRow)rows[ParameterNames.TEMPERATURE_1]; }
        }

        public FloatRtdbRow RamIdxT2
        {
            get { return (FloatRtdbRow)rows[ParameterNames.TEMPERATURE_2]; }
        }

        public FloatRtdbRow RamIdxT3
        {
            get { return (FloatRtdbRow)rows[ParameterNames.TEMPERATURE_3]; }
        }

        public FloatRtdbRow RamIdxT4
        {
            get { return (FloatRtdbRow)rows[ParameterNames.TEMPERATURE_4]; }
        }

        public FloatRtdbRow RamIdxT5
        {
            get { return (FloatRtdbRow)rows[ParameterNames.TEMPERATURE_5]; }
        }

        public UIntRtdbRow RamIdxBypassControl
        {
            get { return (UIntRtdbRow)rows[ParameterNames.RamIdxBypassControl]; }
        }

        public UIntRtdbRow RamIdxHac1Co2
        {
            get { return (UIntRtdbRow)rows[ParameterNames.RamIdxHac1Co2]; }
        }

        /// <summary>
        /// RamIdxRh3Corrected is keyed by MEASURING_MODE_HUMIDITY, not by a parameter of its own
        /// name.
        /// </summary>
        public UIntRtdbRow RamIdxRh3Corrected
        {
            get { return (UIntRtdbRow)rows[ParameterNames.MEASURING_MODE_HUMIDITY]; }
        }

        /// <summary>
        /// SystemID reads BrdSystemInfo, while SystemIDComponents further down reads
        /// ActiveComponets, which is a different parameter.
        /// </summary>
        public UIntRtdbRow SystemID
        {
            get { return (UIntRtdbRow)rows[ParameterNames.BrdSystemInfo]; }
        }

        public UIntRtdbRow RamIdxUnitMode
        {
            get { return (UIntRtdbRow)rows[ParameterNames.RamIdxUnitMode]; }
        }

        public UIntRtdbRow FANStep0Setting
        {
            get { return (UIntRtdbRow)rows[ParameterNames.FANStep0Setting]; }
        }

        public UIntRtdbRow FANStep1Setting
        {
            get { return (UIntRtdbRow)rows[ParameterNames.FANStep1Setting]; }
        }

        public UIntRtdbRow FANStep2Setting
        {
            get { return (UIntRtdbRow)rows[ParameterNames.FANStep2Setting]; }
        }

        public UIntRtdbRow FANStep3Setting
        {
            get { return (UIntRtdbRow)rows[ParameterNames.FANStep3Setting]; }
        }

        public UIntRtdbRow FANStep4Setting
        {
            get { return (UIntRtdbRow)rows[ParameterNames.FANStep4Setting]; }
        }

        /// <summary>
        /// NominalRpmSetmin and NominalRpmSetMax differ in the case of min and Max, and so do their
        /// keys; enum names are case sensitive, so each key must be written exactly.
        /// </summary>
        public UIntRtdbRow NominalRpmSetmin
        {
            get { return (UIntRtdbRow)rows[ParameterNames.NominalRpmSetmin]; }
        }

        public UIntRtdbRow NominalRpmSetMax
        {
            get { return (UIntRtdbRow)rows[ParameterNames.NominalRpmSetMax]; }
        }

        public UIntRtdbRow RefValEx
        {
            get { return (UIntRtdbRow)rows[ParameterNames.RefValEx]; }
        }

        public UIntRtdbRow RefValSupl
        {
            get { return (UIntRtdbRow)rows[ParameterNames.RefValSupl]; }
        }

        public UIntRtdbRow CurrentBLState
        {
            get { return (UIntRtdbRow)rows[ParameterNames.CurrentBLState]; }
        }

        public UIntRtdbRow RomIdxSpeedLevel
        {
            get { return (UIntRtdbRow)rows[ParameterNames.RomIdxSpeedLevel]; }
        }

        /// <summary>
        /// The serial number is split over two parameters: SystemSerialNum is BoardSerialNum1 and
        /// SystemSerialNumHigh is BoardSerialNum2.
        /// </summary>
        public UIntRtdbRow SystemSerialNumHigh
        {
            get { return (UIntRtdbRow)rows[ParameterNames.BoardSerialNum2]; }
        }

        public UIntRtdbRow SystemSerialNum
        {
            get { return (UIntRtdbRow)rows[ParameterNames.BoardSerialNum1]; }
        }

        /// <summary>
        /// HALLeft is keyed by SwitchAB, while HALRight is keyed by its own name.
        /// </summary>
        public UIntRtdbRow HALLeft
        {
            get { return (UIntRtdbRow)rows[ParameterNames.SwitchAB]; }
        }

        public UIntRtdbRow HALRight
        {
            get { return (UIntRtdbRow)rows[ParameterNames.HALRight]; }
        }

        /// <summary>
        /// Within this class the bare name DateTime means this row, keyed by NOW, so code here that
        /// needs the System type must write it out in full.
        /// </summary>
        public UIntRtdbRow DateTime
        {
            get { return (UIntRtdbRow)rows[ParameterNames.NOW]; }
        }

        public UIntRtdbRow FWVersion
        {
            get { return (UIntRtdbRow)rows[ParameterNames.FWVersion]; }
        }

        /// <summary>
        /// The board name is spread over eight parameters, BoardName1 to BoardName8, which are
        /// returned in the same order as SystemName1 to SystemName8.
        /// </summary>
        public UIntRtdbRow SystemName1
        {
            get { return (UIntRtdbRow)rows[ParameterNames.BoardName1]; }
        }

        public UIntRtdbRow SystemName2
        {
            get { return (UIntRtdbRow)rows[ParameterNames.BoardName2]; }
        }

        public UIntRtdbRow SystemName3
        {
            get { return (UIntRtdbRow)rows[ParameterNames.BoardName3]; }
        }

        public UIntRtdbRow SystemName4
        {
            get { return (UIntRtdbRow)rows[ParameterNames.BoardName4]; }
        }

        public UIntRtdbRow SystemName5
        {
            get { return (UIntRtdbRow)rows[ParameterNames.BoardName5]; }
        }

        public UIntRtdbRow SystemName6
        {
            get { return (UIntRtdbRow)rows[ParameterNames.BoardName6]; }
        }

        public UIntRtdbRow SystemName7
        {
            get { return (UIntRtdbRow)rows[ParameterNames.BoardName7]; }
        }

        public UIntRtdbRow SystemName8
        {
            get { return (UIntRtdbRow)rows[ParameterNames.BoardName8]; }
        }

        /// <summary>
        /// Current and default network settings are separate parameters: the Default properties
        /// read DefIpAddr, DefIpGateway and DefIpMask, and DHCPEN reads DhcpEnable.
        /// </summary>
        public UIntRtdbRow CurrentIPAddress
        {
            get { return (UIntRtdbRow)rows[ParameterNames.CurrentIPAddress]; }
        }

        public UIntRtdbRow CurrentIPGateway
        {
            get { return (UIntRtdbRow)rows[ParameterNames.CurrentIPGateway]; }
        }

        public UIntRtdbRow CurrentIPMask
        {
            get { return (UIntRtdbRow)rows[ParameterNames.CurrentIPMask]; }
        }

        public UIntRtdbRow DefaultIPAddress
        {
            get { return (UIntRtdbRow)rows[ParameterNames.DefIpAddr]; }
        }

        public UIntRtdbRow DefaultIPGateway
        {
            get { return (UIntRtdbRow)rows[ParameterNames.DefIpGateway]; }
        }

        public UIntRtdbRow DefaultIPMask
        {
            get { return (UIntRtdbRow)rows[ParameterNames.DefIpMask]; }
        }

        public UIntRtdbRow DHCPEN
        {
            get { return (UIntRtdbRow)rows[ParameterNames.DhcpEnable]; }
        }

        /// <summary>
        /// MACAddrLow reads MacAddrBl and MACAddrHigh reads MacAddrBh.
        /// </summary>
        public UIntRtdbRow MACAddrLow
        {
            get { return (UIntRtdbRow)rows[ParameterNames.MacAddrBl]; }
        }

        public UIntRtdbRow MACAddrHigh
        {
            get { return (UIntRtdbRow)rows[ParameterNames.MacAddrBh]; }
        }

        /// <summary>
        /// NumOfWeekProgram reads Current_week_program.
        /// </summary>
        public UIntRtdbRow NumOfWeekProgram
        {
            get { return (UIntRtdbRow)rows[ParameterNames.Current_week_program]; }
        }

        /// <summary>
        /// FilterRemainingTime reads FILTER_REMAIN_TIME and FilterDefaultTime reads
        /// ChangeFilterPeriod; RamIdxFilterPeriod and RamIdxFilterTime are further parameters under
        /// their own names.
        /// </summary>
        public UIntRtdbRow FilterRemainingTime
        {
            get { return (UIntRtdbRow)rows[ParameterNames.FILTER_REMAIN_TIME]; }
        }

        public UIntRtdbRow FilterDefaultTime
        {
            get { return (UIntRtdbRow)rows[ParameterNames.ChangeFilterPeriod]; }
        }

        public UIntRtdbRow RamIdxFilterPeriod
        {
            get { return (UIntRtdbRow)rows[ParameterNames.RamIdxFilterPeriod]; }
        }

        public UIntRtdbRow RamIdxFilterTime
        {
            get { return (UIntRtdbRow)rows[ParameterNames.RamIdxFilterTime]; }
        }

        public UIntRtdbRow FilterDirtinessDegree
        {
            get { return (UIntRtdbRow)rows[ParameterNames.FilterDirtinessDegree]; }
        }

        public UIntRtdbRow FilterAlarm
        {
            get { return (UIntRtdbRow)rows[ParameterNames.FilterAlarm]; }
        }

        /// <summary>
        /// RamIdxHac1ActiveComponent, SystemIDComponents (ActiveComponets) and RamIdxHac1Components
        /// (ActiveHac1Comps) read three distinct keys.
        /// </summary>
        public UIntRtdbRow RamIdxHac1ActiveComponent
        {
            get { return (UIntRtdbRow)rows[ParameterNames.RamIdxHac1ActiveComponent]; }
        }

        public UIntRtdbRow SystemIDComponents
        {
            get { return (UIntRtdbRow)rows[ParameterNames.ActiveComponets]; }
        }

        public UIntRtdbRow RamIdxAlarm1
        {
            get { return (UIntRtdbRow)rows[ParameterNames.RamIdxAlarm1]; }
        }

        /// <summary>
        /// LastActiveAlarm reads CURRENT_BOARD_ALARM_NR.
        /// </summary>
        public UIntRtdbRow LastActiveAlarm
        {
            get { return (UIntRtdbRow)rows[ParameterNames.CURRENT_BOARD_ALARM_NR]; }
        }

        public FloatRtdbRow PressOut1
        {
            get { return (FloatRtdbRow)rows[ParameterNames.PressOut1]; }
        }

        public FloatRtdbRow PressOut2
        {
            get { return (FloatRtdbRow)rows[ParameterNames.PressOut2]; }
        }

        /// <summary>
        /// SupplyFANCtrl reads SUPPLY_FAN_SPEED and ExtractFANCtrl reads EXHAUST_FAN_SPEED.
        /// </summary>
        public UIntRtdbRow SupplyFANCtrl
        {
            get { return (UIntRtdbRow)rows[ParameterNames.SUPPLY_FAN_SPEED]; }
        }

        public UIntRtdbRow ExtractFANCtrl
        {
            get { return (UIntRtdbRow)rows[ParameterNames.EXHAUST_FAN_SPEED]; }
        }

        /// <summary>
        /// VOC reads MEASURING_MODE_VOC_PPM. Its CO2 counterpart HACCO2Val, further down, reads
        /// MEASURING_MODE_CO2_PPM, which is distinct from RamIdxHac1Co2.
        /// </summary>
        public UIntRtdbRow VOC
        {
            get { return (UIntRtdbRow)rows[ParameterNames.MEASURING_MODE_VOC_PPM]; }
        }

        public UIntRtdbRow RamIdxHac1Components
        {
            get { return (UIntRtdbRow)rows[ParameterNames.ActiveHac1Comps]; }
        }

        /// <summary>
        /// SupplyFlowImbalance is a signed row keyed by MRW_CALIBR_STATE, so raw 0xFFFFFFFF reads
        /// as -1. NominalFlowEx below reads MRW_CALIBR_SPEED.
        /// </summary>
        public IntRtdbRow SupplyFlowImbalance
        {
            get { return (IntRtdbRow)rows[ParameterNames.MRW_CALIBR_STATE]; }
        }

        public UIntRtdbRow NominalFlowEx
        {
            get { return (UIntRtdbRow)rows[ParameterNames.MRW_CALIBR_SPEED]; }
        }

        public UIntRtdbRow CalFlowEx
        {
            get { return (UIntRtdbRow)rows[ParameterNames.CalFlowEx]; }
        }

        public UIntRtdbRow InitCalEx
        {
            get { return (UIntRtdbRow)rows[ParameterNames.InitCalEx]; }
        }

        public UIntRtdbRow WeeklyCalEx
        {
            get { return (UIntRtdbRow)rows[ParameterNames.WeeklyCalEx]; }
        }

        public UIntRtdbRow InitCalSupl
        {
            get { return (UIntRtdbRow)rows[ParameterNames.InitCalSupl]; }
        }

        public UIntRtdbRow WeeklyCalSupl
        {
            get { return (UIntRtdbRow)rows[ParameterNames.WeeklyCalSupl]; }
        }

        /// <summary>
        /// The bypass temperature limits are float rows keyed by RamIdxBypassTmin and
        /// RamIdxBypassTmax, while RamIdxBypassManualTimeout reads the Rom-prefixed
        /// RomIdxBypassManualTimeout.
        /// </summary>
        public FloatRtdbRow BypassTmin
        {
            get { return (FloatRtdbRow)rows[ParameterNames.RamIdxBypassTmin]; }
        }

        public FloatRtdbRow BypassTmax
        {
            get { return (FloatRtdbRow)rows[ParameterNames.RamIdxBypassTmax]; }
        }

        public UIntRtdbRow RamIdxBypassManualTimeout
        {
            get { return (UIntRtdbRow)rows[ParameterNames.RomIdxBypassManualTimeout]; }
        }

        /// <summary>
        /// The after-heater set points are signed rows whose keys carry a prm prefix; for example,
        /// RomIdxAfterHeaterT2SetPoint reads prmRomIdxAfterHeaterT2SetPoint.
        /// </summary>
        public IntRtdbRow RomIdxAfterHeaterT2SetPoint
        {
            get { return (IntRtdbRow)rows[ParameterNames.prmRomIdxAfterHeaterT2SetPoint]; }
        }

        public IntRtdbRow RomIdxAfterHeaterT3SetPoint
        {
            get { return (IntRtdbRow)rows[ParameterNames.prmRomIdxAfterHeaterT3SetPoint]; }
        }

        public IntRtdbRow RomIdxAfterHeaterT5SetPoint
        {
            get { return (IntRtdbRow)rows[ParameterNames.prmRomIdxAfterHeaterT5SetPoint]; }
        }

        /// <summary>
        /// FireplacePreset reads FireplacePresent, and RomIdxRhSetPoint reads SaveSetpoint.
        /// </summary>
        public UIntRtdbRow FireplacePreset
        {
            get { return (UIntRtdbRow)rows[ParameterNames.FireplacePresent]; }
        }

        public UIntRtdbRow RomIdxRhSetPoint
        {
            get { return (UIntRtdbRow)rows[ParameterNames.SaveSetpoint]; }
        }

        /// <summary>
        /// The Unit PPM thresholds read the CO2 demand parameters and the External ones the VOC
        /// demand parameters, each set as low, medium and high in order.
        /// </summary>
        public UIntRtdbRow PPM1Unit
        {
            get { return (UIntRtdbRow)rows[ParameterNames.prmIdxCO2_SetDemandLow]; }
        }

        public UIntRtdbRow PPM2Unit
        {
            get { return (UIntRtdbRow)rows[ParameterNames.prmIdxCO2_SetDemandMedium]; }
        }

        public UIntRtdbRow PPM3Unit
        {
            get { return (UIntRtdbRow)rows[ParameterNames.prmIdxCO2_SetDemandHigh]; }
        }

        public UIntRtdbRow PPM1External
        {
            get { return (UIntRtdbRow)rows[ParameterNames.prmIdxVOC_SetDemandLow]; }
        }

        public UIntRtdbRow PPM2External
        {
            get { return (UIntRtdbRow)rows[ParameterNames.prmIdxVOC_SetDemandMedium]; }
        }

        public UIntRtdbRow PPM3External
        {
            get { return (UIntRtdbRow)rows[ParameterNames.prmIdxVOC_SetDemandHigh]; }
        }

        public UIntRtdbRow RamIdxHygrostatSignal
        {
            get { return (UIntRtdbRow)rows[ParameterNames.RamIdxHygrostatSignal]; }
        }

        /// <summary>
        /// The defrost limits mix row types: OutdoorTempLimit, DefrostTempLowLimit and
        /// DefrostEffLimit are float rows, but DefrostTempUpLimit is an unsigned row.
        /// </summary>
        public FloatRtdbRow OutdoorTempLimit
        {
            get { return (FloatRtdbRow)rows[ParameterNames.DefrostOutTemp]; }
        }

        public FloatRtdbRow DefrostTempLowLimit
        {
            get { return (FloatRtdbRow)rows[ParameterNames.DefrostExhaustLow]; }
        }

        public UIntRtdbRow DefrostTempUpLimit
        {
            get { return (UIntRtdbRow)rows[ParameterNames.DefrostExhaustUp]; }
        }

        public FloatRtdbRow DefrostEffLimit
        {
            get { return (FloatRtdbRow)rows[ParameterNames.DefrostMinEffOff]; }
        }

        /// <summary>
        /// DefrostMinTimeBefore reads DefrostMinTimeBeforeDefr and DefrostMinTime reads
        /// DefrostMinTimeOfDefrostHAL.
        /// </summary>
        public UIntRtdbRow DefrostMinTimeBefore
        {
            get { return (UIntRtdbRow)rows[ParameterNames.DefrostMinTimeBeforeDefr]; }
        }

        public UIntRtdbRow DefrostMinTime
        {
            get { return (UIntRtdbRow)rows[ParameterNames.DefrostMinTimeOfDefrostHAL]; }
        }

        public UIntRtdbRow WorkTime
        {
            get { return (UIntRtdbRow)rows[ParameterNames.WorkTime]; }
        }

        public UIntRtdbRow WeeklyServoIsBad
        {
            get { return (UIntRtdbRow)rows[ParameterNames.WeeklyServoIsBad]; }
        }

        public UIntRtdbRow HACCO2Val
        {
            get { return (UIntRtdbRow)rows[ParameterNames.MEASURING_MODE_CO2_PPM]; }
        }

        public UIntRtdbRow StartExploitationDateStamp
        {
            get { return (UIntRtdbRow)rows[ParameterNames.StartExploitationDateStamp]; }
        }

        public UIntRtdbRow WeeklyCalEn
        {
            get { return (UIntRtdbRow)rows[ParameterNames.WeeklyCalEn]; }
        }

        public UIntRtdbRow ServoflowEN
        {
            get { return (UIntRtdbRow)rows[ParameterNames.ServoflowEN]; }
        }

        /// <summary>
        /// The two digital input override properties read DI1_OVERRIDING_MODE and
        /// DI2_OVERRIDING_MODE.
        /// </summary>
        public UIntRtdbRow DI1OverrideUsingMode
        {
            get { return (UIntRtdbRow)rows[ParameterNames.DI1_OVERRIDING_MODE]; }
        }

        public UIntRtdbRow DI2OverrideUsingMode
        {
            get { return (UIntRtdbRow)rows[ParameterNames.DI2_OVERRIDING_MODE]; }
        }

        public UIntRtdbRow DayLightSavingTimeEnabled
        {
            get { return (UIntRtdbRow)rows[ParameterNames.DayLightSavingTimeEnabled]; }
        }

        public UIntRtdbRow InitialCalDone
        {
            get { return (UIntRtdbRow)rows[ParameterNames.InitialCalDone]; }
        }

        /// <summary>
        /// Night mode is an enable row plus four separate rows for start hour, start minute, end
        /// hour and end minute, each updated on its own.
        /// </summary>
        public UIntRtdbRow NightModeEnable
        {
            get { return (UIntRtdbRow)rows[ParameterNames.NightModeEnable]; }
        }

        public UIntRtdbRow RomIdxNightModeStartHour
        {
            get { return (UIntRtdbRow)rows[ParameterNames.RomIdxNightModeStartHour]; }
        }

        public UIntRtdbRow RomIdxNightModeStartMin
        {
            get { return (UIntRtdbRow)rows[ParameterNames.RomIdxNightModeStartMin]; }
        }

        public UIntRtdbRow RomIdxNightModeEndHour
        {
            get { return (UIntRtdbRow)rows[ParameterNames.RomIdxNightModeEndHour]; }
        }

        public UIntRtdbRow RomIdxNightModeEndMin
        {
            get { return (UIntRtdbRow)rows[ParameterNames.RomIdxNightModeEndMin]; }
        }

        /// <summary>
        /// The initial nominal flows are float rows, unlike the unsigned NominalFlowEx.
        /// </summary>
        public FloatRtdbRow InitialNominalFlowEx
        {
            get { return (FloatRtdbRow)rows[ParameterNames.InitialNominalFlowEx]; }
        }

        public FloatRtdbRow InitialNominalFlowSup
        {
            get { return (FloatRtdbRow)rows[ParameterNames.InitialNominalFlowSup]; }
        }

        public UIntRtdbRow NeedInverseBypassState
        {
            get { return (UIntRtdbRow)rows[ParameterNames.NeedInverseBypassState]; }
        }

        /// <summary>
        /// The test rows read differently named keys: RamBypassTestType is TestBypass_test_state,
        /// RamBypassTestTimeout is TestBypass_timeout, and RamPreheaterTestType is
        /// MP_B0_TEST_LMT_T2.
        /// </summary>
        public UIntRtdbRow RamBypassTestType
        {
            get { return (UIntRtdbRow)rows[ParameterNames.TestBypass_test_state]; }
        }

        public UIntRtdbRow RamBypassTestTimeout
        {
            get { return (UIntRtdbRow)rows[ParameterNames.TestBypass_timeout]; }
        }

        public UIntRtdbRow RamPreheaterTestType
        {
            get { return (UIntRtdbRow)rows[ParameterNames.MP_B0_TEST_LMT_T2]; }
        }

        public UIntRtdbRow RamPreheaterTestTimeout
        {
            get { return (UIntRtdbRow)rows[ParameterNames.RamPreheaterTestTimeout]; }
        }

        /// <summary>
        /// PreheaterDutyCycle reads CURRENT_PREHEATER_POWER, and RamIdxBypassActualState reads
        /// TestBypass_control_state.
        /// </summary>
        public UIntRtdbRow PreheaterDutyCycle
        {
            get { return (UIntRtdbRow)rows[ParameterNames.CURRENT_PREHEATER_POWER]; }
        }

        public UIntRtdbRow RamIdxBypassActualState
        {
            get { return (UIntRtdbRow)rows[ParameterNames.TestBypass_control_state]; }
        }

        #endregion

        /// <summary>
        /// Stores a value read from the board in its row, which raises its Changed event.
        /// Holes (null) left by failed reads and parameters of no row are skipped.
        /// </summary>
        public void SetNewData(ParameterRawData data)
        {
            // Because a null is dropped here, callers can pass a batch with gaps item by item
            // without checking each one.
            if (data == null)
                return;

            RtdbRow row;
            // The raw value goes to the row under its name, whatever that row's type; raw
            // 0xFFFFFFFF becomes -1 in an Int row and NaN in a Float row.
            if (rows.TryGetValue(data.Name, out row))
                row.Update(data.Data);
        }

        /// <summary>
        /// All rows, in the order of the board's table.
        /// </summary>
        public IEnumerable<IRtdbRow> GetBuffer()
        {
            // ToArray returns a snapshot of the list, so callers cannot add or remove rows, but
            // the rows inside are the live objects and keep updating.
            return buffer.ToArray();
        }
    }
}
