/*
 * Turns a buffer of 16-bit words read from the device's history log into a HistoryStorage of
 * timestamped entries. ParseData reads a two-word header that gives the value count per record and
 * a memory offset. It then walks fixed-size records, each two timestamp words plus that many
 * values, and drops records whose timestamp is blank or earlier than 2015. Each kept record goes
 * through ParseEntry, which pairs 17 raw values with their parameter names as UIntParam or
 * FloatParam. A null buffer gives null, and so does any exception during the walk, after it is
 * logged and shown in an error dialog.
 */
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Logs;
using System;
using System.Collections.Generic;
using Ektos.Communication.Modbus.DataTypes;
using Valbetra.Dornezo.Rtdb.Models;

namespace Valbetra.Dornezo.Configurator.DeviceLogsManager
{
    public class HistoryParser
    {
        #region Methods

        /// <summary>
        /// Builds one entry from 17 ushort values in a fixed order. Eight of them become UIntParam:
        /// HALByp_F, HALByp_R, HALDI1, HALDI2, RamIdxRh3Corrected, VOC, HACCO2Val and
        /// PreheaterDutyCycle. The other nine become FloatParam: the five RamIdxT slots, two
        /// HALPressIN and two HALTaho. Each is tagged with its ParameterNames key. RamIdxT5 comes
        /// before RamIdxT1 to RamIdxT4 in the parameter order, matching the word order ParseData
        /// passes. The int timestamp is converted as Unix seconds by DateTimeConverter.
        /// </summary>
        public HistoryLogEntry ParseEntry(int timeStamp, ushort prmHalBypF, ushort prmHalBypR, ushort prmHALDI1, ushort prmHALDI2, ushort prmRamIdxT5, ushort prmRamIdxT1, ushort prmRamIdxT2, ushort prmRamIdxT3, ushort prmRamIdxT4, ushort prmHalPressIN1, ushort prmHALPressIN2, ushort prmHALTaho1, ushort prmHALTaho2, ushort prmRamIdxRh3Corrected, ushort prmVOC, ushort prmHACCO2Val, ushort prmPreheaterDutyCycle)
        {
            return new HistoryLogEntry(DateTimeConverter.UnixTimeStampToDateTime(timeStamp))
            {
                HALByp_F = new UIntParam(prmHalBypF, ParameterNames.HALByp_F),
                HALByp_R = new UIntParam(prmHalBypR, ParameterNames.HALByp_R),
                HALDI1 = new UIntParam(prmHALDI1, ParameterNames.HALDI1),
                HALDI2 = new UIntParam(prmHALDI2, ParameterNames.HALDI2),
                RamIdxT5 = new FloatParam(prmRamIdxT5, ParameterNames.Temp5),
                RamIdxT1 = new FloatParam(prmRamIdxT1, ParameterNames.Temp1),
                RamIdxT2 = new FloatParam(prmRamIdxT2, ParameterNames.Temp2),
                RamIdxT3 = new FloatParam(prmRamIdxT3, ParameterNames.Temp3),
                RamIdxT4 = new FloatParam(prmRamIdxT4, ParameterNames.Temp4),
                HALPressIN1 = new FloatParam(prmHalPressIN1, ParameterNames.HalPressIN1),
                HALPressIN2 = new FloatParam(prmHALPressIN2, ParameterNames.HalPressIN2),
                HALTaho1 = new FloatParam(prmHALTaho1, ParameterNames.HalTaho1),
                HALTaho2 = new FloatParam(prmHALTaho2, ParameterNames.HalTaho2),
                RamIdxRh3Corrected = new UIntParam(prmRamIdxRh3Corrected, ParameterNames.HumidityFeed),
                VOC = new UIntParam(prmVOC, ParameterNames.VOC),
                HACCO2Val = new UIntParam(prmHACCO2Val, ParameterNames.CO2),
                PreheaterDutyCycle = new UIntParam(prmPreheaterDutyCycle, ParameterNames.HeatControlOn)
            };
        }

