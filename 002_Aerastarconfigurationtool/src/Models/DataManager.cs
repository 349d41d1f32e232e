/*
 * Holds one typed handler object for each real-time database entry the configurator uses, so other
 * code reaches device data through named members instead of raw entries. The constructor only
 * stores the database and creates the application information. Every handler member stays null
 * until Init runs, so Init must be called before any handler is used. Init builds each handler
 * from one or more database entries. Some handlers turn the raw number into a bool through a
 * lambda, and a few composite handlers combine several entries. Several entries are wrapped twice,
 * once alone and once inside a composite handler.
 */
using System;
using Valbetra.Dornezo.Rtdb;

namespace Valbetra.Dornezo.Configurator.Models
{
    public class DataManager
    {
        /// <summary>
        /// Created once in the constructor and never replaced, so unlike the handlers it is usable
        /// before Init runs.
        /// </summary>
        private readonly ApplicationInformation appInfo;

        /// <summary>
        /// The database every handler is built from; the constructor guarantees it is not null, so
        /// Init can dereference it without a check.
        /// </summary>
        private readonly Valbetra.Dornezo.Rtdb.RealTimeDataBase rtdb;

        /// <summary>
        /// These are public fields rather than properties, so any caller can reassign them. Init
        /// sets them from the InitialNominalFlowSup and InitialNominalFlowEx entries, and they are
        /// null until then.
        /// </summary>
        public FloatRtdbDataHandler
            InitialNominalFlowSup,
            InitialNominalFlowEx;

        /// <summary>
        /// A public field like the two above. Init sets it from the NeedInverseBypassState entry.
        /// </summary>
        public UIntRtdbDataHandler
            InverseBypassState;

        #region Constructors

