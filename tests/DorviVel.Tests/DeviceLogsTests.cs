using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Ektos.Communication.Core;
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

        // two bytes a register, low byte first
        private static Word[] WordsOfBytes(List<byte> bytes)
        {
            // An odd count drops the last byte (5 bytes give 2 words), which is why the byte lists
            // below are padded to an even length.
            var words = new Word[bytes.Count / 2];
            for (int i = 0; i < words.Length; i++)
                words[i] = new Word(bytes[2 * i] | bytes[2 * i + 1] << 8);
            return words;
        }

        // a board unplugged from its port: every send fails
        private sealed class UnpluggedTransport : ITransport
        {
            public bool IsConnected
            {
                // The transport reports itself connected, so the failure comes from Send.
                get { return true; }
            }

            public void Connect()
            {
            }

            public byte[] Send(byte[] request)
            {
                throw new IOException("The port is closed.");
            }
        }

        [Fact]
        public void AlarmLogIsReadFromTheBoardsBytes()
        {
            // bytes as the board stores them: active and all alarms (32 bits each), then per alarm a 32-bit
            // time stamp and a code (bits 0-3 the alarm, bit 4 set = active)
            var bytes = new List<byte>();
            // Active errors 2, then all alarms 2. BitConverter gives little-endian bytes on
            // x86/x64, which matches the low-byte-first words.
            bytes.AddRange(BitConverter.GetBytes(2));
            bytes.AddRange(BitConverter.GetBytes(2));
            bytes.AddRange(BitConverter.GetBytes(T0));
            // 0x11 has bit 4 set and alarm 1, so it is an active Error1.
            bytes.Add(0x11);
            bytes.AddRange(BitConverter.GetBytes(T0 - Day));
            // 0x04 has bit 4 clear and alarm 4, so it is an inactive Error4.
            bytes.Add(0x04);

            var log = new AlarmsParser().ParseData(WordsOfBytes(bytes));

            Assert.Equal(2, log.Header.ActiveErrors);
            Assert.Equal(new[] { AlarmId.Error1, AlarmId.Error4 }, log.Entries.Select(e => e.Id));
            Assert.Equal(new[] { true, false }, log.Entries.Select(e => e.Acknowledge));
            Assert.Equal(DateTimeConverter.UnixTimeStampToDateTime(T0 - Day), log.Entries.Last().TimeStamp);

            // a full log (100 alarms) fills the whole memory: every record is read, the last ones first
            bytes.Clear();
            bytes.AddRange(BitConverter.GetBytes(1));
            // The header claims 100 alarms, but only three records follow.
            bytes.AddRange(BitConverter.GetBytes(100));
            // Codes 2, 3 and 4 are stored in that order; the parser gives them back as 4, 2, 3.
            for (int code = 2; code <= 4; code++)
            {
                bytes.AddRange(BitConverter.GetBytes(T0 + code));
                bytes.Add((byte)code);
            }
            // This pads 8 + 15 = 23 bytes to 24 so WordsOfBytes keeps the last code.
            bytes.Add(0);

            log = new AlarmsParser().ParseData(WordsOfBytes(bytes));

            Assert.Equal(new[] { AlarmId.Error4, AlarmId.Error2, AlarmId.Error3 }, log.Entries.Select(e => e.Id));
        }

        [Fact]
        public void LogReadOfAnUnpluggedBoardEndsWithNoLogAndAReadStoppedBeforeItRunsIsDropped()
        {
            var logs = new LogsManager(new UnpluggedTransport());
            var readed = new ManualResetEventSlim();
            AlarmLogReadedEventArgs alarms = null;
            logs.AlarmLogReaded += (sender, args) =>
            {
                alarms = args;
                readed.Set();
            };

            // Each start is accepted even right after a stop, and a stopped read raises no
            // AlarmLogReaded within the 500 ms waited.
            Assert.Equal(LogReadRequestResult.Accepted, logs.StartReadAlarms());
            logs.Stop();
            Assert.Equal(LogReadRequestResult.Accepted, logs.StartReadHistory());
            logs.Stop();
            Assert.Equal(LogReadRequestResult.Accepted, logs.StartReadCalibration());
            logs.Stop();
            Assert.False(readed.Wait(500));

            // A read that isn't stopped ends within 30 s with the event raised and no Storage,
            // since every Send threw.
            Assert.Equal(LogReadRequestResult.Accepted, logs.StartReadAlarms());
            Assert.True(readed.Wait(TimeSpan.FromSeconds(30)));
            Assert.Null(alarms.Storage);
        }

        [Fact]
        public void HistoryLogWrittenRoundItsMemoryIsReadInTimeOrder()
        {
            // HistoryParser.ParseData can't load here (its catch shows a WPF message box): it hands each record's
            // words to ParseEntry and the entries, in the order the board's memory holds them, to HistoryStorage.
            // Words: bypass F/R, DI1, DI2, T5, T1..T4 (signed tenths of a degree), pressure inputs (mV),
            // tachometers, humidity, VOC, CO2, preheater duty cycle
            var parser = new HistoryParser();
            // Entries are handed over in memory order, with T0 + 1200 first, and the storage
            // returns them sorted by time.
            var log = new HistoryStorage(new HistoryLogHeader(17, 0), new[]
                {
                    parser.ParseEntry(T0 + 1200, 1, 0, 0, 1, 200, new Word(-35).Value, 180, 216, 90, 2400, 2350, 1450, 1420, 45, 120, 690, 0),
                    parser.ParseEntry(T0, 1, 0, 0, 1, 200, 215, 180, 216, 90, 2400, 2350, 1450, 1420, 45, 120, 650, 0),
                    parser.ParseEntry(T0 + 600, 1, 0, 0, 1, 200, 100, 180, 216, 90, 2400, 2350, 1450, 1420, 45, 120, 670, 0)
                });

            Assert.Equal(new[] { T0, T0 + 600, T0 + 1200 }.Select(t => DateTimeConverter.UnixTimeStampToDateTime(t)),
                         log.Entries.Select(e => e.TimeStamp));
            // These come from 215, 100 and -35 tenths of a degree.
            Assert.Equal(new[] { 21.5f, 10f, -3.5f }, log.Entries.Select(e => e.RamIdxT1.Value));
            Assert.Equal(new[] { 650u, 670u, 690u }, log.Entries.Select(e => e.HACCO2Val.Value));
            var last = log.Entries.Last();
            // 2400 mV reads as 2.4.
            Assert.Equal(2.4f, last.HALPressIN1.Value);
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
            // 256 words of 0xFFFF, as in erased memory, give no calibration records.
            Assert.Equal(0, new CalibrationParser().ParseData(Words(Enumerable.Repeat(0xFFFF, 256).ToArray())).Count);

            // An alarm log of zeros gives no header and no entries.
            var alarms = new AlarmsParser().ParseData(Words(0, 0, 0, 0));
            Assert.Null(alarms.Header);
            Assert.Empty(alarms.Entries);
        }

        [Fact]
        public void DemoLoaderDeliversTheLogAfterItsProgress()
        {
            var progress = new List<int>();
            var master = new ProgressMaster();
            master.ProgressChanged += progress.Add;
            var loader = new DemoLogLoader(master);

            Assert.Equal(LogReadRequestResult.Accepted, loader.LoadLog(LogKind.History));
            // Only one log loads at a time, so a second load is rejected while the first runs.
            Assert.Equal(LogReadRequestResult.Rejected, loader.LoadLog(LogKind.Alarm));

            // DemoBoradCommunicator reads a part every second and hands the demo log over when the loader is done
            while (!loader.ReadPart())
            {
            }

            // There are six reports in steps of 20 from 0 to 100. ReadPart returns true on the
            // part that ends the load and false once the load is over.
            Assert.Equal(new[] { 0, 20, 40, 60, 80, 100 }, progress);
            Assert.Equal(LogKind.History, loader.LogKind);
            Assert.False(loader.ReadPart());

            var log = new HistoryStorageMock();
            var times = log.Entries.Select(e => e.TimeStamp).ToArray();
            Assert.Equal(log.Count, times.Length);
            // The demo history log gives one entry per record, in time order.
            Assert.Equal(times.OrderBy(t => t), times);
        }
    }
}
