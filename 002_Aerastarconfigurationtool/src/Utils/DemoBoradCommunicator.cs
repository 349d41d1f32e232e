/*
 * Stands in for a real board by serving parameter values, a week program and device logs from
 * in-memory demo data. DoWork loads the embedded RtdbDemo.xml resource into a DemoStorage and
 * starts a one-second timer. Callers only queue work: ParamsRead replaces the subscription set,
 * ParamsOnceRead and ParamsWrite append to pending lists. Each timer tick drains those lists in a
 * fixed order (writes, subscription reads, one-shot reads, log parts) and reports results through
 * ParamsDataReaded and the log events. Monitoring is a no-op and always reports false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Resources;
using System.Xml.Linq;
using Unity;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Utils;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Core.Exceptions;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Logs;
using Valbetra.Dornezo.Rtdb.Models;
using Timer = System.Windows.Forms.Timer;

namespace Valbetra.Dornezo.Configurator.Utils
{
    public class DemoBoradCommunicator : IBoardCommunicator
    {
        /// <summary>
        /// A Windows Forms timer, so Tick runs on the thread that pumps the message loop and not on
        /// a pool thread.
        /// </summary>
        private readonly Timer timer;

        /// <summary>
        /// Current subscription set, replaced as a whole by each ParamsRead call; while null, ticks
        /// read no subscribed values.
        /// </summary>
        private SubscribParameters sp;
        /// <summary>
        /// Names waiting for a single read; emptied on the next tick after they are served.
        /// </summary>
        private readonly List<ParameterNames> oneSp;

        /// <summary>
        /// Writes waiting to be applied to the demo storage on the next tick.
        /// </summary>
        private readonly List<ParameterRawData> wd;

        private readonly DemoLogLoader dll;

        private readonly RtdbConstStorage rtdbConst;

        private readonly DemoStorage storage;

        private readonly DayProgramCollection weekProgram;

        public DemoBoradCommunicator()
        {
            // The timer is created enabled, so ticks can start before DoWork has loaded the demo
            // values.
            timer = new Timer {Enabled = true, Interval = 1000};
            timer.Tick += TimerTick;

            // Progress reported by the demo log loader is forwarded to the LoadProgress event
            // through RaiseLoadProgress.
            var progress = new DeviceLogsManager.ProgressMaster();
            progress.ProgressChanged += RaiseLoadProgress;
            dll = new DemoLogLoader(progress);

            wd = new List<ParameterRawData>();
            oneSp = new List<ParameterNames>();

            rtdbConst = InstanceManager.Container.Resolve<RtdbConstStorage>();

            storage = new DemoStorage(rtdbConst);

            // Week program kept in memory; writes merge into it and reads return it.
            weekProgram = DayProgramCollection.CreateDemo();
        }

        public void ParamsRead(SubscribParameters prmSet)
        {
            sp = prmSet;
        }

        public void ParamsOnceRead(IEnumerable<ParameterNames> prms)
        {
            // Appends without removing duplicates, so a name queued twice is read and reported
            // twice.
            oneSp.AddRange(prms);
        }

        public void ParamsWrite(IEnumerable<ParameterRawData> writeData)
        {
            wd.AddRange(writeData);
        }

        public DeviceLogsManager.LogReadRequestResult LoadLog(LogKind logKind)
        {
            return dll.LoadLog(logKind);
        }

        public void LoadWeekProgram(WeekProgramNumbers num)
        {
            // The handler is copied to a local so a concurrent unsubscribe between the null check
            // and the call cannot cause a null call.
            var onWeekProgramReded = WeekProgramReaded;
            if (onWeekProgramReded != null)
                onWeekProgramReded(weekProgram);
        }

        public void WriteWeekProgram(DayProgramCollection prog)
        {
            foreach (var pair in prog)
            {
                // Only the days present in prog are overwritten; other days keep their earlier
                // demo programs.
                weekProgram[pair.Key] = pair.Value;
            }
            // Echoes the merged program back through WeekProgramReaded; LoadWeekProgram ignores
            // the number, so the same collection is returned for P11 or any other value.
            LoadWeekProgram(WeekProgramNumbers.P11);
        }

        [Localizable(false)]
        public void DoWork()
        {
            var uriResource = new Uri("pack://application:,,,/DorviVel;component/Resource/rtdb/RtdbDemo.xml", UriKind.Absolute);
            var resourceInfo = Application.GetResourceStream(uriResource);
            // A missing resource stops DoWork before any storage is filled or the timer is
            // started.
            if (resourceInfo == null) throw new DornezoException("RtdbDemo.xml application resource not found.");
            var sr = new System.IO.StreamReader(resourceInfo.Stream);
            var xmlDoc = XDocument.Load(sr);
            sr.Close();

            XmlRtdbHandler reader = new XmlRtdbHandler();
            // Each parsed row is written into storage, so later reads return the demo file values
            // until a write replaces them.
            var rr = reader.Import(xmlDoc);
            foreach (var prd in rr.Data)
            {
                storage.SetValue(prd);
            }

            timer.Start();
        }

        public void EndWork()
        {
            timer.Stop();
        }

        public event Action<DayProgramCollection> WeekProgramReaded;
        public event Action<ParameterRawData[]> ParamsDataReaded;

        #region LoadProgress Event
        public event DeviceLogsManager.LoadProgressEventHandelr LoadProgress;
        private void RaiseLoadProgress(int progress)
        {
            var onLoadProgress = LoadProgress;
            if (onLoadProgress != null)
                onLoadProgress(progress);
        }
        #endregion

        public void StartMonitoring()
        {
        }

        public void StopMonitoring()
        {
        }

        public bool IsMonitoring
        {
            get { return false; }
        }

        public event Action<HistoryLogEntry> SealReaded;
        public event DeviceLogsManager.AlarmLogReadedEventHandler AlarmLogReaded;
        public event DeviceLogsManager.HistoryLogReadedEventHandler HistoryLogReaded;
        public event DeviceLogsManager.CalibrationLogReadedEventHandler CalibrationLogReaded;

        /// <summary>
        /// Writes run first so that values written in this tick are already visible to the reads
        /// that follow.
        /// </summary>
        private void TimerTick(object sender, EventArgs e)
        {
            WriteData();
            ReadParameters();
            ReadOnceParameters();
            ReadPartLogIfNeed();
        }

        private void WriteData()
        {
            if (wd != null)
            {
                // The queue is copied and cleared before storing, so writes queued by a
                // ParamsDataReaded handler are applied on the next tick.
                var data = wd.ToArray();
                wd.Clear();
                foreach (var param in data)
                {
                    storage.SetValue(param);
                }

                // Written values are echoed as if read back; with nothing queued the event still
                // fires, with an empty array.
                var onParamsDataReaded = ParamsDataReaded;
                if (onParamsDataReaded != null)
                    onParamsDataReaded(data);
            }
        }

        private void ReadPartLogIfNeed()
        {
            // ReadPart advances the demo log; only when it reports true is one event raised,
            // chosen by the loader's current log kind, with a new mock storage.
            if (dll.ReadPart())
                switch (dll.LogKind)
                {
                    case LogKind.Alarm:
                        var onAlarmLogReaded = AlarmLogReaded;
                        if (onAlarmLogReaded != null)
                            onAlarmLogReaded(this, new DeviceLogsManager.AlarmLogReadedEventArgs(new DeviceLogsManager.AlarmStorageMock()));
                        break;
                    case LogKind.History:
                        var onHistoryLogReaded = HistoryLogReaded;
                        if (onHistoryLogReaded != null)
                            onHistoryLogReaded(this, new DeviceLogsManager.HistoryLogReadedEventArgs(new DeviceLogsManager.HistoryStorageMock()));
                        break;
                    case LogKind.Calibration:
                        var onCalibrationLogReaded = CalibrationLogReaded;
                        if (onCalibrationLogReaded != null)
                            onCalibrationLogReaded(this, new DeviceLogsManager.CalibrationLogReadedEventArgs(new DeviceLogsManager.CalibrationStorageMock()));
                        break;
                }
        }

        private void ReadOnceParameters()
        {
            if (oneSp.Count > 0)
            {
                // The snapshot is taken and the queue cleared before the event, so names queued by
                // a handler are served on the next tick.
                var rds = oneSp.ToArray();
                oneSp.Clear();
                var data = new ParameterRawData[rds.Length];
                for (int i = 0; i < data.Length; i++)
                {
                    var rd = storage.GetValue(rds[i]);
                    data[i] = new ParameterRawData(rds[i], new RawData(rd.RawValue));
                }
                var handler = ParamsDataReaded;
                if (handler != null) handler(data);
            }
        }

        private void ReadParameters()
        {
            if (sp != null)
            {
                // All subscribed names are re-read on every tick, so subscribers receive the full
                // set once per second even when nothing changed.
                var data = new ParameterRawData[sp.Length];
                for (int i = 0; i < sp.Length; i++)
                {
                    var rd = storage.GetValue(sp[i]);
                    data[i] = new ParameterRawData(sp[i], new RawData(rd.RawValue));
                }
                var handler = ParamsDataReaded;
                if (handler != null) handler(data);
            }
        }
    }
}
