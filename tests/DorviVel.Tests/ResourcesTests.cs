using System.Globalization;
using System.Reflection;
using Valbetra.Dornezo.Configurator.Properties;
using Xunit;

namespace DorviVel.Tests
{
    public class ResourcesTests
    {
        // every key the configurator reads as Resources.X, Properties.Resources.X or C.X
        private static readonly string[] KeysTheCodeReads =
        {
            "ActiveComponent_AfterCooler", "ActiveComponent_AfterHeater", "ActiveComponent_Bypass",
            "ActiveComponent_Hydrostat", "ActiveComponent_PreCooler", "ActiveComponent_PreHeater",
            "ActiveComponent_RHSensor", "ActiveComponent_ServoFan", "ActiveComponent_VOC", "Alarms_E10AlarmName",
            "Alarms_E10Description", "Alarms_E11AlarmName", "Alarms_E11Description", "Alarms_E12AlarmName",
            "Alarms_E12Description", "Alarms_E13AlarmName", "Alarms_E13Description", "Alarms_E1AlarmName",
            "Alarms_E1Description", "Alarms_E2AlarmName", "Alarms_E2Description", "Alarms_E3AlarmName",
            "Alarms_E3Description", "Alarms_E4AlarmName", "Alarms_E4Description", "Alarms_E5AlarmName",
            "Alarms_E5Description", "Alarms_E6AlarmName", "Alarms_E6Description", "Alarms_E7AlarmName",
            "Alarms_E7Description", "Alarms_E8AlarmName", "Alarms_E8Description", "Alarms_E9AlarmName",
            "Alarms_E9Description", "Alarms_NoneAlarmName", "Alarms_UnknownAlarmName", "Alarms_UnknownDescription",
            "Alarms_false", "Alarms_true", "Authentication_LoginName_Admin", "Authentication_LoginName_Installer",
            "Authentication_LoginName_User", "Axis_DigLabels_Off", "Axis_DigLabels_On", "Axis_ErrorLabels_Big",
            "Axis_ErrorLabels_Incorrect", "Axis_ErrorLabels_Ok", "Axis_ErrorLabels_Small",
            "BoardCommunication_Connected", "BoardCommunication_ConnectionClosed",
            "BoardCommunication_ConnectionToBoardWasLost", "BoardCommunication_Load_AlarmsLog",
            "BoardCommunication_Load_CalibLog", "BoardCommunication_Load_Database",
            "BoardCommunication_Load_HistoryLog", "BoardCommunication_Load_Other",
            "BoardCommunication_Load_WeekProgrammProcessing", "BoardCommunication_NotConnected",
            "BoardComponent_Unknown", "BoardInfo_WarningUnitChangedMessage", "BypassSettings_BypassClosedTitle",
            "BypassSettings_BypassClosingTitle", "BypassSettings_BypassOpenedTitle",
            "BypassSettings_BypassOpeningTitle", "Database_ExportErrorMessage", "Database_ExportErrorMessageTitle",
            "Database_ExportRtdbDataDialogTitle", "Database_ImportDataRtdbIdWarningMessagTitle",
            "Database_ImportDataRtdbIdWarningMessage", "Database_ImportErrorMessage",
            "Database_ImportErrorMessageTitle", "Database_RtdbDataDialogTitle", "Database_RtdbDataFileFilter",
            "Description_Ursache1", "Description_Ursache10", "Description_Ursache11", "Description_Ursache12",
            "Description_Ursache2", "Description_Ursache3", "Description_Ursache4", "Description_Ursache5",
            "Description_Ursache6", "Description_Ursache7", "Description_Ursache8", "Description_Ursache9",
            "Diagram_CO2LevelsHint", "Diagram_CO2ValueHint", "Diagram_VOCLevelsHint", "Diagram_VOCValueHint",
            "ErrorMessageDialogTitel", "ErrorMessage_HystoryLogCanNotParse", "ExtOverrideSettings_AttensionMessage",
            "General_DemoName", "Hac1Component_CO2", "Hac1Component_PreHeater", "Input_PC_Tool",
            "MainTabl_SwitchACaption", "MainTabl_SwitchBCaption", "Main_RestartApplicationMessage",
            "Main_RestartApplicationMessageTitle", "ManualCalib_EnterButtonCaption", "ManualCalib_ExhuestTitle",
            "ManualCalib_ExitButtonCaption", "ManualCalib_NextButtonCaption", "ManualCalib_RepeatButtonCaption",
            "ManualCalib_Step_AdjustExhaustFanSpeedCaption", "ManualCalib_Step_AdjustSupplyFanSpeedCaption",
            "ManualCalib_Step_ConnectManometerCaption", "ManualCalib_Step_ConnectManometerCaption2",
            "ManualCalib_Step_EnterExhaustFlowCaption", "ManualCalib_Step_EnterInstallerCaption",
            "ManualCalib_Step_EnterSupplyFlowCaption", "ManualCalib_Step_ExitInstallerCaption",
            "ManualCalib_Step_MessstutzenWiederAnbringe", "ManualCalib_SupplyTitle", "ManualCalib_WarningMessage",
            "Message_change_serial_number", "Message_changing_MAC_Address", "Plot_BypassFTitle", "Plot_BypassRTitle",
            "Plot_CsvFileOpenDialogTitle", "Plot_CsvFileSaveDialogTitle", "Plot_CsvFilterForSaveDialog",
            "Plot_CvsFileDefaultName", "Plot_Di1InputTitle", "Plot_Di2InputTitle", "Plot_EndTimeUnknownDiscription",
            "Plot_ErrorFileImportMessage", "Plot_ErrorSaveFileMessage", "Plot_Fan1TahoTitle", "Plot_Fan2TahoTitle",
            "Plot_HAC_CO2Tltle", "Plot_Hrc2TemperatureTitle", "Plot_IntervalUnknownDiscription",
            "Plot_LoadTimeNeverDiscription", "Plot_PreheaterDutyCycleTitle", "Plot_Press1InVoltTitle",
            "Plot_Press2InVoltTitle", "Plot_RH3CorrectedTitle", "Plot_SavePlotImageDialogTitle",
            "Plot_StartTimeUnknownDiscription", "Plot_T1TemperatureTitle", "Plot_T2TemperatureTitle",
            "Plot_T3TemperatureTitle", "Plot_T4TemperatureTitle", "Plot_VOC", "Program_CriticalErrorMessage",
            "ServoflowCalibration_CalibrationResultFail", "ServoflowCalibration_CalibrationResultOk",
            "ServoflowCalibration_CalibrationResultUnknown", "ServoflowCalibration_CalibrationStateInitial",
            "ServoflowCalibration_CalibrationStateUnknown", "ServoflowCalibration_CalibrationStateWeekly",
            "SettingsTab_Autosetpoint_VocSetpointHigh", "SettingsTab_Autosetpoint_VocSetpointLow",
            "SettingsTab_Autosetpoint_VocSetpointMedium", "SettingsTab_ExtOver_FanStepFour",
            "SettingsTab_ExtOver_FanStepOne", "SettingsTab_ExtOver_FanStepThree", "SettingsTab_ExtOver_FanStepTwo",
            "SettingsTab_ExtOver_FanStepZero", "SettingsTab_ExtOver_SmokeAlarm",
            "SettingsTab_House_FareplaseNotPresent", "SettingsTab_House_FareplasePresent",
            "SettingsTab_House_HousingNonSocial", "SettingsTab_House_HousingSocial",
            "SettingsTab_House_IsolationGood", "SettingsTab_House_IsolationPoor",
            "SettingsTab_Parts_AfterHeaterTitle", "SettingsTab_Parts_BypassTitle", "SettingsTab_Parts_DateTimeTitle",
            "SettingsTab_Parts_DefrostTitle", "SettingsTab_Parts_DemandTitle", "SettingsTab_Parts_ExtOverrideTitle",
            "SettingsTab_Parts_FanStepsTitle", "SettingsTab_Parts_FilterTitle", "SettingsTab_Parts_NetworkTitle",
            "SettingsTab_Parts_NightModeTitle", "SettingsTab_Parts_TypeTitle", "SettingsTab_Parts_UnitTitle",
            "SettingsTab_Parts_WeekProgTitle", "Settings_Network_Message_DynamicDhcpCaption",
            "Settings_System_FanStep0Caption", "Settings_System_FanStep1Caption", "Settings_System_FanStep2Caption",
            "Settings_System_FanStep3Caption", "Settings_System_FanStep4Caption", "Splash_DeviceFound",
            "Splash_DeviceNotFoundMessage", "Splash_WarningMessageWindowTitle", "Splashl_WarningCastomerIdMessage",
            "Splashl_WarningRtdbIdMessage", "Splashl_WarningUnitdMessage", "StepInfoView_DefaultCaption",
            "SystemSettings_WarningCustomerSettingsMessage", "SystemSettings_WarningUnitRtdbMessage",
            "SystemSettings_WarningUnitSettingsMessage", "System_BLState_Auto", "System_BLState_Away",
            "System_BLState_BmsOverride", "System_BLState_DIOverride", "System_BLState_Defrost",
            "System_BLState_DefrostOff", "System_BLState_FailOff", "System_BLState_FailSafe1",
            "System_BLState_FailSafe2", "System_BLState_FirePlace", "System_BLState_Installer",
            "System_BLState_Manual", "System_BLState_Night", "System_BLState_ServoFlow", "System_BLState_Standby",
            "System_BLState_Summer", "System_BLState_Unknown", "System_BLState_WeekProgram",
            "TestTab_Parts_BypassTitle", "TestTab_Parts_PreheaterTitle", "WeekProgramEditor_FridayColumnHeader",
            "WeekProgramEditor_MondayColumnHeader", "WeekProgramEditor_SaturdayColumnHeader",
            "WeekProgramEditor_SundayColumnHeader", "WeekProgramEditor_ThursdayColumnHeader",
            "WeekProgramEditor_TuesdayColumnHeader", "WeekProgramEditor_WednesdayColumnHeader",
            "WeekProgramEditor_WeekendColumnHeader", "WeekProgramEditor_WorkDaysColumnHeader",
            "WeekProgramSettings_AttensionStep00Message", "WeekProgramSettings_AttensionStep04Message",
            "WeekProgramSettings_AttensionStepDemand", "WeekPrograms_ProgramCaption"
        };

