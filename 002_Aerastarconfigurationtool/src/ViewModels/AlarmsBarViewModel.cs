/*
 * Keeps the alarms bar in step with the board. SetDepending subscribes to the DataManager's
 * monitoring alarms and last active alarm handlers, and each change rebuilds the bound text. The
 * current alarms become a comma-separated list of names and descriptions, while the last active
 * alarm is kept as a raw id and shown as text. IsAlarmsVibible is derived from both and is
 * re-raised whenever either text changes. The acknowledge command is enabled only while a last
 * active alarm other than AlarmNone is held, and it hands that id outward through
 * AcknowledjeLastActiveAlarmRequest.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Logs;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// The alarms bar: the board's current alarms and its last active alarm, which the user acknowledges.
    /// </summary>
    public class AlarmsBarViewModel : ViewModelLocal, IAlarmsBarViewModel
    {
        private readonly ICommand activeAcknowledjeCommand;
        private string currentAlarms;
        private string lastAlarm;
        /// <summary>
        /// Raw id of the last active alarm; it holds the default 0 until the LastActiveAlarm
        /// handler first fires.
        /// </summary>
        private uint lastActiveAlarm;

        public AlarmsBarViewModel()
        {
            activeAcknowledjeCommand = new RelayCommand(OnActiveAcknowledje, CanActiveAcknowledje);
            // Empty strings rather than null, because IsAlarmsVibible reads currentAlarms.Length.
            currentAlarms = string.Empty;
            lastAlarm = string.Empty;
        }

        /// <summary>
        /// Names and descriptions of the alarms the board's monitoring reports now.
        /// </summary>
        public string CurrentAlarms
        {
            get { return currentAlarms; }
            private set
            {
                currentAlarms = value;
                RaisePropertyChanged("CurrentAlarms");
                RaisePropertyChanged("IsAlarmsVibible");
            }
        }

        public bool IsAlarmsVibible
        {
            // Visible when any monitoring alarm is listed or a last active alarm is held; the
            // second half is decided by the raw id, not by the LastAlarm text.
            get { return currentAlarms.Length > 0 || lastActiveAlarm != (uint)AlarmId.AlarmNone; }
        }

        public ICommand ActiveAcknowledjeCommand
        {
            get { return activeAcknowledjeCommand; }
        }

        /// <summary>
        /// Name and description of the last active alarm.
        /// </summary>
        public string LastAlarm
        {
            get { return lastAlarm; }
            private set
            {
                lastAlarm = value;
                RaisePropertyChanged("LastAlarm");
                RaisePropertyChanged("IsAlarmsVibible");
            }
        }

        public event Action<uint> AcknowledjeLastActiveAlarmRequest;

        #region IRtdbDependent members

        public void SetDepending(DataManager dataManager)
        {
            dataManager.MonitoringAlarms.Changed += () => UpdateCurrentAlarms(dataManager.MonitoringAlarms);
            dataManager.LastActiveAlarm.Changed += () =>
            {
                // The raw id is stored before LastAlarm is set, so the IsAlarmsVibible
                // notification raised by that setter already sees the new id.
                lastActiveAlarm = dataManager.LastActiveAlarm.Value;
                LastAlarm = AlarmLogViewModel.GetNameAndDescript((AlarmId)lastActiveAlarm).ToString();
            };
        }

        public IEnumerable<ParameterNames> GetDependending()
        {
            return new[] { ParameterNames.RamIdxAlarm1, ParameterNames.CURRENT_BOARD_ALARM_NR };
        }

        #endregion

        private void UpdateCurrentAlarms(MonitoringAlarmRtdbDataHandler monitoring)
        {
            var names = new List<string>();
            // Walks Error1 through Error8 in enum order; if Error3 has the value 3, the flag
            // tested is 1 << 2 = 4.
            for (var id = AlarmId.Error1; id <= AlarmId.Error8; id++)
            {
                // bit n-1 of the monitoring is the alarm En
                if (monitoring.Check((MonitoringAlarms)(1 << ((int)id - 1))))
                {
                    names.Add(AlarmLogViewModel.GetNameAndDescript(id).ToString());
                }
            }

            // With no alarm set, the join yields an empty string, which hides the bar unless a
            // last active alarm is held.
            CurrentAlarms = string.Join(", ", names.ToArray());
        }

        private bool CanActiveAcknowledje()
        {
            return lastActiveAlarm != (uint)AlarmId.AlarmNone;
        }

        private void OnActiveAcknowledje()
        {
            // The delegate is copied to a local, so a subscriber removed between the null check
            // and the call cannot cause a null invocation.
            var handler = AcknowledjeLastActiveAlarmRequest;
            if (handler != null)
            {
                handler(lastActiveAlarm);
            }
        }
    }
}
