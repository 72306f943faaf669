/*
 * Builds a Simple MAPI message in unmanaged memory from the collected attachments and opens it in
 * the mail client's compose window. AddAttachment fills a map keyed by path. SendMail lays out one
 * MapiFileDesc per entry in a single buffer and calls MAPISendMail. It then frees the marshaled
 * strings and the buffer whatever the outcome.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace BRIVANIA.Common
{
    /// <summary>
    /// Hands files to the user's mail client (Simple MAPI, a new mail with the files attached).
    /// SendMail gives 1 when the client took the mail, else the MAPI error code (0 when no client answers).
    /// </summary>
    public class EmailUtils
    {
        /// <summary>
        /// Combined as 0x9, these let the client ask for a sign-in when needed and open its compose
        /// window rather than sending silently.
        /// </summary>
        private const int MAPI_LOGON_UI = 0x1;
        private const int MAPI_DIALOG = 0x8;
        private const int MAPI_USER_ABORT = 1;

        /// <summary>
        /// Keyed by path, so adding the same path again only replaces its shown name; SendMail does
        /// not clear it, so entries stay for later sends.
        /// </summary>
        private readonly Dictionary<string, string> m_attachments = new Dictionary<string, string>();

        /// <summary>
        /// Adds files: path on disk -> name shown in the mail.
        /// </summary>
        public void AddAttachment(Dictionary<string, string> files)
        {
            foreach (KeyValuePair<string, string> file in files)
            {
                m_attachments[file.Key] = file.Value;
            }
        }

        public int SendMail(string subject, string body)
        {
            // Each descriptor takes size bytes; with two files the buffer holds 2 * size bytes and
            // the second descriptor is written at files + size.
            int size = Marshal.SizeOf(typeof(MapiFileDesc));
            IntPtr files = Marshal.AllocHGlobal(size * m_attachments.Count);
            try
            {
                int index = 0;
                foreach (KeyValuePair<string, string> file in m_attachments)
                {
                    // A position of -1 keeps the attachment out of the body text.
                    var desc = new MapiFileDesc { position = -1, path = file.Key, name = file.Value };
                    // false because the fresh block from AllocHGlobal holds nothing to free yet;
                    // the ANSI strings allocated here are released by DestroyStructure in the
                    // finally block.
                    Marshal.StructureToPtr(desc, files + size * index++, false);
                }
                var message = new MapiMessage { subject = subject, noteText = body, fileCount = m_attachments.Count, files = files };
                // MapiMessage is a class, so it is marshaled as the pointer to the structure that
                // the function expects.
                int result = MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_LOGON_UI | MAPI_DIALOG, 0);
                // The user closing the new mail is the client's answer too.
                return result == 0 || result == MAPI_USER_ABORT ? 1 : result;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return 0;
            }
            finally
            {
                for (int index = 0; index < m_attachments.Count; index++)
                {
                    Marshal.DestroyStructure(files + size * index, typeof(MapiFileDesc));
                }
                Marshal.FreeHGlobal(files);
            }
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiFileDesc
        {
            public int reserved;
            public int flags;
            public int position;
            public string path;
            public string name;
            public IntPtr type;
        }
    }
}
