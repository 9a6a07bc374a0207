/*
 * Turns a Windows system error code into its message text by having the system format it into a
 * buffer it allocates, then freeing that buffer.
 */
using System; 
using System.Runtime.InteropServices; 

namespace NetworkCopying.WinSH
{
    public class SHErrorTranslator
    {
        private const uint FORMAT_MESSAGE_ALLOCATE_BUFFER = 0x00000100;
        private const uint FORMAT_MESSAGE_IGNORE_INSERTS = 0x00000200;
        private const uint FORMAT_MESSAGE_FROM_SYSTEM = 0x00001000;
        private const uint LANG_USER_DEFAULT = 0x0400;
        [DllImport("Kernel32.dll", SetLastError = true)]
        private static extern uint FormatMessage(uint dwFlags, IntPtr lpSource, uint dwMessageId, uint dwLanguageId, ref IntPtr lpBuffer, uint nSize, IntPtr pArguments);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr LocalFree(IntPtr hMem);

        /// <summary>
        /// Returns null when the system has no text for the code; the text uses the user's default
        /// language.
        /// </summary>
        public static string GetErrorMessageText(int errorMessageCode)
        {
            IntPtr pMessage = IntPtr.Zero;
            // With ALLOCATE_BUFFER the system writes the new buffer's address into pMessage, which
            // LocalFree must release; IGNORE_INSERTS means no argument list is needed.
            uint size = FormatMessage(FORMAT_MESSAGE_ALLOCATE_BUFFER | FORMAT_MESSAGE_FROM_SYSTEM | FORMAT_MESSAGE_IGNORE_INSERTS,
                IntPtr.Zero, (uint)errorMessageCode, LANG_USER_DEFAULT, ref pMessage, 0, IntPtr.Zero);

            if (size == 0)
            {
                return null; 
            }
            String message = Marshal.PtrToStringAnsi(pMessage);
            LocalFree(pMessage);
            return message;
        }
         
    }
}