        /// <summary>
        /// Rejects a null database up front, because Init dereferences it for every handler. No
        /// handler is created here, so a new instance exposes only AppInfo until Init is called.
        /// </summary>
        public DataManager(Valbetra.Dornezo.Rtdb.RealTimeDataBase rtdb)
        {
            if (rtdb == null)
            {
                throw new System.ArgumentNullException("rtdb");
            }
            this.rtdb = rtdb;
            appInfo   = new ApplicationInformation();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the single instance made by the constructor for the whole lifetime of this
        /// object.
        /// </summary>
        public ApplicationInformation AppInfo
        {
            get { return appInfo; }
        }

        /// <summary>
        /// T1 to T5 each wrap one float entry, RamIdxT1 to RamIdxT5 in the same order.
        /// </summary>
        public FloatRtdbDataHandler T1 { get; private set; }

        public FloatRtdbDataHandler T2 { get; private set; }

        public FloatRtdbDataHandler T3 { get; private set; }

        public FloatRtdbDataHandler T4 { get; private set; }

        public FloatRtdbDataHandler T5 { get; private set; }

        /// <summary>
        /// Unlike most handlers this one has a public setter, so outside code may replace it. A
        /// later Init call overwrites any such replacement.
        /// </summary>
        public BoolRtdbDataHandler IsHeatRecovery { get; set; }

        /// <summary>
        /// Built from RamIdxHac1Co2, a different entry from the HACCO2Val entry that Co2Voc reads.
        /// </summary>
        public UIntRtdbDataHandler CO2Value { get; private set; }

        /// <summary>
        /// Wraps the VOC entry on its own; Co2Voc wraps the same entry again inside a composite
        /// handler.
        /// </summary>
        public UIntRtdbDataHandler VocSensor { get; private set; }

        public UIntRtdbDataHandler RHValue { get; private set; }

        public SystemIdRtdbDataHandler SystemID { get; private set; }

        public UIntRtdbDataHandler RamIdxUnitMode { get; private set; }

        /// <summary>
        /// FANStep0Setting to FANStep4Setting map one to one onto the database entries of the same
        /// names.
        /// </summary>
        public UIntRtdbDataHandler FANStep0Setting { get; private set; }

        public UIntRtdbDataHandler FANStep1Setting { get; private set; }

        public UIntRtdbDataHandler FANStep2Setting { get; private set; }

        public UIntRtdbDataHandler FANStep3Setting { get; private set; }

        public UIntRtdbDataHandler FANStep4Setting { get; private set; }

        public UIntRtdbDataHandler NominalRpmSetmin { get; private set; }

        public UIntRtdbDataHandler NominalRpmSetMax { get; private set; }

        public UIntRtdbDataHandler RefValEx { get; private set; }

        public UIntRtdbDataHandler RefValSupl { get; private set; }

        public BusinessLogicStateRtdbDataHandler CurrentBLState { get; private set; }

        /// <summary>
        /// A composite handler over four entries rather than a single value; see Init for the order
        /// they are passed in.
        /// </summary>
        public FilterRtdbDataHandler FilterValue { get; private set; }

        public UIntRtdbDataHandler FilterRemainingTime { get; private set; }

        public UIntRtdbDataHandler FilterDefaultTime { get; private set; }

        /// <summary>
        /// Reads the RomIdxSpeedLevel entry, not an entry named after fan speed.
        /// </summary>
        public UIntRtdbDataHandler FanSpeed { get; private set; }

        public SystemNumberRtdbDataHandler BoardSerNum { get; private set; }

        public SwitchAorBRtdbDataHandler SwitchAB { get; private set; }

        public UIntRtdbDataHandler BrdDateTime { get; private set; }

        public UIntRtdbDataHandler BrdWorkTime { get; private set; }

        public UIntRtdbDataHandler FirmwareVer { get; private set; }

        public StringRtdbDataHandler BoardName { get; private set; }

        /// <summary>
        /// The Def* handlers wrap the default network entries and IpAddr, Gateway and Mask wrap the
        /// current ones. The two sets are separate handlers over separate entries.
        /// </summary>
        public UIntRtdbDataHandler DefIpAddr { get; private set; }

        public UIntRtdbDataHandler DefGateway { get; private set; }

        public UIntRtdbDataHandler DefMask { get; private set; }

        public UIntRtdbDataHandler IpAddr { get; private set; }

        public UIntRtdbDataHandler Gateway { get; private set; }

        public UIntRtdbDataHandler Mask { get; private set; }

        public UIntRtdbDataHandler Dhcp { get; private set; }

        public MacAddressRtdbDataHandler MacAddress { get; private set; }

        public UIntRtdbDataHandler NumOfWeekProgram { get; private set; }

        /// <summary>
        /// ActiveComponets and Hac1Components share a handler type but read different entries:
        /// RamIdxHac1ActiveComponent and RamIdxHac1Components.
        /// </summary>
        public ActiveComponetsRtdbDataHandler ActiveComponets { get; private set; }

        public SystemComponentsRtdbDataHandler Components { get; private set; }

        public ActiveComponetsRtdbDataHandler Hac1Components { get; private set; }

        /// <summary>
        /// Wraps only RamIdxAlarm1, through its own alarm handler type.
        /// </summary>
        public MonitoringAlarmRtdbDataHandler MonitoringAlarms { get; private set; }

        public UIntRtdbDataHandler LastActiveAlarm { get; private set; }

        public FloatRtdbDataHandler PressOut1 { get; private set; }

        public FloatRtdbDataHandler PressOut2 { get; private set; }

        public UIntRtdbDataHandler SupplyFanCtrl { get; private set; }

        public UIntRtdbDataHandler ExtractFANCtrl { get; private set; }

        /// <summary>
        /// A signed handler, while the flow and calibration values that follow are unsigned.
        /// </summary>
        public IntRtdbDataHandler SupplyFlowImbalance { get; private set; }

        public UIntRtdbDataHandler CalibrationFlow { get; private set; }

        public UIntRtdbDataHandler NominalFlowEx { get; private set; }

        public UIntRtdbDataHandler InitCalibrationFlowEx { get; private set; }

        public UIntRtdbDataHandler WeeklyCalibrationFlowEx { get; private set; }

        public UIntRtdbDataHandler WeeklyCalibrationFlowSupl { get; private set; }

        public UIntRtdbDataHandler InitCalibrationFlowSupl { get; private set; }

        public UIntRtdbDataHandler FireplacePresent { get; private set; }

        public FloatRtdbDataHandler BypassTmin { get; private set; }

        public FloatRtdbDataHandler BypassTmax { get; private set; }

        public UIntRtdbDataHandler BypassTimeout { get; private set; }

        /// <summary>
        /// The three after-heater setpoints are signed handlers, so they can hold negative raw
        /// values, unlike RhSetpoint below.
        /// </summary>
        public IntRtdbDataHandler AfterHeaterT2Setpoint { get; private set; }

        public IntRtdbDataHandler AfterHeaterT3Setpoint { get; private set; }

        public IntRtdbDataHandler AfterHeaterT5Setpoint { get; private set; }

        public UIntRtdbDataHandler RhSetpoint { get; private set; }

        /// <summary>
        /// A composite over all six PPM entries, while PPM1Unit to PPM3External below wrap those
        /// same entries one by one.
        /// </summary>
        public VocSetpointRtdbDataHandler VocSetpoint { get; private set; }

        public BoolRtdbDataHandler HygrostatSignal { get; private set; }

        public Co2VocRtdbDataHandler Co2Voc { get; private set; }

        public UIntRtdbDataHandler PPM1Unit { get; private set; }

        public UIntRtdbDataHandler PPM2Unit { get; private set; }

        public UIntRtdbDataHandler PPM3Unit { get; private set; }

        public UIntRtdbDataHandler PPM1External { get; private set; }

        public UIntRtdbDataHandler PPM2External { get; private set; }

        public UIntRtdbDataHandler PPM3External { get; private set; }

        public UIntRtdbDataHandler DayLightSavingTimeEnabled { get; private set; }

        public BoolRtdbDataHandler InitialCalDone { get; private set; }

        public BoolRtdbDataHandler NightModeEnable { get; private set; }

        /// <summary>
        /// Night mode start and end are four separate unsigned handlers for hour and minute, not
        /// one time value.
        /// </summary>
        public UIntRtdbDataHandler RomIdxNightModeStartHour { get; private set; }

        public UIntRtdbDataHandler RomIdxNightModeStartMin { get; private set; }

        public UIntRtdbDataHandler RomIdxNightModeEndHour { get; private set; }

        public UIntRtdbDataHandler RomIdxNightModeEndMin { get; private set; }

        public FloatRtdbDataHandler OutdoorTempLimit { get; private set; }

        public FloatRtdbDataHandler DefrostTempLowLimit { get; private set; }

        public UIntRtdbDataHandler DefrostTempUpLimit { get; private set; }

        public FloatRtdbDataHandler DefrostEffLimit { get; private set; }

        public UIntRtdbDataHandler DefrostMinTimeBefore { get; private set; }

        public UIntRtdbDataHandler DefrostMinTime { get; private set; }

        public UIntRtdbDataHandler WeeklyServoIsBad { get; private set; }

        public UIntRtdbDataHandler StartExploitationDateStamp { get; private set; }

        public BoolRtdbDataHandler WeeklyCanEnable { get; private set; }

        public BoolRtdbDataHandler ServoflowEnable { get; private set; }

        public UIntRtdbDataHandler DI1OverrideUsingMode { get; private set; }

        public UIntRtdbDataHandler DI2OverrideUsingMode { get; private set; }

        public UIntRtdbDataHandler BypassTestType { get; private set; }

        /// <summary>
        /// Has a public setter, like IsHeatRecovery, so it can be replaced from outside and is
        /// overwritten on each Init.
        /// </summary>
        public UIntRtdbDataHandler BypassTestTimeout { get; set; }

        public UIntRtdbDataHandler PreheaterTestType { get; private set; }

        public UIntRtdbDataHandler PreheaterTestTimeout { get; private set; }

        public UIntRtdbDataHandler PreheaterDutyCycle { get; private set; }

        public UIntRtdbDataHandler BypassActualState { get; private set; }

        #endregion Properties

        #region Public methods

        /// <summary>
        /// Creates every handler member from the stored database. Each call builds fresh handler
        /// objects and replaces the earlier ones. References taken before a second call keep
        /// pointing at the old handlers.
        /// </summary>
        public void Init()
        {
            T1      = new FloatRtdbDataHandler(this.rtdb.RamIdxT1);
            T2      = new FloatRtdbDataHandler(this.rtdb.RamIdxT2);
            T3      = new FloatRtdbDataHandler(this.rtdb.RamIdxT3);
            T4      = new FloatRtdbDataHandler(this.rtdb.RamIdxT4);
            T5      = new FloatRtdbDataHandler(this.rtdb.RamIdxT5);
            // The reverse of the other bool conversions in Init: a raw 0 reads as true and any
            // other value, such as 1, reads as false.
            IsHeatRecovery = new BoolRtdbDataHandler(this.rtdb.RamIdxBypassControl, raw => raw == 0);

            CO2Value = new UIntRtdbDataHandler(this.rtdb.RamIdxHac1Co2);
            RHValue  = new UIntRtdbDataHandler(this.rtdb.RamIdxRh3Corrected);

            SystemID                = new SystemIdRtdbDataHandler(this.rtdb.SystemID);
            RamIdxUnitMode    = new UIntRtdbDataHandler(this.rtdb.RamIdxUnitMode);
            FANStep0Setting   = new UIntRtdbDataHandler(this.rtdb.FANStep0Setting);
            FANStep1Setting   = new UIntRtdbDataHandler(this.rtdb.FANStep1Setting);
            FANStep2Setting   = new UIntRtdbDataHandler(this.rtdb.FANStep2Setting);
            FANStep3Setting   = new UIntRtdbDataHandler(this.rtdb.FANStep3Setting);
            FANStep4Setting   = new UIntRtdbDataHandler(this.rtdb.FANStep4Setting);
            NominalRpmSetmin  = new UIntRtdbDataHandler(this.rtdb.NominalRpmSetmin);
            NominalRpmSetMax  = new UIntRtdbDataHandler(this.rtdb.NominalRpmSetMax);
            RefValEx          = new UIntRtdbDataHandler(this.rtdb.RefValEx);
            RefValSupl        = new UIntRtdbDataHandler(this.rtdb.RefValSupl);
            CurrentBLState    = new BusinessLogicStateRtdbDataHandler(this.rtdb.CurrentBLState);
            // FanSpeed is the only handler in this group taken from a RomIdx entry.
            FanSpeed          = new UIntRtdbDataHandler(this.rtdb.RomIdxSpeedLevel);

            // The high part is passed first and SystemSerialNum second. The order must match what
            // the handler constructor expects.
            BoardSerNum    = new SystemNumberRtdbDataHandler(this.rtdb.SystemSerialNumHigh, this.rtdb.SystemSerialNum);
            // Builds one handler from the HALLeft and HALRight entries, in that order.
            SwitchAB       = new SwitchAorBRtdbDataHandler(this.rtdb.HALLeft, this.rtdb.HALRight);
            BrdDateTime    = new UIntRtdbDataHandler(this.rtdb.DateTime);
            FirmwareVer    = new UIntRtdbDataHandler(this.rtdb.FWVersion);
            // The array order decides the order of the name parts: SystemName1 is passed first and
            // SystemName8 last.
            BoardName      = new StringRtdbDataHandler(new[]
                                                       {
                                                           this.rtdb.SystemName1, this.rtdb.SystemName2,
                                                           this.rtdb.SystemName3, this.rtdb.SystemName4,
                                                           this.rtdb.SystemName5, this.rtdb.SystemName6,
                                                           this.rtdb.SystemName7, this.rtdb.SystemName8
                                                       });

            IpAddr          = new UIntRtdbDataHandler(this.rtdb.CurrentIPAddress);
            Gateway         = new UIntRtdbDataHandler(this.rtdb.CurrentIPGateway);
            Mask            = new UIntRtdbDataHandler(this.rtdb.CurrentIPMask);
            DefIpAddr       = new UIntRtdbDataHandler(this.rtdb.DefaultIPAddress);
            DefGateway      = new UIntRtdbDataHandler(this.rtdb.DefaultIPGateway);
            DefMask         = new UIntRtdbDataHandler(this.rtdb.DefaultIPMask);
            Dhcp            = new UIntRtdbDataHandler(this.rtdb.DHCPEN);
            // The low part comes first here, the reverse of the high-then-low order used for
            // BoardSerNum above.
            MacAddress      = new MacAddressRtdbDataHandler(this.rtdb.MACAddrLow, this.rtdb.MACAddrHigh);
            NumOfWeekProgram = new UIntRtdbDataHandler(this.rtdb.NumOfWeekProgram);

            FilterRemainingTime      = new UIntRtdbDataHandler(this.rtdb.FilterRemainingTime);
            FilterDefaultTime        = new UIntRtdbDataHandler(this.rtdb.FilterDefaultTime);
            // Period, time, dirtiness degree and alarm entries are passed in this order to one
            // filter handler.
            FilterValue              = new FilterRtdbDataHandler(this.rtdb.RamIdxFilterPeriod,
                                                                 this.rtdb.RamIdxFilterTime,
                                                                 this.rtdb.FilterDirtinessDegree, this.rtdb.FilterAlarm);

            ActiveComponets = new ActiveComponetsRtdbDataHandler(this.rtdb.RamIdxHac1ActiveComponent);

            // Reads SystemIDComponents, a different entry from the two component entries used for
            // ActiveComponets and Hac1Components.
            Components = new SystemComponentsRtdbDataHandler(this.rtdb.SystemIDComponents);

            MonitoringAlarms = new MonitoringAlarmRtdbDataHandler(this.rtdb.RamIdxAlarm1);
            LastActiveAlarm  = new UIntRtdbDataHandler(this.rtdb.LastActiveAlarm);

            PressOut1 = new FloatRtdbDataHandler(this.rtdb.PressOut1);
            PressOut2 = new FloatRtdbDataHandler(this.rtdb.PressOut2);

            SupplyFanCtrl  = new UIntRtdbDataHandler(this.rtdb.SupplyFANCtrl);
            ExtractFANCtrl = new UIntRtdbDataHandler(this.rtdb.ExtractFANCtrl);

            // The same VOC entry is passed again to Co2Voc further down, so two handlers wrap it.
            VocSensor = new UIntRtdbDataHandler(this.rtdb.VOC);

            Hac1Components = new ActiveComponetsRtdbDataHandler(this.rtdb.RamIdxHac1Components);

            SupplyFlowImbalance = new IntRtdbDataHandler(this.rtdb.SupplyFlowImbalance);

            NominalFlowEx = new UIntRtdbDataHandler(this.rtdb.NominalFlowEx);

            // CalibrationFlow wraps the CalFlowEx entry, the extract-side calibration flow only.
            CalibrationFlow = new UIntRtdbDataHandler(this.rtdb.CalFlowEx);

            InitCalibrationFlowEx   = new UIntRtdbDataHandler(this.rtdb.InitCalEx);
            WeeklyCalibrationFlowEx = new UIntRtdbDataHandler(this.rtdb.WeeklyCalEx);

            InitCalibrationFlowSupl   = new UIntRtdbDataHandler(this.rtdb.InitCalSupl);
            WeeklyCalibrationFlowSupl = new UIntRtdbDataHandler(this.rtdb.WeeklyCalSupl);

            BypassTmin = new FloatRtdbDataHandler(this.rtdb.BypassTmin);
            BypassTmax = new FloatRtdbDataHandler(this.rtdb.BypassTmax);
            // BypassTimeout reads the RamIdxBypassManualTimeout entry.
            BypassTimeout = new UIntRtdbDataHandler(this.rtdb.RamIdxBypassManualTimeout);

            // Without this., rtdb still resolves to the field, because Init has no parameter or
            // local of that name. It is the same database as elsewhere.
            AfterHeaterT2Setpoint = new IntRtdbDataHandler(rtdb.RomIdxAfterHeaterT2SetPoint);
            AfterHeaterT3Setpoint = new IntRtdbDataHandler(rtdb.RomIdxAfterHeaterT3SetPoint);
            AfterHeaterT5Setpoint = new IntRtdbDataHandler(rtdb.RomIdxAfterHeaterT5SetPoint);

            // FireplacePresent reads the FireplacePreset entry.
            FireplacePresent = new UIntRtdbDataHandler(this.rtdb.FireplacePreset);

            RhSetpoint = new UIntRtdbDataHandler(this.rtdb.RomIdxRhSetPoint);

            // The three unit entries come first and then the three external ones. The same six
            // entries get their own single handlers further down.
            VocSetpoint = new VocSetpointRtdbDataHandler(this.rtdb.PPM1Unit, this.rtdb.PPM2Unit, this.rtdb.PPM3Unit,
                this.rtdb.PPM1External, this.rtdb.PPM2External, this.rtdb.PPM3External);

            // Any non-zero raw value, for example 1 or 7, reads as true; only 0 reads as false.
            HygrostatSignal = new BoolRtdbDataHandler(this.rtdb.RamIdxHygrostatSignal, val => val != 0);

            OutdoorTempLimit      = new FloatRtdbDataHandler(this.rtdb.OutdoorTempLimit);
            DefrostTempLowLimit   = new FloatRtdbDataHandler(this.rtdb.DefrostTempLowLimit);
            DefrostTempUpLimit    = new UIntRtdbDataHandler(this.rtdb.DefrostTempUpLimit);
            DefrostEffLimit       = new FloatRtdbDataHandler(this.rtdb.DefrostEffLimit);
            DefrostMinTimeBefore  = new UIntRtdbDataHandler(this.rtdb.DefrostMinTimeBefore);
            DefrostMinTime        = new UIntRtdbDataHandler(this.rtdb.DefrostMinTime);

            BrdWorkTime                   = new UIntRtdbDataHandler(this.rtdb.WorkTime);
            WeeklyServoIsBad              = new UIntRtdbDataHandler(this.rtdb.WeeklyServoIsBad);

            // Combines HACCO2Val with VOC. VOC is also wrapped alone by VocSensor, and CO2Value
            // reads a different CO2 entry.
            Co2Voc = new Co2VocRtdbDataHandler(this.rtdb.HACCO2Val, this.rtdb.VOC);

            StartExploitationDateStamp    = new UIntRtdbDataHandler(this.rtdb.StartExploitationDateStamp);
            // WeeklyCanEnable and ServoflowEnable use the same non-zero-is-true rule as
            // HygrostatSignal.
            WeeklyCanEnable               = new BoolRtdbDataHandler(this.rtdb.WeeklyCalEn, val => val != 0);
            ServoflowEnable               = new BoolRtdbDataHandler(this.rtdb.ServoflowEN, val => val != 0);
            DI1OverrideUsingMode          = new UIntRtdbDataHandler(this.rtdb.DI1OverrideUsingMode);
            DI2OverrideUsingMode          = new UIntRtdbDataHandler(this.rtdb.DI2OverrideUsingMode);
            DayLightSavingTimeEnabled     = new UIntRtdbDataHandler(this.rtdb.DayLightSavingTimeEnabled);

            // These six handlers wrap the same entries already combined into VocSetpoint, giving
            // per-entry access alongside the composite.
            PPM1Unit      = new UIntRtdbDataHandler(this.rtdb.PPM1Unit);
            PPM2Unit      = new UIntRtdbDataHandler(this.rtdb.PPM2Unit);
            PPM3Unit      = new UIntRtdbDataHandler(this.rtdb.PPM3Unit);
            PPM1External  = new UIntRtdbDataHandler(this.rtdb.PPM1External);
            PPM2External  = new UIntRtdbDataHandler(this.rtdb.PPM2External);
            PPM3External  = new UIntRtdbDataHandler(this.rtdb.PPM3External);

            // InitialCalDone and NightModeEnable also treat any non-zero raw value as true.
            InitialCalDone = new BoolRtdbDataHandler(this.rtdb.InitialCalDone, val => val != 0);

            NightModeEnable = new BoolRtdbDataHandler(this.rtdb.NightModeEnable, val => val != 0);
            RomIdxNightModeStartHour = new UIntRtdbDataHandler(this.rtdb.RomIdxNightModeStartHour);
            RomIdxNightModeStartMin = new UIntRtdbDataHandler(this.rtdb.RomIdxNightModeStartMin);
            RomIdxNightModeEndHour = new UIntRtdbDataHandler(this.rtdb.RomIdxNightModeEndHour);
            RomIdxNightModeEndMin = new UIntRtdbDataHandler(this.rtdb.RomIdxNightModeEndMin);

            // The public fields are assigned here together with the properties, so they too are
            // null before Init.
            InitialNominalFlowEx	= new FloatRtdbDataHandler(this.rtdb.InitialNominalFlowEx);
            InitialNominalFlowSup	= new FloatRtdbDataHandler(this.rtdb.InitialNominalFlowSup);

            InverseBypassState	= new UIntRtdbDataHandler(this.rtdb.NeedInverseBypassState);

            // The bypass and preheater test handlers read RAM entries, except PreheaterDutyCycle,
            // whose entry name has no Ram prefix.
            BypassTestType = new UIntRtdbDataHandler(this.rtdb.RamBypassTestType);
            BypassTestTimeout = new UIntRtdbDataHandler(this.rtdb.RamBypassTestTimeout);
            PreheaterTestType = new UIntRtdbDataHandler(this.rtdb.RamPreheaterTestType);
            PreheaterTestTimeout = new UIntRtdbDataHandler(this.rtdb.RamPreheaterTestTimeout);
            PreheaterDutyCycle = new UIntRtdbDataHandler(this.rtdb.PreheaterDutyCycle);
            BypassActualState = new UIntRtdbDataHandler(this.rtdb.RamIdxBypassActualState);
        }

        #endregion
    }
}