        /// <summary>
        /// Same mapping, names and parameter types as the ushort overload, but built from RawData
        /// values.
        /// </summary>
        public HistoryLogEntry ParseEntry(int timeStamp, RawData prmHALBypF, RawData prmHALBypR, RawData prmHALDI1, RawData prmHALDI2, RawData prmRamIdxT5, RawData prmRamIdxT1, RawData prmRamIdxT2, RawData prmRamIdxT3, RawData prmRamIdxT4, RawData prmHALPressIN1, RawData prmHALPressIN2, RawData prmHALTaho1, RawData prmHALTaho2, RawData prmRamIdxRh3Corrected, RawData prmVOC, RawData prmHACCO2Val, RawData prmPreheaterDutyCycle)
        {
            return new HistoryLogEntry(DateTimeConverter.UnixTimeStampToDateTime(timeStamp))
            {
                HALByp_F = new UIntParam(prmHALBypF, ParameterNames.HALByp_F),
                HALByp_R = new UIntParam(prmHALBypR, ParameterNames.HALByp_R),
                HALDI1 = new UIntParam(prmHALDI1, ParameterNames.HALDI1),
                HALDI2 = new UIntParam(prmHALDI2, ParameterNames.HALDI2),
                RamIdxT5 = new FloatParam(prmRamIdxT5, ParameterNames.Temp5),
                RamIdxT1 = new FloatParam(prmRamIdxT1, ParameterNames.Temp1),
                RamIdxT2 = new FloatParam(prmRamIdxT2, ParameterNames.Temp2),
                RamIdxT3 = new FloatParam(prmRamIdxT3, ParameterNames.Temp3),
                RamIdxT4 = new FloatParam(prmRamIdxT4, ParameterNames.Temp4),
                HALPressIN1 = new FloatParam(prmHALPressIN1, ParameterNames.HalPressIN1),
                HALPressIN2 = new FloatParam(prmHALPressIN2, ParameterNames.HalPressIN2),
                HALTaho1 = new FloatParam(prmHALTaho1, ParameterNames.HalTaho1),
                HALTaho2 = new FloatParam(prmHALTaho2, ParameterNames.HalTaho2),
                RamIdxRh3Corrected = new UIntParam(prmRamIdxRh3Corrected, ParameterNames.HumidityFeed),
                VOC = new UIntParam(prmVOC, ParameterNames.VOC),
                HACCO2Val = new UIntParam(prmHACCO2Val, ParameterNames.CO2),
                PreheaterDutyCycle = new UIntParam(prmPreheaterDutyCycle, ParameterNames.HeatControlOn)
            };
        }

        /// <summary>
        /// Variant that takes double for the five RamIdxT values and for RamIdxRh3Corrected, while
        /// the other eleven stay ushort. The target parameter types and names are the same as in
        /// the other overloads.
        /// </summary>
        public HistoryLogEntry ParseEntry(int timeStamp, ushort prmHalBypF, ushort prmHalBypR, ushort prmHALDI1, ushort prmHALDI2, double prmRamIdxT5, double prmRamIdxT1, double prmRamIdxT2, double prmRamIdxT3, double prmRamIdxT4, ushort prmHalPressIN1, ushort prmHALPressIN2, ushort prmHALTaho1, ushort prmHALTaho2, double prmRamIdxRh3Corrected, ushort prmVOC, ushort prmHACCO2Val, ushort prmPreheaterDutyCycle)
        {
            return new HistoryLogEntry(DateTimeConverter.UnixTimeStampToDateTime(timeStamp))
            {
                HALByp_F = new UIntParam(prmHalBypF, ParameterNames.HALByp_F),
                HALByp_R = new UIntParam(prmHalBypR, ParameterNames.HALByp_R),
                HALDI1 = new UIntParam(prmHALDI1, ParameterNames.HALDI1),
                HALDI2 = new UIntParam(prmHALDI2, ParameterNames.HALDI2),
                RamIdxT5 = new FloatParam(prmRamIdxT5, ParameterNames.Temp5),
                RamIdxT1 = new FloatParam(prmRamIdxT1, ParameterNames.Temp1),
                RamIdxT2 = new FloatParam(prmRamIdxT2, ParameterNames.Temp2),
                RamIdxT3 = new FloatParam(prmRamIdxT3, ParameterNames.Temp3),
                RamIdxT4 = new FloatParam(prmRamIdxT4, ParameterNames.Temp4),
                HALPressIN1 = new FloatParam(prmHalPressIN1, ParameterNames.HalPressIN1),
                HALPressIN2 = new FloatParam(prmHALPressIN2, ParameterNames.HalPressIN2),
                HALTaho1 = new FloatParam(prmHALTaho1, ParameterNames.HalTaho1),
                HALTaho2 = new FloatParam(prmHALTaho2, ParameterNames.HalTaho2),
                RamIdxRh3Corrected = new UIntParam(prmRamIdxRh3Corrected, ParameterNames.HumidityFeed),
                VOC = new UIntParam(prmVOC, ParameterNames.VOC),
                HACCO2Val = new UIntParam(prmHACCO2Val, ParameterNames.CO2),
                PreheaterDutyCycle = new UIntParam(prmPreheaterDutyCycle, ParameterNames.HeatControlOn)
            };
        }

