/*
 * Declares the P/Invoke entry points for two native modules: one scans documents and enumerates
 * devices, the other transforms image files and writes PDF or TIFF output. The scan module also
 * accepts callbacks for error codes, image paths and error messages, typed as the delegates at the
 * end of the class. Scan-module entry points are Cdecl, while image-module ones use the platform
 * default convention. Each bool return, parameter or struct field marshals as a 4-byte Win32 BOOL.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using RENTAVEX.Entity;


namespace RENTAVEX.Common
{
    public static class NativeMethods
    {
        /// <summary>
        /// Both libraries are loaded on the first call to any of their entry points, and a
        /// DllNotFoundException is thrown then if a file can't be found.
        /// </summary>
        public const string DLL_MODULE_NET_UTILITY = "DLDPHUTS.dll";
        public const string DLL_CIP = "DLDPHCIP.dll";

        //Scan DLL
        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
        public static extern bool ScanDocument(ScanData scanData);

        /// <summary>
        /// The delegate is turned into a native function pointer that does not keep it alive, so
        /// the caller must hold a reference for as long as the scan module may invoke it. Otherwise
        /// the garbage collector can collect it and the callback crashes.
        /// </summary>
        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
        public static extern void GetErrorCode(dlGetErrorCode callbackErrorCode);

        /// <summary>
        /// Same lifetime rule as GetErrorCode. The path arrives as a UTF-16 pointer and is copied
        /// into a managed string before the delegate body runs.
        /// </summary>
        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
        public static extern void GetImagePath(dlGetImagePath callbackImagepath);

        /// <summary>
        /// stopScan goes across as a 4-byte BOOL, so the native parameter must be int-sized.
        /// </summary>
        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
        public static extern bool StopScanning(bool stopScan);

        /// <summary>
        /// dlGetMessageErrorForWin2003 has the same shape as dlGetMessageError, but C# treats them
        /// as distinct types, so each entry point must get the delegate type it declares.
        /// </summary>
        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
        public static extern void GetMessageErrorForWin2003([MarshalAs(UnmanagedType.FunctionPtr)] dlGetMessageErrorForWin2003 callbackMessageError);

        // V2
        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
        public static extern bool ScanDocument_V2(ScanData scanData);

        /// <summary>
        /// ScanData is passed by value here, as it is to both ScanDocument variants, so anything
        /// the native side writes into the struct does not reach the caller's copy.
        /// </summary>
        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
        public static extern bool CheckSegFilter(ScanData scanData);

        /// <summary>
        /// The byte array is pinned and passed as a pointer, so native code writes its output
        /// straight into it. No length is passed, so the caller must allocate enough room
        /// beforehand. sOrignalData is sent as UTF-16.
        /// </summary>
        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
        public static extern bool XSPEnc32AndBase64Enc(string sOrignalData, byte[] psEncedData);

        /// <summary>
        /// V2 callbacks are Cdecl, while the first-generation ones are StdCall. The native module
        /// must call each with its matching convention, or the stack is left unbalanced on x86.
        /// </summary>
        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
        public static extern void GetErrorCode_V2([MarshalAs(UnmanagedType.FunctionPtr)] dlGetErrorCode_V2 callbackErrorCode);

        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
        public static extern void GetImagePath_V2([MarshalAs(UnmanagedType.FunctionPtr)] dlGetImagePath_V2 callbackImagepath);

        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
        public static extern bool StopScanning_V2(bool stopScan);

        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
        public static extern void GetMessageError([MarshalAs(UnmanagedType.FunctionPtr)] dlGetMessageError callbackMessageError);

        /// <summary>
        /// The StringBuilder's capacity is the buffer size the native code may fill, and native
        /// code can't grow it, so set the capacity large enough before the call.
        /// </summary>
        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
        public static extern bool EnumerateDevices(StringBuilder arrayScannerDevice, int iDeviceNum);

        /// <summary>
        /// iDeviceNum is passed by reference, so the value native code writes is visible to the
        /// caller after the call returns.
        /// </summary>
        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
        public static extern bool WiaGetNumDevices(ref int iDeviceNum, bool bOSPlatform);

        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
        public static extern int CreateDeviceAndCheckConnect(string strDeviceId);

        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
        public static extern void Release();

        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
        public static extern void RequestDeleteFile();

        /// <summary>
        /// arrayData follows the same pre-sized buffer rule as EnumerateDevices.
        /// </summary>
        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
        public static extern bool GetProperty(int PropertyId, StringBuilder arrayData);

        /// <summary>
        /// No CallingConvention is given for image-module entry points, so the platform default
        /// applies, which is StdCall on x86 Windows. SuppressUnmanagedCodeSecurity skips the
        /// per-call security stack walk under .NET Framework code access security.
        /// </summary>
        [DllImport(DLL_CIP, EntryPoint = "Wrc_CIP_RotateLR", CharSet = CharSet.Unicode)]
        [SuppressUnmanagedCodeSecurity]
        public static extern int Wrc_CIP_RotateLR(string input, string output, float rotateType);

        [DllImport(DLL_CIP, EntryPoint = "Wrc_CIP_RotateFlip", CharSet = CharSet.Unicode)]
        [SuppressUnmanagedCodeSecurity]
        public static extern int Wrc_CIP_RotateFlip(string input, string output, bool fLipType);

        [DllImport(DLL_CIP, EntryPoint = "Wrc_CIP_Enhance_Sepia", CharSet = CharSet.Unicode)]
        public static extern int Wrc_CIP_Enhance_Sepia(string input, string output, double isZoomOut);

        /// <summary>
        /// Instead of writing a file, it hands back a native buffer pointer and its byte length
        /// through the ref parameters. The caller reads len bytes from output, for example with
        /// Marshal.Copy.
        /// </summary>
        [DllImport(DLL_CIP, EntryPoint = "Wrc_CIP_Enhance_SepiaEx", CharSet = CharSet.Unicode)]
        public static extern int Wrc_CIP_Enhance_SepiaEx(string input, ref IntPtr output, ref int len);

        [DllImport(DLL_CIP, EntryPoint = "Wrc_CIP_Enhance_Black_White", CharSet = CharSet.Unicode)]
        public static extern int Wrc_CIP_Enhance_Black_White(string input, string output, double isZoomOut);

        [DllImport(DLL_CIP, EntryPoint = "Wrc_CIP_Enhance_Saturation", CharSet = CharSet.Unicode)]
        public static extern int Wrc_CIP_Enhance_Saturation(string input, string output, double isZoomOut);

        [DllImport(DLL_CIP, EntryPoint = "Wrc_CIP_Enhance_Tint", CharSet = CharSet.Unicode)]
        public static extern int Wrc_CIP_Enhance_Tint(string input, string output, double isZoomOut);

        [DllImport(DLL_CIP, EntryPoint = "Wrc_CIP_Enhance_Sharpen", CharSet = CharSet.Unicode)]
        public static extern int Wrc_CIP_Enhance_Sharpen(string input, string output, double isZoomOut);

        [DllImport(DLL_CIP, EntryPoint = "Wrc_CIP_Enhance_Normal", CharSet = CharSet.Unicode)]
        public static extern int Wrc_CIP_Enhance_Normal(string input, string output, double isZoomOut);

        [DllImport(DLL_CIP, EntryPoint = "Wrc_CIP_RGB", CharSet = CharSet.Unicode)]
        public static extern int Wrc_CIP_RGB(string input, string output, int red, int green, int blue);

        [DllImport(DLL_CIP, EntryPoint = "Wrc_CIP_Crop", CharSet = CharSet.Unicode)]
        public static extern int Wrc_CIP_Crop(string input, string output, int cropX, int cropY, int cropW, int cropH, float radioX, float radioY);

        [DllImport(DLL_CIP, EntryPoint = "Wrc_CIP_Resize", CharSet = CharSet.Unicode)]
        public static extern int Wrc_CIP_Resize(string input, string output, float fNewWidth, float fNewHeight, float xMargin, float yMargin);

        /// <summary>
        /// Uses the same output pattern as Wrc_CIP_Enhance_SepiaEx, but takes its input from
        /// memory. The input array is pinned for the call, and its length is not passed separately.
        /// </summary>
        [DllImport(DLL_CIP)]
        [SuppressUnmanagedCodeSecurity]
        public static extern bool FromPng(byte[] input, ref IntPtr output, ref int len);

        /// <summary>
        /// Width and Height are 64-bit longs, while TypeImage and Resolution are 32-bit ints, so
        /// the native side must write values of exactly those sizes.
        /// </summary>
        [DllImport(DLL_CIP, CharSet = CharSet.Unicode)]
        public static extern bool GetImageInfo(string strInputPath, ref long Width, ref long Height, ref int TypeImage, ref int Resolution);

        [DllImport(DLL_CIP, CharSet = CharSet.Unicode)]
        public static extern bool ConvertImage(string strInputPath, string strPathOutput);

        [DllImport(DLL_CIP)]
        [SuppressUnmanagedCodeSecurity]
        public static extern bool FromTiffJpeg(byte[] input, ref IntPtr output, ref int len);

        [DllImport(DLL_CIP)]
        [SuppressUnmanagedCodeSecurity]
        public static extern bool FromJfif(byte[] input, ref IntPtr output, ref int len);

        [DllImport(DLL_CIP, CharSet = CharSet.Unicode)]
        public static extern int convert_file_to_pdf(string input, string output, string passWord);

        /// <summary>
        /// PathInput is marshaled as an array of UTF-16 string pointers. num tells native code how
        /// many entries to read, so it must not exceed PathInput.Length.
        /// </summary>
        [DllImport(DLL_CIP, CharSet = CharSet.Unicode)]
        public static extern int convert_multi_file_to_pdf(string[] PathInput, int num, string output, string passWord);

        /// <summary>
        /// Same array rule as convert_multi_file_to_pdf.
        /// </summary>
        [DllImport(DLL_CIP, CharSet = CharSet.Unicode)]
        public static extern int convert_multi_file_to_tiff(string[] PathInput, int num, string output);

        /// <summary>
        /// Uses ANSI marshaling, unlike launchApp: fileName is converted to the system code page,
        /// and szAppUserModelId is an ANSI buffer whose capacity must be set before the call.
        /// </summary>
        [DllImport(DLL_CIP, CharSet = CharSet.Ansi)]
        public static extern bool checkExistAppStore(StringBuilder szAppUserModelId, string fileName);

        /// <summary>
        /// szAppUserModelId is sent as UTF-16, and processId is written back as a pointer-sized
        /// unsigned value.
        /// </summary>
        [DllImport(DLL_CIP, CharSet = CharSet.Unicode)]
        public static extern bool launchApp(string szAppUserModelId, ref UIntPtr processId);

        /// <summary>
        /// StdCall applies to the first-generation callbacks only; the V2 and message callbacks
        /// below are Cdecl.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void dlGetErrorCode(int iErrorCode);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void dlGetErrorCode_V2(int iErrorCode);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void dlGetImagePath([MarshalAs(UnmanagedType.LPWStr)] string fileName);

        /// <summary>
        /// CharSet.Unicode together with LPWStr means fileName is read as a null-terminated UTF-16
        /// string.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public delegate void dlGetImagePath_V2([MarshalAs(UnmanagedType.LPWStr)] string fileName);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public delegate void dlGetMessageError([MarshalAs(UnmanagedType.LPWStr)] string szMessageName, int iLineError);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public delegate void dlGetMessageErrorForWin2003([MarshalAs(UnmanagedType.LPWStr)] string szMessageName, int iLineError);
    }
}
