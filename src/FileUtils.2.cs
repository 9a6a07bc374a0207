/*
 * Regular expressions for checking path text; StorageInfo.GetFullPath uses the drive and relative
 * ones. A drive is one letter with an optional colon and backslash (Z, Z: or Z:\). A full path
 * starts with a drive or a double-backslash server name. A relative path may begin with . or ..
 * and is made of backslash-separated segments.
 */
using DentalConfig.Model;
using DentalConfig;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;

namespace NetworkCopying
{
    public class FileUtils
    {

        /// <summary>
        /// ^(([a-zA-Z]:)|(\\{2}[^\/\\:*?"<>|]+))(\\([^\/\\:*?"<>|]+))*(\\)?$
        /// </summary>
        public const string ValidationExprPath = @"^(([a-zA-Z]:)|(\\{2}[^\/\\:*?""<>|]+))(\\([^\/\\:*?""<>|]+))*(\\)?$";

        /// <summary>
        /// ^[a-zA-Z]{1}([:](\\)?)?$
        /// </summary>
        public const string ValidationExprDrive = @"^[a-zA-Z]{1}([:](\\)?)?$";

        /// <summary>
        /// ^((\.){1,2})?(([^\/\\:*?"<>|]+))*(\\([^\/\\:*?"<>|]+))*\\?$
        /// </summary>
        public const string ValidationExprRelativePath = @"^((\.){1,2})?(([^\/\\:*?""<>|]+))*(\\([^\/\\:*?""<>|]+))*\\?$";


    }
}
