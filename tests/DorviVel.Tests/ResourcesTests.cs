using System.Globalization;
using System.Linq;
using System.Reflection;
using Valbetra.Dornezo.Configurator.Properties;
using Xunit;

namespace DorviVel.Tests
{
    public class ResourcesTests
    {
        [Fact]
        public void EveryKeyTheCodeReadsHasAText()
        {
            // the code reads its texts as properties of the generated Resources class (a key it reads that the class
            // lacks does not compile), so every key it reads is one of them: each has a text, however many there are
            var texts = typeof(Resources).GetProperties(BindingFlags.Public | BindingFlags.Static).Where(p => p.PropertyType == typeof(string)).ToArray();
            // If no property matched the filter, the loop below would pass without checking
            // anything.
            Assert.NotEmpty(texts);
            foreach (var property in texts)
            {
                Assert.False(string.IsNullOrEmpty((string)property.GetValue(null)), property.Name);
            }
        }

        [Fact]
        public void FormattedTextsTakeTheArgumentsTheirCallersGive()
        {
            // SplashViewModel: version, firmware, program's and board's database generation
            var rtdbWarning = string.Format(CultureInfo.InvariantCulture, Resources.Splashl_WarningRtdbIdMessage, "1.0", "2.1", 21, 20);
            Assert.Contains("20", rtdbWarning);
            Assert.Contains("2.1", rtdbWarning);
            // DatabaseViewModel: board's and file's generation
            Assert.Contains("17", string.Format(Resources.Database_ImportDataRtdbIdWarningMessage, 21, 17));
            Assert.Contains("3", string.Format(Resources.Splash_DeviceFound, 3));
            Assert.Contains("Unit1", string.Format(Resources.SystemSettings_WarningUnitRtdbMessage, "Unit1"));
            Assert.Contains("7", string.Format(Resources.Splashl_WarningUnitdMessage, 7));
        }
    }
}