        /// <summary>
        /// Returns the seconds from the Unix epoch to dateTime as a double. ParseData uses it to
        /// turn its 2015 cutoff into a number it can compare with record timestamps.
        /// </summary>
        public static double DateTimeToUnixTimestamp(DateTime dateTime)
        {
            // The epoch is built with Unspecified kind, which ToLocalTime treats as UTC, so it is
            // shifted into local time before the subtraction; dateTime is used as given.
            return (dateTime - new DateTime(1970, 1, 1).ToLocalTime()).TotalSeconds;
        }

        public HistoryStorage ParseData(Word[] inputBuffer)
        {
            // A null buffer returns null, the same result callers get after a parse failure, so
            // null alone does not tell the two apart.
            if (inputBuffer == null)
            {
                return null;
            }
            // The cutoff is computed once per call; any record stamped earlier is skipped.
            var dtMin = new DateTime(2015, 1, 1, 0, 0, 0);
            var dtMinUnixTimeStamp = DateTimeToUnixTimestamp(dtMin);

            // Header words: word 0 is the number of value words per record, and word 1 is an
            // offset kept only in the header. These reads are outside the try, so a buffer shorter
            // than two words throws to the caller instead of showing the error dialog.
            int recordCount = inputBuffer[0].Value;
            int memoryOffset = inputBuffer[1].Value;
            try
            {
                var entries = new List<HistoryLogEntry>();

                var header = new HistoryLogHeader(recordCount, memoryOffset);

                // Each record is recordCount + 2 words (two timestamp words, then the values) and
                // follows the two header words. Example: recordCount 17 with a 59-word buffer
                // gives (59 - 2) / 19 = 3 records, starting at words 2, 21 and 40. Leftover words
                // that do not fill a whole record are ignored.
                int records = (inputBuffer.Length - 2) / (recordCount + 2);
                for (int i = 0; i < records; i++)
                {
                    int recordOffset = 2 + (i * (recordCount + 2));

                    if (recordOffset + 17 > inputBuffer.Length)
                    {
                        break;
                    }

                    // The timestamp is stored low word first, and the high word is shifted into
                    // the top 16 bits of an int. Example: low 2 and high 1 give 65538. A high word
                    // of 0x8000 or more makes the int negative, and two all-ones words give -1.
                    ushort timeStampLow = inputBuffer[recordOffset].Value;
                    int timeStampHigh = inputBuffer[recordOffset + 1].Value << 16;
                    int timeStamp = timeStampHigh | timeStampLow;
                    // Skips blank slots (-1) and every record older than the cutoff, which
                    // includes all negative timestamps. Skipped records are left out of the
                    // result, not counted.
                    if (timeStamp != -1 && timeStamp >= dtMinUnixTimeStamp)
                    {
                        // Passes the 17 words after the timestamp in order, HALByp_F at offset 2
                        // through PreheaterDutyCycle at offset 18, so the record layout must match
                        // ParseEntry's parameter order. Any values beyond these 17 in a longer
                        // record are not read.
                        entries.Add(ParseEntry(timeStamp,
                                               inputBuffer[recordOffset + 2].Value,
                                               inputBuffer[recordOffset + 3].Value,
                                               inputBuffer[recordOffset + 4].Value,
                                               inputBuffer[recordOffset + 5].Value,
                                               inputBuffer[recordOffset + 6].Value,
                                               inputBuffer[recordOffset + 7].Value,
                                               inputBuffer[recordOffset + 8].Value,
                                               inputBuffer[recordOffset + 9].Value,
                                               inputBuffer[recordOffset + 10].Value,
                                               inputBuffer[recordOffset + 11].Value,
                                               inputBuffer[recordOffset + 12].Value,
                                               inputBuffer[recordOffset + 13].Value,
                                               inputBuffer[recordOffset + 14].Value,
                                               inputBuffer[recordOffset + 15].Value,
                                               inputBuffer[recordOffset + 16].Value,
                                               inputBuffer[recordOffset + 17].Value,
                                               inputBuffer[recordOffset + 18].Value
                                               ));
                    }

                }
                // Entries keep their buffer order; no sorting happens here.
                return new HistoryStorage(header, entries);
            }
            catch (Exception e)
            {
                // Any exception in the record walk is logged, shown in a modal message box with
                // its message appended, and turned into a null result.
                NLog.LogManager.GetCurrentClassLogger().Error("Hystory log parse error", e);
                ViewModels.CustomMessageBox.Show(Properties.Resources.ErrorMessage_HystoryLogCanNotParse + e.Message, Properties.Resources.ErrorMessageDialogTitel, System.Windows.MessageBoxButton.OK);
                return null;
            }
        }
        #endregion Methods
    }
}
