/*
 * Round-trips NetworkCopyingSettings through SaveToFile and LoadFromFile, checks the sample config
 * copied into the build output, and checks that loading a missing file throws
 * FileNotFoundException.
 */
using DentalConfig.FileFilters;
using NetworkCopying.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace NetworkCopying.Tests
{
    public class NetworkCopyingSettingsTests
    {
        [Fact]
        public void SaveThenLoadGivesTheRulesBackAsFilterGroupsUnderTheRoot()
        {
            // GetTempFileName creates an empty file, which SaveToFile writes over and the finally
            // block deletes.
            string file = Path.GetTempFileName();
            try
            {
                NetworkCopyingSettings settings = new NetworkCopyingSettings
                {
                    CopyRules = new List<FilterGroup>
                    {
                        new FilterGroup { Name = "STL", Filters = new List<string> { "*.stl" } },
                        new FilterGroup { Name = "Design", Filters = new List<string> { "*.dentalCAD", "*.eoff" } }
                    }
                };

                Assert.True(NetworkCopyingSettings.SaveToFile(settings, file));
                NetworkCopyingSettings loaded = NetworkCopyingSettings.LoadFromFile(file);

                // Rules must come back in the order they were saved, and the second rule must keep
                // both of its wildcards.
                Assert.Equal(new[] { "STL", "Design" }, loaded.CopyRules.Select(rule => rule.Name));
                Assert.Equal(new[] { "*.dentalCAD", "*.eoff" }, loaded.CopyRules[1].Filters);
                XElement root = XDocument.Load(file).Root;
                // The saved XML must hold one FilterGroup element per rule directly under the
                // root, with no element wrapping the list.
                Assert.Equal(new[] { "FilterGroup", "FilterGroup" }, root.Elements().Select(element => element.Name.LocalName));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void TheShippedSampleFileLoads()
        {
            NetworkCopyingSettings settings = NetworkCopyingSettings.LoadFromFile(
                Path.Combine(AppContext.BaseDirectory, "config", "networkcopyingsettings.xml"));

            // The sample file in the output's config folder is expected to hold two rules, each
            // with at least one wildcard.
            Assert.Equal(2, settings.CopyRules.Count);
            Assert.All(settings.CopyRules, rule => Assert.NotEmpty(rule.Filters));
        }

        [Fact]
        public void LoadingAMissingFileThrows()
        {
            Assert.Throws<FileNotFoundException>(() =>
                NetworkCopyingSettings.LoadFromFile(Path.Combine(AppContext.BaseDirectory, "missing.xml")));
        }
    }
}
