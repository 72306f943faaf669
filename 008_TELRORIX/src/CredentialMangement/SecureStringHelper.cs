using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
namespace TELRORIX.CredentialMangement
{
  [SuppressUnmanagedCodeSecurity]
  internal static class SecureStringHelper
  {
    /// <summary>
    /// A utility method to take a string and marshal it into a SecureString object.
    /// </summary>
    /// <param name="plainString">The string to marshal into a SecureString object.</param>
    internal unsafe static SecureString CreateSecureString(string plainString)
    {
      // Any exception, including one from the SecureString constructor, is logged and an empty
      // SecureString is returned, so callers never receive null.
      try
      {
        // Null and empty input both give an empty writable SecureString, unlike the non-empty path
        // which returns a read-only one.
        if (string.IsNullOrEmpty(plainString))
        {
          return new SecureString();
        }

        else
        {
          // The length is passed explicitly, so any embedded null characters are copied rather
          // than ending the string early.
          SecureString secureString;
          // Teat the plain string as null-terminated
          fixed (char* unsecureString = plainString)
          {
            // This new SecureString instance copies the string that unsecureString points, so modifying the array after the function returns does not affect the SecureString instance.
            secureString = new SecureString(unsecureString, plainString.Length);

            // Have the secure string read-only when we are done with initialize it. If we want to modify the SecureString later on, call SecureString.MakeWritable to let it modifiable again.
            secureString.MakeReadOnly();
          }

          return secureString;
        }
      }
      catch (Exception ex)
      {
        TELRORIX.Common.LogCtrl.WritelogError(ex);
        return new SecureString();
      }
    }

    /// <summary>
    /// Convert a block of unmanaged memory into a System.String object c.
    /// </summary>
    /// <param name="secureString">The SecureString instance to convert.</param>
    internal static string CreateString(SecureString secureString)
    {
      string secureStringContent;
      IntPtr secureStringPointer = IntPtr.Zero;
      try
      {
        // A null or zero-length SecureString gives string.Empty without allocating a BSTR.
        if (secureString == null || secureString.Length == 0)
        {
          return string.Empty;
        }
        else
        {
          // Allocate unmanaged memory, copy a SecureString into it, stringBSTR pointer to the string, then convert unmanaged memory to a string.
          secureStringPointer = Marshal.SecureStringToBSTR(secureString);
          // The managed string returned here is an ordinary string and stays in memory until
          // collected; only the unmanaged BSTR copy is zeroed below.
          secureStringContent = Marshal.PtrToStringBSTR(secureStringPointer);

          return secureStringContent;
        }
      }
      catch (Exception ex)
      {
        TELRORIX.Common.LogCtrl.WritelogError(ex);
        return string.Empty;
      }
      finally
      {
        // Once done working with the string, ensure that the buffer used to hold the unsecured form of the string is zeroed out so that the string is not present in physical memory any longer.
        if (secureStringPointer != IntPtr.Zero)
        {
          // Runs on success and on failure, so the unmanaged copy is always wiped once it was
          // allocated.
          Marshal.ZeroFreeBSTR(secureStringPointer);
        }
      }
    }
  }
}
