// Stand-in for the maker's DentalConfig library: the checksum file that is copied with the files.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Hashing;
using System.Text;

namespace DentalConfig.Utils
{
    public static class FileUtils
    {
        public static class CRC32
        {
            /// <summary>
            /// Writes a temporary SFV file, one line per file: its name, a space and its CRC-32 as
            /// 8 hex digits. fileSize is the files' total length. Returns the temporary file's
            /// path, or null when a file can't be read or the SFV file can't be written.
            /// </summary>
            public static string ComputeCRC(List<string> files, out long fileSize)
            {
                fileSize = 0;
                StringBuilder sfv = new StringBuilder();
                try
                {
                    foreach (string file in files)
                    {
                        Crc32 crc = new Crc32();
                        using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                        {
                            crc.Append(fs);
                            fileSize += fs.Length;
                        }
                        sfv.Append(Path.GetFileName(file)).Append(' ')
                            .AppendLine(crc.GetCurrentHashAsUInt32().ToString("X8"));
                    }

                    string tempFile = Path.GetTempFileName();
                    File.WriteAllText(tempFile, sfv.ToString());
                    return tempFile;
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    return null;
                }
            }
        }
    }
}
