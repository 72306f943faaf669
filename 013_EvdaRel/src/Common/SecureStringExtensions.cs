using System;
using System.Runtime.InteropServices;
using System.Security;

namespace EvdaRel.Common
{
    /// <summary>
    /// SecureString拡張メソッド
    /// string -to- SecureString -to- string
    /// </summary>
	public static class SecureStringExtensions
    {
        /// <summary>
        /// SecureString to String
        /// ※The memory which manages by CLR may remain.
        /// When "String" object is Construct,  when "String" object handles "Binary" data.
        /// If you can't use  "SecureString"  with login password which is used to log in a library ,
        /// or must hold it as String, this method is used.
        /// </summary>
        /// <param name="securePassword">SecureString</param>
        /// <returns>String</returns>
		public static string ToUnsecureString(this SecureString securePassword)
        {
            // Null yields an empty string rather than throwing.
            if (securePassword == null)
            {
                return "";
            }
            IntPtr unmanagedString = IntPtr.Zero;
            try
            {
                // The unmanaged copy is zeroed and freed in finally, even if PtrToStringUni
                // throws. The returned managed string itself cannot be wiped.
                unmanagedString = Marshal.SecureStringToGlobalAllocUnicode(securePassword);
                return Marshal.PtrToStringUni(unmanagedString);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(unmanagedString);
            }
        }

        /// <summary>
        /// String to SecureString
        /// </summary>
        /// <param name="password">String</param>
        /// <returns>SecureString</returns>
        public static SecureString ToSecureString(this string password)
        {
            // Null input gives an empty SecureString instead of throwing.
            var securePassword = new SecureString();
            if (password != null)
            {
                foreach (char c in password.ToCharArray())
                {
                    securePassword.AppendChar(c);
                }
            }
            // Read-only, so callers cannot append to or alter the result.
            securePassword.MakeReadOnly();
            return securePassword;
        }
    }
}
