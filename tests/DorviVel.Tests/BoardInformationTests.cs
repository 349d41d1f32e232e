using System;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Properties;
using Valbetra.Dornezo.Configurator.ViewModels;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;
using Xunit;

namespace DorviVel.Tests
{
    /// <summary>
    /// What the main window shows of the board: the progress of a load, the serial number, the firmware version.
    /// </summary>
    public class BoardInformationTests
    {
        /// <summary>
        /// xUnit makes a new instance of this class for each test, so every test starts with an
        /// RTDB and a DataManager of its own.
        /// </summary>
        private readonly RealTimeDataBase rtdb = new RealTimeDataBase(new RtdbConstStorage());

        private readonly DataManager dataManager;

        public BoardInformationTests()
        {
            // as GeneralController.Init joins them; a value read from the board is set into the RTDB
            dataManager = new DataManager(rtdb);
            dataManager.Init();
        }

        [Fact]
        public void ProgressPanelShowsALoadFromItsStartToItsEnd()
        {
            // Program registers the panel as an observer; GeneralController notifies as the history log loads
            var distributor = new ActionDistributor();
            var panel = new BoardCommunicationViewModel();
            distributor.RegisterObserver(panel);

            // A history load starts at 0 %, and the panel's message follows the load type given
            // here.
            distributor.Notify(ApplicationEventTypes.LoadStarted, new LoadStartedEventArgs(TargetLoadTypes.HistoryDatabase));
            Assert.True(panel.IsShown);
            Assert.Equal(0, panel.Progress);

            distributor.Notify(ApplicationEventTypes.LoadProgressChanged, new LoadProgressChangedEventArgs(60));
            Assert.Equal(60, panel.Progress);
            Assert.Equal(Resources.BoardCommunication_Load_HistoryLog, panel.Message);

            distributor.Notify(ApplicationEventTypes.LoadFinished, new InformedEventArgs());
            Assert.False(panel.IsShown);
        }

        [Fact]
        public void SerialNumberIsShownPlainOrInTheCustomersFormatAndAnEntryOutOfTheFormatIsRejected()
        {
            // 123456789012345 in the board's two registers; BoardInfoViewModal shows FormatedValue and
            // refuses (with a message) an entered number ConvertToLong throws on
            rtdb.SetNewData(new ParameterRawData(ParameterNames.BoardSerialNum2, 0x7048u.ToRaw()));
            // The high half goes to Num2 and the low half to Num1: 0x7048 × 2^32 + 0x860DDF79 =
            // 123456789012345.
            rtdb.SetNewData(new ParameterRawData(ParameterNames.BoardSerialNum1, 0x860DDF79u.ToRaw()));

            // The plain format pads the 15 digits with a zero to 16.
            Assert.Equal("0123456789012345", dataManager.BoardSerNum.FormatedValue);
            Assert.Equal(123456789012345ul, SystemNumberRtdbDataHandler.ConvertToLong(dataManager.BoardSerNum.FormatedValue));
            // Under CustomerID 0, a hyphen makes the entry invalid.
            Assert.Throws<FormatException>(() => SystemNumberRtdbDataHandler.ConvertToLong("0123-4567"));

            // CustomerID is static and shared by every test, so the finally block puts it back to
            // 0 even when an assert fails.
            SystemNumberRtdbDataHandler.CustomerID = 2;
            try
            {
                // The same low half is written again under CustomerID 2. The number stays
                // 123456789012345; only its text changes.
                rtdb.SetNewData(new ParameterRawData(ParameterNames.BoardSerialNum1, 0x860DDF79u.ToRaw()));

                Assert.Equal("3730-123-456789-7738012345", dataManager.BoardSerNum.FormatedValue);
                // The customer's text reads back to the same number, so a shown value can be
                // entered again unchanged.
                Assert.Equal(123456789012345ul, SystemNumberRtdbDataHandler.ConvertToLong(dataManager.BoardSerNum.FormatedValue));
                // One letter among the digits is enough for a FormatException.
                Assert.Throws<FormatException>(() => SystemNumberRtdbDataHandler.ConvertToLong("3730-12x-456789-7738012345"));
            }
            finally
            {
                SystemNumberRtdbDataHandler.CustomerID = 0;
            }
        }

        [Fact]
        public void SoftwareTabShowsTheFirmwareVersionOneBytePerPart()
        {
            string shown = null;
            // as GeneralController.Init hands it to SoftwareUpgradeViewModel.FirmwareVersion
            dataManager.FirmwareVer.Changed += () => shown = dataManager.FirmwareVer.Value.GetFirmvareVersion();

            // One byte per part, high byte first: 0x02, 0x03, 0x08 and 0x3A give 2.3.8.58.
            rtdb.SetNewData(new ParameterRawData(ParameterNames.FWVersion, 0x0203083Au.ToRaw()));

            Assert.Equal("2.3.8.58", shown);
        }
    }
}
