/*
 * Holds a file name with an exception; the constructor sets both, though Exception stays nullable
 * and settable.
 */
using System;

namespace NetworkCopying.Model
{
    public class FailedCopyEntry
    {
        public string FileName { get; set; }
        public Exception? Exception { get; set; }

        public FailedCopyEntry(string fileName, Exception ex)
        {
            FileName = fileName;
            Exception = ex;
        }
    }

}
