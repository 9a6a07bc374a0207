/*
 * Reads and writes the copy rules as XML through XmlSerializer. LoadFromFile passes any read or
 * parse error on to its caller. SaveToFile reports a serialization failure only through a false
 * result.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using DentalConfig.FileFilters;

namespace NetworkCopying.Model
{
    public class NetworkCopyingSettings
    {
        /// <summary>
        /// Maps each FilterGroup element directly under the root into this list, with no wrapping
        /// list element.
        /// </summary>
        [XmlElement("FilterGroup")]
        public List<FilterGroup> CopyRules { get; set; }



        public static NetworkCopyingSettings LoadFromFile(string fileName)
        {
            XmlSerializer mySerializer = new XmlSerializer(typeof(NetworkCopyingSettings));

            NetworkCopyingSettings settings = null;
            try
            {
                // FileShare.ReadWrite lets the file be read while another process still has it
                // open for writing.
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    settings = (NetworkCopyingSettings)mySerializer.Deserialize(fs);
                }
            }
            catch (Exception ex)
            {
                // The error reaches the caller; SelectAndTransferFiles catches it and shows it in
                // a message box.
                throw ex;
            }


            return settings;
        }


        public static bool SaveToFile(NetworkCopyingSettings settings, string fileName)
        {
            XmlSerializer mySerializer = new XmlSerializer(typeof(NetworkCopyingSettings));

            bool operationResult = false;
            // FileMode.Create empties an existing file. An exception while opening the stream is
            // not caught here and reaches the caller.
            using (FileStream fs = new FileStream(fileName, System.IO.FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
            {
                try
                {
                    // Only a failure during serialization is swallowed and becomes a false result;
                    // by then the file has already been emptied.
                    mySerializer.Serialize(fs, settings);
                    operationResult = true;
                }
                catch
                {
                }
            }

            return operationResult;
        }

    }
}
