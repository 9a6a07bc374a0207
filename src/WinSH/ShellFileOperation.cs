using System;
using System.Runtime.InteropServices;

namespace NetworkCopying.WinSH
{
    /// <summary>
    /// Runs one shell file operation (SHFileOperation) in which SourceFiles[i] goes to DestFiles[i].
    /// </summary>
    public class ShellFileOperation
    {
        public enum FileOperations : uint
        {
            FO_COPY = 0x0002
        }

        private const ushort FOF_MULTIDESTFILES = 0x0001;

        /// <summary>
        /// SHFILEOPSTRUCTW with natural alignment, as a 64-bit process lays it out.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHFILEOPSTRUCT
        {
            public IntPtr hwnd;
            public uint wFunc;
            public string pFrom;
            public string pTo;
            public ushort fFlags;
            [MarshalAs(UnmanagedType.Bool)]
            public bool fAnyOperationsAborted;
            public IntPtr hNameMappings;
            public string lpszProgressTitle;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern int SHFileOperation(ref SHFILEOPSTRUCT lpFileOp);

        public FileOperations Operation { get; set; }
        public IntPtr OwnerWindow { get; set; }
        public string[] SourceFiles { get; set; }
        public string[] DestFiles { get; set; }

        /// <summary>
        /// True when the shell returns 0 and nothing was aborted. A non-zero code gives its system
        /// text, or the code itself when the system has none.
        /// </summary>
        public bool DoOperation(out string errorDescription)
        {
            SHFILEOPSTRUCT fileOp = new SHFILEOPSTRUCT
            {
                hwnd = OwnerWindow,
                wFunc = (uint)Operation,
                // The shell reads each list as names separated by nulls and ended by two nulls.
                pFrom = string.Join("\0", SourceFiles) + "\0\0",
                pTo = string.Join("\0", DestFiles) + "\0\0",
                fFlags = FOF_MULTIDESTFILES
            };

            int code = SHFileOperation(ref fileOp);
            errorDescription = code == 0 ? "" : SHErrorTranslator.GetErrorMessageText(code) ?? code.ToString();
            return code == 0 && !fileOp.fAnyOperationsAborted;
        }
    }
}
