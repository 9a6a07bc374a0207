using System.IO;
using System.Xml.Serialization;

namespace NetworkCopying.Model
{
    public class StorageInfo
    {

        /// <summary>
        /// Ex: Z:\
        /// </summary>
        public string Drive { get; set; }

        /// <summary>
        /// Username needed for login to network drive. Only used in SMB mounting.
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// Password needed for login to network drive. Only used in SMB mounting.
        /// </summary>
        public string Password { get; set; }


        /// <summary>
        /// Ex.: BILDER\USER\
        /// </summary>
        public string SubDir { get; set; }


        /// <summary>
        /// Null when Drive is empty or fails ValidationExprDrive. Drive "Z:" with SubDir "A\B\"
        /// gives "Z:\A\B\".
        /// </summary>
        public string GetFullPath()
        {
            if (string.IsNullOrEmpty(this.Drive) == true)
                return null;


            if (System.Text.RegularExpressions.Regex.IsMatch(this.Drive, FileUtils.ValidationExprDrive) == false )
                    return null;

            string result = this.Drive;

            // Without it, Path.Combine("Z:", "A") gives "Z:A", which is relative to that drive's
            // current directory.
            if (result.Length == 2) //if only 2 chars are given = ex.: Z:
                result = this.Drive + @"\";

            // A SubDir failing the relative-path pattern is ignored and the drive root is
            // returned.
            if (string.IsNullOrEmpty(this.SubDir) == false &&
                System.Text.RegularExpressions.Regex.IsMatch(SubDir, FileUtils.ValidationExprRelativePath) == true)
            {
                return Path.Combine(result, this.SubDir);
            }

            return result;
        }
    }
}
