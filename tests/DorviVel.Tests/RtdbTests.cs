/*
 * Checks the real-time database chain: the shipped demo database loaded into DemoStorage and read
 * through RealTimeDataBase into DataManager and view models, the XML export and import of values
 * and ranges, the demo board's mode and clock, the week-program word encoding, the raw converters
 * and row change reporting. Values travel as ParameterRawData, a name with a raw value, into
 * RealTimeDataBase.SetNewData, whose rows then expose typed Data.
 */
using System;
using System.IO;
using System.Linq;
using System.Resources;
using System.Xml.Linq;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Utils;
using Valbetra.Dornezo.Configurator.ViewModels;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;
using Xunit;
using Range = Valbetra.Dornezo.Rtdb.Models.Range;

namespace DorviVel.Tests
{
    public class RtdbTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so each test gets its own
        /// RtdbConstStorage, shared by the database, storage and handlers it creates.
        /// </summary>
        private readonly RtdbConstStorage config = new RtdbConstStorage();

        private static XDocument LoadShippedDatabase(string name)
        {
            // the WPF resource behind pack://application:,,,/DorviVel;component/Resource/rtdb/<name>
            var resources = new ResourceManager("DorviVel.g", typeof(DataManager).Assembly);
            // WPF build resources are stored under lowercased paths in the assembly's .g resource
            // set, hence ToLowerInvariant; the stream is closed once XDocument.Load has read it
            // whole.
            using (var stream = resources.GetStream(("resource/rtdb/" + name).ToLowerInvariant()))
            {
                return XDocument.Load(stream);
            }
        }

