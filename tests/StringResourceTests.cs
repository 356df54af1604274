/*
 * Checks both string files of ExportGeODinML against ExportPage.xaml.cs: every literal key that
 * the page passes to GetResourceValue must appear as an x:Key in each file. The sources are found
 * by walking up from the test output to the folder holding GeODin.sln.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace QuareTix.Tests
{
    // The plug-in (WPF) does not run here: its string files are read as XML against the keys ExportPage asks for.
    public class StringResourceTests
    {
        [Theory]
        [InlineData("StringResources.xaml")]
        [InlineData("StringResources.de-DE.xaml")]
        public void StringResources_HoldEveryKeyExportPageReads(string file)
        {
            var root = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(root.FullName, "GeODin.sln"))) root = root.Parent;
            string src = Path.Combine(root.FullName, "ExportGeODinML", "src");

            var asked = Regex.Matches(File.ReadAllText(Path.Combine(src, "Pages", "ExportPage.xaml.cs")), "GetResourceValue\\(\"(\\w+)\"\\)")
                .Select(m => m.Groups[1].Value).Distinct().ToList();
            XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
            var texts = XDocument.Load(Path.Combine(src, "Resources", file)).Root.Elements()
                .ToDictionary(e => (string)e.Attribute(x + "Key"), e => e.Value);

            // Guards the regex: with no keys found, the Except check below would pass without
            // checking anything.
            Assert.NotEmpty(asked);
            Assert.Empty(asked.Except(texts.Keys));
            // Status_GeODinMLWriteFile is used as a format string, so each language must keep its
            // {0} placeholder.
            Assert.Contains("{0}", texts["Status_GeODinMLWriteFile"]);
        }
    }
}
