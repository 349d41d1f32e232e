/*
 * Runs Modbus RTU traffic with one board on a dedicated background thread, while callers on other
 * threads only queue requests or set flags under a shared lock. DoWork starts the thread. Each
 * pass waits so that passes start at least one second apart. It then performs pending parameter
 * writes, reads back what was written plus any one-off reads, polls the subscribed parameter set,
 * writes and then reads the week program, reads a requested log, and polls the monitoring
 * parameters. Every parameter occupies two 16-bit registers at twice its enum value, low word
 * first, and results reach subscribers through events posted asynchronously to the supplied
 * dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using Valbetra.Dornezo.Configurator.DeviceLogsManager;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Core.Exceptions;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Logs;
using Valbetra.Dornezo.Rtdb.Models;
using Ektos.Communication.Core;
using Ektos.Communication.Modbus.DataTypes;
using Ektos.Communication.Modbus.Messages;
using NLog;

namespace Valbetra.Dornezo.Configurator.Utils
{
    /// <summary>
    /// Public request methods and the worker thread exchange work through the fields below. The
    /// flags and queues are changed under synqObj, so a request made from another thread is picked
    /// up on the worker's next pass.
    /// </summary>
    public class BoardCommunicator : IBoardCommunicator, IObserver
    {
        #region fields
        #region static fields

        const int TotalNumberForLoadWeekProgram = 168;

        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        #endregion static fields

        /// <summary>
        /// Every request in this class goes through transport.Send, which returns the raw response
        /// bytes that MessageParser then parses. It is also handed to the log readers.
        /// </summary>
        private readonly ITransport transport;
        private readonly Thread thread;
        /// <summary>
        /// Paces the worker loop with a 1000 ms period: a pass that takes 300 ms is followed by a
        /// 700 ms sleep before the next one starts.
        /// </summary>
        private readonly WokTimeContorler wtc = new WokTimeContorler(1000);
        /// <summary>
        /// Throttles monitoring so that the monitoring registers are polled again only after more
        /// than 1500 ms have accumulated since the last poll.
        /// </summary>
        private readonly PlotTimeContorler ptc = new PlotTimeContorler(1500);
        /// <summary>
        /// Lock for the flags, queues and pending program shared between caller threads and the
        /// worker thread; transport I/O is done outside it.
        /// </summary>
        private readonly Object synqObj;
        private readonly byte modbusSlaveAddres;
        /// <summary>
        /// Every event is raised through BeginInvoke on this dispatcher, so handlers run later on
        /// its thread rather than on the worker thread.
        /// </summary>
        private readonly Dispatcher dispatcher;
        /// <summary>
        /// Names to read one time on the next pass. WorkWrite adds every written parameter here so
        /// that the written value is read back right after the write.
        /// </summary>
        private readonly List<ParameterNames> onceParams;
        /// <summary>
        /// Writes queued by ParamsWrite, drained as a whole by WorkWrite at the start of each pass.
        /// </summary>
        private readonly List<ParameterRawData> writeParams;
        private readonly InformedObject[] infoObjects;
        private readonly ParameterNames[] monitoringParameters;
        /// <summary>
        /// One slot per entry of monitoringParameters, reused on each poll. Its values are passed
        /// on only when every slot was refreshed in the same poll.
        /// </summary>
        private readonly RawData[] monitoringDataBuffer;

        private readonly HistoryParser historyParser = new HistoryParser();
        /// <summary>
        /// Parameters polled on every pass by WorkRead and replaced as a whole by ParamsRead. It
        /// starts as an empty set, so nothing is polled until a set is supplied.
        /// </summary>
        private SubscribParameters subscribParameterSet;
        private Boolean isCancel;
        /// <summary>
        /// True from an accepted LoadLog until WorkLogRead finishes its single attempt, whether
        /// that attempt succeeds or fails.
        /// </summary>
        private Boolean isLogBisy;
        private LogReader logReader;
        private LogKind logKind;
        /// <summary>
        /// Set by LoadWeekProgram and also by WriteWeekProgram, so a written program is read back
        /// and reported through WeekProgramReaded.
        /// </summary>
        private Boolean isWeekReadBisy;
        /// <summary>
        /// Pending program copy. While it is non-null a write is queued, and further
        /// WriteWeekProgram calls are ignored until the worker takes it.
        /// </summary>
        private DayProgramCollection writtenProgram;
        private Boolean isMonitoring;
        #endregion fields

        #region events

        public event AlarmLogReadedEventHandler AlarmLogReaded;
        public event HistoryLogReadedEventHandler HistoryLogReaded;
        public event CalibrationLogReadedEventHandler CalibrationLogReaded;
        /// <summary>
        /// Receives null when any of the 21 reads or the conversion fails.
        /// </summary>
        public event Action<DayProgramCollection> WeekProgramReaded;
        public event LoadProgressEventHandelr LoadProgress;
        public event Action<HistoryLogEntry> SealReaded;
        /// <summary>
        /// The array may contain null entries for parameters whose read failed.
        /// </summary>
        public event Action<ParameterRawData[]> ParamsDataReaded;

        #endregion events

        #region constructors

        /// <summary>
        /// Validates transport and dispatcher but does not start communication; DoWork must be
        /// called to start the worker thread.
        /// </summary>
        public BoardCommunicator(ITransport transport, byte modbusSlaveAddres, Dispatcher dispatcher)
        {
            if (transport == null)
                throw new ArgumentNullException("transport");

            if (dispatcher == null)
                throw new ArgumentNullException("dispatcher");

            this.transport = transport;
            this.modbusSlaveAddres = modbusSlaveAddres;
            this.dispatcher = dispatcher;
            synqObj = new object();

            // The worker copies the creating thread's culture so culture-dependent formatting
            // matches it. As a background thread it does not keep the process alive.
            thread = new Thread(Work)
                     {
                         IsBackground = true,
                         Name = "BoardCommunicationTherad",
                         CurrentCulture = Thread.CurrentThread.CurrentCulture,
                         CurrentUICulture = Thread.CurrentThread.CurrentUICulture
                     };

            subscribParameterSet = new SubscribParameters(new ParameterNames[0]);

            isCancel = false;

            onceParams = new List<ParameterNames>();
            writeParams = new List<ParameterRawData>();
            isMonitoring = false;
            infoObjects = new[] { new InformedObject(ApplicationEventTypes.ApplicationClosed) };

            // The application-closed notification stops the worker the same way EndWork does.
            infoObjects[0].Informed +=
                delegate
                {
                    lock (synqObj)
                    {
                        isCancel = true;
                    }
                };

            // Monitoring reads these in this order into monitoringDataBuffer. Slot 0 is joined
            // into a 32-bit value and the rest are passed to ParseEntry by position, so reordering
            // this list changes what ParseEntry receives.
            monitoringParameters = new[]
                                   {
                                       ParameterNames.SealDateSecond,
                                       ParameterNames.SealDateMinute,
                                       ParameterNames.SealDateHours,
                                       ParameterNames.SealDateDay,
                                       ParameterNames.SealDateMonth,
                                       ParameterNames.SealDateYearLow,
                                       ParameterNames.DAT3,
                                       ParameterNames.DAT4,
                                       ParameterNames.DAT5,
                                       ParameterNames.DAT6,
                                       ParameterNames.DAT1,
                                       ParameterNames.DAT2,
                                       ParameterNames.PDR,
                                       ParameterNames.VDP,
                                       ParameterNames.Speed,
                                       ParameterNames.SealRemindTR,
                                       ParameterNames.SealRemindA,
                                       ParameterNames.SealRemindR
                                   };

            monitoringDataBuffer = new RawData[monitoringParameters.Length];

            isWeekReadBisy = false;
            writtenProgram = null;
        }

        #endregion constructors

        #region methods
        #region public methods

        /// <summary>
        /// Accepts one log request at a time. While a read is pending or running it returns
        /// Rejected without changing the requested kind. Otherwise it records the kind for
        /// WorkLogRead to pick up on a later pass.
        /// </summary>
        public LogReadRequestResult LoadLog(LogKind targetLogKind)
        {
            LogReadRequestResult result;

            lock (synqObj)
            {
                if (isLogBisy)
                {
                    result = LogReadRequestResult.Rejected;
                    return result;
                }

                logKind = targetLogKind;
                isLogBisy = true;
                result = LogReadRequestResult.Accepted;
            }
            return result;
        }

        /// <summary>
        /// Only program P11 is accepted and the others throw. A request made while a read is
        /// already pending is merged into it, so one WeekProgramReaded event answers both.
        /// </summary>
        public void LoadWeekProgram(WeekProgramNumbers numberOfProgram)
        {
            #region check on equals available number

            if (numberOfProgram != WeekProgramNumbers.P11)
                throw new DornezoException("Loading of week programs except #11 not implemented. Only #11 support.");

            #endregion check on equals available number

            lock (synqObj)
            {
                if (isWeekReadBisy)
                    return;
                isWeekReadBisy = true;
            }
        }

        /// <summary>
        /// Queues a copy of prog so that later edits by the caller do not change what is written.
        /// While an earlier program is still queued, the new one is silently dropped. It also flags
        /// a read so the written program is reported back.
        /// </summary>
        public void WriteWeekProgram(DayProgramCollection prog)
        {
            #region checks

            if (prog == null)
                throw new ArgumentNullException("prog");

            #endregion checks

            lock (synqObj)
            {
                if (writtenProgram != null)
                    return;
                writtenProgram = (DayProgramCollection)prog.Clone();
                isWeekReadBisy = true;
            }
        }

        /// <summary>
        /// Starting the same Thread a second time throws ThreadStateException, so this can be
        /// called once, and the communicator cannot be restarted after EndWork.
        /// </summary>
        public void DoWork()
        {
            thread.Start();
        }

        /// <summary>
        /// Only sets the flag. The loop leaves at the start of its next pass, after any I/O in
        /// progress finishes, and the thread is not joined.
        /// </summary>
        public void EndWork()
        {
            lock (synqObj)
            {
                isCancel = true;
            }
        }

        #endregion public methods

        #region private methods

        /// <summary>
        /// The order of steps matters. Writes run before WorkReadOnce so written values are read
        /// back in the same pass, and the week-program write runs before the read that reports it.
        /// </summary>
        private void Work()
        {
            while (true)
            {
                lock (synqObj)
                {
                    if (isCancel)
                        break;
                }

                // Blocks so that passes start at least 1000 ms apart; the first pass does not
                // wait.
                wtc.WhiteIfNeed();

                WorkWrite();
                WorkReadOnce();
                WorkRead();
                WorkWeekProgWrite();
                WorkWeekProgRead();
                WorkLogRead();
                WorkMonitoring();
            }
        }

        /// <summary>
        /// Reads the three words for each day, P1 for Monday through P7 for Sunday, and converts
        /// each triple into that day's program. Any exception, from the transport or the
        /// conversion, abandons the whole read, and the event is raised with null instead.
        /// </summary>
        private void WorkWeekProgRead()
        {
            lock (synqObj)
            {
                if (!isWeekReadBisy)
                    return;
            }

            try
            {
                DayProgramCollection prog;

                prog = DayProgramCollection.CreateEmpty();

                ParameterRawData praw_p1pw1;
                ParameterRawData praw_p1pw2;
                ParameterRawData praw_p1pw3;
                ParameterRawData praw_p2pw1;
                ParameterRawData praw_p2pw2;
                ParameterRawData praw_p2pw3;
                ParameterRawData praw_p3pw1;
                ParameterRawData praw_p3pw2;
                ParameterRawData praw_p3pw3;
                ParameterRawData praw_p4pw1;
                ParameterRawData praw_p4pw2;
                ParameterRawData praw_p4pw3;
                ParameterRawData praw_p5pw1;
                ParameterRawData praw_p5pw2;
                ParameterRawData praw_p5pw3;
                ParameterRawData praw_p6pw1;
                ParameterRawData praw_p6pw2;
                ParameterRawData praw_p6pw3;
                ParameterRawData praw_p7pw1;
                ParameterRawData praw_p7pw2;
                ParameterRawData praw_p7pw3;

                // ReadParameterFromRtdb throws on a bad response, so one failed read skips all
                // later reads and goes straight to the catch.
                praw_p1pw1 = ReadParameterFromRtdb(ParameterNames.P1PW1);
                praw_p1pw2 = ReadParameterFromRtdb(ParameterNames.P1PW2);
                praw_p1pw3 = ReadParameterFromRtdb(ParameterNames.P1PW3);
                praw_p2pw1 = ReadParameterFromRtdb(ParameterNames.P2PW1);
                praw_p2pw2 = ReadParameterFromRtdb(ParameterNames.P2PW2);
                praw_p2pw3 = ReadParameterFromRtdb(ParameterNames.P2PW3);
                praw_p3pw1 = ReadParameterFromRtdb(ParameterNames.P3PW1);
                praw_p3pw2 = ReadParameterFromRtdb(ParameterNames.P3PW2);
                praw_p3pw3 = ReadParameterFromRtdb(ParameterNames.P3PW3);
                praw_p4pw1 = ReadParameterFromRtdb(ParameterNames.P4PW1);
                praw_p4pw2 = ReadParameterFromRtdb(ParameterNames.P4PW2);
                praw_p4pw3 = ReadParameterFromRtdb(ParameterNames.P4PW3);
                praw_p5pw1 = ReadParameterFromRtdb(ParameterNames.P5PW1);
                praw_p5pw2 = ReadParameterFromRtdb(ParameterNames.P5PW2);
                praw_p5pw3 = ReadParameterFromRtdb(ParameterNames.P5PW3);
                praw_p6pw1 = ReadParameterFromRtdb(ParameterNames.P6PW1);
                praw_p6pw2 = ReadParameterFromRtdb(ParameterNames.P6PW2);
                praw_p6pw3 = ReadParameterFromRtdb(ParameterNames.P6PW3);
                praw_p7pw1 = ReadParameterFromRtdb(ParameterNames.P7PW1);
                praw_p7pw2 = ReadParameterFromRtdb(ParameterNames.P7PW2);
                praw_p7pw3 = ReadParameterFromRtdb(ParameterNames.P7PW3);

                prog[DayOfWeek.Monday] = DayProgramUtility.Convert(praw_p1pw1, praw_p1pw2, praw_p1pw3);
                prog[DayOfWeek.Tuesday] = DayProgramUtility.Convert(praw_p2pw1, praw_p2pw2, praw_p2pw3);
                prog[DayOfWeek.Wednesday] = DayProgramUtility.Convert(praw_p3pw1, praw_p3pw2, praw_p3pw3);
                prog[DayOfWeek.Thursday] = DayProgramUtility.Convert(praw_p4pw1, praw_p4pw2, praw_p4pw3);
                prog[DayOfWeek.Friday] = DayProgramUtility.Convert(praw_p5pw1, praw_p5pw2, praw_p5pw3);
                prog[DayOfWeek.Saturday] = DayProgramUtility.Convert(praw_p6pw1, praw_p6pw2, praw_p6pw3);
                prog[DayOfWeek.Sunday] = DayProgramUtility.Convert(praw_p7pw1, praw_p7pw2, praw_p7pw3);

                RaiseWeekProgramReaded(prog);
            }
            catch (Exception)
            {
                RaiseWeekProgramReaded(null);
            }
            finally
            {
                // Cleared in every case so that a new LoadWeekProgram or WriteWeekProgram can
                // trigger another read.
                lock (synqObj)
                {
                    isWeekReadBisy = false;
                }
            }
        }

        /// <summary>
        /// Takes the queued program under the lock and clears the slot, so a new WriteWeekProgram
        /// can queue while this one is being written. Each day converts to its own list of raw
        /// parameters. Each is written separately, and a failed write is logged while the rest are
        /// still written.
        /// </summary>
        private void WorkWeekProgWrite()
        {
            DayProgramCollection prog;

            lock (synqObj)
            {
                if (writtenProgram == null)
                    return;

                prog = writtenProgram;
                writtenProgram = null;
            }

            var rawList = new List<ParameterRawData>();
            rawList.AddRange(DayProgramUtility.Convert(prog[DayOfWeek.Monday], DayOfWeek.Monday));
            rawList.AddRange(DayProgramUtility.Convert(prog[DayOfWeek.Tuesday], DayOfWeek.Tuesday));
            rawList.AddRange(DayProgramUtility.Convert(prog[DayOfWeek.Wednesday], DayOfWeek.Wednesday));
            rawList.AddRange(DayProgramUtility.Convert(prog[DayOfWeek.Thursday], DayOfWeek.Thursday));
            rawList.AddRange(DayProgramUtility.Convert(prog[DayOfWeek.Friday], DayOfWeek.Friday));
            rawList.AddRange(DayProgramUtility.Convert(prog[DayOfWeek.Saturday], DayOfWeek.Saturday));
            rawList.AddRange(DayProgramUtility.Convert(prog[DayOfWeek.Sunday], DayOfWeek.Sunday));

            foreach (var pr in rawList)
            {
                try
                {
                    WriteParameterToRtdb(pr);
                }
                catch (Exception ex)
                {
                    logger.Fatal("Week program value not write to RTBD", ex);
                }
            }
        }

        /// <summary>
        /// Polls only while monitoring is on and ptc allows it, reading each monitoring parameter
        /// with its own request. A single failure suppresses the event for this poll, so SealReaded
        /// carries only values read together in one poll.
        /// </summary>
        private void WorkMonitoring()
        {
            lock (synqObj)
            {
                if (!isMonitoring)
                    return;
            }

           
            // The first call after StartMonitoring or StopMonitoring polls at once. Later calls
            // poll only once more than 1500 ms have accumulated.
            if (!ptc.IsReady())
                return;

            bool isAllReaded = true;
            for (int i = 0; i < monitoringParameters.Length; i++)
            {
                var pn = monitoringParameters[i];

                try
                {
                    var r = new X03RtuRequestMessage(
                        modbusSlaveAddres,
                        new Word((int)pn * 2),
                        new Word(2));

                    byte[] toSend = r.ToBytes();

                    byte[] received = transport.Send(toSend);

                    // The Try parser reports a bad response through IsException instead of
                    // throwing. Exceptions from the transport still throw and are caught below.
                    var res = MessageParser.TryParseToX03RtuResponse(received);

                    if (!res.IsException)
                    {
                        var next = (X03RtuResponseMessage)res.Message;

                        // DOWN UP   
                        ushort low = (ushort)next.RegistersData[0];
                        ushort high = (ushort)next.RegistersData[1];

                        monitoringDataBuffer[i] = new RawData(high, low);
                    }
                    else
                    {
                        isAllReaded = false;
                        logger.Warn("Board ansver parsing error.", res.Exception);
                    }
                }
                catch (Exception ex)
                {
                    isAllReaded = false;
                    logger.Error("Board ansver parsing error.", ex);
                }
            }

            if (!isAllReaded)
                return;

            // Slot 0 holds two 16-bit words that are joined into one 32-bit value: High 0x0001 and
            // Low 0x0002 give 0x00010002.
            var ds0 = monitoringDataBuffer[0].Low; //DOWN
            var ds1 = monitoringDataBuffer[0].High << 16; //UP

            var fulldtt = ds1 | ds0;

            // The remaining seventeen slots are passed by position, so their order must follow
            // monitoringParameters.
            var he = historyParser.ParseEntry(fulldtt,
                                              monitoringDataBuffer[1], monitoringDataBuffer[2], monitoringDataBuffer[3],
                                              monitoringDataBuffer[4], monitoringDataBuffer[5], monitoringDataBuffer[6],
                                              monitoringDataBuffer[7], monitoringDataBuffer[8], monitoringDataBuffer[9],
                                              monitoringDataBuffer[10], monitoringDataBuffer[11], monitoringDataBuffer[12],
                                              monitoringDataBuffer[13], monitoringDataBuffer[14], monitoringDataBuffer[15],
                                              monitoringDataBuffer[16], monitoringDataBuffer[17]
                );

            RaiseSealReaded(he);
        }

        /// <summary>
        /// Drains the write queue under the lock and queues each written name for WorkReadOnce,
        /// which runs next in the same pass, so subscribers see the value the board holds after the
        /// write. A failed write is logged, and the name is still read back.
        /// </summary>
        private void WorkWrite()
        {
            ParameterRawData[] rawWritedParameters;

            lock (synqObj)
            {
                if (writeParams.Count == 0)
                    return;

                rawWritedParameters = writeParams.ToArray();

                foreach (ParameterRawData rawData in rawWritedParameters)
                {
                    onceParams.Add(rawData.Name);
                }
                writeParams.Clear();
            }

            for (int i = 0; i < rawWritedParameters.Length; i++)
            {
                try
                {
                    WriteParameterToRtdb(rawWritedParameters[i]);
                }
                catch (Exception ex)
                {
                    logger.Fatal("Parameter value not write to RTBD", ex);
                }
            }
        }

        /// <summary>
        /// Sends the value as two registers, the low word at (int)Name * 2 and the high word after
        /// it, matching the read side. The response must echo that start address and a count of
        /// two, or it throws. A parse failure rethrows the parser's exception.
        /// </summary>
        private void WriteParameterToRtdb(ParameterRawData prd)
        {
            var pn = prd.Name;
            int startenAddress = (int)pn * 2;
            var rd = prd.Data;

            Word[] dataToSend = new[]
                                {
                                    new Word(rd.Low),
                                    new Word(rd.High)
                                };

            var r = new X10RtuRequestMessage(
                    modbusSlaveAddres,
                    new Word(startenAddress),
                    new Word(2),
                    dataToSend);

            byte[] toSend = r.ToBytes();

            byte[] received = transport.Send(toSend);

            var res = MessageParser.TryParseToX10RtuResponse(received);

            if (!res.IsException)
            {
                var next = (X10RtuResponseMessage)res.Message;

                if ((int)next.StartingAddress != startenAddress || (int)next.OuantityOfRegisters != 2)
                    throw new DornezoException("Parameter value was not write to DB.");
            }
            else
                throw res.Exception;
        }

        /// <summary>
        /// Reads each queued name once, and duplicates are read as often as they were queued. The
        /// result array keeps the queue's order, holds null where a read failed, and is raised even
        /// if every read failed.
        /// </summary>
        private void WorkReadOnce()
        {
            ParameterNames[] pnsp;
            ParameterRawData[] rawReadedParameter;

            lock (synqObj)
            {
                if (onceParams.Count == 0)
                    return;

                pnsp = onceParams.ToArray();
                onceParams.Clear();
            }

            rawReadedParameter = new ParameterRawData[pnsp.Length];

            for (int i = 0; i < pnsp.Length; i++)
            {
                var pn = pnsp[i];

                try
                {
                    var r = new X03RtuRequestMessage(
                        modbusSlaveAddres,
                        new Word((int)pn * 2),
                        new Word(2));

                    byte[] toSend = r.ToBytes();

                    byte[] received = transport.Send(toSend);

                    var res = MessageParser.TryParseToX03RtuResponse(received);

                    if (!res.IsException)
                    {
                        var next = (X03RtuResponseMessage)res.Message;

                        // DOWN UP   
                        ushort low = (ushort)next.RegistersData[0];
                        ushort high = (ushort)next.RegistersData[1];

                        rawReadedParameter[i] = new ParameterRawData(pn, new RawData(high, low));
                    }
                    else
                        logger.Warn("Board ansver parsing error.", res.Exception);
                }
                catch (Exception ex)
                {
                    logger.Error("Board ansver parsing error.", ex);
                }
            }
            OnParamsDataReaded(rawReadedParameter);
        }

        /// <summary>
        /// Polls the subscribed set on every pass while the set is non-empty. The reference is
        /// copied under the lock so that ParamsRead can replace it meanwhile. Failed reads leave
        /// null entries.
        /// </summary>
        private void WorkRead()
        {
            SubscribParameters subscr;

            lock (synqObj)
            {
                subscr = subscribParameterSet;
            }

            if (subscr != null && subscr.Length > 0)
            {
                ParameterRawData[] raws = new ParameterRawData[subscr.Length];

                for (int i = 0; i < subscr.Length; i++)
                {
                    var pn = subscr[i];

                    try
                    {
                        raws[i] = ReadParameterFromRtdb(pn);
                    }
                    catch (Exception ex)
                    {
                        logger.Warn("Error with read parameter", ex);
                    }
                }
                OnParamsDataReaded(raws);
            }
        }

        /// <summary>
        /// Reads two registers starting at (int)pn * 2. For a parameter whose value is 7, that is
        /// registers 14 and 15: register 14 gives the low word and 15 the high word. It uses the
        /// throwing parser, so any bad response reaches the caller as an exception.
        /// </summary>
        private ParameterRawData ReadParameterFromRtdb(ParameterNames pn)
        {
            var r = new X03RtuRequestMessage(
                modbusSlaveAddres,
                new Word((int)pn * 2),
                new Word(2));

            byte[] toSend = r.ToBytes();

            byte[] received = transport.Send(toSend);

            var res = MessageParser.ParseToX03RtuResponse(received);

            ushort low = (ushort)res.RegistersData[0];
            ushort high = (ushort)res.RegistersData[1];

            return new ParameterRawData(pn, new RawData(high, low));
        }

        #region logs

        /// <summary>
        /// Serves one accepted LoadLog: picks a reader for the requested kind, reads the whole log
        /// with progress posted through LoadProgress, parses the collected words with the matching
        /// parser and posts the matching event.
        /// </summary>
        private void WorkLogRead()
        {
            if (isLogBisy)
            {
                if (logReader == null)
                {
                    switch (logKind)
                    {
                        case LogKind.Alarm:
                            logReader = new AlarmsReader();
                            break;
                        case LogKind.History:
                            logReader = new HistoryReader();
                            break;
                        case LogKind.Calibration:
                            logReader = new CalibrationReader();
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }

                try
                {
                    var pm = new ProgressMaster();
                    // The progress handler is attached only for this read and detached after
                    // ReadDataFromDevice returns.
                    pm.ProgressChanged += RaiseLoadProgress;

                    logReader.SetDevice(transport);
                    logReader.ReadDataFromDevice(pm);

                    pm.ProgressChanged -= RaiseLoadProgress;

                    switch (logKind)
                    {
                        case LogKind.Alarm:
                            {
                                var p = new AlarmsParser();
                                Word[] words = logReader.GetOutBuffer();
                                AlarmStorage ast = p.ParseData(words);

                                AlarmLogReadedEventHandler ah = AlarmLogReaded;
                                if (ah != null)
                                {
                                    dispatcher.BeginInvoke(new Action(() => ah(this, new AlarmLogReadedEventArgs(ast))));
                                }
                            }
                            break;
                        case LogKind.History:
                            {
                                var p = new HistoryParser();
                                Word[] words = logReader.GetOutBuffer();
                                HistoryStorage hst = p.ParseData(words);

                                HistoryLogReadedEventHandler hh = HistoryLogReaded;
                                if (hh != null)
                                {
                                    dispatcher.BeginInvoke(new Action(() => hh(this, new HistoryLogReadedEventArgs(hst))));
                                }
                            }
                            break;
                        case LogKind.Calibration:
                            {
                                var p = new CalibrationParser();
                                Word[] words = logReader.GetOutBuffer();
                                CalibrationStorage cst = p.ParseData(words);

                                CalibrationLogReadedEventHandler ch = CalibrationLogReaded;
                                if (ch != null)
                                {
                                    dispatcher.BeginInvoke(new Action(() => ch(this, new CalibrationLogReadedEventArgs(cst))));
                                }
                            }
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
                catch (Exception ex)
                {
                    // A failed read is only logged and no log event is raised, so the caller sees
                    // nothing and can only issue a new LoadLog.
                    logger.Error("Log data not read", ex);
                }
                finally
                {
                    // Clearing both here gives each request a single attempt and lets LoadLog
                    // accept the next one.
                    lock (synqObj)
                    {
                        logReader = null;
                        isLogBisy = false;
                    }
                }
            }
        }

        #endregion logs

        /// <summary>
        /// Replaces the polled set as a whole; the worker picks it up on its next pass.
        /// </summary>
        public void ParamsRead(SubscribParameters prmSet)
        {
            lock (synqObj)
            {
                subscribParameterSet = prmSet;
            }
        }

        /// <summary>
        /// Queued names are read once, on the next pass, and then dropped.
        /// </summary>
        public void ParamsOnceRead(IEnumerable<ParameterNames> prms)
        {
            lock (synqObj)
            {
                onceParams.AddRange(prms);
            }
        }

        /// <summary>
        /// Writes are queued and sent on the next pass, and each written parameter is then read
        /// back through ParamsDataReaded.
        /// </summary>
        public void ParamsWrite(IEnumerable<ParameterRawData> writeData)
        {
            lock (synqObj)
            {
                writeParams.AddRange(writeData);
            }
        }

        public void StartMonitoring()
        {
            lock (synqObj)
            {
                isMonitoring = true;
            }
        }

        /// <summary>
        /// Resetting ptc makes the next StartMonitoring poll immediately instead of waiting out the
        /// old interval.
        /// </summary>
        public void StopMonitoring()
        {
            lock (synqObj)
            {
                isMonitoring = false;
                ptc.Stop();
            }
        }

        #endregion private methods

        #region properties
      
        public Boolean IsMonitoring
        {
            get
            {
                Boolean result;

                lock (synqObj)
                {
                    result = isMonitoring;
                }
                return result;
            }
        }

        /// <summary>
        /// Exposes the object whose Informed event stops the worker loop.
        /// </summary>
        public IEnumerable<IInformedObject> InformedObjects
        {
            get { return infoObjects; }
        }

        #endregion

        #region EventRaiser

        /// <summary>
        /// Copies the delegate first so a handler removed concurrently cannot leave a null to
        /// invoke. The call is posted to the dispatcher, not run here.
        /// </summary>
        private void RaiseSealReaded(HistoryLogEntry entry)
        {
            Action<HistoryLogEntry> handler;

            handler = SealReaded;
            if (handler != null)
            {
                dispatcher.BeginInvoke(new Action(() => handler(entry)));
            }
        }

        private void RaiseWeekProgramReaded(DayProgramCollection wpc)
        {
            Action<DayProgramCollection> handler;

            handler = WeekProgramReaded;
            if (handler != null)
            {
                dispatcher.BeginInvoke(new Action(() => handler(wpc)));
            }
        }

        /// <summary>
        /// The ToArray copy is made when the dispatcher runs the action, not at the time of this
        /// call.
        /// </summary>
        private void OnParamsDataReaded(IEnumerable<ParameterRawData> prd)
        {
            Action<ParameterRawData[]> handler;

            handler = ParamsDataReaded;
            if (handler != null)
            {
                dispatcher.BeginInvoke(new Action(() => handler(prd.ToArray())));
            }
        }

        private void RaiseLoadProgress(Int32 progress)
        {
            LoadProgressEventHandelr handler;

            handler = LoadProgress;
            if (handler != null)
            {
                dispatcher.BeginInvoke(new Action(() => handler(progress)));
            }
        }
        #endregion EventRaiser

        #endregion methods

        #region inner types

        /// <summary>
        /// Enforces a minimum period between successive WhiteIfNeed calls. The first call returns
        /// at once. Each later call measures the time since the previous call returned, sleeps for
        /// the rest of the period and restarts the stopwatch. With 1000, an elapsed 1200 ms gives
        /// no sleep and an elapsed 250 ms gives a 750 ms sleep.
        /// </summary>
        internal class WokTimeContorler
        {
            #region fields

            private readonly Stopwatch sw;
            private readonly Int32 timerange;

            #endregion fields

            #region constructors
            public WokTimeContorler(Int32 timerange)
            {
                this.timerange = timerange;
                sw = new Stopwatch();
            }

            #endregion constructors

            #region methods
            public void WhiteIfNeed()
            {
                if (sw.IsRunning)
                {
                    sw.Stop();

                    var elTime = sw.ElapsedMilliseconds;

                    if (elTime < timerange)
                    {
                        Thread.Sleep((Int32)(timerange - elTime));
                    }
                }

                sw.Reset();
                sw.Start();
            }
            #endregion methods
        }

        /// <summary>
        /// A non-blocking interval gate. IsReady returns true on the first call, then false until
        /// more than the range has accumulated, then true again with the count restarted.
        /// </summary>
        private sealed class PlotTimeContorler
        {
            #region fields

            private readonly Stopwatch sw;
            private readonly Int32 timerange;

            #endregion fields

            #region constructors
            public PlotTimeContorler(Int32 timerange)
            {
                this.timerange = timerange;
                sw = new Stopwatch();
            }

            #endregion constructors

            #region methods

            public Boolean IsReady()
            {
                if (!sw.IsRunning)
                {
                    sw.Start();
                    return true;
                }

                // The stopwatch is stopped only to read the elapsed time. On a false result it is
                // restarted without a reset, so the time keeps accumulating.
                sw.Stop();

                var elTime = sw.ElapsedMilliseconds;

                if (elTime <= timerange)
                {
                    sw.Start();
                    return false;
                }

                sw.Reset();
                sw.Start();
                return true;
            }

            /// <summary>
            /// Leaves the stopwatch stopped and at zero, so the next IsReady takes the first-call
            /// path and returns true.
            /// </summary>
            public void Stop()
            {
                sw.Reset();
                sw.Stop();
            }

            #endregion methods
        }

        #endregion inner types
    }
}
