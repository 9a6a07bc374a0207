/*
 * Reads and writes the settings, a list of filter groups, as XML with XmlSerializer. Loading lets
 * any open, read or parse exception reach the caller, while saving catches serialization failures
 * and reports them only through a false return.
 */
using DentalConfig.FileFilters;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace NetworkCopying.Model
{
    public class NetworkCopyingSettings
    {
        /// <summary>
        /// Each group is written as a repeated FilterGroup element directly under the root, with no
        /// wrapping list element.
        /// </summary>
        [XmlElement("FilterGroup")]
        public List<FilterGroup> CopyRules { get; set; }

        public static NetworkCopyingSettings LoadFromFile(string fileName)
        {
            XmlSerializer mySer = new XmlSerializer(typeof(NetworkCopyingSettings));

            NetworkCopyingSettings theSettings = null;
            try
            {
                using FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                theSettings = (NetworkCopyingSettings)mySer.Deserialize(fs);
            }
            catch (Exception)
            {
                throw;
            }

            return theSettings;
        }

        public static bool SaveToFile(NetworkCopyingSettings settings, string fileName)
        {
            XmlSerializer mySer = new XmlSerializer(typeof(NetworkCopyingSettings));
            bool succeeded = false;
            // FileMode.Create truncates an existing file before writing; errors opening the file
            // sit outside the try and propagate to the caller.
            using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
            {
                try
                {
                    mySer.Serialize(fs, settings);
                    succeeded = true;
                }
                catch
                {

                }
            }

            return succeeded;
        }
    }
}
