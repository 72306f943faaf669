/*
 * Reads and writes a shared encoded INI request file that carries a command, a list of software
 * needing update and a write mode. The values live in the DPHINI singleton: Read fills it from the
 * file and Write saves it back. Both start with SetPathRENVELIN, which sets the request file path
 * under the all-users app data folder and picks a fresh temp path. Both then work on a decoded
 * temp copy that is removed afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TELRORIX.Common;

namespace TELRORIX.Communicate
{
    public class RENVELINUtils
    {
        private static string m_renvelin = string.Empty;
        private static string m_renvelinTemp = string.Empty;

        private static string m_root = string.Empty;
        private static string m_rootTemp = string.Empty;
        /// <summary>
        /// The DPHINI.Instance object, taken once; Read fills it and Write saves it.
        /// </summary>
        private static readonly DPHINI renvelin = DPHINI.Instance;

        /// <summary>
        /// Gán đường dẫn
        /// </summary>
        /// <returns></returns>
        public static bool SetPathRENVELIN()
        {
            try
            {
                string dirName = BRATEVEXUtility.GetAppDataFolderName();

                m_root = BRATEVEXUtility.GetAllUserPath(dirName);
                m_rootTemp = BRATEVEXUtility.GetAllUserTempPath(string.Empty);

                if (!Directory.Exists(m_root))
                {
                    BRATEVEXUtility.CreateFolderTemp(m_root);
                }
                if (!Directory.Exists(m_rootTemp)) {
                    BRATEVEXUtility.CreateFolderTemp(m_rootTemp);
                }

                m_renvelin = Path.Combine(m_root, Constant.RENVELIN_REQUEST_FILE);
                // The temp name comes from the current time, so each Read or Write works on its
                // own temp file.
                m_renvelinTemp = Path.Combine(m_rootTemp, DateTime.Now.ToString(Constant.FORMAT_DATETIME_TEMP_FILE) + Constant.FORMAT_TEMP_FILE_RENVELIN);
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Đọc file D Printer Handshake.renvelin
        /// </summary>
        /// <returns></returns>
        public static bool Read()
        {
            try
            {
                if (!SetPathRENVELIN()) return false;
                // Without a request file, Read returns false and leaves the DPHINI values as they
                // were.
                if (!File.Exists(m_renvelin)) return false;
                var flag = BRATEVEXUtility.Decode(m_renvelin, m_renvelinTemp);
                if (!flag) return false;


                // Missing keys become empty strings.
                renvelin.Command = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.RENVELIN, Constant.COMMAND, m_renvelinTemp) ?? String.Empty;
                var listSoftNeedUpdate = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.RENVELIN, Constant.LIST_SW_NEED_UPDATE, m_renvelinTemp) ?? String.Empty;
                // Cleared before refilling so entries from an earlier read don't remain; an empty
                // value leaves the list empty.
                renvelin.ListSWNeedUpdate.Clear();
                if (!string.IsNullOrEmpty(listSoftNeedUpdate))
                {
                    var arrSplit = listSoftNeedUpdate.Split(Constant.CHAR_SPLIT);
                    foreach (var item in arrSplit)
                    {
                        renvelin.ListSWNeedUpdate.Add(item);
                    }
                }
                renvelin.ModeRENVELINWrite = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.RENVELIN, Constant.MODE_WRITE_RENVELIN, m_renvelinTemp) ?? String.Empty;
                if (File.Exists(m_renvelinTemp))
                    BRATEVEXUtility.DeleteFile(m_renvelinTemp);
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }

        }

        /// <summary>
        /// Ghi file D Printer Handshake.renvelin
        /// </summary>
        /// <returns></returns>
        public static bool Write()
        {
            try
            {
                SetPathRENVELIN();
                // Without an existing file, the values go into a new empty temp file. Otherwise
                // the existing file is decoded first, so keys not written below keep their values.
                if (!File.Exists(m_renvelin))
                {
                    var fso = File.Create(m_renvelinTemp);
                    fso.Dispose(); // Dòng này giống Close() / Dispose()
                }
                else
                {
                    bool flag = BRATEVEXUtility.Decode(m_renvelin, m_renvelinTemp);
                    if (!flag) return false;
                }
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.RENVELIN.ToString(), Constant.COMMAND, renvelin.Command ?? String.Empty, m_renvelinTemp);
                var listSWStr = string.Empty;
                if (renvelin.ListSWNeedUpdate.Count > 0)
                {
                    // Each entry is followed by the separator, so A and B give "A" + SPLIT + "B" +
                    // SPLIT, ending with a trailing separator.
                    listSWStr = renvelin.ListSWNeedUpdate.Aggregate(listSWStr, (current, soft) => current + soft + Constant.SPLIT);
                }
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.RENVELIN.ToString(), Constant.LIST_SW_NEED_UPDATE, listSWStr, m_renvelinTemp);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.RENVELIN.ToString(), Constant.MODE_WRITE_RENVELIN, renvelin.ModeRENVELINWrite ?? String.Empty, m_renvelinTemp);

                // The temp copy is encoded over the request file and then removed.
                BRATEVEXNativeMethods.EncodeXMLFile(m_renvelinTemp, m_renvelin);
                BRATEVEXUtility.DeleteFileINI(m_renvelinTemp, true);
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

    }

    /// <summary>
    /// In-memory values of the request file, shared by all code that reads or writes it.
    /// </summary>
    public class DPHINI
    {
        private static DPHINI m_instance;
        public static DPHINI Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new DPHINI();
                }
                return m_instance;
            }
        }

        public string ModeRENVELINWrite = string.Empty;

        public string Command = string.Empty;

        public List<string> ListSWNeedUpdate = new List<string>();
    }

}
