/*
 * Holds one calibration log record that cannot change after construction: its time, the exhaust
 * and inlet fan speeds, and its event. Status exposes the event as a plain integer.
 */
using System;

namespace Valbetra.Dornezo.Rtdb.Logs
{
    /// <summary>
    /// A record of the calibration log: fan speeds reached and the event's code (bit 0 set = failed).
    /// </summary>
    public class CalibrationLogEntry
    {
        private readonly DateTime timeStamp;

        private readonly int exhaustSpeed;

        private readonly int inletSpeed;

        private readonly CalibrationLogEventType eventType;

        public CalibrationLogEntry(DateTime timeStamp, int exhaustSpeed, int inletSpeed, CalibrationLogEventType eventType)
        {
            this.timeStamp = timeStamp;
            this.exhaustSpeed = exhaustSpeed;
            this.inletSpeed = inletSpeed;
            this.eventType = eventType;
        }

        public DateTime TimeStamp
        {
            get { return timeStamp; }
        }

        public int ExhaustSpeed
        {
            get { return exhaustSpeed; }
        }

        public int InletSpeed
        {
            get { return inletSpeed; }
        }

        public int Status
        {
            // The cast gives the enum's number: SetDuty reads as 0 and ButtonDecrease as 1,
            // because the enum sets no explicit values.
            get { return (int)eventType; }
        }
    }
}
