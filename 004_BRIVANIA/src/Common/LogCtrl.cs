using System;
using EvdaRel.Common.Log.Entity;
using EvdaRel.Model.Io;

namespace BRIVANIA.Common
{
    /// <summary>
    /// Log of the plug-in: lines go to "&lt;logName&gt;.log" in the day folder of the host's log folder
    /// (EvdaRel FileLogger, which keeps the newest five days).
    /// </summary>
    public static class LogCtrl
    {
        private static ILogger m_logger;

        /// <summary>
        /// Starts the log under the given name; older day folders are pruned by the logger.
        /// </summary>
        public static void ClearOldLog(string logName, bool isAllUser)
        {
            m_logger = new FileLogger(logName, AppDataPath.GetBasePath());
        }

        public static void WritelogInfo(string message)
        {
            Writelog(string.Format(Constants.LOG_INFO, message));
        }

        public static void WritelogWarning(string message)
        {
            Writelog(string.Format(Constants.LOG_WARNING, message));
        }

        public static void WritelogWarning(Exception ex)
        {
            WritelogWarning(ex == null ? string.Empty : ex.ToString());
        }

        public static void WritelogError(string message)
        {
            Writelog(string.Format(Constants.LOG_ERROR, message));
        }

        public static void WritelogError(Exception ex)
        {
            WritelogError(ex == null ? string.Empty : ex.ToString());
        }

        /// <summary>
        /// Writes one time-stamped line; nothing is written before ClearOldLog has run.
        /// </summary>
        public static void Writelog(string message)
        {
            if (m_logger != null)
            {
                m_logger.Write(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff") + Constants.LOG_SPACE + message);
            }
        }
    }
}
