/*
 * Identifies the running Windows release each time NameOS is read. It combines the platform, major
 * and minor version from Environment.OSVersion with two fields filled by the native GetVersionEx
 * call. The service-pack string separates Windows 95/98 sub-editions, and the product type
 * separates workstation from server builds on NT. The struct layout and its size field must match
 * what the native call expects. If the call fails, or the version falls outside every case, the
 * result is OS_SYSTEM.UN_KNOWN.
 */
using System;
using System.Runtime.InteropServices;


namespace TELRORIX.Common
{
    /// <summary>
    /// Utility to GET VERSION OF WINDOWS
    /// </summary>
    public class VersionWindow
    {

        /// <summary>
        /// Sequential layout mirrors the native OSVERSIONINFOEX field order. With the default ANSI
        /// character set, the size is 5 ints (20 bytes) plus 128 chars (128 bytes) plus 3 shorts (6
        /// bytes) plus 2 bytes, which totals 156 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct OSVERSIONINFOEX
        {
            public int dwOSVersionInfoSize;
            public int dwMajorVersion;
            public int dwMinorVersion;
            public int dwBuildNumber;
            public int dwPlatformId;
            /// <summary>
            /// ByValTStr with SizeConst 128 marshals an inline 128-character buffer. Under ANSI
            /// marshalling each character is one byte.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string szCSDVersion;
            public short wServicePackMajor;
            public short wServicePackMinor;
            public short wSuiteMask;
            /// <summary>
            /// The native product type is a single BYTE, so a byte keeps the following fields
            /// aligned correctly.
            /// </summary>
            public byte wProductType;
            public byte wReserved;
        }

        /// <summary>
        /// No CharSet is given, so the ANSI default applies and the runtime resolves the
        /// GetVersionExA export.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetVersionEx")]
        static extern bool GetVersionEx(ref OSVERSIONINFOEX osVersionInfo);

        /// <summary>
        ///  Get the name os operator system
        /// </summary>
        public static OS_SYSTEM NameOS
        {
            get
            {
                var result = OS_SYSTEM.UN_KNOWN;
                var os = Environment.OSVersion;

                // The size field must be set before the call. Passing the extended struct's size
                // tells the API to fill the product type and service-pack fields as well.
                OSVERSIONINFOEX osVersionInfo = new OSVERSIONINFOEX()
                {
                    dwOSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFOEX))
                };

                // If the native call fails, no branch runs and the result stays UN_KNOWN.
                if (GetVersionEx(ref osVersionInfo))
                {
                    // Major and minor come from Environment.OSVersion, not from the struct. The
                    // struct supplies only the service-pack string and the product type.
                    var major = os.Version.Major;
                    var minor = os.Version.Minor;
                    switch (os.Platform)
                    {
                        case PlatformID.Win32S:
                            result = OS_SYSTEM.WINDOWS_31;
                            break;
                        case PlatformID.WinCE:
                            result = OS_SYSTEM.WINDOWS_CE;
                            break;
                        case PlatformID.Win32Windows:
                            // The Windows 9x family reports major 4. Minor 0, 10 or 90 picks 95,
                            // 98 or ME, and any other minor leaves UN_KNOWN.
                            if (major == 4)
                            {
                                var csdVersion = osVersionInfo.szCSDVersion;
                                switch (minor)
                                {
                                    case 0:
                                        // For example, version 4.0 with service-pack string "C"
                                        // yields WINDOWS_95_OSR2, while an empty string yields
                                        // WINDOWS_95.
                                        if (csdVersion == "B" || csdVersion == "C")
                                            result = OS_SYSTEM.WINDOWS_95_OSR2;
                                        else
                                            result = OS_SYSTEM.WINDOWS_95;
                                        break;
                                    case 10:
                                        if (csdVersion == "A")
                                            result = OS_SYSTEM.WINDOWS_98_SECOND_EDITION;
                                        else
                                            result = OS_SYSTEM.WINDOWS_98;
                                        break;
                                    case 90:
                                        result = OS_SYSTEM.WINDOWS_ME;
                                        break;
                                }
                            }
                            break;
                        case PlatformID.Win32NT:
                            {
                                // Product type 1 marks a workstation and 3 a server. Type 2, a
                                // domain controller, matches no case below and leaves UN_KNOWN for
                                // the 4.x and 6.x branches.
                                byte productType = osVersionInfo.wProductType;
                                switch (major)
                                {
                                    // Every NT 3.x minor version maps to the same value.
                                    case 3:
                                        result = OS_SYSTEM.WINDOWS_NT_351;
                                        break;
                                    case 4:
                                        switch (productType)
                                        {
                                            case 1:
                                                result = OS_SYSTEM.WINDOWS_NT_40;
                                                break;
                                            case 3:
                                                result = OS_SYSTEM.WINDOWS_NT_40_SERVER;
                                                break;
                                        }
                                        break;
                                    case 5:
                                        // Versions 5.0, 5.1 and 5.2 are told apart by minor alone,
                                        // without checking product type.
                                        switch (minor)
                                        {
                                            case 0:
                                                result = OS_SYSTEM.WINDOWS_2000;
                                                break;
                                            case 1:
                                                result = OS_SYSTEM.WINDOWS_XP;
                                                break;
                                            case 2:
                                                result = OS_SYSTEM.WINDOWS_SERVER_2003;
                                                break;
                                        }
                                        break;
                                    case 6:
                                        switch (minor)
                                        {
                                            case 0:
                                                switch (productType)
                                                {
                                                    case 1:
                                                        result = OS_SYSTEM.WINDOWS_VISTA;
                                                        break;
                                                    case 3:
                                                        result = OS_SYSTEM.WINDOWS_SERVER_2008;
                                                        break;
                                                }
                                                break;
                                            case 1:
                                                switch (productType)
                                                {
                                                    case 1:
                                                        result = OS_SYSTEM.WINDOWS_7;
                                                        break;
                                                    case 3:
                                                        result = OS_SYSTEM.WINDOWS_SERVER_2008_R2;
                                                        break;
                                                }
                                                break;
                                            // Minor 2 and minor 3 produce identical results. A
                                            // workstation at 6.2 or 6.3 yields WINDOWS_8, and a
                                            // server at either yields WINDOWS_SERVER_2012_R2.
                                            case 2:
                                                switch (productType)
                                                {
                                                    case 1:
                                                        result = OS_SYSTEM.WINDOWS_8;
                                                        break;
                                                    case 3:
                                                        result = OS_SYSTEM.WINDOWS_SERVER_2012_R2;
                                                        break;
                                                }
                                                break;
                                            case 3:
                                                switch (productType)
                                                {
                                                    case 1:
                                                        result = OS_SYSTEM.WINDOWS_8;
                                                        break;
                                                    case 3:
                                                        result = OS_SYSTEM.WINDOWS_SERVER_2012_R2;
                                                        break;
                                                }
                                                break;
                                        }
                                        break;
                                }
                            }
                            break;
                    }
                }
                // A major version outside 3 to 6, such as 10, matches no case and returns
                // UN_KNOWN.
                return result;
            }
        }
    }
}
