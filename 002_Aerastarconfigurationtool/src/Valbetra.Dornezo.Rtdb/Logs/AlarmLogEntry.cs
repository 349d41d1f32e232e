using System;

namespace Valbetra.Dornezo.Rtdb.Logs
{
    /// <summary>
    /// A record of the alarm log.
    /// </summary>
    public class AlarmLogEntry
    {
        private readonly DateTime timeStamp;

        private readonly AlarmId id;

        private readonly bool acknowledge;

        public AlarmLogEntry(DateTime timeStamp, AlarmId id, bool isActive)
        {
            this.timeStamp = timeStamp;
            this.id = id;
            acknowledge = isActive;
        }

        public DateTime TimeStamp
        {
            get { return timeStamp; }
        }

        public AlarmId Id
        {
            get { return id; }
        }

        /// <summary>
        /// The record's flag bit (bit 4 of the record's code).
        /// </summary>
        public bool Acknowledge
        {
            get { return acknowledge; }
        }
    }
}
