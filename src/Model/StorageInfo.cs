using System.IO;
using System.Text.RegularExpressions;

namespace NetworkCopying.Model
{
    public class StorageInfo
    {
        public string? Drive { get; set; }
        public string? SubDir { get; set; }
        public string? Username { get; set; }
        public string? Password { get; set; }

        /// <summary>
        /// Returns null unless Drive is one letter with an optional colon or colon-backslash. An
        /// empty or non-matching SubDir gives the drive root, e.g. "D" or "D:" gives "D:\".
        /// </summary>
        public string? GetFullPath()
        {
            if (string.IsNullOrEmpty(Drive))
                return null;

            if (!Regex.IsMatch(Drive, FileUtils.ValidationExprDrive)) return null;

            string theDrive = Drive;
            // A bare letter gets its colon and backslash, so it names the drive root and not a
            // relative folder.
            if (theDrive!.Length == 1)
            {
                theDrive = Drive + @":\";
            }
            // A length of 2 is the "D:" form. Adding the backslash makes Path.Combine produce
            // "D:\Backup" rather than the drive-relative "D:Backup".
            if (theDrive!.Length == 2)
            {
                theDrive = Drive + @"\";
            }

            if (!string.IsNullOrEmpty(SubDir) && Regex.IsMatch(SubDir, FileUtils.ValidationExprRelativePath))
            {
                return Path.Combine(theDrive, SubDir);
            }

            return theDrive;
        }
    }
}
