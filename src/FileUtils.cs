/*
 * Holds regular expression patterns for checking a rooted path (drive letter or UNC), a bare drive
 * letter, and a relative path.
 */
namespace NetworkCopying
{
    public class FileUtils
    {

        public const string ValidationExprPath = (@"^(([a-zA-Z]:)|(\\{2}[^\/\\:*?""<>|]+))(\\([^\/\\:*?""<>|]+))*(\\)?$"); 
        public const string ValidationExprDrive = @"^[a-zA-Z]{1}([:](\\)?)?$";
        public const string ValidationExprRelativePath = @"^((\.){1,2})?(([^\/\\:*?""<>|]+))*(\\([^\/\\:*?""<>|]+))*\\?$";
    }
}
