using System.Collections;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;
using Valbetra.Dornezo.Configurator.Properties;
using Xunit;

namespace DorviVel.Tests
{
    public class GermanResourcesTests
    {
        [Fact]
        public void EveryTextHasAGermanTextWithTheSamePlaceholders()
        {
            // the program's English texts and, from its de satellite assembly alone, the German ones
            var english = Resources.ResourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, false);
            // Without parents, a key the de satellite lacks is not filled in from the English
            // texts, and the set is null when there is no de satellite at all.
            var german = Resources.ResourceManager.GetResourceSet(new CultureInfo("de"), true, false);
            Assert.NotNull(german);

            // Matches {0} as well as {0:N2}. The sets are compared sorted and distinct because a
            // translation may reorder or repeat a placeholder.
            var placeholder = new Regex(@"\{\d+[^}]*\}");
            foreach (DictionaryEntry entry in english)
            {
                var key = (string)entry.Key;
                var text = german.GetString(key);
                Assert.False(string.IsNullOrEmpty(text), key);

                var wanted = placeholder.Matches((string)entry.Value).Cast<Match>().Select(m => m.Value).Distinct().OrderBy(s => s);
                var found = placeholder.Matches(text).Cast<Match>().Select(m => m.Value).Distinct().OrderBy(s => s);
                Assert.True(wanted.SequenceEqual(found), key);
            }

            // the program runs in the culture the user chose or the setting names (de, en), or a specific one (de-DE, en-US)
            Assert.Equal("Fehler", Resources.ResourceManager.GetString("ErrorMessageDialogTitel", new CultureInfo("de-DE")));
            // de-DE falls back to de, and en-US to the neutral English texts.
            Assert.Equal("Error", Resources.ResourceManager.GetString("ErrorMessageDialogTitel", new CultureInfo("en-US")));
        }
    }
}
