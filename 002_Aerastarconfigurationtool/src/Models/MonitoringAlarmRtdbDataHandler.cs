/*
 * Mirrors an unsigned-integer database row as a MonitoringAlarms flag set. On each change of the
 * row, the raw number is stored and cast to the flags, and Check tests whether given alarms are
 * set.
 */
using Valbetra.Dornezo.Configurator.ViewModels;
using Valbetra.Dornezo.Rtdb;

namespace Valbetra.Dornezo.Configurator.Models
{
    public class MonitoringAlarmRtdbDataHandler : RtdbDataHandler
    {
        private MonitoringAlarms alarms;

        private uint val;

        public MonitoringAlarmRtdbDataHandler(UIntRtdbRow row) : base(row)
        {
        }

        public uint Value { get { return val; } }
        public MonitoringAlarms Alarms { get { return alarms; } }

        public bool Check(MonitoringAlarms alarm)
        {
            // True only if every bit in alarm is set, so passing several flags requires all of
            // them, and an empty flag value always returns true.
            return (this.alarms & alarm) == alarm;
        }

        protected override void OnChanged(IRtdbRow sender)
        {
            val = ((UIntRtdbRow)sender).Data;
            alarms = (MonitoringAlarms) val;
            base.OnChanged(sender);
        }

        protected override object GetValue()
        {
            return val;
        }
    }
}
