/*
 * Checks that each key the source code passes to Translation["..."] has a non-empty Entry in the
 * Language.xml beside the test binaries, because the indexer shows the key itself when it has no
 * text.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace NetworkCopying.Tests
{
    public class LanguageFileTests
    {
        [Fact]
        public void TheShippedLanguageFileHasATextForEveryKeyTheProgramLooksUp()
        {
            DirectoryInfo root = new DirectoryInfo(AppContext.BaseDirectory);
            // Climbs from the output folder until it finds src\NetworkCopying.csproj, whose folder
            // holds the code to scan.
            while (!File.Exists(Path.Combine(root.FullName, "src", "NetworkCopying.csproj")))
                root = root.Parent;
            string[] codeKeys = Directory.GetFiles(Path.Combine(root.FullName, "src"), "*.cs", SearchOption.AllDirectories)
                .Where(file => !file.EndsWith(".2.cs") && !file.EndsWith(".2.xaml.cs"))
                .SelectMany(file => Regex.Matches(File.ReadAllText(file), @"Translation\[""([^""]+)""\]").Select(match => match.Groups[1].Value))
                .ToArray();
            // Without this check, a regex that matched nothing would let the final assertion pass
            // with no keys checked.
            Assert.NotEmpty(codeKeys);

            // Entries with empty text are dropped, so their keys count as having no text.
            string[] fileKeys = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Language.xml")).Root
                .Elements("Entry").Where(entry => entry.Value.Length > 0).Select(entry => (string)entry.Attribute("Key")).ToArray();

            // Besides the code's keys: the Test button's caption, ProgressWindow's title and the
            // selection dialog's title key.
            Assert.Empty(codeKeys.Concat(new[] { "Test", "Progress", "NetworkCopying.SelectFilterDefinitionsToApply" }).Except(fileKeys));
        }
    }
}
