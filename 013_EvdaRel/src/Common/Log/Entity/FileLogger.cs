/*
 * Appends log lines to baseFolder\log\yyyyMMdd\baseName.log, with one dated folder per local day.
 * The constructor prunes old dated folders and then sets up today's folder and file path. Write
 * appends each line under a lock. After writing, if the date differs from the folder in use, it
 * prunes again and switches to a new folder for later lines. All errors in the constructor and in
 * Write are swallowed.
 */
using System;
using System.IO;
using System.Linq;

namespace EvdaRel.Common.Log.Entity
{
    /// <summary>
    /// FileLogger
    /// </summary>
    public class FileLogger : ILogger
    {
        /// <summary>
        /// 日付ごとのログディレクトリ名のFormat
        /// </summary>
        private static readonly string FILENAME_DEFAULT_FORMAT = "yyyyMMdd";

        /// <summary>
        /// ログ格納ディレクトリ名
        /// </summary>
        private static readonly string FOLDERNAME_LOG = "log";

        /// <summary>
        /// ファイルの拡張子
        /// </summary>
        private static readonly string FILE_EXTENSION = ".log";

        /// <summary>
        /// ログ格納ディレクトリに保持する日付ディレクトリの最大数
        /// </summary>
        private static readonly int MAX_LOG_FOLDER = 5;

        /// <summary>
        /// ロック用オブジェクト
        /// </summary>
        private object _lock = new object();
        /// <summary>
        /// ファイル名
        /// </summary>
        private string _baseFilename;
        /// <summary>
        /// 格納ディレクトリパス
        /// </summary>
        private string _baseFolderPath;
        /// <summary>
        /// 格納ディレクトリ名
        /// </summary>
        private string _folderName;
        /// <summary>
        /// ファイルパス
        /// </summary>
        private string _filePath;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="baseName"></param>
        /// <param name="baseFolder"></param>
        public FileLogger(string baseName, string baseFolder)
        {
            // If setup fails before _filePath is set, every later Write throws inside its own
            // catch, so nothing is logged.
            try
            {
                _baseFilename = baseName;
                _baseFolderPath = Path.Combine(baseFolder, FOLDERNAME_LOG);

                // Pruning runs before today's folder is created. Five older folders are kept, so
                // six can exist when today's folder is new.
                this.DeleteOldLogs();
                this.CreateNewLog();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 指定ファイル出力
        /// </summary>
        /// <param name="str"></param>
        public void Write(string str)
        {
            try
            {
                lock (_lock)
                {
                    // The file is opened in append mode and closed on every call, so it is not
                    // held open between writes.
                    using (var outputFile = new StreamWriter(_filePath, true))
                    {
                        outputFile.WriteLine(str);
                        outputFile.Flush();
                    }

                    //ログフォルダ名日付が変わっていた場合作成し直し
                    if (this.GetFolderNameAtCurrent() != _folderName)
                    {
                        this.DeleteOldLogs();
                        this.CreateNewLog();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// ログのディレクトリとファイルを作成
        /// </summary>
        private void CreateNewLog()
        {
            _folderName = GetFolderNameAtCurrent();

            var folderPath = Path.Combine(_baseFolderPath, _folderName);
            if (!Directory.Exists(folderPath))
            {
                // CreateDirectory also creates the log folder itself when it is missing.
                Directory.CreateDirectory(folderPath);
            }
            _filePath = Path.Combine(folderPath, _baseFilename + FILE_EXTENSION);
        }

        /// <summary>
        /// 古いログの削除
        /// </summary>
        private void DeleteOldLogs()
        {
            // Descending order by full path works as date order because the folders share a parent
            // and use yyyyMMdd names. Any other subfolder in the log folder is also counted toward
            // the five and may be deleted.
            if (Directory.Exists(_baseFolderPath))
            {
                //新しい順に並べ、保持数を超えたディレクトリを削除する
                Directory.GetDirectories(_baseFolderPath)
                    .OrderByDescending(d => d)
                    .Skip(MAX_LOG_FOLDER)
                    .ToList()
                    .ForEach(d => Directory.Delete(d, true));
            }
        }

        /// <summary>
        /// 現在のFormatに従った日付の取得
        /// </summary>
        /// <returns></returns>
        private string GetFolderNameAtCurrent()
        {
            // Uses local time, so the day boundary follows the machine's time zone.
            return DateTime.Now.ToString(FILENAME_DEFAULT_FORMAT);
        }
    }
}