        [Fact]
        public void EveryKeyTheCodeReadsHasAText()
        {
            Assert.Equal(231, KeysTheCodeReads.Length);
            foreach (var key in KeysTheCodeReads)
            {
                var property = typeof(Resources).GetProperty(key, BindingFlags.Public | BindingFlags.Static);
                Assert.True(property != null, key);
                Assert.False(string.IsNullOrEmpty((string)property.GetValue(null)), key);
            }
        }

        [Fact]
        public void FormattedTextsTakeTheArgumentsTheirCallersGive()
        {
            // SplashViewModel: version, firmware, program's and board's database generation
            var rtdbWarning = string.Format(CultureInfo.InvariantCulture, Resources.Splashl_WarningRtdbIdMessage, "1.0", "2.1", 21, 20);
            Assert.Contains("20", rtdbWarning);
            Assert.Contains("2.1", rtdbWarning);
            // DatabaseViewModel: board's and file's generation
            Assert.Contains("17", string.Format(Resources.Database_ImportDataRtdbIdWarningMessage, 21, 17));
            Assert.Contains("3", string.Format(Resources.Splash_DeviceFound, 3));
            Assert.Contains("Unit1", string.Format(Resources.SystemSettings_WarningUnitRtdbMessage, "Unit1"));
            Assert.Contains("7", string.Format(Resources.Splashl_WarningUnitdMessage, 7));
        }
    }
}
