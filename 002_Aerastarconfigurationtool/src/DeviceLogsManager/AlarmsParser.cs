/*
 * Decodes an alarm log read as 16-bit words into an AlarmStorage: a header of active and total
 * counts, then 5-byte records of a 4-byte timestamp and one status byte. ParseData walks that
 * layout and ParseEntry decodes each record.
 */
using System;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb.Logs;
using Ektos.Communication.Modbus.DataTypes;
using NLog;

namespace Valbetra.Dornezo.Configurator.DeviceLogsManager {
    public class AlarmsParser{
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The low nibble is the alarm id and bit 4 is the active flag; e.g. 0x13 gives id 3,
        /// active.
        /// </summary>
        public AlarmLogEntry ParseEntry(int timeStamp, ushort value){
            int alarmId = value & 0x0F;
            bool isActive = Convert.ToBoolean((value >> 4) & 0x01);

            return new AlarmLogEntry(DateTimeConverter.UnixTimeStampToDateTime(timeStamp), (AlarmId) alarmId, isActive);
        }
        public AlarmStorage ParseData(Word[] inputBuffer){
            if (inputBuffer == null){
                return null;
            }
            AlarmLogEntry[] entryies;
            AlarmLogHeader header;
            try {
                // Each word adds two bytes in BitConverter's machine byte order, so byte offsets
                // are twice the word indexes.
                var data = new byte[inputBuffer.Length*2];
                for (int i = 0; i < inputBuffer.Length; i++){
                    Array.Copy(BitConverter.GetBytes((ushort) inputBuffer[i]), 0, data, i*2, 2);
                }
                int position = 0;
                // Each count spans two words, low word first; e.g. words 5 and 1 give 65541.
                int activeErrors = (int) inputBuffer[position] + (((int) inputBuffer[position+1])*0x10000);
                position += 2;
                int allErrors = (int) inputBuffer[position] + (((int) inputBuffer[position+1])*0x10000);
                // Records start at byte 8, after the four header words.
                position = 8;
                if (allErrors != 0){
                    if (allErrors==100){
                        // Only a total of exactly 100 sizes the array by payload; e.g. 28 words
                        // are 56 bytes, giving (56-8)/5 = 9 entries.
                        int count = (data.Length-8)/5;
                        entryies = new AlarmLogEntry[count];
                        for (int i = activeErrors; i < count; i++){
                            int dt = BitConverter.ToInt32(data, position);
                            position+=4;
                            entryies[i] = ParseEntry(dt, data[position++]);
                        }
                    }else{
                        int count = activeErrors;
                        entryies = new AlarmLogEntry[count];
                    }
                    header = new AlarmLogHeader(activeErrors, allErrors);
                    // Active records fill indexes from 0, read from wherever position was left.
                    for (int i = 0; i < activeErrors; i++){
                        int dt = BitConverter.ToInt32(data,position);
                        position+=4;
                        entryies[i] = ParseEntry(dt, data[position++]);
                    }
                }else{
                    // A zero total yields storage with a null header and null entries.
                    entryies = null;
                    header = null;
                }
            }catch (Exception ex){
                logger.Error("Alarm parsing error",ex);
                return null;
            }

            return new AlarmStorage(header, entryies);
        }
    }
}
