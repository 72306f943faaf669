using System;
using System.Text;
using System.Runtime.InteropServices;
namespace LORRENIX
{
	/// <summary>
	/// This is wrapper class of all LORRENIX .NET CORE utillites library.
	/// </summary>
	public static class BRATEVEXNativeMethods
	{
		/// <summary>
		/// The Package utilities .NET Core native.
		/// </summary>
		public const string DLL_MODULE_NET_UTILITY = "DLDPHUTS.dll";
		/// <summary>
		/// The function is supported to bring window visible.
		/// </summary>
		/// <param name="hWnd"></param>
		/// <param name="nCmdShow"></param>
		/// <returns></returns>
		[DllImport("user32.dll")]
		public static extern int ShowWindow(IntPtr hWnd, int nCmdShow);

		/// <summary>
		/// Set window to foreground.
		/// </summary>
		/// <param name="hWnd"></param>
		/// <returns></returns>
		[DllImport("user32.dll")]
		public static extern int SetForegroundWindow(IntPtr hWnd);

		/// <summary>
		/// Get window minimize.
		/// </summary>
		/// <param name="hWnd"></param>
		/// <returns></returns>
		[DllImport("user32.dll")]
		public static extern int IsIconic(IntPtr hWnd);

		/// <summary>
		/// ExtractIconEx gets the handler to the specified icon in a DLL is an icon
		/// library file (.icl) EXE or ICO.
		/// </summary>
		/// <param name="sFile">file with icon resource</param>
		/// <param name="iIndex">icon index in the above file</param>
		/// <param name="piLargeVersion">address of large version handle (32x32)</param>
		/// <param name="piSmallVersion">address of small version handle (16x16)</param>
		/// <param name="amountIcons">number of icons to extract. (Specify 1 for EXE/ICO or -1 for ICL)</param>
		/// <returns></returns>
		[DllImport("Shell32.dll", EntryPoint = "ExtractIconExW", CharSet = CharSet.Unicode, ExactSpelling = true,
			CallingConvention = CallingConvention.StdCall)]
		public static extern int ExtractIconEx(string sFile, int iIndex, out IntPtr piLargeVersion, out IntPtr piSmallVersion,
			int amountIcons);


		#region DLDPHUTS

		/// <summary>
		/// Initializes the DLL.
		/// </summary>
		[DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Auto)]
		public static extern void DllInit();

