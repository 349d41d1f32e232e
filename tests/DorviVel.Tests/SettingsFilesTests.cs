/*
 * Checks that the shipped settings files load: the customer settings with the values the settings
 * pages reset to, the unit files with their matching default databases, and the week programs. The
 * customer and unit settings are also written through XmlSettingsHandler and opened again, to show
 * the writer and reader agree.
 */
using System;
using System.IO;
using System.Linq;
using System.Resources;
using System.Xml.Linq;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Utils;
using Valbetra.Dornezo.Configurator.ViewModels;
using Xunit;

namespace DorviVel.Tests
{
    public class SettingsFilesTests
    {
        // where SystemSettings looks: the application folder + Settings.SysytemSettingsRelativePath
        private static readonly string SystemSettingsFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "resource", "systemSettings");

        private static XDocument LoadShippedResource(string name)
        {
            // the WPF resource behind pack://application:,,,/DorviVel;component/<name>
            var resources = new ResourceManager("DorviVel.g", typeof(XmlSettingsHandler).Assembly);
            // WPF stores build resources under lowercased paths in the assembly's .g resource set,
            // so the name is lowercased; the stream is closed after the document is read whole.
            using (var stream = resources.GetStream(name.ToLowerInvariant()))
            {
                return XDocument.Load(stream);
            }
        }

        [Fact]
        public void ShippedCustomerAndUnitFilesLoadWithTheValuesTheSettingsPagesResetTo()
        {
            var handler = new XmlSettingsHandler();

            var customer = handler.OpenCustomerSystemSettings(XDocument.Load(Path.Combine(SystemSettingsFolder, "CustomerSettings.xml")));

            Assert.Equal(1, customer.TypeReset);
            Assert.Equal(3, customer.prmWeek);
            // The night-mode start is kept as text and must parse as a time of 22 hours.
            Assert.Equal(TimeSpan.FromHours(22), TimeSpan.Parse(customer.prmNightModeStart));
            Assert.Equal(18.0, customer.Tmin.Value);
            // the defrost page edits the minimum efficiency as a fraction (step 0.05, format 0.00)
            Assert.Equal(new[] { 0.0, 1.0, 0.5 }, new[] { customer.MinEfficiency.Minimum, customer.MinEfficiency.Maximum, customer.MinEfficiency.Value });
            Assert.Equal(1000u, customer.SetpointsTable.Medium.Co2.Ppm2);
            Assert.Equal(VocSetPointKind.High, customer.SetpointsTable.High.SetPointKind);
            Assert.NotEqual(customer.HousesSettings[IsolationOfHouseKind.Good].SpeedRatio, customer.HousesSettings[IsolationOfHouseKind.Poor].SpeedRatio);

            // the document the handler writes opens again with the values it was written from
            var written = handler.OpenCustomerSystemSettings(handler.CreateCustomerSystemSettings(customer));
            // CreateCustomerSystemSettings builds the XML document that OpenCustomerSystemSettings
            // reads here, so these values check both sides of the round trip.
            Assert.Equal(new[] { 0.5, 24.0, 18.0 }, new[] { written.MinEfficiency.Value, written.Tmax.Value, written.prmRomIdxAfterHeaterT2SetPoint.Value });
            Assert.Equal(new[] { false, true }, new[] { written.RoomTemp.IsEnabled, written.IsPreheaterInclude });
            Assert.Equal(customer.prmNightModeStart, written.prmNightModeStart);

            // Every Unit_*.xml file in the folder is loaded, and one of them must be unit 1.
            var units = Directory.GetFiles(SystemSettingsFolder, "Unit_*.xml").Select(f => handler.OpenUnitSettings(XDocument.Load(f))).ToArray();
            Assert.Contains(units, u => u.UnitId == 1);
            foreach (var unit in units)
            {
                // Each unit needs a default database file beside it, named after its UnitName.
                Assert.True(File.Exists(Path.Combine(SystemSettingsFolder, string.Format("DefaultRtdb_{0}.xml", unit.UnitName))), unit.UnitName);
                Assert.True(unit.SystemFlowPressureDropTable.Fan1.Max.Flow > unit.SystemFlowPressureDropTable.Fan1.Min.Flow);
                var writtenUnit = handler.OpenUnitSettings(handler.CreateUnitSettings(unit));
                Assert.Equal(new[] { unit.CalibFlowLow, unit.CalibFlowHigh }, new[] { writtenUnit.CalibFlowLow, writtenUnit.CalibFlowHigh });
                Assert.Equal(unit.SupplyFlowImbalance.Minimum, writtenUnit.SupplyFlowImbalance.Minimum);
            }
        }

        [Fact]
        public void ShippedWeekProgramsParseIntoTenProgramsOfSevenDays()
        {
            var programs = WeekProgramsParser.Parse(LoadShippedResource("Resource/WeekPrograms.xml"));

            Assert.Equal(10, programs.Length);
            for (int i = 0; i < programs.Length; i++)
            {
                Assert.Equal((WeekProgramNumbers)i, programs[i].Number);
                // every day of the week falls on exactly one of the program's day programs, hour by hour
                foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
                {
                    // The same program is updated for each day in turn, so the single-match check
                    // also needs every call to clear the mark the previous day's call set.
                    programs[i].UpdateCurrentSelectionByTime(day, (Hours)(byte)12);
                    Assert.Single(programs[i].DayPrograms.SelectMany(dp => dp.HourProgram), h => h.IsCurrent);
                }
                Assert.All(programs[i].DayPrograms, dp => Assert.Equal(24, dp.HourProgram.Count()));
            }
        }
    }
}
