/*
 * Checks the localized texts returned by Language.Language.GetText. One test pins a known text per
 * culture. The other scans the solution's source folders for every literal key passed to GetText
 * and requires a non-empty text for each key, under both German and US English.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace QuareTix.Tests
{
    public class LanguageTests
    {
        /// <summary>
        /// Restores the previous culture in finally, even when get throws, so a culture set for one
        /// lookup does not carry into later code on the thread.
        /// </summary>
        static string InCulture(string culture, Func<string> get)
        {
            CultureInfo old = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo(culture);
            try { return get(); }
            finally { CultureInfo.CurrentCulture = old; }
        }

        /// <summary>
        /// de-AT is expected to fall back to the English text, so only de-DE is expected to yield
        /// German.
        /// </summary>
        [Theory]
        [InlineData("de-DE", "Verbindungsfehler")]
        [InlineData("en-US", "Connection error")]
        [InlineData("de-AT", "Connection error")]
        public void GetText_FollowsCulture(string culture, string expected)
        {
            Assert.Equal(expected, InCulture(culture, () => Language.Language.GetText("errorConnection")));
        }

        [Theory]
        [InlineData("de-DE")]
        [InlineData("en-US")]
        public void GetText_HasEveryKeyTheCodeAsksFor(string culture)
        {
            // Walks up from the test output folder until it reaches the folder holding GeODin.sln,
            // then reads the sources from there.
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "GeODin.sln"))) root = Path.GetDirectoryName(root);
            var keys = new[] { "QuareTixGeODin", "QuareTix", "ExportGeODinML", "GeODinPluginEngine" }
                .SelectMany(d => Directory.GetFiles(Path.Combine(root, d), "*.cs", SearchOption.AllDirectories))
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), "GetText\\(\"(\\w+)\"").Select(m => m.Groups[1].Value))
                .Distinct().ToList();

            // Guards the regex: if it matched nothing, keys would be empty and Assert.All would
            // pass without checking any key.
            Assert.Contains("statusMeasurementUnableImport", keys);
            Assert.All(keys, key => Assert.NotEmpty(InCulture(culture, () => Language.Language.GetText(key))));
        }
    }
}
