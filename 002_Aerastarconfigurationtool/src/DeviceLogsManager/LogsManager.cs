/*
 * Reads alarm, history or calibration logs from one device transport on a thread-pool timer and
 * publishes the parsed result through events. A Start method is accepted only while no read is
 * running; it sets isReading and schedules its callback 50 ms later. The callback disposes the
 * timer and runs the matching reader with a ProgressMaster, whose progress goes to LoadProgress.
 * It then calls Stop, parses the reader's output buffer and raises the matching event. The three
 * reads share isReading and timer, so at most one is scheduled at a time, and every event fires on
 * the timer's thread.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using Ektos.Communication.Core;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Rtdb.Logs;

namespace Valbetra.Dornezo.Configurator.DeviceLogsManager
{
    internal class LogsManager : ILogsManager
    {
        private readonly AlarmsReader alarmsReader;
        private readonly CalibrationReader calibrReader;
        private readonly HistoryReader historyReader;
        
        private bool isReading;
        private Timer timer;

        /// <summary>
        /// The same transport is handed to all three readers, so they all talk to one device.
        /// </summary>
        public LogsManager(ITransport device)
        {
            if (device == null)
                throw new ArgumentNullException("device");

            historyReader = new HistoryReader();
            historyReader.SetDevice(device);

            alarmsReader = new AlarmsReader();
            alarmsReader.SetDevice(device);

            calibrReader = new CalibrationReader();
            calibrReader.SetDevice(device);

            isReading = false;
        }

        public LogReadRequestResult StartReadAlarms()
        {
            if (!isReading)
            {
                isReading = true;
                var callback = new TimerCallback(ReadAlarmsFromDevice);
                // The timer starts after 50 ms with a period of 100000000 ms (about 27.8 hours).
                // The callback disposes the timer on its first run, so in practice it fires once.
                timer = new Timer(callback, null, 50, 100000000);
                return LogReadRequestResult.Accepted;
            }

            // A second request is refused rather than queued while a read of any log kind is
            // pending.
            return LogReadRequestResult.Rejected;
        }

        public LogReadRequestResult StartReadHistory()
        {
            if (!isReading)
            {
                isReading = true;
                var callback = new TimerCallback(ReadHistoryFromDevice);
                timer = new Timer(callback, null, 50, 100000000);
                return LogReadRequestResult.Accepted;
            }
            return LogReadRequestResult.Rejected;
        }

        public LogReadRequestResult StartReadCalibration()
        {
            if (!isReading)
            {
                isReading = true;
                var callback = new TimerCallback(ReadCalibrationFromDevice);
                timer = new Timer(callback, null, 50, 100000000);
                return LogReadRequestResult.Accepted;
            }
            return LogReadRequestResult.Rejected;
        }

        public event AlarmLogReadedEventHandler AlarmLogReaded;

        public event HistoryLogReadedEventHandler HistoryLogReaded;

        public event CalibrationLogReadedEventHandler CalibrationLogReaded;

        public event LoadProgressEventHandelr LoadProgress; 

        private void ReadAlarmsFromDevice(object data)
        {
            // Disposing first means the long period can never trigger a second run of the same
            // read.
            if (timer != null) timer.Dispose();
            // If Stop ran before this check, isReading is false and the device read is skipped.
            // The parse and event below still run on whatever the reader's buffer holds.
            if (isReading)
            {
                var progressMaster = new ProgressMaster();
                progressMaster.ProgressChanged += RaiseLoadProgress;
                
                alarmsReader.ReadDataFromDevice(progressMaster);

                progressMaster.ProgressChanged -= RaiseLoadProgress;

                // isReading is cleared before the event is raised, so a handler for the log event
                // may start the next read.
                Stop();
            }

            var parser = new AlarmsParser();
            AlarmStorage alarmStorage = parser.ParseData(alarmsReader.GetOutBuffer());
            RaiseAlarmLogReaded(new AlarmLogReadedEventArgs(alarmStorage));
        }

        private void ReadHistoryFromDevice(object data)
        {
            if (timer != null) timer.Dispose();
            if (isReading)
            {
                var progressMaster = new ProgressMaster();
                progressMaster.ProgressChanged += RaiseLoadProgress;

                historyReader.ReadDataFromDevice(progressMaster);

                progressMaster.ProgressChanged -= RaiseLoadProgress;

                Stop();
            }

            var parser = new HistoryParser();
            HistoryStorage historyStorage = parser.ParseData(historyReader.GetOutBuffer());
            RaiseHistoryLogReaded(new HistoryLogReadedEventArgs(historyStorage));

        }

        private void ReadCalibrationFromDevice(object data)
        {
            if (timer != null) timer.Dispose();
            if (isReading)
            {
                var progressMaster = new ProgressMaster();
                progressMaster.ProgressChanged += RaiseLoadProgress;

                calibrReader.ReadDataFromDevice(progressMaster);

                progressMaster.ProgressChanged -= RaiseLoadProgress;

                Stop();
            }

            var parser = new CalibrationParser();
            CalibrationStorage calibrationStorage = parser.ParseData(calibrReader.GetOutBuffer());
            RaiseCalibrationLogReaded(new CalibrationLogReadedEventArgs(calibrationStorage));

        }

        private void RaiseAlarmLogReaded(AlarmLogReadedEventArgs arg)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a null invocation.
            AlarmLogReadedEventHandler handler = AlarmLogReaded;
            if (handler != null) handler(this, arg);
        }

        private void RaiseHistoryLogReaded(HistoryLogReadedEventArgs arg)
        {
            HistoryLogReadedEventHandler handler = HistoryLogReaded;
            if (handler != null) handler(this, arg);
        }

        private void RaiseCalibrationLogReaded(CalibrationLogReadedEventArgs arg)
        {
            CalibrationLogReadedEventHandler handler = CalibrationLogReaded;
            if (handler != null) handler(this, arg);
        }

        private void RaiseLoadProgress(int progress)
        {
            LoadProgressEventHandelr handler = LoadProgress;
            if (handler != null) handler(progress);
        }

        /// <summary>
        /// Cancels a pending read. A callback that has not yet reached its isReading check skips
        /// the device read. The timer is disposed and dropped, so the next Start creates a fresh
        /// one.
        /// </summary>
        public void Stop()
        {
            isReading = false;
            if (timer != null) timer.Dispose();
            timer = null;
        }
    }
}
