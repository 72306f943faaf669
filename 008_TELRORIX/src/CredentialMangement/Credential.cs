/*
 * Reads, writes, deletes and probes one stored credential through the BRATEVEXNativeMethods
 * wrappers, keyed by Target and Type, which must be set before any of these calls. Load copies the
 * native record into Username, Password and PersistanceType. Save does the reverse, encoding
 * Password as UTF-16 bytes into an unmanaged buffer that lives only for the CredWrite call.
 * Between calls the password sits in a SecureString, and it becomes a plain string whenever
 * Password is read, including inside Save.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using TELRORIX.Common;

namespace TELRORIX.CredentialMangement
{
    /// <summary>
    /// One credential of the Windows Credential Manager (advapi32 CredRead/CredWrite/CredDelete), found by Target and Type.
    /// The password is kept as a SecureString.
    /// </summary>
    public class Credential : IDisposable
    {
        /// <summary>
        /// Starts with an empty instance so that Dispose has a SecureString to release even if
        /// Password is never set.
        /// </summary>
        private SecureString m_password = new SecureString();

        public Credential()
        {
            Type = CredentialType.Generic;
            // New credentials default to the Session persistence type unless the caller changes it
            // before Save.
            PersistanceType = PersistanceType.Session;
        }

        public Credential(string username, string password, string target, CredentialType type)
        {
            Username = username;
            Password = password;
            Target = target;
            Type = type;
            PersistanceType = PersistanceType.Session;
        }

        public string Target { get; set; }

        public CredentialType Type { get; set; }

        public string Username { get; set; }

        public string Password
        {
            get { return SecureStringHelper.CreateString(m_password); }
            // Each assignment swaps in a new SecureString built from the value.
            set { m_password = SecureStringHelper.CreateSecureString(value); }
        }

        public PersistanceType PersistanceType { get; set; }

        /// <summary>Reads the stored user name and password of Target; false when none is stored.</summary>
        public bool Load()
        {
            IntPtr pointer;
            // CredRead fails when no credential matches Target and Type, and the pointer is
            // wrapped only after it succeeds.
            if (!BRATEVEXNativeMethods.CredRead(Target, Type, 0, out pointer))
            {
                return false;
            }
            // The handle owns the buffer returned by CredRead and frees it when the using block
            // ends, so every field is copied out inside it.
            using (var handle = new BRATEVEXNativeMethods.CriticalCredentialHandle(pointer))
            {
                BRATEVEXNativeMethods.CREDENTIAL credential = handle.GetCredential();
                Username = credential.UserName;
                // The blob is UTF-16, as Save writes it, so halving its byte size gives the
                // character count: a 16-byte blob yields 8 characters.
                Password = credential.CredentialBlobSize > 0 ? Marshal.PtrToStringUni(credential.CredentialBlob, credential.CredentialBlobSize / 2) : string.Empty;
                // The native Persist code is cast straight to the enum, mirroring the cast in
                // Save.
                PersistanceType = (PersistanceType)credential.Persist;
            }
            return true;
        }

        public bool Save()
        {
            // Uses UTF-16, which matches the decoding in Load.
            byte[] blob = Encoding.Unicode.GetBytes(Password);
            IntPtr blobPointer = Marshal.AllocHGlobal(blob.Length);
            try
            {
                Marshal.Copy(blob, 0, blobPointer, blob.Length);
                var credential = new BRATEVEXNativeMethods.CREDENTIAL
                {
                    Type = (int)Type,
                    TargetName = Target,
                    UserName = Username,
                    CredentialBlob = blobPointer,
                    CredentialBlobSize = blob.Length,
                    Persist = (int)PersistanceType
                };
                return BRATEVEXNativeMethods.CredWrite(ref credential, 0);
            }
            finally
            {
                // Frees the buffer whether CredWrite succeeds, fails or throws.
                Marshal.FreeHGlobal(blobPointer);
            }
        }

        public bool Delete()
        {
            return BRATEVEXNativeMethods.CredDelete(new StringBuilder(Target), Type, 0);
        }

        public bool Exists()
        {
            IntPtr pointer;
            if (!BRATEVEXNativeMethods.CredRead(Target, Type, 0, out pointer))
            {
                return false;
            }
            // Only existence matters here, so the native buffer is released at once without being
            // read.
            new BRATEVEXNativeMethods.CriticalCredentialHandle(pointer).Dispose();
            return true;
        }

        public void Dispose()
        {
            m_password.Dispose();
        }
    }
}
