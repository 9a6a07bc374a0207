// Stand-in for the maker's DentalConfig library: the application settings and the translation
// table that NetworkCopying reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace DentalConfig
{
    public static class ConfigBase
    {
        public static ApplicationSettings ApplicationSettings { get; } = new ApplicationSettings();
        public static Translation Translation { get; } = new Translation();
    }

    public class ApplicationSettings
    {
        public bool ShowStringsUntranslated => false;

        /// <summary>
        /// Language.xml beside the executable.
        /// </summary>
        public string LanguageFileFullName => Path.Combine(AppContext.BaseDirectory, "Language.xml");
    }

    /// <summary>
    /// Texts by key, read from a file of Entry elements: &lt;Entry Key="..."&gt;text&lt;/Entry&gt;.
    /// </summary>
    public class Translation
    {
        private Dictionary<string, string> texts = new Dictionary<string, string>();

        /// <summary>
        /// A missing file throws FileNotFoundException, a malformed one InvalidOperationException.
        /// </summary>
        public void Load(string fileName)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(LanguageFile));
            using FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            LanguageFile file = (LanguageFile)serializer.Deserialize(fs);

            Dictionary<string, string> loaded = new Dictionary<string, string>();
            foreach (LanguageEntry entry in file.Entries)
                loaded[entry.Key] = entry.Text;
            texts = loaded;
        }

        /// <summary>
        /// The text for the key, or the key itself when it has none.
        /// </summary>
        public string this[string key] => key != null && texts.TryGetValue(key, out string text) ? text : key;

        [XmlRoot("Language")]
        public class LanguageFile
        {
            [XmlElement("Entry")]
            public List<LanguageEntry> Entries { get; set; } = new List<LanguageEntry>();
        }

        public class LanguageEntry
        {
            [XmlAttribute]
            public string Key { get; set; }

            [XmlText]
            public string Text { get; set; }
        }
    }
}
