/*
 * Asks the Windows shell for the icon it shows for a file extension and hands back a managed copy.
 * GetFileIcon builds a made-up file name from the extension and calls SHGetFileInfo with file
 * attributes, so no real file is read. It then clones the returned icon and destroys the shell's
 * handle, so the caller owns only the copy.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace RENTAVEX.Common
{
    /// <summary>The shell's icon for a file type (by its extension, the file need not exist).</summary>
    public static class IconsUtils
    {
        public enum IconSize
        {
            Small,
            Large,
            ExtraLarge,
        }

        private const uint SHGFI_ICON = 0x100;
        private const uint SHGFI_LARGEICON = 0x0;
        private const uint SHGFI_SMALLICON = 0x1;
        private const uint SHGFI_OPENICON = 0x2;
        /// <summary>
        /// With this flag the shell takes the name and FILE_ATTRIBUTE_NORMAL as given instead of
        /// opening the path, which is why "file.pdf" need not exist.
        /// </summary>
        private const uint SHGFI_USEFILEATTRIBUTES = 0x10;
        private const uint FILE_ATTRIBUTE_NORMAL = 0x80;

        /// <summary>
        /// The layout must match the native structure; with Unicode the two SizeConst values count
        /// characters.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>Icon of the extension (".pdf" or "pdf"); the extra large size is the large icon scaled by the caller.</summary>
        public static Icon GetFileIcon(string extension, IconSize size, bool open)
        {
            string name = "file" + (extension.StartsWith(".") ? extension : "." + extension);
            SHFILEINFO info = new SHFILEINFO();
            // Only Small sets SHGFI_SMALLICON; Large and ExtraLarge both ask for the large icon,
            // because SHGFI_LARGEICON is zero.
            uint flags = SHGFI_ICON | SHGFI_USEFILEATTRIBUTES | (size == IconSize.Small ? SHGFI_SMALLICON : SHGFI_LARGEICON) | (open ? SHGFI_OPENICON : 0);
            SHGetFileInfo(name, FILE_ATTRIBUTE_NORMAL, ref info, (uint)Marshal.SizeOf(info), flags);
            if (info.hIcon == IntPtr.Zero)
            {
                return null;
            }
            // Icon.FromHandle does not own the handle, so the clone is taken before DestroyIcon
            // frees the shell's icon.
            Icon icon = (Icon)Icon.FromHandle(info.hIcon).Clone();
            DestroyIcon(info.hIcon);
            return icon;
        }
    }
}
