/*
 * Pairs the name of a file that could not be copied with the exception raised for it.
 */
using System;

namespace NetworkCopying.Model
{
    public class FailedCopyEntry
    {
        public FailedCopyEntry(string fileName, Exception ex)
        {
            FileName = fileName;
            Exception = ex;
        }

        public string FileName { get; set; }
        public Exception Exception { get; set; }
    }
}
