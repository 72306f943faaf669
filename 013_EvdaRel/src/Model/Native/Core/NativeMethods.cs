/*
 * P/Invoke declarations for two native libraries. The WinNativeCore entries return a device handle
 * as an IntPtr, which the property readers and WncWiaDeleteDevice then take. They also encode and
 * decode a file from src to dst.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace EvdaRel.Model.Native.Core
{
    class NativeMethods
    {
        const string DLL_NAME = "WinNativeCore.dll";

        public const string DLL_MODULE_NET_UTILITY = "DLDPHUTS.dll";


        [DllImport(DLL_NAME, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, EntryPoint = "WncWiaCreateDevice")]
        public static extern IntPtr WncWiaCreateDevice(string deviceId);

        /// <summary>
        /// The caller supplies the StringBuilder and passes its capacity as size. The text is
        /// marshaled as UTF-16 because of CharSet.Unicode.
        /// </summary>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, EntryPoint = "WncWiaReadPropertyName")]
        public static extern int WncWiaReadPropertyName(IntPtr device, uint propId, StringBuilder str, uint size);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, EntryPoint = "WncWiaReadPropertyBstr")]
        public static extern int WncWiaReadPropertyBstr(IntPtr device, uint propId, StringBuilder str, uint size);

        /// <summary>
        /// No CharSet is set because this entry takes no string parameters.
        /// </summary>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.StdCall, EntryPoint = "WncWiaDeleteDevice")]
        public static extern void WncWiaDeleteDevice(IntPtr device);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, EntryPoint = "WncEncodeFile")]
        public static extern void WncEncodeFile(string dst, string src);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, EntryPoint = "WncDecodeFile")]
        public static extern void WncDecodeFile(string dst, string src);
        


        /// <summary>
        /// Uses Cdecl, unlike the StdCall entries above. Both arguments are StringBuilder buffers,
        /// and the bool return is marshaled by default as a 4-byte Win32 BOOL.
        /// </summary>
        [DllImport(DLL_MODULE_NET_UTILITY, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "GetDriverVersion")]
        public static extern bool GetDriverVersion(StringBuilder deviceID, StringBuilder wszDriverVersion);
    }
}
