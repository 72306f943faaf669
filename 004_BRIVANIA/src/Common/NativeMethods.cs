/*
 * Wraps two stdcall entry points of WinNativeCore.dll, which take Unicode paths and write a coded
 * or decoded copy of one file into another.
 */
using System.Runtime.InteropServices;

namespace BRIVANIA.Common
{
    /// <summary>
    /// The suite's native file coding (WinNativeCore.dll) that keeps the user settings file unreadable at rest.
    /// </summary>
    internal static class NativeMethods
    {
        private const string DLL_NAME = "WinNativeCore.dll";

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, EntryPoint = "WncEncodeFile")]
        private static extern void WncEncodeFile(string dst, string src);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, EntryPoint = "WncDecodeFile")]
        private static extern void WncDecodeFile(string dst, string src);

        public static void DecodeXMLFile(string source, string destination)
        {
            // The native entry takes the destination first, so the public (source, destination)
            // order is swapped here, as it is in EncodeXMLFile.
            WncDecodeFile(destination, source);
        }

        public static void EncodeXMLFile(string source, string destination)
        {
            WncEncodeFile(destination, source);
        }
    }
}
