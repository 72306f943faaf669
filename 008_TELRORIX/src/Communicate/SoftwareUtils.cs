/*
 * Saves and loads per-module software settings, with one .ini file per module in a softwares
 * folder under the all-users application data path. SetPathSoftwares resolves that folder and a
 * temp folder into static fields, and every reader and writer except DeleteSwIni calls it first.
 * Writing builds a plain temp file of COMMONSOFTWARE keys and encodes it into the module's file
 * with BRATEVEXNativeMethods.EncodeXMLFile. Reading runs DecodeXMLFile into a temp file, and
 * GetSoftwareInfor turns that file's keys into a SoftwareINI. Temp files are deleted after each
 * use.
 */
namespace TELRORIX.Communicate
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using TELRORIX.Common;

    /// <summary>
    /// Xu ly thong tin o file software ini.
    /// </summary>
    public class SoftwareUtils
    {
        /// <summary>
        /// String folder software
        /// </summary>
        private static string m_folderSoftware = string.Empty;

        /// <summary>
        /// Temp folder that holds the plain copies; it is set by SetPathSoftwares together with
        /// m_folderSoftware.
        /// </summary>
        private static string m_rootTemp = string.Empty;

        /// <summary>
        /// Set File Path
        /// </summary>
        /// <returns></returns>
        private static bool SetPathSoftwares()
        {
            try
            {
                // Both paths are recomputed on every call from the application data folder name,
                // with FOLDER_SOFTWARES appended for the module folder.
                string folderName = BRATEVEXUtility.GetAppDataFolderName();
                m_folderSoftware = Path.Combine(BRATEVEXUtility.GetAllUserPath(folderName), Constant.FOLDER_SOFTWARES);
                m_rootTemp = BRATEVEXUtility.GetAllUserTempPath(string.Empty);
                // Missing folders are created here so that File.Create and the decode calls later
                // have a place to put their files.
                if (!Directory.Exists(m_folderSoftware))
                {
                    BRATEVEXUtility.CreateFolderTemp(m_folderSoftware);
                }

                if (!Directory.Exists(m_rootTemp))
                {
                    BRATEVEXUtility.CreateFolderTemp(m_rootTemp);
                }

                return true;
            }
            catch (Exception ex)
            {
                // A failure is logged and reported as false, and callers then return false or null
                // without touching any module file.
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Ghi thông tin software vào file software .ini
        /// </summary>
        /// <param name="softwares"> Danh sach object software ini</param>
        /// <returns></returns>
        public static bool WriteAllFiles(List<SoftwareINI> softwares)
        {
            try
            {
                // All writing depends on the paths being set; if SetPathSoftwares fails, the
                // method returns false and writes nothing.
                if (SetPathSoftwares())
                {
                    BRATEVEXUtility.CreateFolderTemp(m_folderSoftware);
                    // A null list throws inside the try and ends as a logged false.
                    foreach (SoftwareINI software in softwares)
                    {
                        // Objects without a ModuleID have no file name and are skipped without
                        // notice, and the method can still return true.
                        if (!string.IsNullOrEmpty(software.ModuleID))
                        {
                            // The final path is the software folder, then PATH_COMBINE, then
                            // ModuleID with TYPE_INI. The temp path uses TEMP_TYPE_INI in the temp
                            // folder, so a given module always maps to the same temp name.
                            string softwareFile = m_folderSoftware + Constant.PATH_COMBINE + software.ModuleID + Constant.TYPE_INI;
                            string tempSoftwareFile = m_rootTemp + Constant.PATH_COMBINE + software.ModuleID + Constant.TEMP_TYPE_INI;

                            // In both branches the temp file starts empty, and an existing module
                            // file is deleted, so the new file holds only the keys written below.
                            // If a later step throws, this module's old file is already gone,
                            // while modules handled before it stay written.
                            if (File.Exists(softwareFile))
                            {
                                BRATEVEXUtility.DeleteFile(softwareFile);
                                File.Create(tempSoftwareFile).Dispose();
                            }
                            else
                            {
                                File.Create(tempSoftwareFile).Dispose();
                            }

                            // Null fields are written as empty strings, and the keys match the
                            // ones GetSoftwareInfor reads; display fields, StatusSetup and
                            // IsNeedUpdate are not written.
                            BRATEVEXUtility.WriteFileINI(Convert.ToString(APPSETTINGTYPE.COMMONSOFTWARE), "IsVendorInstall", software.IsVendorInstall ?? string.Empty, tempSoftwareFile);
                            BRATEVEXUtility.WriteFileINI(Convert.ToString(APPSETTINGTYPE.COMMONSOFTWARE), "ExtractType", software.ExtractType ?? string.Empty, tempSoftwareFile);
                            BRATEVEXUtility.WriteFileINI(Convert.ToString(APPSETTINGTYPE.COMMONSOFTWARE), "ExtractPar", software.ExtractPar ?? string.Empty, tempSoftwareFile);
                            BRATEVEXUtility.WriteFileINI(Convert.ToString(APPSETTINGTYPE.COMMONSOFTWARE), "ExecCom", software.ExecCom ?? string.Empty, tempSoftwareFile);
                            BRATEVEXUtility.WriteFileINI(Convert.ToString(APPSETTINGTYPE.COMMONSOFTWARE), "ExecPar", software.ExecPar ?? string.Empty, tempSoftwareFile);
                            BRATEVEXUtility.WriteFileINI(Convert.ToString(APPSETTINGTYPE.COMMONSOFTWARE), "ExecDir", software.ExecDir ?? string.Empty, tempSoftwareFile);
                            BRATEVEXUtility.WriteFileINI(Convert.ToString(APPSETTINGTYPE.COMMONSOFTWARE), "ExecLog", software.ExecLog ?? string.Empty, tempSoftwareFile);
                            BRATEVEXUtility.WriteFileINI(Convert.ToString(APPSETTINGTYPE.COMMONSOFTWARE), "ModuleID", software.ModuleID ?? string.Empty, tempSoftwareFile);
                            BRATEVEXUtility.WriteFileINI(Convert.ToString(APPSETTINGTYPE.COMMONSOFTWARE), Constant.SOFTWARE_NAME, software.Name ?? string.Empty, tempSoftwareFile);
                            BRATEVEXUtility.WriteFileINI(Convert.ToString(APPSETTINGTYPE.COMMONSOFTWARE), Constant.CURRENT_VERSION, software.CurrentVersion ?? string.Empty, tempSoftwareFile);
                            BRATEVEXUtility.WriteFileINI(Convert.ToString(APPSETTINGTYPE.COMMONSOFTWARE), Constant.LASTEST_VERSION, software.LastestVersion ?? string.Empty, tempSoftwareFile);
                            BRATEVEXUtility.WriteFileINI(Convert.ToString(APPSETTINGTYPE.COMMONSOFTWARE), Constant.SOFTWARE_HTTP, software.Http ?? string.Empty, tempSoftwareFile);
                            BRATEVEXUtility.WriteFileINI(Convert.ToString(APPSETTINGTYPE.COMMONSOFTWARE), Constant.SOFTWARE_FILE_NAME, software.File ?? string.Empty, tempSoftwareFile);
                            BRATEVEXUtility.WriteFileINI(Convert.ToString(APPSETTINGTYPE.COMMONSOFTWARE), Constant.SOFTWARE_VERIFY, software.Verify ?? string.Empty, tempSoftwareFile);
                            BRATEVEXUtility.WriteFileINI(Convert.ToString(APPSETTINGTYPE.COMMONSOFTWARE), Constant.SOFTWARE_RELEASE_NOTE, software.RealeaseNotes ?? string.Empty, tempSoftwareFile);
                            BRATEVEXUtility.WriteFileINI(Convert.ToString(APPSETTINGTYPE.COMMONSOFTWARE), Constant.SOFTWARE_EXCLUDE, software.ListExcludeVersion ?? string.Empty, tempSoftwareFile);
                            BRATEVEXUtility.WriteFileINI(Convert.ToString(APPSETTINGTYPE.COMMONSOFTWARE), Constant.SOFTWARE_DOWNLOAD_STATUS, software.SoftwareStatusDownLoad ?? string.Empty, tempSoftwareFile);
                            BRATEVEXUtility.WriteFileINI(Convert.ToString(APPSETTINGTYPE.COMMONSOFTWARE), Constant.SOFTWARE_PATH_EXE, software.PathEXE ?? string.Empty, tempSoftwareFile);

                            // Encoding follows the last key write, and the temp copy is deleted
                            // only after encoding.
                            BRATEVEXNativeMethods.EncodeXMLFile(tempSoftwareFile, softwareFile);
                            BRATEVEXUtility.DeleteFileINI(tempSoftwareFile, true);
                        }
                    }

                    // true means the loop finished; it does not report objects skipped for lacking
                    // a ModuleID.
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Đoc thông tin software trong file software.ini
        /// </summary>
        /// <returns>
        /// Trả về danh sách thông tin software.
        /// Null nếu có lỗi.
        /// </returns>
        public static List<SoftwareINI> ReadAllFiles()
        {
            // The list is created before the try so the empty-folder case can return it.
            List<SoftwareINI> software = new List<SoftwareINI>();
            try
            {
                // null signals a failure, which callers can tell apart from an empty list.
                if (!SetPathSoftwares())
                {
                    return null;
                }

                // Only the top level of the software folder is searched, for files matching
                // PATTERN_SEARCH_INI.
                FileData[] files = FastDirectoryEnumerator.GetFiles(m_folderSoftware, Constant.PATTERN_SEARCH_INI, SearchOption.TopDirectoryOnly);
                // When no files match, the result is an empty list, logged as info, rather than
                // null.
                if (files.Length == 0)
                {
                    LogCtrl.WritelogInfo("SoftwareUtils/ReadAllFiles/No file software.");
                    return software;
                }

                foreach (FileData fileItem in files)
                {
                    try
                    {
                        string softwareFile = Path.Combine(m_folderSoftware, fileItem.Name);
                        if (!string.IsNullOrEmpty(softwareFile))
                        {
                            if (File.Exists(softwareFile))
                            {
                                // The temp name joins the file's full name, the current time in
                                // FORMAT_DATETIME_TEMP_FILE and TYPE_INI; for a file X the temp is
                                // X, then the time text, then TYPE_INI.
                                string tempSoftwareFile = m_rootTemp + Constant.PATH_COMBINE + fileItem.Name + DateTime.Now.ToString(Constant.FORMAT_DATETIME_TEMP_FILE) + Constant.TYPE_INI;
                                // DecodeXMLFile reports success as 1. Any other result leaves the
                                // file out of the list without logging, and the loop moves on.
                                int result = BRATEVEXNativeMethods.DecodeXMLFile(softwareFile, tempSoftwareFile);
                                if (result == 1)
                                {
                                    // GetSoftwareInfor returns null if the temp file is missing or
                                    // reading it throws, and such files are also left out.
                                    SoftwareINI softwareitem = GetSoftwareInfor(tempSoftwareFile);
                                    if (softwareitem != null)
                                    {
                                        software.Add(softwareitem);
                                    }
                                }

                                // The temp copy is deleted whether or not decoding succeeded.
                                if (File.Exists(tempSoftwareFile))
                                {
                                    File.Delete(tempSoftwareFile);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception for any single file ends the whole read with null and
                        // discards the entries gathered so far.
                        LogCtrl.WritelogError(ex);
                        return null;
                    }
                }

                // Entries appear in the order FastDirectoryEnumerator returned the files.
                return software;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return null;
            }
        }

        /// <summary>
        /// get thông tin của software ini
        /// </summary>
        /// <param name="tempFile"></param>
        /// <returns></returns>
        public static SoftwareINI GetSoftwareInfor(string tempFile)
        {
            try
            {
                // A missing file gives null rather than an object with empty fields.
                if (!File.Exists(tempFile))
                {
                    return null;
                }

                // Values are kept as GetAppSettingInfo returns them, with no null-to-empty step
                // like the one in ServiceUtils.Read. Fields are set directly, so no
                // PropertyChanged is raised, and the display fields and both bool fields keep
                // their defaults.
                SoftwareINI softwareitem = new SoftwareINI
                {
                    IsVendorInstall = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.COMMONSOFTWARE, "IsVendorInstall", tempFile),
                    ExtractType = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.COMMONSOFTWARE, "ExtractType", tempFile),
                    ExtractPar = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.COMMONSOFTWARE, "ExtractPar", tempFile),
                    ExecCom = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.COMMONSOFTWARE, "ExecCom", tempFile),
                    ExecPar = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.COMMONSOFTWARE, "ExecPar", tempFile),
                    ExecDir = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.COMMONSOFTWARE, "ExecDir", tempFile),
                    ExecLog = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.COMMONSOFTWARE, "ExecLog", tempFile),
                    ModuleID = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.COMMONSOFTWARE, "ModuleID", tempFile),
                    Name = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.COMMONSOFTWARE, Constant.SOFTWARE_NAME, tempFile),
                    CurrentVersion = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.COMMONSOFTWARE, Constant.CURRENT_VERSION, tempFile),
                    LastestVersion = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.COMMONSOFTWARE, Constant.LASTEST_VERSION, tempFile),
                    Http = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.COMMONSOFTWARE, Constant.SOFTWARE_HTTP, tempFile),
                    File = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.COMMONSOFTWARE, Constant.SOFTWARE_FILE_NAME, tempFile),
                    Verify = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.COMMONSOFTWARE, Constant.SOFTWARE_VERIFY, tempFile),
                    RealeaseNotes = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.COMMONSOFTWARE, Constant.SOFTWARE_RELEASE_NOTE, tempFile),
                    ListExcludeVersion = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.COMMONSOFTWARE, Constant.SOFTWARE_EXCLUDE, tempFile),
                    SoftwareStatusDownLoad = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.COMMONSOFTWARE, Constant.SOFTWARE_DOWNLOAD_STATUS, tempFile),
                    PathEXE = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.COMMONSOFTWARE, Constant.SOFTWARE_PATH_EXE, tempFile),
                };

                return softwareitem;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return null;
            }
        }

        /// <summary>
        /// Hàm đọc toàn bộ thông tin trong file ini theo moduleID
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static SoftwareINI ReadFileWithName(string fileName)
        {
            try
            {
                // fileName is the module id without extension; TYPE_INI and TEMP_TYPE_INI are
                // appended below.
                if (!SetPathSoftwares())
                {
                    return null;
                }

                string softwareFile = Path.Combine(m_folderSoftware, fileName + Constant.TYPE_INI);
                // This is the same temp path WriteAllFiles uses for that module id.
                string tempSoftwareFile = Path.Combine(m_rootTemp, fileName + Constant.TEMP_TYPE_INI);

                if (!File.Exists(softwareFile))
                {
                    return null;
                }

                // Only a result of 1 counts as decoded; anything else returns null.
                int result = BRATEVEXNativeMethods.DecodeXMLFile(softwareFile, tempSoftwareFile);
                if (result != 1)
                {
                    return null;
                }

                SoftwareINI softwareinfo = GetSoftwareInfor(tempSoftwareFile);

                // The temp copy is deleted after parsing, even when GetSoftwareInfor returned
                // null.
                if (File.Exists(tempSoftwareFile))
                {
                    File.Delete(tempSoftwareFile);
                }

                return softwareinfo;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return null;
            }
        }

        /// <summary>
        /// Deletes a module's file by id. The folder comes from the static field as last set by
        /// another method of this class, because this method does not call SetPathSoftwares. A
        /// missing file counts as success, so true means the file is absent afterwards, and false
        /// follows only an exception.
        /// </summary>
        public static bool DeleteSwIni(string moduleID)
        {
            try
            {
                string swDelFile = Path.Combine(m_folderSoftware, moduleID + ".ini");

                if (!File.Exists(swDelFile))
                {
                    return true;
                }

                File.Delete(swDelFile);
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }
    }
}
