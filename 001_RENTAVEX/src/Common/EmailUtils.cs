using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace RENTAVEX.Common
{
    /// <summary>
    /// Opens a new message of the default mail program with files attached, through Simple MAPI
    /// (MAPISendMail). SendMail returns the MAPI code: 0 sent or opened, 1 cancelled by the user,
    /// 2 failure, 5 too many or too large files, 11 attachment not found ...
    /// </summary>
    public class EmailUtils
    {
        private const int MAPI_LOGON_UI = 0x1;
        private const int MAPI_DIALOG = 0x8;
        private const int MAPI_TO = 1;

        /// <summary>Path of each file to attach and the name it shows in the message.</summary>
        private readonly List<KeyValuePair<string, string>> m_Attachments = new List<KeyValuePair<string, string>>();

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
            public int position = -1;
            public string path;
            public string name;
            public IntPtr type;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiRecipDesc
        {
            public int reserved;
            public int recipClass;
            public string name;
            public string address;
            public int eIDSize;
            public IntPtr entryID;
        }

        [DllImport("MAPI32.DLL")]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flg, int rsv);

        /// <summary>Adds files to attach: key the path, value the name shown.</summary>
        public void AddAttachment(Dictionary<string, string> files)
        {
            m_Attachments.AddRange(files);
        }

        public int SendMail(string to, string subject, IntPtr hwnd)
        {
            List<IntPtr> blocks = new List<IntPtr>();
            try
            {
                MapiMessage message = new MapiMessage { subject = subject, noteText = string.Empty };
                message.files = Pack(m_Attachments.Select(a => (object)new MapiFileDesc { path = a.Key, name = a.Value }).ToList(), typeof(MapiFileDesc), blocks);
                message.fileCount = m_Attachments.Count;
                if (!string.IsNullOrEmpty(to))
                {
                    message.recips = Pack(new List<object> { new MapiRecipDesc { recipClass = MAPI_TO, name = to } }, typeof(MapiRecipDesc), blocks);
                    message.recipCount = 1;
                }
                return MAPISendMail(IntPtr.Zero, hwnd, message, MAPI_DIALOG | MAPI_LOGON_UI, 0);
            }
            finally
            {
                blocks.ForEach(Marshal.FreeHGlobal);
            }
        }

        /// <summary>Lays the structures one after the other in unmanaged memory.</summary>
        private static IntPtr Pack(List<object> items, Type type, List<IntPtr> blocks)
        {
            if (items.Count == 0)
            {
                return IntPtr.Zero;
            }
            int size = Marshal.SizeOf(type);
            IntPtr block = Marshal.AllocHGlobal(size * items.Count);
            blocks.Add(block);
            for (int i = 0; i < items.Count; i++)
            {
                Marshal.StructureToPtr(items[i], new IntPtr(block.ToInt64() + i * size), false);
            }
            return block;
        }
    }
}
