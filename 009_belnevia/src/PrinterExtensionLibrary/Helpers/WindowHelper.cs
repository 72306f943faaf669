using System;
using System.Runtime.InteropServices;

namespace PrinterExtensionLibrary.Helpers
{
    /// <summary>
    /// Gives the focus back to a window of another program, such as the dialog that opened the
    /// printing preferences.
    /// </summary>
    public static class WindowHelper
    {
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
    }
}
