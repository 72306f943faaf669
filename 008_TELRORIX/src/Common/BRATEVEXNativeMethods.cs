using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Runtime.ConstrainedExecution;
using Microsoft.Win32.SafeHandles;
using TELRORIX.CredentialMangement;

namespace TELRORIX.Common
{
    /// <summary>
    /// Declarations for Win32 calls and for the vendor library in DLL_MODULE_NET_UTILITY. No entry
    /// point is bound until its first call, so a missing DLL or export fails only at that call.
    /// </summary>
    public static class BRATEVEXNativeMethods
    {
        /// <summary>
        /// Every import from the vendor library uses this name. Changing it moves all of those
        /// entry points at once.
        /// </summary>
        public const string DLL_MODULE_NET_UTILITY = "ZALLETRA.dll";

        /// <summary>
        /// destIp and srcIP are IPv4 addresses packed into an Int32 in network byte order.
        /// physicalAddrLen goes in as the size of macAddr and comes back as the bytes written. Zero
        /// means success.
        /// </summary>
        [DllImport("iphlpapi.dll", ExactSpelling = true)]
        public static extern Int32 SendARP(
       Int32 destIp, Int32 srcIP,
      Byte[] macAddr, ref UInt32 physicalAddrLen);

        [DllImport("user32.dll", SetLastError = false)]
        public static extern int ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll", SetLastError = false)]
        public static extern int SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// A nonzero result means the window is minimized.
        /// </summary>
        [DllImport("user32.dll", SetLastError = false)]
        public static extern int IsIconic(IntPtr hWnd);