		/// <summary>
		/// Get the infomation of certain of printer by address 
		/// </summary>
		/// <param name="szIn_Address">[IN] Address of printer.</param>
		/// <param name="szIn_Community">[IN] Community is "public".</param>
		/// <param name="szOut_macAddress">[OUT] macAddress:
		/// Ex: 0:80:77:15:2:F8 or 00:80:77:15:2:F8 or 00_80_77_15_2_F8.</param>
		/// <param name="szOut_sysOID">[OUT] sysOID of the device.</param>
		/// <param name="szOut_sysDescr">[OUT] sysDescr: description of the device.</param>
		/// <param name="szOut_sysName">[OUT] sysName: name of the device.</param>
		/// <param name="szOut_sysLocation">[OUT] sysLocation: Undefined: or Undefined</param>
		/// <param name="szOut_hrDeviceDescr">[OUT] hrDeviceDescr: model of the device.</param>
		/// <param name="szOut_sysUpTime">[OUT] sysUpTime: 005:20:36:29.0000 0 days, 0 hours, 32 minutes, 53.00 seconds</param>
		/// <returns></returns>
		[DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Ansi)]
		public static extern int Printer_GetInfo_From_Address(
				string szIn_Address,
				string szIn_Community,
				[MarshalAs(UnmanagedType.LPStr)]StringBuilder szOut_macAddress,
				[MarshalAs(UnmanagedType.LPStr)]StringBuilder szOut_sysOID,
				[MarshalAs(UnmanagedType.LPStr)]StringBuilder szOut_sysDescr,
				[MarshalAs(UnmanagedType.LPStr)]StringBuilder szOut_sysName,
				[MarshalAs(UnmanagedType.LPStr)]StringBuilder szOut_sysLocation,
				[MarshalAs(UnmanagedType.LPStr)]StringBuilder szOut_hrDeviceDescr,
				[MarshalAs(UnmanagedType.LPStr)]StringBuilder szOut_sysUpTime);

		/// <summary>
		/// Sends command to client printer.
		/// </summary>
		/// <param name="szIn_Address">[IN] Address of printer.</param>
		/// <param name="szIn_Community">[IN] Community is "public".</param>
		/// <param name="szIn_OID">[IN] Input OID.</param>
		/// <param name="out_data">[OUT] Return string output. byte[] is *declared* not *initiliazed*.</param>
		/// <param name="szOut_Len">[OUT] Return length of output string.</param>
		/// <returns></returns>
		[DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Ansi)]
		public static extern int Printer_GetMib_From_Address(
				string szIn_Address, string szIn_Community, string szIn_OID,
				byte[] out_data, ref int szOut_Len);

		/// <summary>
		/// Gets the next MIB from address.
		/// </summary>
		/// <returns>The next MIB from address.</returns>
		/// <param name="szIn_Address">Szin address.</param>
		/// <param name="szIn_Community">Szin community.</param>
		/// <param name="szIn_OID">Szin OI.</param>
		/// <param name="szOut_OID_next">Szout OI dnext.</param>
		/// <param name="out_data">Out data.</param>
		/// <param name="szOut_Len">Szout length.</param>
		[DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Ansi)]
		public static extern int Printer_GetNextMib_From_Address(
				string szIn_Address, string szIn_Community, string szIn_OID,
				[MarshalAs(UnmanagedType.LPStr)]StringBuilder szOut_OID_next,
				byte[] out_data, ref int szOut_Len);

		/// <summary>
		/// Decodes the xml file.
		/// </summary>
		/// <param name="szIn_EncryptedFile">[IN] Input encrypted file.</param>
		/// <param name="szOut_ReadableFile">[OUT] Output readable file.</param>
		/// <returns></returns>
		[DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Unicode)]
		public static extern int DecodeXMLFile(string szIn_EncryptedFile, string szOut_ReadableFile);

		/// <summary>
		/// Encodes the xml file.
		/// </summary>
		/// <param name="szIn_File">[IN] Input file.</param>
		/// <param name="szOut_EncryptedFile">[OUT] Output encrypted file.</param>
		/// <returns></returns>
		[DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Unicode)]
		public static extern int EncodeXMLFile(string szIn_File, string szOut_EncryptedFile);

		/// <summary>
		/// Launchs the app.
		/// </summary>
		/// <returns><c>true</c>, if app was launched, <c>false</c> otherwise.</returns>
		/// <param name="szPathApp">Path App.</param>
		[DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool LaunchApp(string szPathApp);

		/// <summary>
		/// Gets the ip address.
		/// </summary>
		/// <returns><c>true</c>, if ip address was gotten, <c>false</c> otherwise.</returns>
		/// <param name="DeviceName">Device name.</param>
		/// <param name="KeyName">Key name.</param>
		/// <param name="ipAddress">Ip address.</param>
		[DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool getIpAddress([MarshalAs(UnmanagedType.LPWStr)] string DeviceName, [MarshalAs(UnmanagedType.LPWStr)] string KeyName, StringBuilder ipAddress);

		/// <summary>
		/// Gets the serial number.
		/// </summary>
		/// <returns><c>true</c>, if serial number was gotten, <c>false</c> otherwise.</returns>
		/// <param name="DeviceName">Device name.</param>
		/// <param name="KeyName">Key name.</param>
		/// <param name="serialNumber">Serial number.</param>
		[DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool getSerialNumber([MarshalAs(UnmanagedType.LPWStr)] string DeviceName, [MarshalAs(UnmanagedType.LPWStr)] string KeyName, StringBuilder serialNumber);

		/// <summary>
		/// Gets the icon path.
		/// </summary>
		/// <returns><c>true</c>, if icon path was gotten, <c>false</c> otherwise.</returns>
		/// <param name="DeviceName">Device name.</param>
		/// <param name="KeyName">Key name.</param>
		/// <param name="iconPath">Icon path.</param>
		[DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool getIconPath([MarshalAs(UnmanagedType.LPWStr)] string DeviceName, [MarshalAs(UnmanagedType.LPWStr)] string KeyName, StringBuilder iconPath);

		/// <summary>
		/// Loads the library.
		/// </summary>
		/// <returns>The library.</returns>
		/// <param name="dllToLoad">Dll to load.</param>
		[DllImport("kernel32.dll")]
		public static extern IntPtr LoadLibrary(string dllToLoad);

		/// <summary>
		/// Gets the proc address.
		/// </summary>
		/// <returns>The proc address.</returns>
		/// <param name="hModule">H module.</param>
		/// <param name="procedureName">Procedure name.</param>
		[DllImport("kernel32.dll")]
		public static extern IntPtr GetProcAddress(IntPtr hModule, string procedureName);

		/// <summary>
		/// Frees the library.
		/// </summary>
		/// <returns><c>true</c>, if library was freed, <c>false</c> otherwise.</returns>
		/// <param name="hModule">H module.</param>
		[DllImport("kernel32.dll")]
		public static extern bool FreeLibrary(IntPtr hModule);

		/// <summary>
		/// Compares two strings logically.
		/// </summary>
		/// <returns>The result of the logical comparison.</returns>
		/// <param name="x">The first string.</param>
		/// <param name="y">The second string.</param>
		[DllImport("shlwapi.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
		public static extern int StrCmpLogicalW(string x, string y);
		#endregion
	}
}
