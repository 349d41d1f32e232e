/*
 * Connects the configurator's view models to a board communicator. Init picks either a serial
 * Modbus communicator or a demo one, then turns view-model events into parameter reads and writes,
 * week-program transfers and log loads on the board. Data flows back the other way: every block of
 * raw parameters read from the board is pushed into the shared real-time database, and the
 * DataManager built over that database is handed to the view models through SetDepending. Log,
 * seal and week-program results go to the matching view models and are reported to the notifier as
 * load progress and completion. Init must be called once after construction, and its steps run in
 * a fixed order: choose the communicator, wire every handler, subscribe the polled parameters,
 * read all parameters once, request the week program, and finally start the communicator with
 * DoWork.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Valbetra.Dornezo.Configurator.DeviceLogsManager;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Configurator.Properties;
using Valbetra.Dornezo.Configurator.Utils;
using Valbetra.Dornezo.Configurator.ViewModels;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Logs;
using Valbetra.Dornezo.Rtdb.Models;
using Ektos.Communication.Core;
using Unity;
using NLog;

namespace Valbetra.Dornezo.Configurator
{
    /// <summary>
    /// управляет работой с платой, обработка запросов пользователя и реакция на конфигурацию компонентов платы
    /// </summary>
    public class GeneralController
    {
        /// <summary>
        /// Chosen in Init by the work mode. Every handler wired there calls through this field when
        /// it runs, so the field must be set before any of them fires.
        /// </summary>
        private IBoardCommunicator boardCmn;
        private readonly DataManager dataManager;
        private readonly IConfiguratorViewModel confVm;
        /// <summary>
        /// Shared database resolved from the container. Read results from the board are written
        /// into it, and dataManager reads from the same instance.
        /// </summary>
        private readonly RealTimeDataBase rtdb;
        public GeneralController(IConfiguratorViewModel cvm)
        {
            // The view model is required because Init and every handler dereference it, so a null
            // is rejected at construction.
            if (cvm == null)
            {
                throw new ArgumentNullException("cvm");
            }

            confVm = cvm;
            rtdb = InstanceManager.Container.Resolve<RealTimeDataBase>();
            // The DataManager wraps the same database that BoardCmnParamsDataReaded fills, so view
            // models that depend on it see board data.
            dataManager = new DataManager(rtdb);
        }
        /// <summary>
        /// инициализация контроллера
        /// задаются методы обработки событий и привязка к запросам, устанавливается трансмиссия и режим работы
        /// считываются каждый раз значения регистров на начало работы
        /// настраивается последний на запуске уровень пользователя
        /// </summary>
        public void Init(AppWorkMode mode, Account curAccount, string portName)
        {
            // The DataManager is initialised and given the account and mode before the
            // communicator is chosen. If the mode is unknown, Init still throws afterwards, and
            // these values stay set.
            dataManager.Init();
            dataManager.AppInfo.Account = curAccount;
            dataManager.AppInfo.Mode = mode;

            //настройка трансмиссии и режимов
            switch (mode)
            {
                case AppWorkMode.Board:
                    InitBoardMode(portName);
                    break;
                case AppWorkMode.Demo:
                    InitDemoMode();
                    break;
                // Any mode other than Board or Demo ends Init here with
                // ArgumentOutOfRangeException, before any event is wired or any read is issued.
                default:
                    throw new ArgumentOutOfRangeException("mode");
            }
            // Each dependent view model receives the same DataManager, so they all work from one
            // set of values. This happens before the first read of all parameters is issued
            // further down.
            confVm.SettingsViewModel.WeekProgramEditorViewModel.SetDepending(dataManager);
            confVm.DatabaseViewModel.SetDepending(dataManager);
            confVm.AlarmsBarViewModel.SetDepending(dataManager);
            confVm.MainTabViewModel.DiagramViewModel.SetDepending(dataManager);
            confVm.MainTabViewModel.BoardInfoViewModal.SetDepending(dataManager);
            confVm.SettingsViewModel.NetworkSettingsViewModel.SetDepending(dataManager);
            confVm.SettingsViewModel.Afterheat.SetDepending(dataManager);
            confVm.SettingsViewModel.Bypass.SetDepending(dataManager);
            confVm.SettingsViewModel.House.SetDepending(dataManager);
            confVm.SettingsViewModel.ExternalOverride.SetDepending(dataManager);
            confVm.SettingsViewModel.AutoSetpoint.SetDepending(dataManager);
            confVm.SettingsViewModel.Defrost.SetDepending(dataManager);
            confVm.SettingsViewModel.Defrost.SetDepending(dataManager);
            confVm.SettingsViewModel.NightMode.SetDepending(dataManager);
            confVm.TestsViewModel.Bypass.SetDepending(dataManager);
            confVm.TestsViewModel.Preheater.SetDepending(dataManager);
            confVm.ManualCalibrationViewModel.SetDepending(dataManager);
            ((IRtdbDependent)confVm.CalibrationViewModel).SetDepending(dataManager);
            ((IRtdbDependent)confVm.GeneralInformationViewModel).SetDepending(dataManager);

            #region subscribe to command's events
            // A full database read asks once for every value of ParameterNames, then calls
            // ChangeExFlow on the calibration view model.
            confVm.DatabaseViewModel.ReadRequest += () =>
            {
                boardCmn.ParamsOnceRead((ParameterNames[])Enum.GetValues(typeof(ParameterNames)));
                confVm.CalibrationViewModel.ChangeExFlow();
            };
            // Writes from the database and demand-mode views are passed to the board unchanged, as
            // the arrays they supply.
            confVm.DatabaseViewModel.WriteRequest += wps => boardCmn.ParamsWrite(wps);
            confVm.DemandModeViewModel.WriteParameters += x => boardCmn.ParamsWrite(x);

            // The general information view model gets the role of the account passed to Init.
            confVm.GeneralInformationViewModel.Role = curAccount.Role;
            #endregion

            #region subscribe to ui events

            // Reads only the two fan-speed parameters, once, on demand.
            confVm.ManualCalibrationViewModel.RequestReadCurrentBoardSpeed += () => boardCmn.ParamsOnceRead(new[] { ParameterNames.EXHAUST_FAN_SPEED, ParameterNames.SUPPLY_FAN_SPEED });

            // Entering and leaving manual mode are each a single write of a command code to
            // MRW_COMMAND, converted to raw form as an unsigned value.
            confVm.ManualCalibrationViewModel.Enter += () => boardCmn.ParamsWrite(new[] { new ParameterRawData(ParameterNames.MRW_COMMAND, RtdbDataConverter.ToRaw((uint)MrwCOMMANDs.ENTER_MANUAL_MODE_COMMAND)) });
            confVm.ManualCalibrationViewModel.Exit += () => boardCmn.ParamsWrite(new[] { new ParameterRawData(ParameterNames.MRW_COMMAND, RtdbDataConverter.ToRaw((uint)MrwCOMMANDs.EXIT_MANUAL_MODE_COMMAND)) });

            // Both setpoints go out in one write call, exhaust first, then supply. The handler's
            // first argument goes to the exhaust parameter and the second to the supply parameter.
            confVm.ManualCalibrationViewModel.FlowChanged +=
                (ex, sup) =>
                    {
                        ParameterRawData rawSupplyFlow;
                        ParameterRawData rawExhaustFlow;
                        rawExhaustFlow = new ParameterRawData(ParameterNames.MRW_SYSTEM_FLOW_EXHAUST_SETPOINT, RtdbDataConverter.ToRaw(ex));
                        rawSupplyFlow = new ParameterRawData(ParameterNames.MRW_SYSTEM_FLOW_SUPPLY_SETPOINT, RtdbDataConverter.ToRaw(sup));

                        boardCmn.ParamsWrite(new[] { rawExhaustFlow, rawSupplyFlow });
                    };


            // Acknowledging writes the value received from the alarms bar into
            // CURRENT_BOARD_ALARM_NR.
            confVm.AlarmsBarViewModel.AcknowledjeLastActiveAlarmRequest +=
                alarm => boardCmn.ParamsWrite(new[] { new ParameterRawData(ParameterNames.CURRENT_BOARD_ALARM_NR, RtdbDataConverter.ToRaw(alarm)) });

            // Both speeds are cast to uint before conversion. This write lists the supply setpoint
            // before the exhaust one, though the first argument is still the exhaust value.
            confVm.ManualCalibrationViewModel.SpeedChanged +=
                (ex, sup) =>
                {
                    ParameterRawData rawSupplyFan;
                    ParameterRawData rawExhaustFan;
                    rawExhaustFan = new ParameterRawData(ParameterNames.MRW_EXHAUST_FAN_SPEED_SETPOINT, RtdbDataConverter.ToRaw((uint)ex));
                    rawSupplyFan = new ParameterRawData(ParameterNames.MRW_SUPPLY_FAN_SPEED_SETPOINT, RtdbDataConverter.ToRaw((uint)sup));

                    boardCmn.ParamsWrite(new[] { rawSupplyFan, rawExhaustFan });
                };
            #endregion
            #region calibration
            // State and speed are written in one call. The second argument becomes
            // MRW_CALIBR_STATE and the first becomes MRW_CALIBR_SPEED.
            confVm.CalibrationViewModel.RequestWriteData +=
                 (n, s) =>
                 {
                     var raw = new ParameterRawData(ParameterNames.MRW_CALIBR_STATE, RtdbDataConverter.ToRaw(s));
                     var rawSpeed = new ParameterRawData(ParameterNames.MRW_CALIBR_SPEED, RtdbDataConverter.ToRaw(n));

                     boardCmn.ParamsWrite(new[] { raw, rawSpeed });
                 };

            // Runs in two phases. First the four MRW_FIRST_DATE values are written with START at
            // 0. After a 2000 ms pause, START alone is written as 1, followed by another 2500 ms
            // pause. Together the pauses block the thread that raised the event for 4.5 seconds.
            confVm.CalibrationViewModel.InitStart += () =>
            {
                ParameterRawData startInitRawData = new ParameterRawData(ParameterNames.MRW_FIRST_DATE_START, RtdbDataConverter.ToRaw(0));

                boardCmn.ParamsWrite(new[] { 
                    startInitRawData,
                    new ParameterRawData(ParameterNames.MRW_FIRST_DATE_MONTH, RtdbDataConverter.ToRaw(1)),
                    new ParameterRawData(ParameterNames.MRW_FIRST_DATE_YEAR, RtdbDataConverter.ToRaw(0)), 
                    new ParameterRawData(ParameterNames.MRW_FIRST_DATE_HOUR, RtdbDataConverter.ToRaw(0)) });
                System.Threading.Thread.Sleep(2000);

                startInitRawData = new ParameterRawData(ParameterNames.MRW_FIRST_DATE_START, RtdbDataConverter.ToRaw(1));
                boardCmn.ParamsWrite(new[] { startInitRawData });
                System.Threading.Thread.Sleep(2500);
            };

            // Writes MRW_FILTER_DATE_START as 1 and then blocks the calling thread for 2500 ms.
            // ResetFilterTime below makes the same single write without the pause.
            confVm.CalibrationViewModel.WeekStart += () =>
                {
                    var startWeekRawData = new ParameterRawData(ParameterNames.MRW_FILTER_DATE_START, RtdbDataConverter.ToRaw(1));
                    boardCmn.ParamsWrite(new[] { startWeekRawData });
                    System.Threading.Thread.Sleep(2500);
                };
            #endregion

            #region Logs
            // The selected time is sent to ALARMlOG_APPROVE_EVENT as a Unix timestamp produced by
            // DateTimeConverter.
            confVm.AlarmLogViewModel.AcknowledgeSelected +=
                    dt => boardCmn.ParamsWrite(new[]
                    {
                        new ParameterRawData(ParameterNames.ALARMlOG_APPROVE_EVENT,
                                             RtdbDataConverter.ToRaw(DateTimeConverter.ConvertToUnixTimestamp(dt)))
                    });
            // Erasing sends the Alarms erase type to LOG_ERASE. No selection data from the view
            // model is passed.
            confVm.AlarmLogViewModel.EraseSelected +=
                  () => boardCmn.ParamsWrite(new[] { new ParameterRawData(ParameterNames.LOG_ERASE, RtdbDataConverter.ToRaw((int)LogEraseTypes.Alarms)) });

            #endregion

            #region system

            // If the board is in the Installer, Fireplace or Summer state, a mode change first
            // writes the matching return-to-user MASTER_REQUEST and pauses 1500 ms, then writes
            // the requested value. For example, in Fireplace one change becomes two writes,
            // FireplaceToUser followed by the new value; in any other state only the second write
            // is made.
            confVm.MainTabViewModel.BoardInfoViewModal.ModeChanged +=
                ms =>
                    {
                        // The state is taken from the DataManager, so it is the value last read
                        // from the board into the database, not one fetched at this moment.
                        if (dataManager.CurrentBLState.Value == BoardBusinessLogicStates.Installer)
                        {
                            boardCmn.ParamsWrite(new[] { new ParameterRawData(ParameterNames.MASTER_REQUEST, RtdbDataConverter.ToRaw((uint)MasterRequestType.InstallerToUser)) });
                            System.Threading.Thread.Sleep(1500);
                        }
                        else if (dataManager.CurrentBLState.Value == BoardBusinessLogicStates.Fireplace)
                        {
                            boardCmn.ParamsWrite(new[] { new ParameterRawData(ParameterNames.MASTER_REQUEST, RtdbDataConverter.ToRaw((uint)MasterRequestType.FireplaceToUser)) });
                            System.Threading.Thread.Sleep(1500);
                        }
                        else if (dataManager.CurrentBLState.Value == BoardBusinessLogicStates.Summer)
                        {
                            boardCmn.ParamsWrite(new[] { new ParameterRawData(ParameterNames.MASTER_REQUEST, RtdbDataConverter.ToRaw((uint)MasterRequestType.AwayToUser)) });
                            System.Threading.Thread.Sleep(1500);
                        }

                        boardCmn.ParamsWrite(new[] { new ParameterRawData(ParameterNames.MASTER_REQUEST, RtdbDataConverter.ToRaw((uint)ms)) });
                    };
            // Sets the board clock. The DateTime is converted by RtdbDataConverter directly, not
            // through the Unix timestamp path used for the log and exploitation stamps.
            confVm.MainTabViewModel.BoardInfoViewModal.DateTimeChanged +=
                    dt => boardCmn.ParamsWrite(new[] { new ParameterRawData(ParameterNames.NOW, RtdbDataConverter.ToRaw(dt)) });

            // The week program value is cast to uint and written to Current_week_program.
            confVm.MainTabViewModel.BoardInfoViewModal.WeekProgramChanged +=
                    wp => boardCmn.ParamsWrite(new[]{ new ParameterRawData(ParameterNames.Current_week_program,
                                                                           RtdbDataConverter.ToRaw((uint)wp))});



            // Writes MRW_FILTER_DATE_START as 1 without waiting afterwards.
            confVm.MainTabViewModel.BoardInfoViewModal.ResetFilterTime +=
                    () => boardCmn.ParamsWrite(new[] { new ParameterRawData(ParameterNames.MRW_FILTER_DATE_START, RtdbDataConverter.ToRaw(1)) });

            // Stamps StartExploitationDateStamp with the local time at the moment the event is
            // handled, as a Unix timestamp.
            confVm.MainTabViewModel.BoardInfoViewModal.ExploitationDateTimeReset +=
                    () => boardCmn.ParamsWrite(new[] { new ParameterRawData(ParameterNames.StartExploitationDateStamp, RtdbDataConverter.ToRaw(DateTimeConverter.ConvertToUnixTimestamp(DateTime.Now))) });

            #endregion

            #region Settings

            // Save and restore both pass their parameter arrays straight to the board, while
            // loading reads the named parameters once.
            confVm.SettingsViewModel.SaveRequest += x => boardCmn.ParamsWrite(x);
            confVm.SettingsViewModel.RestoreToDefaults += x => boardCmn.ParamsWrite(x);
            confVm.SettingsViewModel.LoadRequest += names => boardCmn.ParamsOnceRead(names);
            // Week-program save and load use dedicated handlers because they go through the
            // communicator's week-program transfer rather than parameter writes.
            confVm.SettingsViewModel.SaveWp11Request += OnSettingsViewModelOnSaveRequest;
            confVm.SettingsViewModel.LoadWp11Request += OnSettingsViewModelOnLoadRequest;

            #endregion

            #region Tests

            // Test views read their parameters once on request, and the bypass and preheater tests
            // write whatever arrays they supply.
            confVm.TestsViewModel.LoadRequest += names => boardCmn.ParamsOnceRead(names);

            confVm.TestsViewModel.Bypass.SetTestType += data => boardCmn.ParamsWrite(data);
            confVm.TestsViewModel.Preheater.SetTestType += data => boardCmn.ParamsWrite(data);
            #endregion

            #region Plot

            // Each watch change toggles monitoring in OnPlotWatchChanged.
            confVm.PlotViewModel.WatchChanged += OnPlotWatchChanged;
            #endregion

            #region subscribe on dependency changed

            // Demand mode is shown when either VocSens or RhSens is reported as present. The
            // non-short-circuit | evaluates both checks but gives the same result as ||.
            dataManager.Components.Changed +=  // только для него нестандартная реализация обновления
                () => confVm.DemandModeViewModel.IsVisible = dataManager.Components.CheckComponent(BoardComponents.VocSens) |
                                                             dataManager.Components.CheckComponent(BoardComponents.RhSens);

            // The firmware version text shown by the upgrade view is refreshed from the
            // DataManager value each time that value changes.
            dataManager.FirmwareVer.Changed +=
                    () => confVm.SoftwareUpgradeViewModel.FirmwareVersion = dataManager.FirmwareVer.Value.GetFirmvareVersion();
            #endregion

            #region subscribe on log-device events
            // These subscriptions come after the mode switch has assigned boardCmn; done before
            // it, they would dereference a null communicator.
            boardCmn.LoadProgress += readerLogsManager_LoadProgress;
            boardCmn.AlarmLogReaded += ReaderLogsManagerAlarmLogReaded;
            boardCmn.CalibrationLogReaded += ReaderLogsManagerCalibrationLogReaded;
            boardCmn.HistoryLogReaded += ReaderLogsManagerHistoryLogReaded;
            boardCmn.SealReaded += OnSealReaded;
            boardCmn.WeekProgramReaded += OnBoardCmnOnWeekProgramReaded;
            ((ILogViewModel<IAlarmStorage>)confVm.AlarmLogViewModel).LoadRequestCommand += AlarmLogViewModelLoadRequestCommand;
            ((ILogViewModel<IHistoryStorage>)confVm.PlotViewModel).LoadRequestCommand += PlotViewModelLoadRequestCommand;
            ((ILogViewModel<ICalibrationStorage>)confVm.CalibrationViewModel).LoadRequestCommand += args =>
                {
                    // Reads CALIBR_LOG_SIZE once, then blocks the caller for 1200 ms before
                    // requesting the calibration log.
                    boardCmn.ParamsOnceRead(new[] { ParameterNames.CALIBR_LOG_SIZE });
                    System.Threading.Thread.Sleep(1200);
                    CalibrationViewModelLoadRequestCommand(args);
                };
            #endregion

            // Polling is registered before the one-time read of all parameters and before DoWork
            // starts the communicator.
            SubscribeToPoll();

            // A one-time read of every ParameterNames value fills the database at start-up, in
            // addition to the periodic subscription.
            boardCmn.ParamsOnceRead((ParameterNames[])Enum.GetValues(typeof(ParameterNames)));
            //загрузка недельной программы после считывания всех параметров
            RequestLoadWeekProgram();
            // DoWork is called last, after every handler and subscription is in place.
            boardCmn.DoWork();
        }

        /// <summary>
        /// обработчик обновления сетки программ на ВУ
        /// </summary>
        private void OnSettingsViewModelOnSaveRequest()
        {
            // When WP11SettingIgnore is set, a save does nothing at all, not even the LoadStarted
            // notice.
            if (Settings.Default.WP11SettingIgnore) return;

            InstanceManager.Container.Resolve<INotifier>().
                                       Notify(ApplicationEventTypes.LoadStarted,
                                              new LoadStartedEventArgs(TargetLoadTypes.WeekProgram));

            // Sends the program built by the editor's GetWeek11Program through the week-program
            // transfer, after LoadStarted has been announced.
            boardCmn.WriteWeekProgram(confVm.SettingsViewModel.BoardInfoViewModal.WeekProgramEditorViewModel.GetWeek11Program());
        }


        /// <summary>
        /// обработчик перезагрузки недельной программы
        /// </summary>
        private void OnSettingsViewModelOnLoadRequest()
        {
            // Delegates to RequestLoadWeekProgram, so a reload obeys the same WP11SettingIgnore
            // guard as the start-up load.
            RequestLoadWeekProgram();

        }

        /// <summary>
        /// Shared by Init and the reload handler. Unless WP11SettingIgnore is set, it announces a
        /// week-program load and asks for program P11; the result arrives later through
        /// WeekProgramReaded.
        /// </summary>
        private void RequestLoadWeekProgram()
        {
            if (Settings.Default.WP11SettingIgnore) return;

            InstanceManager.Container.Resolve<INotifier>().
                                       Notify(ApplicationEventTypes.LoadStarted,
                                              new LoadStartedEventArgs(TargetLoadTypes.WeekProgram));
            boardCmn.LoadWeekProgram(WeekProgramNumbers.P11);
        }

        /// <summary>
        /// завершение загрузки программы
        /// </summary>
        /// <param name="wp"></param>
        private void OnBoardCmnOnWeekProgramReaded(DayProgramCollection wp)
        {
            // A null program leaves the editor unchanged, but LoadFinished is still raised, so a
            // load announced by RequestLoadWeekProgram is closed either way.
            if (wp != null)
            {
                confVm.SettingsViewModel.BoardInfoViewModal.UpdateWeekProgramEditorDataFromBoard(wp);
            }

            InstanceManager.Container.Resolve<INotifier>().Notify(ApplicationEventTypes.LoadFinished,
                                                                  new InformedEventArgs());
        }



        /// <summary>
        /// the parameters read on every poll cycle (besides those named in the setting PeriodicallyReadingParameters)
        /// </summary>
        internal static List<ParameterNames> GetPolledParameters()
        {
            // A new list is built on every call, so SubscribeToPoll can append to its copy without
            // changing what later callers get.
            return new List<ParameterNames> 
            { 
                ParameterNames.TEMPERATURE_1, ParameterNames.TEMPERATURE_2, ParameterNames.TEMPERATURE_3, 
                ParameterNames.TEMPERATURE_4, ParameterNames.TEMPERATURE_5,ParameterNames.TEMPERATURE_OUT,                 
				
				ParameterNames.APS_VALVE_POSITION, 
                ParameterNames.MEASURING_MODE_REQUIRED_AIR_EXCHANGE, 
                ParameterNames.MEASURING_MODE_HUMIDITY, 
                ParameterNames.MEASURING_MODE_CO2_PPM,
                ParameterNames.BOARD_STAGE, ParameterNames.MEASURING_MODE_VOC_PPM, ParameterNames.MEASURING_MODE_VOC_LEVEL,
                ParameterNames.CURRENT_BOARD_ALARM_NR, ParameterNames.FIRE_ESTIMATION,
                ParameterNames.BLOCKADE_STATUS
                , ParameterNames.NOW,ParameterNames.Current_week_program, ParameterNames.SYS_STATUS, ParameterNames.FILTER_REMAIN_TIME,
                ParameterNames.CURRENT_PREHEATER_POWER,ParameterNames.ACTUAL_BYPASS_STATUS,ParameterNames.ACTUAL_BYPASS_MODE,
                ParameterNames.ACTUAL_PREHEATER_STATUS,ParameterNames.ACTUAL_PREHEATER_MODE,
                ParameterNames.DIGITAL_PREHEATER_STATUS,
                ParameterNames.ALLOW_UV_RESET, ParameterNames.CLR_LOG_STATES, ParameterNames.CALR_LOG_STATES,
                ParameterNames.CO2_TIME_FRESH, ParameterNames.VOC_TIME_FRESH, ParameterNames.HUM_TIME_FRESH,
                ParameterNames.MRW_CALIBR_SPEED,ParameterNames.MRW_CALIBR_STATE,ParameterNames.SIGNAL_UV,ParameterNames.DEFROST_STATUS,
                ParameterNames.MRW_EXFLOW,ParameterNames.MRW_SPLFLOW,
                ParameterNames.ACTUAL_AFTERHEAT_STATUS,ParameterNames.ACTUAL_AFTERHEAT_MODE,
                ParameterNames.MRW_SYSTEM_FLOW_EXHAUST_SEAL_SETPOINT_LIMIT_H,ParameterNames.MRW_SYSTEM_FLOW_SUPPLY_SEAL_SETPOINT_LIMIT_H,
                ParameterNames.MRW_SYSTEM_FLOW_EXHAUST_SEAL_SETPOINT_LIMIT_L,ParameterNames.MRW_SYSTEM_FLOW_SUPPLY_SEAL_SETPOINT_LIMIT_L,
                ParameterNames.RomIdxSpeedLevel, ParameterNames.FilterDirtinessDegree, ParameterNames.FilterAlarm, ParameterNames.RamIdxFilterPeriod, ParameterNames.RamIdxFilterTime,
                ParameterNames.TestBypass_timeout, ParameterNames.SwitchAB, ParameterNames.HALRight, ParameterNames.RamPreheaterTestTimeout,
                ParameterNames.ACTUAL_NIGHT_MODE_MODE, 
                ParameterNames.SUMMER_NIGHT_MODE_FUNCT_STATUS };
        }

        private void SubscribeToPoll()
        {
            var resPars = GetPolledParameters();

            string s = Settings.Default.PeriodicallyReadingParameters;
            // The setting is split on ';' and empty pieces, such as the one after a trailing
            // separator, are skipped. For example, "A;;B;" yields four pieces, of which only A and
            // B are parsed.
            foreach (var item in s.Split(';'))
            {
                if (!string.IsNullOrEmpty(item))
                {
                    try
                    {
                        // Enum.Parse here is case-sensitive and also accepts numeric strings. An
                        // unrecognised name throws and is caught below.
                        resPars.Add((ParameterNames)Enum.Parse(typeof(ParameterNames), item));
                    }
                    catch (Exception ex)
                    {
                        // A bad entry is logged as a warning and skipped, so the remaining entries
                        // and the built-in list are still subscribed.
                        LogManager.GetCurrentClassLogger()
                                  .WarnException("Problem with parsing RTDB parameters from config file.", ex);
                    }
                }
            }
            // The built-in list plus any configured names is handed to the communicator as the set
            // of parameters to read periodically.
            boardCmn.ParamsRead(new SubscribParameters(resPars));
        }



        private void OnSealReaded(HistoryLogEntry obj)
        {
            // Each seal entry from the board becomes one point, built by ChartDataFactory, on the
            // plot chart.
            confVm.PlotViewModel.Chart.Add(ChartDataFactory.CreateData(obj));
        }

        private void OnPlotWatchChanged()
        {
            // Toggles monitoring based on the communicator's own IsMonitoring flag rather than a
            // state kept in this class.
            if (boardCmn.IsMonitoring)
            {
                boardCmn.StopMonitoring();
            }
            else
            {
                // The chart is cleared before monitoring restarts, so points from an earlier
                // session do not mix with new ones.
                confVm.PlotViewModel.Chart.Clear();
                boardCmn.StartMonitoring();
            }
        }


        #region bord mode

        private void InitBoardMode(string portName)
        {
            // The serial port is named by portName, and its state changes are shown by the general
            // information view model.
            var tr = new Ektos.Communication.Serial.SerialPortWrapper { PortName = portName };
            tr.StateChanged += confVm.GeneralInformationViewModel.UpdateTransportState;

            // A Modbus transport wraps the serial port. The communicator is also given the view
            // model's Dispatcher.
            var bCmn = new BoardCommunicator(new Ektos.Communication.Modbus.Transports.ModbusSerialTransport(tr), 1, confVm.Dispatcher);
            boardCmn = bCmn;
            // Parameter blocks read from the board are stored in the database by
            // BoardCmnParamsDataReaded.
            boardCmn.ParamsDataReaded += BoardCmnParamsDataReaded;

            // The resolved IActionDistributor is cast to the concrete ActionDistributor so the
            // communicator can be registered as an observer. A different implementation would make
            // this cast throw InvalidCastException.
            var actDst = (ActionDistributor)InstanceManager.Container.Resolve<IActionDistributor>();
            actDst.RegisterObserver(bCmn);
        }
        /// <summary>
        /// создается комуникатор для демонстрационного режима
        /// </summary>
        private void InitDemoMode()
        {
            // The demo communicator feeds the same database handler but is not registered with the
            // action distributor and has no transport state to report.
            boardCmn = new DemoBoradCommunicator();
            boardCmn.ParamsDataReaded += BoardCmnParamsDataReaded;
            // The board name comes from the demo resource string, and the serial number is
            // cleared.
            confVm.GeneralInformationViewModel.BoardName = Resources.General_DemoName;
            confVm.GeneralInformationViewModel.BoardSerialNumber = String.Empty;
        }
        #endregion
        /// <summary>
        /// обработчик события, генерируемого после считывания блока параметров (Ekos)
        /// </summary>
        /// <param name="obj"></param>
        private void BoardCmnParamsDataReaded(ParameterRawData[] obj)
        {
            // Each raw value is stored in array order, so an empty array changes nothing.
            foreach (var item in obj)
            {
                rtdb.SetNewData(item);
            }
        }



        #region Logs receive
        /// <summary>
        ///обработчик события, генерируемого при обновлении прогресса считывания лога.
        ///используется для отображения прогрессбара на главной
        ///отображает ход считывания через прогрессбар 
        ///updates the progress of a long-running operation
        ///</summary>
        ///<param name="progress">prcent of progress</param>
        private void readerLogsManager_LoadProgress(int progress)
        {
            // Forwards the percentage unchanged to the notifier as LoadProgressChanged.
            InstanceManager.Container.Resolve<INotifier>().Notify(ApplicationEventTypes.LoadProgressChanged,
                                                                  new LoadProgressChangedEventArgs(progress));
        }

        /// <summary>
        /// Handel history log reaaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="arg"></param>
        private void ReaderLogsManagerHistoryLogReaded(object sender, HistoryLogReadedEventArgs arg)
        {
            ((ILogViewModel<IHistoryStorage>)confVm.PlotViewModel).UpdateLogData(arg.Storage);
            // After the history storage is handed to the plot view model, LoadFinished closes the
            // load announced by OnLoadLogStarted.
            InstanceManager.Container.Resolve<INotifier>().Notify(ApplicationEventTypes.LoadFinished,
                                                                  new InformedEventArgs());
        }
        /// <summary>
        /// Handel calibration log reaaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="arg"></param>
        private void ReaderLogsManagerCalibrationLogReaded(object sender, CalibrationLogReadedEventArgs arg)
        {
            ((ILogViewModel<ICalibrationStorage>)confVm.CalibrationViewModel).UpdateLogData(arg.Storage);

            // After the calibration storage is handed to its view model, LoadFinished closes the
            // announced load.
            InstanceManager.Container.Resolve<INotifier>().Notify(ApplicationEventTypes.LoadFinished,
                                                                  new InformedEventArgs());
        }
        /// <summary>
        /// Handel alarm log reaaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="arg"></param>
        private void ReaderLogsManagerAlarmLogReaded(object sender, AlarmLogReadedEventArgs arg)
        {
            ((ILogViewModel<IAlarmStorage>)confVm.AlarmLogViewModel).UpdateLogData(arg.Storage);
            // After the alarm storage is handed to the alarm log view model, LoadFinished closes
            // the announced load.
            InstanceManager.Container.Resolve<INotifier>().Notify(ApplicationEventTypes.LoadFinished,
                                                                  new InformedEventArgs());
        }

        #endregion

        /// <summary>
        /// Запрос загрузки вкладки калибровки/систематизации 
        /// </summary>
        /// <param name="args">параметр инвормирует о результате выполнения операции считывания (LogReadRequestResult)</param>
        private void CalibrationViewModelLoadRequestCommand(LoadRequestCommandEventArgs args)
        {
            // The result of LoadLog is stored back into args, so the view model that raised the
            // command can see whether the board accepted the request.
            args.RequestResult = boardCmn.LoadLog(LogKind.Calibration);
            OnLoadLogStarted(args, TargetLoadTypes.CalibrationLog);
        }

        /// <summary>
        /// Запрос загрузки вкладки графика
        /// </summary>
        /// <param name="args">параметр инвормирует о результате выполнения операции считывания (LogReadRequestResult)</param>
        private void PlotViewModelLoadRequestCommand(LoadRequestCommandEventArgs args)
        {
            // Same pattern for the history log, announced as HistoryDatabase.
            args.RequestResult = boardCmn.LoadLog(LogKind.History);
            OnLoadLogStarted(args, TargetLoadTypes.HistoryDatabase);
        }

        /// <summary>
        /// Запрос загрузки вкладки сигнализации
        /// </summary>
        /// <param name="args">параметр инвормирует о результате выполнения операции считывания (LogReadRequestResult)</param>
        private void AlarmLogViewModelLoadRequestCommand(LoadRequestCommandEventArgs args)
        {
            // Same pattern for the alarm log, announced as AlarmLog.
            args.RequestResult = boardCmn.LoadLog(LogKind.Alarm);
            OnLoadLogStarted(args, TargetLoadTypes.AlarmLog);
        }

        private static void OnLoadLogStarted(LoadRequestCommandEventArgs args, TargetLoadTypes target)
        {
            // Only an Accepted request announces LoadStarted. Any other result leaves the notifier
            // untouched.
            if (args.RequestResult == LogReadRequestResult.Accepted)
                InstanceManager.Container.Resolve<INotifier>().Notify(ApplicationEventTypes.LoadStarted,
                                                                      new LoadStartedEventArgs(target));
        }
    }
}
