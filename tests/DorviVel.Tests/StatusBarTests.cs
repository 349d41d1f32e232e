using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.ViewModels;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;
using Xunit;

namespace DorviVel.Tests
{
    public class StatusBarTests
    {
        [Fact]
        public void StatusBarOfABoardShowsItsNameAndItsSerialInTheCustomersFormat()
        {
            // as GeneralController.Init joins them in board mode, after the splash took the chosen board's customer id (2)
            var rtdb = new RealTimeDataBase(new RtdbConstStorage());
            var dataManager = new DataManager(rtdb);
            dataManager.Init();
            dataManager.AppInfo.Mode = AppWorkMode.Board;
            var statusBar = new GeneralInformationViewModel();
            ((IRtdbDependent)statusBar).SetDepending(dataManager);
            SystemNumberRtdbDataHandler.CustomerID = 2;
            try
            {
                var name = "Aerastar 400".Utf8StringToRaw();
                for (var i = 0; i < name.Length; i++)
                {
                    rtdb.SetNewData(new ParameterRawData(ParameterNames.BoardName1 + i, name[i].ToRaw()));
                }
                rtdb.SetNewData(new ParameterRawData(ParameterNames.BoardSerialNum2, 53551u.ToRaw()));
                rtdb.SetNewData(new ParameterRawData(ParameterNames.BoardSerialNum1, 656332693u.ToRaw()));

                Assert.Equal("Aerastar 400", statusBar.BoardName);
                Assert.Equal("3730-230-000450-7738000789", statusBar.BoardSerialNumber);
                // the board info and unit-type pages read the shown number back before they write it
                Assert.Equal(230000450000789ul, SystemNumberRtdbDataHandler.ConvertToLong(statusBar.BoardSerialNumber));
            }
            finally
            {
                SystemNumberRtdbDataHandler.CustomerID = 0;
            }
        }
    }
}
