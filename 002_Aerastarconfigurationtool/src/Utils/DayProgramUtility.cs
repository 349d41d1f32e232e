/*
 * Translates a day's hourly program to and from three 32-bit raw parameter values, using 4 bits
 * per hour and 8 hours per value. Convert(first, second, third) unpacks raw data into a DayProgram
 * through Fill. Convert(dp, dow) packs a DayProgram the other way and tags the three results with
 * that weekday's parameter names from PrmMap. The two directions share the same nibble order, so a
 * packed day unpacks to the same hour states.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;

namespace Valbetra.Dornezo.Configurator.Utils
{
    static class DayProgramUtility
    {
        enum TetraOfData
        {
            First, Second, Third
        }

        /// <summary>
        /// Gives each weekday the three parameter names that carry its first, second and third
        /// group of eight hours. All seven DayOfWeek values are present, so the lookup in
        /// Convert(dp, dow) finds every defined day.
        /// </summary>
        static readonly Dictionary<DayOfWeek, PrmNames> PrmMap = new Dictionary
            <DayOfWeek, PrmNames>
        {
            {
                DayOfWeek.Monday, new PrmNames(
                                         ParameterNames.WEEKLYPROG_MON_00_06,
                                         ParameterNames.WEEKLYPROG_MON_06_12,
                                         ParameterNames.WEEKLYPROG_MON_12_18)
            }
            ,
            {
                DayOfWeek.Tuesday, new PrmNames(
                                           ParameterNames.WEEKLYPROG_TUE_00_06,
                                           ParameterNames.WEEKLYPROG_TUE_06_12,
                                           ParameterNames.WEEKLYPROG_TUE_12_18)
            }
            ,
            {
                DayOfWeek.Wednesday,
                new PrmNames(
                        ParameterNames.WEEKLYPROG_WED_00_06,
                        ParameterNames.WEEKLYPROG_WED_06_12,
                        ParameterNames.WEEKLYPROG_WED_12_18)
            }
            ,
            {
                DayOfWeek.Thursday, new PrmNames(
                                            ParameterNames.WEEKLYPROG_THU_00_06,
                                            ParameterNames.WEEKLYPROG_THU_06_12,
                                            ParameterNames.WEEKLYPROG_THU_12_18)
            }
            ,
            {
                DayOfWeek.Friday, new PrmNames(
                                          ParameterNames.WEEKLYPROG_FRI_00_06,
                                          ParameterNames.WEEKLYPROG_FRI_06_12,
                                          ParameterNames.WEEKLYPROG_FRI_12_18)
            }
            ,
            {
                DayOfWeek.Saturday,
                new PrmNames(
                        ParameterNames.WEEKLYPROG_SAT_00_06,
                        ParameterNames.WEEKLYPROG_SAT_06_12,
                        ParameterNames.WEEKLYPROG_SAT_12_18)
            }
            ,
            {
                DayOfWeek.Sunday, new PrmNames(
                                          ParameterNames.WEEKLYPROG_SUN_00_06,
                                          ParameterNames.WEEKLYPROG_SUN_06_12,
                                          ParameterNames.WEEKLYPROG_SUN_12_18)
            }
        };

        /// <summary>
        /// The three raw values fill hours 0–7, 8–15 and 16–23 in turn. Only the low 32 bits of
        /// each RawValue are used, because Fill takes a uint.
        /// </summary>
        public static DayProgram Convert(ParameterRawData first, ParameterRawData second, ParameterRawData third)
        {
            var dp = new DayProgram();
            Fill(dp, first.Data.RawValue, TetraOfData.First);
            Fill(dp, second.Data.RawValue, TetraOfData.Second);
            Fill(dp, third.Data.RawValue, TetraOfData.Third);
            return dp;
        }
        static void Fill(DayProgram hs, uint data, TetraOfData position)
        {
            // The block's ordinal times 8 gives its first hour: First gives 0, Second gives 8,
            // Third gives 16.
            var pos = (int)position * 8;
            for (int t = 0; t < 8; t++)
            {
                // Hour t of the block comes from the nibble at bit 28 - 4t, so the most
                // significant nibble is the earliest hour. For example, data 0x12000000 with
                // position Second sets hour 8 to state 1, hour 9 to state 2, and hours 10–15 to
                // state 0.
                hs[(Hours)(byte)(t + pos)] = (WeekProgramHourState)(byte)((data >> (28 - (t * 4))) & 15);
            }
        }

        /// <summary>
        /// Packs in reverse of Fill. Hour states are masked to 4 bits and paired into bytes with
        /// the earlier hour in the high nibble. Bytes are then grouped four at a time with the
        /// first byte highest. For 24 hours this gives 12 bytes and 3 ints. The hour count must
        /// split evenly into pairs and then fours, and at least three ints are needed for the
        /// result to be built.
        /// </summary>
        public static IEnumerable<ParameterRawData> Convert(DayProgram dp, DayOfWeek dow)
        {
            var tmpList = dp.Select(h => (byte)h.Value).ToArray();
            var binList = new List<int>();
            var intList = new List<int>();
            // Hours t and t+1 share one byte. For example, states 1 and 2 become 0x12.
            for (int t = 0; t < tmpList.Length; t += 2)
            {
                var f = (tmpList[t] & 15) << 4;
                var s = tmpList[t + 1] & 15;
                var i = f | s;
                binList.Add(i);
            }
            // Four consecutive bytes form one int, most significant first. For example, bytes
            // 0x12, 0x34, 0x56 and 0x78 give 0x12345678, which matches the nibble order Fill
            // reads.
            for (int t = 0; t < binList.Count; t += 4)
            {
                var a = binList[t] << 24;
                var b = binList[t + 1] << 16;
                var c = binList[t + 2] << 8;
                var d = binList[t + 3];
                intList.Add(a | b | c | d);
            }
            var n = PrmMap[dow];

            return new[]
                          {
                              new ParameterRawData (n.First, RtdbDataConverter.ToRaw(intList[0])),
                              new ParameterRawData (n.Second, RtdbDataConverter.ToRaw(intList[1])),
                              new ParameterRawData (n.Third, RtdbDataConverter.ToRaw(intList[2]))
                          };
        }


        struct PrmNames
        {
            public readonly ParameterNames First;
            public readonly ParameterNames Second;
            public readonly ParameterNames Third;
            public PrmNames(ParameterNames f, ParameterNames s, ParameterNames t)
            {
                First = f;
                Second = s;
                Third = t;
            }
        }
    }
}