        [Fact]
        public void ShippedDemoDatabaseReachesTheDataManagerThroughDemoStorageAndRtdb()
        {
            var rtdb = new RealTimeDataBase(config);
            var dataManager = new DataManager(rtdb);
            dataManager.Init();
            var fans = new CalibrationFansStatusViewModel();
            fans.SetDepending(dataManager);

            // as DemoBoradCommunicator.DoWork loads it
            var storage = new DemoStorage(config);
            // Each imported parameter is written into the demo storage, which then answers the
            // reads made for every ParameterNames value below, whether or not the file set it.
            foreach (var prd in new XmlRtdbHandler().Import(LoadShippedDatabase("RtdbDemo.xml")).Data)
                storage.SetValue(prd);

            // as GeneralController.Init reads every parameter once and hands the values to the RTDB
            foreach (ParameterNames name in Enum.GetValues(typeof(ParameterNames)))
                rtdb.SetNewData(new ParameterRawData(name, storage.GetValue(name)));

            Assert.Equal(21.6f, dataManager.T3.Value);
            Assert.Equal("Aerastar Demo", dataManager.BoardName.Value);
            Assert.Equal(BoardBusinessLogicStates.WeekProgram, dataManager.CurrentBLState.Value);
            Assert.Equal(config.DbGenerationId, rtdb.RTDBgenerateVers.Data);

            // the clock as the board-info page shows it: the demo board's own date, not 1970
            Assert.Equal(new DateTime(2017, 3, 1), ((double)dataManager.BrdDateTime.Value).UnixTimeStampToDateTime().ToUniversalTime().Date);
            // the network page's static address (DHCP off), the fan-status panel's pressures in pascal
            var ip = new IpAddressViewModel();
            ip.SetValue(dataManager.DefIpAddr.Value);
            Assert.Equal(new byte[] { 192, 168, 1, 10 }, new[] { ip.Data0, ip.Data1, ip.Data2, ip.Data3 });
            Assert.Equal(new[] { "177", "196" }, new[] { fans.SupplyPressure, fans.ExhaustPressure });
            // the house page's isolation choice is enabled when step 1's ratio is one of the customer's presets
            var step1 = new FanStepViewModel(ParameterNames.FANStep1Setting, "1");
            step1.UpdateValue(dataManager.FANStep1Setting.Value);
            var customer = new XmlSettingsHandler().OpenCustomerSystemSettings(XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "resource", "systemSettings", "CustomerSettings.xml")));
            // The ratio computed from the demo value of FANStep1Setting must equal the ratio of at
            // least one house preset in the shipped customer settings.
            Assert.Contains(customer.HousesSettings.Values, h => h.SpeedRatio == step1.SpeedRatio);
        }

        [Fact]
        public void ExportedDatabaseImportsBackAndAFileOfAnotherRtdbIdIsToldApart()
        {
            var rtdb = new RealTimeDataBase(config);
            rtdb.SetNewData(new ParameterRawData(ParameterNames.RTDBgenerateVers, config.DbGenerationId.ToRaw()));
            rtdb.SetNewData(new ParameterRawData(ParameterNames.RamIdxBypassTmin, 17.5f.ToRaw()));
            rtdb.SetNewData(new ParameterRawData(ParameterNames.MRW_CALIBR_STATE, (-4).ToRaw()));
            var range = new Range(ParameterNames.RamIdxBypassTmin) { Min = "10", Max = "22.5" };
            var handler = new XmlRtdbHandler();

            // Export gets the generation id, the whole row buffer and the ranges; the document is
            // turned into text and parsed again, so the round trip covers the file form and not
            // only the XDocument in memory.
            var xdoc = handler.Export(config.DbGenerationId, rtdb.GetBuffer(), new[] { range });
            var result = handler.Import(XDocument.Parse(xdoc.ToString()));

            Assert.Equal(rtdb.RTDBgenerateVers.Data, result.RtdbId);
            Assert.Equal(17.5f.ToRaw().RawValue, result.Data.Single(p => p.Name == ParameterNames.RamIdxBypassTmin).Data.RawValue);
            // -4 is kept as its 32-bit two's-complement pattern, 0xFFFFFFFC, and 17.5 as the
            // float's raw bits.
            Assert.Equal(0xFFFFFFFCu, result.Data.Single(p => p.Name == ParameterNames.MRW_CALIBR_STATE).Data.RawValue);
            var imported = result.Ranges.Single();
            Assert.Equal(new[] { "10", "22.5" }, new[] { imported.Min, imported.Max });

            // only writable parameters go back to the board
            var writable = handler.OnlyWritable(result, config);
            Assert.Contains(writable, p => p.Name == ParameterNames.RamIdxBypassTmin);
            Assert.DoesNotContain(writable, p => p.Name == ParameterNames.TEMPERATURE_1);
            // the shipped demand-mode file, which DemandModeViewModel writes to the board, holds only writable parameters
            var demandMode = handler.Import(LoadShippedDatabase("RtdbDemandModeA1.xml"));
            // Equal counts mean OnlyWritable dropped nothing from the demand-mode file.
            Assert.Equal(demandMode.Data.Count(), handler.OnlyWritable(demandMode, config).Length);

            // Import reports the file's rtdbId without rejecting the file; telling the files apart
            // rests on comparing that id with the database's generation.
            xdoc.Root.SetAttributeValue("rtdbId", config.DbGenerationId + 1);
            Assert.NotEqual(rtdb.RTDBgenerateVers.Data, handler.Import(xdoc).RtdbId);
        }

        [Fact]
        public void DemoStorageTakesARequestedModeAsTheBoardsState()
        {
            var storage = new DemoStorage(config);

            // as GeneralController writes a mode chosen on the main tab
            storage.SetValue(new ParameterRawData(ParameterNames.MASTER_REQUEST, ((uint)BoardBusinessLogicStates.Fireplace).ToRaw()));

            // One write of MASTER_REQUEST changes two read values: the business-logic state and
            // the SCLC state both become Fireplace.
            Assert.Equal((uint)BoardBusinessLogicStates.Fireplace, storage.GetValue(ParameterNames.CurrentBLState).RawValue);
            Assert.Equal((uint)SclcStates.Fireplace, storage.GetValue(ParameterNames.SclcStateActive).RawValue);
        }

        [Fact]
        public void DemoBoardClockIsSetByAWriteAndAdvancesOnEveryRead()
        {
            var storage = new DemoStorage(config);

            storage.SetValue(new ParameterRawData(ParameterNames.NOW, 1000u.ToRaw()));

            // NOW and BrdDateTime share one clock that advances by one on every read: after the
            // write of 1000 the first read gives 1001 and the next 1002, so the order of these
            // reads matters.
            Assert.Equal(1001u, storage.GetValue(ParameterNames.BrdDateTime).RawValue);
            Assert.Equal(1002u, storage.GetValue(ParameterNames.NOW).RawValue);
        }

        [Fact]
        public void WeekProgramEncodesIntoBoardWordsAndDecodesBackTheSame()
        {
            var program = new DayProgram();
            // Hour h gets state h % 10, so states 0 to 9 repeat and every state fits in four bits.
            for (byte hour = 0; hour < 24; hour++)
                program.Add((Hours)hour, (WeekProgramHourState)(hour % 10));

            var words = DayProgramUtility.Convert(program, DayOfWeek.Tuesday).ToArray();

            // written as WEEKLYPROG_TUE_*, read back as P2PW1..3 (BoardCommunicator)
            Assert.Equal(new[] { ParameterNames.P2PW1, ParameterNames.P2PW2, ParameterNames.P2PW3 }, words.Select(w => w.Name));
            // Eight hours go into each 32-bit word, four bits an hour, with the first hour in the
            // top nibble: hours 0 to 7 with states 0 to 7 give 0x01234567.
            Assert.Equal(0x01234567u, words[0].Data.RawValue);
            Assert.Equal(program, DayProgramUtility.Convert(words[0], words[1], words[2]));
        }

        [Fact]
        public void ConverterRoundTripsUIntIntFloatAndAUtf8Name()
        {
            var rtdb = new RealTimeDataBase(config);
            rtdb.SetNewData(new ParameterRawData(ParameterNames.FWVersion, 0x0202082Fu.ToRaw()));
            rtdb.SetNewData(new ParameterRawData(ParameterNames.MRW_CALIBR_STATE, (-7).ToRaw()));
            rtdb.SetNewData(new ParameterRawData(ParameterNames.RamIdxBypassTmax, 23.25.ToRaw()));

            Assert.Equal(0x0202082Fu, rtdb.FWVersion.Data);
            // The version word is read as four bytes, high to low: 0x02, 0x02, 0x08, 0x2F give
            // 2.2.8.47.
            Assert.Equal("2.2.8.47", rtdb.FWVersion.Data.GetFirmvareVersion());
            // The SupplyFlowImbalance row carries the value written as MRW_CALIBR_STATE, and ToRaw
            // on the row gives back the same raw pattern.
            Assert.Equal(-7, rtdb.SupplyFlowImbalance.Data);
            Assert.Equal((-7).ToRaw().RawValue, RtdbDataConverter.ToRaw(rtdb.SupplyFlowImbalance).RawValue);
            Assert.Equal(23.25f, rtdb.BypassTmax.Data);

            var raw = new uint[8];
            "Küche 2".Utf8StringToRaw().CopyTo(raw, 0);
            // The name takes eight UTF-8 bytes (ü takes two), well inside the eight 32-bit words;
            // the zero words after it must not show up in the string read back.
            Assert.Equal("Küche 2", RtdbDataConverter.ToUtf8String(raw));
        }

        [Fact]
        public void RowReportsEveryUpdateAndTheRtdbSkipsHolesOfFailedReads()
        {
            var rtdb = new RealTimeDataBase(config);
            var updates = 0;
            rtdb.NumOfWeekProgram.Changed += row => updates++;

            rtdb.SetNewData(new ParameterRawData(ParameterNames.Current_week_program, 3u.ToRaw()));
            // A null entry stands for a failed read; SetNewData must pass over it without throwing
            // or raising Changed.
            rtdb.SetNewData(null);
            rtdb.SetNewData(new ParameterRawData(ParameterNames.UsrNumOfWP, 3u.ToRaw()));

            // The two updates come from the two non-null writes, Current_week_program and
            // UsrNumOfWP, both of which feed the NumOfWeekProgram row.
            Assert.Equal(2, updates);
            Assert.Equal(3u, rtdb.NumOfWeekProgram.Data);
        }
    }
}
