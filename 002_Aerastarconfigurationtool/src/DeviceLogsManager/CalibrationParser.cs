using System;
using System.Collections.Generic;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb.Logs;
using Ektos.Communication.Modbus.DataTypes;

namespace Valbetra.Dornezo.Configurator.DeviceLogsManager
{
    /// <summary>
    /// Reads the board's calibration log: word 0 holds the number of records, then every record takes five words:
    /// time stamp (low word, high word), exhaust fan speed, inlet fan speed and the event's code (bit 0 set = failed).
    /// An erased log reads 0xFFFF.
    /// </summary>
    public class CalibrationParser
    {
        #region Fields

        private const int HeaderLength = 1;
        private const int RecordLength = 5;
        private const int ErasedWord = 0xFFFF;

        #endregion Fields

        #region Methods

        public CalibrationLogEntry ParseEntry(int timeStamp, ushort exhaustSpeed, ushort inletSpeed, ushort code)
        {
            return new CalibrationLogEntry(DateTimeConverter.UnixTimeStampToDateTime(timeStamp), exhaustSpeed, inletSpeed,
                                           (CalibrationLogEventType)code);
        }

        public CalibrationStorage ParseData(Word[] inputBuffer)
        {
            if (inputBuffer == null)
            {
                return null;
            }

            int count = inputBuffer[0].Value;
            // An erased count word means an empty log.
            if (count == ErasedWord)
            {
                count = 0;
            }
            // Only whole records present in the buffer are read, so a short read cannot index past
            // the end. Example: 23 words hold (23 - 1) / 5 = 4 records.
            count = Math.Min(count, (inputBuffer.Length - HeaderLength) / RecordLength);

            var entries = new List<CalibrationLogEntry>();
            for (int i = 0; i < count; i++)
            {
                int recordOffset = HeaderLength + i * RecordLength;

                // Low word first. A high word of 0x8000 or more gives a negative stamp.
                int timeStamp = (inputBuffer[recordOffset + 1].Value << 16) | inputBuffer[recordOffset].Value;
                entries.Add(ParseEntry(timeStamp,
                                       inputBuffer[recordOffset + 2].Value,
                                       inputBuffer[recordOffset + 3].Value,
                                       inputBuffer[recordOffset + 4].Value));
            }

            // The header holds the clamped count, not the raw word.
            return new CalibrationStorage(new CalibrationLogHeader(count), entries);
        }

        #endregion Methods
    }
}
