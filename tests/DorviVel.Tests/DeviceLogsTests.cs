using System;
using System.Collections.Generic;
using System.Linq;
using Ektos.Communication.Modbus.DataTypes;
using Valbetra.Dornezo.Configurator.DeviceLogsManager;
using Valbetra.Dornezo.Configurator.Utils;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb.Logs;
using Xunit;

namespace DorviVel.Tests
{
    public class DeviceLogsTests
    {
        private const int Day = 86400;
        private const int T0 = 1488369600; // 2017-03-01, as the demo board's clock

        private static Word[] Words(params int[] values)
        {
            return values.Select(v => new Word(v)).ToArray();
        }

        // a history record: time stamp (low, high word), bypass F/R, DI1, DI2, T5, T1..T4 (tenths of a degree),
        // pressure inputs (mV), tachometers, humidity, VOC, CO2, preheater duty cycle
        private static int[] HistoryRecord(int timeStamp, int t1)
        {
            return new[] { timeStamp & 0xFFFF, timeStamp >> 16, 1, 0, 0, 1, 200, t1, 180, 216, 90, 2400, 2350, 1450, 1420, 45, 120, 650, 0 };
        }

        // HistoryParser.ParseData can't load here (its catch shows a WPF message box): its records go through
        // ParseEntry as ParseData hands them over, behind the header (record size in words, memory offset)
        private static HistoryStorage ParseHistory(params int[][] records)
        {
            var w = Words(new[] { 17, 0 }.Concat(records.SelectMany(r => r)).ToArray());
            var parser = new HistoryParser();
            var entries = new List<HistoryLogEntry>();
            for (int k = 2; k < w.Length; k += 19)
            {
                entries.Add(parser.ParseEntry(w[k + 1].Value << 16 | w[k].Value,
                    w[k + 2].Value, w[k + 3].Value, w[k + 4].Value, w[k + 5].Value, w[k + 6].Value, w[k + 7].Value,
                    w[k + 8].Value, w[k + 9].Value, w[k + 10].Value, w[k + 11].Value, w[k + 12].Value, w[k + 13].Value,
                    w[k + 14].Value, w[k + 15].Value, w[k + 16].Value, w[k + 17].Value, w[k + 18].Value));
            }
            return new HistoryStorage(new HistoryLogHeader(w[0].Value, w[1].Value), entries);
        }

        [Fact]
        public void AlarmLogIsReadFromTheBoardsBytes()
        {
            // bytes as the board stores them: active and all alarms (32 bits each), then per alarm a 32-bit
            // time stamp and a code (bits 0-3 the alarm, bit 4 set = active); two bytes a register, low byte first
            var bytes = new List<byte>();
            bytes.AddRange(BitConverter.GetBytes(2));
            bytes.AddRange(BitConverter.GetBytes(2));
            bytes.AddRange(BitConverter.GetBytes(T0));
            bytes.Add(0x11);
            bytes.AddRange(BitConverter.GetBytes(T0 - Day));
            bytes.Add(0x04);
            var words = new Word[bytes.Count / 2];
            for (int i = 0; i < words.Length; i++)
                words[i] = new Word(bytes[2 * i] | bytes[2 * i + 1] << 8);

            var log = new AlarmsParser().ParseData(words);

            Assert.Equal(2, log.Header.ActiveErrors);
            Assert.Equal(new[] { AlarmId.Error1, AlarmId.Error4 }, log.Entries.Select(e => e.Id));
            Assert.Equal(new[] { true, false }, log.Entries.Select(e => e.Acknowledge));
            Assert.Equal(DateTimeConverter.UnixTimeStampToDateTime(T0 - Day), log.Entries.Last().TimeStamp);
        }

        [Fact]
        public void HistoryLogIsReadFromTheBoardsWords()
        {
            var log = ParseHistory(HistoryRecord(T0, 215), HistoryRecord(T0 + 600, -35));

            Assert.Equal(2, log.Count);
            var last = log.Entries.Last();
            Assert.Equal(DateTimeConverter.UnixTimeStampToDateTime(T0 + 600), last.TimeStamp);
            Assert.Equal(new[] { 21.5f, -3.5f }, log.Entries.Select(e => e.RamIdxT1.Value));
            Assert.Equal(2.4f, last.HALPressIN1.Value);
            Assert.Equal(650u, last.HACCO2Val.Value);
            Assert.Equal(1u, last.HALByp_F.Value);
        }

        [Fact]
        public void CalibrationLogIsReadFromTheBoardsWords()
        {
            // number of records, then per record: time stamp (low, high word), exhaust speed, inlet speed, event code
            var words = Words(2,
                              T0 & 0xFFFF, T0 >> 16, 50, 45, 0,
                              (T0 + Day) & 0xFFFF, (T0 + Day) >> 16, 60, 15, 1);

            var log = new CalibrationParser().ParseData(words);

            Assert.Equal(2, log.Header.Count);
            Assert.Equal(new[] { 50, 60 }, log.Entries.Select(e => e.ExhaustSpeed));
            Assert.Equal(new[] { 45, 15 }, log.Entries.Select(e => e.InletSpeed));
            Assert.Equal(new[] { 0, 1 }, log.Entries.Select(e => e.Status));
            Assert.Equal(DateTimeConverter.UnixTimeStampToDateTime(T0 + Day), log.Entries.Last().TimeStamp);
        }

        [Fact]
        public void ErasedLogsReadAsEmpty()
        {
            Assert.Equal(0, new CalibrationParser().ParseData(Words(Enumerable.Repeat(0xFFFF, 256).ToArray())).Count);

            var alarms = new AlarmsParser().ParseData(Words(0, 0, 0, 0));
            Assert.Null(alarms.Header);
            Assert.Empty(alarms.Entries);
        }

        [Fact]
        public void HistoryLogWrittenRoundItsMemoryIsSortedByTimeStamp()
        {
            var log = ParseHistory(HistoryRecord(T0 + 1200, 0), HistoryRecord(T0, 0), HistoryRecord(T0 + 600, 0));

            log.SortByTimeStamp();

            var times = log.Entries.Select(e => e.TimeStamp).ToArray();
            Assert.Equal(times.OrderBy(t => t), times);
            Assert.Equal(DateTimeConverter.UnixTimeStampToDateTime(T0), times[0]);
        }

        [Fact]
        public void DemoLoaderDeliversTheLogAfterItsProgress()
        {
            var progress = new List<int>();
            var master = new ProgressMaster();
            master.ProgressChanged += progress.Add;
            var loader = new DemoLogLoader(master);

            Assert.Equal(LogReadRequestResult.Accepted, loader.LoadLog(LogKind.History));
            Assert.Equal(LogReadRequestResult.Rejected, loader.LoadLog(LogKind.Alarm));

            // DemoBoradCommunicator reads a part every second and hands the demo log over when the loader is done
            while (!loader.ReadPart())
            {
            }

            Assert.Equal(new[] { 0, 20, 40, 60, 80, 100 }, progress);
            Assert.Equal(LogKind.History, loader.LogKind);
            Assert.False(loader.ReadPart());

            var log = new HistoryStorageMock();
            var times = log.Entries.Select(e => e.TimeStamp).ToArray();
            Assert.Equal(log.Count, times.Length);
            Assert.Equal(times.OrderBy(t => t), times);
        }
    }
}
