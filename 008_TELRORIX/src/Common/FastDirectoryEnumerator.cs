using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace TELRORIX.Common
{
    /// <summary>
    /// A file found by FastDirectoryEnumerator.
    /// </summary>
    public class FileData
    {
        /// <summary>File name with its extension.</summary>
        public string Name { get; private set; }

        /// <summary>Full path of the file.</summary>
        public string Path { get; private set; }

        public FileData(string path)
        {
            Path = path;
            Name = System.IO.Path.GetFileName(path);
            // used by 001
            var info = new FileInfo(path);
            Attributes = info.Attributes;
            Size = info.Length;
            LastWriteTime = info.LastWriteTime;
        }

        // used by 001
        public FileAttributes Attributes { get; private set; }
        public long Size { get; private set; }
        public DateTime LastWriteTime { get; private set; }
    }

    /// <summary>
    /// Lists the files of a folder that match a search pattern ("*.ini"), matched without regard to case as Windows does.
    /// </summary>
    public static class FastDirectoryEnumerator
    {
        public static FileData[] GetFiles(string path, string searchPattern, SearchOption searchOption)
        {
            if (!Directory.Exists(path))
            {
                return new FileData[0];
            }
            var pattern = new Regex("^" + Regex.Escape(searchPattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase);
            return Directory.EnumerateFiles(path, "*", searchOption)
                .Where(file => pattern.IsMatch(System.IO.Path.GetFileName(file)))
                .Select(file => new FileData(file))
                .ToArray();
        }
    }
}
