using System.IO;
using System.Linq;

namespace EvdaRel.Common
{
    /// <summary>
    /// ディレクトリ内のファイル情報
    /// </summary>
    public class FileData
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// ディレクトリ内のファイルを列挙する
    /// </summary>
    public static class FastDirectoryEnumerator
    {
        public static FileData[] GetFiles(string path, string searchPattern, SearchOption searchOption)
        {
            return Directory.GetFiles(path, searchPattern, searchOption)
                .Select(file => new FileData { Name = Path.GetFileName(file) })
                .ToArray();
        }
    }
}
