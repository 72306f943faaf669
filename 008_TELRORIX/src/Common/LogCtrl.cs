using System;
using System.IO;
using System.Text;

namespace TELRORIX.Common
{
    /// <summary>
    /// Log of the running program: one text file a day per program, "&lt;logName&gt;_yyyyMMdd.txt" in the Log folder
    /// of the per-user data folder, or of the AllUsers data folder for programs that run for every user.
    /// </summary>
    public static class LogCtrl
    {
        private const string LOG_FOLDER = "Log";
        private const string LOG_FILE_TYPE = ".txt";
        private static readonly object m_lock = new object();
        private static string m_logName = "TELRORIXLogfile";
        private static bool m_isAllUser;

        /// <summary>
        /// Temp folder of the program (ends with a separator, so a file name can follow), created when missing.
        /// </summary>
        public static string m_pathTempFolder
        {
            get
            {
                string folder = BRATEVEXUtility.GetUserPath() + BRATEVEXUtility.GetFolderTemp(Constant.DATA_TEMP_FOLDER);
                BRATEVEXUtility.CreateFolderTemp(folder);
                return folder;
            }
        }

        /// <summary>
        /// Starts the log of one program: later lines go to its file of today, the files of earlier days are deleted.
        /// </summary>
        /// <param name="logName">Name of the program's log.</param>
        /// <param name="isAllUser">true: the log lives in the AllUsers data folder, else in the user's.</param>
        /// <returns>The path of today's log file.</returns>
        public static string ClearOldLog(string logName, bool isAllUser)
        {
            lock (m_lock)
            {
                m_logName = logName;
                m_isAllUser = isAllUser;
                string current = GetLogFile();
                try
                {
                    foreach (string file in Directory.GetFiles(Path.GetDirectoryName(current), logName + "_*" + LOG_FILE_TYPE))
                    {
                        if (!string.Equals(Path.GetFileName(file), Path.GetFileName(current), StringComparison.OrdinalIgnoreCase))
                        {
                            File.Delete(file);
                        }
                    }
                }
                catch (Exception)
                {
                    // A log that cannot be cleared is left as it is.
                }
                return current;
            }
        }

        public static void WritelogInfo(string message)
        {
            Write("INFO", message);
        }

        public static void WritelogInfo(Exception ex)
        {
            Write("INFO", ex == null ? string.Empty : ex.ToString());
        }

        public static void WritelogWarning(string message)
        {
            Write("WARNING", message);
        }

        public static void WritelogWarning(Exception ex)
        {
            Write("WARNING", ex == null ? string.Empty : ex.ToString());
        }

        public static void WritelogError(string message)
        {
            Write("ERROR", message);
        }

        public static void WritelogError(Exception ex)
        {
            Write("ERROR", ex == null ? string.Empty : ex.ToString());
        }

        private static string GetLogFile()
        {
            string root = m_isAllUser
                ? Path.Combine(BRATEVEXUtility.GetAllUserPath(BRATEVEXUtility.GetAppDataFolderName()), LOG_FOLDER)
                : BRATEVEXUtility.GetUserPath() + BRATEVEXUtility.GetFolderTemp(LOG_FOLDER);
            Directory.CreateDirectory(root);
            return Path.Combine(root, m_logName + "_" + DateTime.Now.ToString("yyyyMMdd") + LOG_FILE_TYPE);
        }

        private static void Write(string level, string message)
        {
            lock (m_lock)
            {
                try
                {
                    File.AppendAllText(GetLogFile(), string.Format("{0:yyyy/MM/dd HH:mm:ss.fff} {1}: {2}\r\n", DateTime.Now, level, message), Encoding.UTF8);
                }
                catch (Exception)
                {
                    // Logging never stops the program.
                }
            }
        }

        // used by 001
        public static void WritelogDebug(string message)
        {
            Write("DEBUG", message);
        }
    }
}
