using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace NetworkCopying.WinSH
{
    /// <summary>
    /// Turns a Win32 error code into the system's message text, in the user's default language.
    /// </summary>
    public class SHErrorTranslator
    {
        //http://msdn.microsoft.com/en-us/library/ms681385(v=VS.85).aspx
        private const uint FORMAT_MESSAGE_ALLOCATE_BUFFER = 0x00000100;
        //http://msdn.microsoft.com/en-us/library/ms679351(v=VS.85).aspx
        private const uint FORMAT_MESSAGE_IGNORE_INSERTS = 0x00000200;
        private const uint FORMAT_MESSAGE_FROM_SYSTEM = 0x00001000;
        private const uint LANG_USER_DEFAULT = 0x0400 ;

        [DllImport("Kernel32.dll", SetLastError = true)]
        private static extern uint FormatMessage(
            uint dwFlags,
            IntPtr lpSource,
            uint dwMessageId,
            uint dwLanguageId,
            ref IntPtr lpBuffer,
            uint nSize,
            IntPtr pArguments);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr LocalFree(IntPtr hMem);

        /// <summary>
        /// Returns an error message for the given error message code
        /// The error message codes are described at http://msdn.microsoft.com/en-us/library/ms681381(v=VS.85).aspx
        /// </summary>
        /// <param name="errorMessageCode"></param>
        /// <returns></returns>
        public static string GetErrorMessageText(int errorMessageCode)
        {
            // from http://msdn.microsoft.com/en-us/library/ms680582(v=VS.85).aspx,
            // getthe most recent error 
            IntPtr message = IntPtr.Zero;
            // The default DllImport charset binds FormatMessageA, which is why the text is read
            // with PtrToStringAnsi.
            uint retSize = 0;
            // ALLOCATE_BUFFER makes the system allocate the text and store its address in message,
            // to be freed with LocalFree; nSize 0 is then a minimum size. IGNORE_INSERTS keeps
            // placeholders as they are, since no arguments are passed.
            retSize = FormatMessage(FORMAT_MESSAGE_ALLOCATE_BUFFER
                                | FORMAT_MESSAGE_FROM_SYSTEM
                                | FORMAT_MESSAGE_IGNORE_INSERTS,
                                IntPtr.Zero,
                                (uint)errorMessageCode,
                                LANG_USER_DEFAULT,
                                ref message, //this one is defined as VB ByRef, which means the 
                                        // argument will be used as an out parameter, even though 
                                        // we set it to Zero before the call to FormatMessage(), 
                                        //so passing Nothing is correct
                                0,
                                IntPtr.Zero);
            // if it worked, return the message
            if (0 == retSize)
            {
                // Codes the system has no text for give null.
                Marshal.GetLastWin32Error();
                return null;
            }
            else
            {
                // convert the message to a .NET string
                string msg = Marshal.PtrToStringAnsi(message);
                // Free the Windows allocated memory
                message = LocalFree(message);
                // return the .NET string
                return msg;
            }
        }
    }
}