        /// <summary>
        /// The icon handles returned belong to the caller and must be freed with DestroyIcon, or
        /// GDI handles leak.
        /// </summary>
        [DllImport("Shell32.dll", EntryPoint = "ExtractIconExW", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int ExtractIconEx(
            string sFile, 
            int iIndex, 
            out IntPtr piLargeVersion, 
            out IntPtr piSmallVersion, 
            int amountIcons);

        /// <summary>
        /// cchData is the size of lpGeoData in characters. A zero result is a failure, and with
        /// SetLastError set, Marshal.GetLastWin32Error gives its code.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern int GetGeoInfo(
            int geoId,
            SYSGEOTYPE geoType,
            StringBuilder lpGeoData,
            int cchData,
            int language);

        /// <summary>
        /// Returns nothing, so a failure inside the library is not visible here.
        /// </summary>
        [DllImport(BRATEVEXNativeMethods.DLL_MODULE_NET_UTILITY, CharSet = CharSet.Auto)]
        public static extern void DllInit();

        /// <summary>
        /// The strings are marshalled as ANSI. Each output StringBuilder is passed as a buffer of
        /// its current Capacity, so the caller must size it before the call for whatever the native
        /// side writes.
        /// </summary>
        [DllImport(BRATEVEXNativeMethods.DLL_MODULE_NET_UTILITY, CharSet = CharSet.Ansi)]
        public static extern int Printer_GetInfo_From_Address(string szIn_Address,
                                                                string szIn_Community,
                                                                [MarshalAsAttribute(UnmanagedType.LPStr)] StringBuilder szOut_macAddress,
                                                               [MarshalAsAttribute(UnmanagedType.LPStr)] StringBuilder szOut_sysOID,
                                                               [MarshalAsAttribute(UnmanagedType.LPStr)] StringBuilder szOut_sysDescr,
                                                               [MarshalAsAttribute(UnmanagedType.LPStr)] StringBuilder szOut_sysName,
                                                               [MarshalAsAttribute(UnmanagedType.LPStr)] StringBuilder szOut_sysLocation,
                                                               [MarshalAsAttribute(UnmanagedType.LPStr)] StringBuilder szOut_hrDeviceDescr,
                                                               [MarshalAs(UnmanagedType.LPStr)] StringBuilder szOut_sysUpTime);

        /// <summary>
        /// out_data goes across as a bare pointer with no length of its own. Only szOut_Len tells
        /// the two sides its size, so the array must be at least that large.
        /// </summary>
        [DllImport(BRATEVEXNativeMethods.DLL_MODULE_NET_UTILITY, CharSet = CharSet.Ansi)]
        public static extern int Printer_GetMib_From_Address(string szIn_Address,
                                                              string szIn_Community,
                                                               string szIn_OID,
                                                               byte[] out_data, ref int szOut_Len);

        /// <summary>
        /// szOut_OID_next needs enough Capacity for the next OID, in addition to the out_data rule
        /// above.
        /// </summary>
        [DllImport(BRATEVEXNativeMethods.DLL_MODULE_NET_UTILITY, CharSet = CharSet.Ansi)]
        public static extern int Printer_GetNextMib_From_Address(string szIn_Address,
                                                               string szIn_Community,
                                                                   string szIn_OID,
                                                          [MarshalAs(UnmanagedType.LPStr)] StringBuilder szOut_OID_next,
                                           byte[] out_data, ref int szOut_Len);

        /// <summary>
        /// Both arguments are file paths marshalled as UTF-16.
        /// </summary>
        [DllImport(BRATEVEXNativeMethods.DLL_MODULE_NET_UTILITY, CharSet = CharSet.Unicode)]
        public static extern int DecodeXMLFile(string szIn_EncryptedFile, string szOut_ReadableFile);

        [DllImport(BRATEVEXNativeMethods.DLL_MODULE_NET_UTILITY, CharSet = CharSet.Unicode)]
        public static extern int EncodeXMLFile(string szIn_File, string szOut_EncryptedFile);

        /// <summary>
        /// ipAddress is forced to ANSI while command stays UTF-16, and the call is Cdecl.
        /// receiveData is in/out, so any string the native side returns must be allocated with
        /// CoTaskMemAlloc. The marshaller frees the old one with CoTaskMemFree.
        /// </summary>
        [DllImport(BRATEVEXNativeMethods.DLL_MODULE_NET_UTILITY, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SendAndReceiveByNetwork([MarshalAs(UnmanagedType.LPStr)] string ipAddress, string command, ref string receiveData);

        /// <summary>
        /// Unlike the network call, this one uses the default StdCall convention. Changing either
        /// convention to the wrong one corrupts the stack.
        /// </summary>
        [DllImport(BRATEVEXNativeMethods.DLL_MODULE_NET_UTILITY, CharSet = CharSet.Unicode)]
        public static extern bool SendAndReceiveByUSB(StringBuilder usbPort, StringBuilder command, ref string receiveData);                                       

        /// <summary>
        /// CharSet.Auto resolves to UTF-16 on NT-based Windows.
        /// </summary>
        [DllImport(BRATEVEXNativeMethods.DLL_MODULE_NET_UTILITY, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool LaunchApp(string szPathApp);

        /// <summary>
        /// ipAddress is filled by the native side up to its Capacity, which the caller must set
        /// beforehand.
        /// </summary>
        [DllImport(BRATEVEXNativeMethods.DLL_MODULE_NET_UTILITY, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool getIpAddress(
        [MarshalAs(UnmanagedType.LPWStr)] string DeviceName,
        [MarshalAs(UnmanagedType.LPWStr)] string KeyName,
        StringBuilder ipAddress
        );

        [DllImport(BRATEVEXNativeMethods.DLL_MODULE_NET_UTILITY, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool getSerialNumber(
        [MarshalAs(UnmanagedType.LPWStr)] string DeviceName,
        [MarshalAs(UnmanagedType.LPWStr)] string KeyName,
        StringBuilder serialNumber
        );

        [DllImport(BRATEVEXNativeMethods.DLL_MODULE_NET_UTILITY, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool getIconPath(
        [MarshalAs(UnmanagedType.LPWStr)] string DeviceName,
        [MarshalAs(UnmanagedType.LPWStr)] string KeyName,
        StringBuilder iconPath
        );

        /// <summary>
        /// CharSet defaults to Ansi here. IntPtr.Zero means failure, with no last-error captured.
        /// Each successful load adds a reference, which FreeLibrary must release.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern IntPtr LoadLibrary(string dllToLoad);

        /// <summary>
        /// GetProcAddress has only an ANSI form, which matches the default Ansi CharSet.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern IntPtr GetProcAddress(IntPtr hModule, string procedureName);

        [DllImport("kernel32.dll")]
        public static extern bool FreeLibrary(IntPtr hModule);

        /// <summary>
        /// Digit runs compare by numeric value, so "Printer 2" sorts before "Printer 10". The
        /// result is negative, zero or positive, like a Comparison&lt;string&gt;.
        /// </summary>
        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
        public static extern int StrCmpLogicalW(string x, string y);

        #region "Credential Mangement"
        /// <summary>
        /// The CredRead function reads a credential from the user's credential set.
        /// </summary>
        /// <param name="target">Specifies the name of the credential to read.</param>
        /// <param name="type">
        /// Specifies the type of the credential to read. 
        /// Type must be one of the CRED_TYPE_ * defined types.
        ///</param>
        /// <param name="reservedFlag">Reserved for future use and must be zero.</param>
        /// <param name="CredentialPtr">
        /// A pointer to a single allocated block buffer to return 
        /// the credential. Any pointers contained within the buffer 
        /// are pointers to locations within this single allocated 
        /// block. The single returned buffer must be freed by calling CredFree  
        /// </param>
        /// <returns>
        /// If the function succeeds, the function returns TRUE. 
        /// If the function fails, it returns FALSE. Use the GetLastError function 
        /// to retrieve the error code for the failure.  
        /// </returns>
        [DllImport("Advapi32.dll",EntryPoint = "CredReadW", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool CredRead(
          string target,
          CredentialType type,
          int reservedFlag,
          out IntPtr CredentialPtr
          );

        /// <summary>
        /// The CredWrite function creates a new credential or modifies an existing credential in the user's credential set.
        /// The new credential is associated with the logon session of the current token. 
        /// </summary>
        /// <param name="userCredential">Credential to be written.</param>
        /// <param name="flags">Flags that control the function's operations.</param>
        /// <returns>
        /// If the function succeeds, the function returns TRUE.
        /// If the function fails, it returns FALSE. 
        /// Use the GetLastError function to retrieve the error code for the failure.
        /// </returns>
        [DllImport("Advapi32.dll", EntryPoint = "CredWriteW", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool CredWrite(
           [In] ref CREDENTIAL userCredential,
           [In] UInt32 flags
            );

        ///  <summary>
        /// The CredFree function frees a buffer returned by any of the credentials
        /// management functions.
        ///  </summary>
        /// <param name="cred">
        /// Pointer to the buffer to be freed. 
        /// </param>
        [DllImport("Advapi32.dll", EntryPoint = "CredFree", SetLastError = true)]
        internal static extern bool CredFree([In] IntPtr cred);

        /// <summary>
        /// The CredDelete function deletes a credential from the user's credential set.
        /// The credential set used is the one associated with the logon session of the current token
        /// </summary>
        /// <param name="target">
        /// Specifies the name for the credential to be deleted.
        /// </param>
        /// <param name="type">
        /// Specifies the type of the credential to delete.
        /// Type must be one of the CRED_TYPE_ flags defined in wincred.h.
        /// The function fails if the credential set of the current logon session does not contain 
        /// a credential of the specified type with the specified target name.
        /// </param>
        /// <param name="flags">
        /// Reserved for future use and must be zero.
        /// </param>
        /// <returns>
        /// If the function succeeds, the function returns TRUE.
        /// If the function fails, it returns FALSE.
        /// </returns>
        [DllImport("advapi32.dll", EntryPoint= "CredDeleteW", CharSet = CharSet.Unicode)]
        internal static extern bool CredDelete(
            StringBuilder target,
            CredentialType type,
            int flags
            );

        /// <summary>
        /// Safehandle for guarenteeing that the credential buffer
        /// returned from CredRead gets freed.
        /// </summary>
        internal sealed class CriticalCredentialHandle : CriticalHandleZeroOrMinusOneIsInvalid
        {
            // Set the handle.
            internal CriticalCredentialHandle(IntPtr preexistingHandle)
            {
                // Zero and -1 both count as invalid. With either, ReleaseHandle frees nothing and
                // GetCredential throws.
                SetHandle(preexistingHandle);
            }

            internal CREDENTIAL GetCredential()
            {
                // PtrToStructure copies the fields and turns the LPWStr fields into managed
                // strings. CredentialBlob stays a pointer into the CredRead buffer and is valid
                // only until this handle is released.
                if (!IsInvalid)
                {
                    // Get the Credential from the mem location
                    return (CREDENTIAL)Marshal.PtrToStructure(handle,
                        typeof(CREDENTIAL));
                }
                else
                {
                    // Reached for a handle of zero or -1.
                    throw new InvalidOperationException("Invalid CriticalHandle!");
                }
            }

            /// <summary>
            /// Releases the credential buffer by calling CredFree.
            /// </summary>
            /// <returns>
            /// Returns true if the handle is released; otherwise false.
            /// </returns>
            protected override bool ReleaseHandle()
            {
                // Returning false tells the runtime the release failed.
                if (!IsInvalid)
                {
                    // Frees the CredRead unmanaged memory
                    CredFree(handle);

                    // Set the handle as invalid.
                    SetHandleAsInvalid();
                    // CredFree's own result is not checked. Any valid handle is reported as
                    // released.
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The CREDENTIAL structure defines a credential in the credentials management system.
        /// </summary>
        internal struct CREDENTIAL
        {
            /// <summary>
            /// Field order and sizes mirror the native CREDENTIALW layout, which PtrToStructure and
            /// CredWrite depend on. Reordering or resizing a field shifts every field after it.
            /// </summary>
            public int Flags;
            public int Type;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string TargetName;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string Comment;
            /// <summary>
            /// A FILETIME held as 64 bits, convertible with DateTime.FromFileTimeUtc.
            /// </summary>
            public long LastWritten;

            //  Count of bytes in CredentialBlob
            public int CredentialBlobSize;

            //  Password stored in the credential. Since v1 is defined to store the password 
            //  using a null-terminated string encoded by the UI as UTF-16, consumers of the Credential 
            //  APIs will often just use Marshal.PtrToStringUni to read it.
            public IntPtr CredentialBlob;

            /// <summary>
            /// One of the CRED_PERSIST_* values. It decides where and for how long a written
            /// credential is kept.
            /// </summary>
            public int Persist;
            /// <summary>
            /// Number of entries at Attributes. Use zero with IntPtr.Zero when there are none.
            /// </summary>
            public int AttributeCount;
            public IntPtr Attributes;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string TargetAlias;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string UserName;

        }
        #endregion
    }
}
