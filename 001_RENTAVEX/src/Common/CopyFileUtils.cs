using System;
using System.Runtime.InteropServices;

namespace RENTAVEX.Common
{
    /// <summary>
    /// Copies a file through the system's CopyFileEx, which a second thread can cancel by setting
    /// IsCancelled to 1; the Windows error code of a failed copy is handed back.
    /// </summary>
    public class CopyFileUtils
    {
        private const uint COPY_FILE_FAIL_IF_EXISTS = 0x1;
        private const uint COPY_FILE_RESTARTABLE = 0x2;

        /// <summary>Set to 1 to stop the copy in progress.</summary>
        public int IsCancelled;

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool CopyFileEx(string lpExistingFileName, string lpNewFileName, IntPtr lpProgressRoutine,
            IntPtr lpData, ref int pbCancel, uint dwCopyFlags);

        /// <returns>false with the error code (0 when none) when the file was not copied.</returns>
        public bool Copy(string source, string destination, bool overwrite, bool restartable, out uint errorCode)
        {
            IsCancelled = 0;
            uint flags = (overwrite ? 0 : COPY_FILE_FAIL_IF_EXISTS) | (restartable ? COPY_FILE_RESTARTABLE : 0);
            bool copied = CopyFileEx(source, destination, IntPtr.Zero, IntPtr.Zero, ref IsCancelled, flags);
            errorCode = copied ? 0 : (uint)Marshal.GetLastWin32Error();
            return copied;
        }
    }
}
