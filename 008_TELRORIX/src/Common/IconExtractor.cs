using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace TELRORIX.Common
{
    /// <summary>
    /// Takes the icons of a program or library file (shell32 ExtractIconEx) and splits an icon into its images.
    /// </summary>
    public class IconExtractor : IDisposable
    {
        private readonly string m_file;

        public IconExtractor(string file)
        {
            if (!File.Exists(file))
            {
                throw new FileNotFoundException(file);
            }
            m_file = file;
        }

        /// <summary>The large icon number index of the file.</summary>
        public Icon CreateIcon(int index)
        {
            IntPtr large;
            IntPtr small;
            if (BRATEVEXNativeMethods.ExtractIconEx(m_file, index, out large, out small, 1) <= 0 || large == IntPtr.Zero)
            {
                return null;
            }
            return (Icon)Icon.FromHandle(large).Clone();
        }

        /// <summary>Each image of an icon (every size) as an icon of its own.</summary>
        public static List<Icon> SplitIcon(Icon icon)
        {
            var icons = new List<Icon>();
            byte[] data;
            using (var stream = new MemoryStream())
            {
                icon.Save(stream);
                data = stream.ToArray();
            }
            // ICONDIR (6 bytes), then one 16-byte entry per image: size at 8, offset at 12.
            int count = BitConverter.ToUInt16(data, 4);
            for (int i = 0; i < count; i++)
            {
                int entry = 6 + 16 * i;
                int size = BitConverter.ToInt32(data, entry + 8);
                int offset = BitConverter.ToInt32(data, entry + 12);
                using (var single = new MemoryStream())
                using (var writer = new BinaryWriter(single))
                {
                    writer.Write((ushort)0);
                    writer.Write((ushort)1);
                    writer.Write((ushort)1);
                    writer.Write(data, entry, 12);
                    writer.Write(22);
                    writer.Write(data, offset, size);
                    single.Position = 0;
                    icons.Add(new Icon(single));
                }
            }
            return icons;
        }

        /// <summary>The icons handed out belong to the caller; nothing else is held.</summary>
        public void Dispose()
        {
        }
    }
}
