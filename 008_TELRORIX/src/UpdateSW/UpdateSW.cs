/*
 * Checks for, downloads and prepares software updates. DownLoadXml loads the update XML after
 * probing the server with the stored proxy settings. CheckUpdate matches the configured modules
 * against the XML's non-printer entries and uses GetFileInfor to pick one applicable file entry
 * per match, turning each into a SoftwareINI. PreDownLoadSoftWare looks for a cached copy under
 * the RENVELINUpdate root, DownloadInstallerFile streams the installer into a subfolder named
 * after the version, and ExtraExe returns the path to install, running a self-extractor first if
 * needed. m_FolderDownLoad is shared state that those two set and ExtraExe reads, so ExtraExe must
 * come after one of them.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using TELRORIX.Common;
using TELRORIX.Communicate;
using TELRORIX.Entity;
using TELRORIX.ProxyEx;
using Version = System.Version;
#endregion

namespace TELRORIX.UpdateSW
{
    /// <summary>
    /// Class UpdateSW
    /// </summary>
    public class UpdateSW : IUpdateSW
    {
        #region Field

        /// <summary>
        /// Declare AppSettings instance
        /// </summary>
        private readonly AppSettings m_appSettings = AppSettings.CreateInstance();

        /// <summary>
        /// The first entry of this instance's Modules is treated as the application itself: in
        /// CheckUpdate its current version comes from AppSettings.LatestVersion instead of the
        /// module's own version value.
        /// </summary>
        private readonly CommonUpdate m_commonUpdate = CommonUpdate.Instance;

        /// <summary>
        /// progress show
        /// </summary>
        private BackgroundWorker m_Worker;

        /// <summary>
        /// The stream remote
        /// </summary>
        private Stream m_StrRemote;

        /// <summary>
        /// The stream local
        /// </summary>
        private Stream m_StrLocal;

        /// <summary>
        /// The m_init setting
        /// </summary>
        private readonly InitSetting m_initSetting = new InitSetting();

        /// <summary>
        /// The m_path file down load
        /// </summary>
        private string m_PathFileDownLoad = string.Empty;

        /// <summary>
        /// The m_folder down load root
        /// </summary>
        private readonly string m_FolderDownLoadRoot = Path.Combine(BRATEVEXUtility.GetAllUserPath(AppSettings.CreateInstance().AppDataFolder), "RENVELINUpdate");

        /// <summary>
        /// The m_folder down load
        /// </summary>
        private string m_FolderDownLoad = string.Empty;

        /// <summary>
        /// The m printer update
        /// </summary>
        private PrinterUpdate m_printerUpdate = PrinterUpdate.Instance;

        #endregion

        #region DownLoadXml

        /// <summary>
        /// Downloads the XML.
        /// </summary>
        /// <param name="objTopXml">The downloaded XML.</param>
        /// <returns>Value result</returns>
        public bool DownLoadXml(ref XMLTopUpdateNew objTopXml)
        {
            // status is extended with one step code at each stage reached, and the finally block
            // logs it, so the log shows how far the method got before it returned or threw.
            var status = Constant.SERVICE_SPORTCODE_0;
            try
            {
                LogCtrl.WritelogInfo(LogMessage.DOWNLOAD_XML_START);
                status += Constant.SERVICE_SPORTCODE_1;
                var urlServer = m_appSettings.UpdateFileInfo.ToString();
                LogCtrl.WritelogInfo(string.Format("UpdateSW/DownLoadXml urlServer: {0}", urlServer));
                // Proxy settings are read before the server is probed, so the probe uses whatever
                // ReadProxy loaded.
                var proxyUtility = new ProxyUtility();

                proxyUtility.ReadProxy();
                var serverStatus = proxyUtility.CheckProxyFromServer(urlServer);
                LogCtrl.WritelogInfo(string.Format("UpdateSW/DownLoadXml serverStatus: {0}", serverStatus));
                // The probe result is only logged and recorded in status. Neither
                // proxy-authentication nor disconnected states stop the method; GetTopXML is still
                // attempted below.
                if (serverStatus == SERVERSTATUS.PROXY_AUTHENTICATION_REQUIRED)
                {
                    LogCtrl.WritelogInfo(LogMessage.SERVICE_UPDATE_DOWNLOAD_DOWNLOAD_XML_REQUIRED_PROXY);

                    status += Constant.SERVICE_SPORTCODE_2;
                }
                else if (serverStatus == SERVERSTATUS.DISCONNECTED ||
                    serverStatus == SERVERSTATUS.TIMEOUT ||
                    serverStatus == SERVERSTATUS.SERVER_ERROR)
                {
                    LogCtrl.WritelogInfo(LogMessage.SERVICE_UPDATE_DOWNLOAD_DOWNLOAD_XML_IS_DISCONECT);
                    status += Constant.SERVICE_SPORTCODE_3;
                }

                status += Constant.SERVICE_SPORTCODE_4;
                // The result is written to the ref argument even when it is null, so the caller's
                // previous object is replaced in both the success and the failure case.
                objTopXml = SerializeXML.GetTopXML(m_appSettings.UpdateFileInfo);
                if (objTopXml == null)
                {
                    LogCtrl.WritelogInfo(LogMessage.SERVICE_UPDATE_DOWNLOAD_DOWNLOAD_XML_FAIL);
                    status += Constant.SERVICE_SPORTCODE_5;
                    return false;
                }

                LogCtrl.WritelogInfo(LogMessage.SERVICE_UPDATE_DOWNLOAD_DOWNLOAD_XML_SUCCESS);
                status += Constant.SERVICE_SPORTCODE_6;
                return true;
            }
            catch (Exception ex)
            {
                // On an exception the ref argument keeps whatever value it had when the throw
                // happened, and false is returned.
                LogCtrl.WritelogError(ex);
                return false;
            }
            finally
            {
                // Runs on every exit, including the early return and the catch path, so the step
                // codes are always logged.
                LogCtrl.WritelogInfo(string.Format(LogMessage.STATUS_DOWNLOAD_XML, status));
            }
        }

        #endregion

        #region CheckUpdate

        /// <summary>
        /// Checks the update.
        /// </summary>
        public List<SoftwareINI> CheckUpdate(XMLTopUpdateNew objTopXml)
        {
            // Entries added before an exception stay in the returned list. An exception also skips
            // WriteAllFiles, so in that case nothing is written even though a partial list is
            // returned.
            List<SoftwareINI> checkUpdateSw = new List<SoftwareINI>();
            try
            {
                string modifiedVersion;
                FileInfor fileInfor;
                SoftwareINI softwareINI;

                // Printer entries take part only when they have more than one module; a printer
                // with a single module is skipped entirely here.
                foreach (var item in this.m_printerUpdate.PrinterModeNames)
                {
                    if (item.Modules.Count > 1)
                    {
                        foreach (var mdlIni in item.Modules)
                        {
                            // Each configured module is compared with every nonPrinter entry by
                            // exact, case-sensitive description match, so two entries with the
                            // same description give two results.
                            foreach (var mdl in objTopXml.body.nonPrinter)
                            {
                                if (mdlIni.ModuleNameValue.Equals(mdl.description))
                                {
                                    // For the application module (the first common module) the
                                    // current version is the stored LatestVersion; every other
                                    // module uses GetVersionSoftware on its INI version value.
                                    modifiedVersion = string.Empty;
                                    //Change version for module app
                                    if (mdlIni.ModuleNameValue.Equals(m_commonUpdate.Modules[0].ModuleNameValue))
                                    {
                                        modifiedVersion = m_appSettings.LatestVersion;
                                    }
                                    else
                                    {
                                        modifiedVersion = BRATEVEXUtility.GetVersionSoftware(mdlIni.ModuleVersionValue);
                                    }

                                    // GetFileInfor returns null when no file entry is newer than
                                    // modifiedVersion or passes the OS, architecture, language and
                                    // rule filters; such modules add nothing.
                                    fileInfor = this.GetFileInfor(mdl, mdlIni.ModuleNameValue, modifiedVersion);
                                    if (fileInfor != null)
                                    {
                                        softwareINI = this.ConvertToSoftWareINI(fileInfor, mdlIni.ModuleNameValue, mdl.url, modifiedVersion);
                                        if (softwareINI != null)
                                        {
                                            checkUpdateSw.Add(softwareINI);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Common modules are processed after the printer modules, and the list is not
                // de-duplicated, so a module that also appears under a multi-module printer is
                // added twice.
                foreach (var mdlIni in m_commonUpdate.Modules)
                {
                    foreach (var mdl in objTopXml.body.nonPrinter)
                    {
                        if (mdlIni.ModuleNameValue.Equals(mdl.description))
                        {
                            modifiedVersion = string.Empty;
                            //Change version for module app
                            if (mdlIni.ModuleNameValue.Equals(m_commonUpdate.Modules[0].ModuleNameValue))
                            {
                                modifiedVersion = m_appSettings.LatestVersion;
                            }
                            else
                            {
                                modifiedVersion = BRATEVEXUtility.GetVersionSoftware(mdlIni.ModuleVersionValue);
                            }

                            fileInfor = this.GetFileInfor(mdl, mdlIni.ModuleNameValue, modifiedVersion);
                            if (fileInfor != null)
                            {
                                softwareINI = this.ConvertToSoftWareINI(fileInfor, mdlIni.ModuleNameValue, mdl.url, modifiedVersion);
                                if (softwareINI != null)
                                {
                                    checkUpdateSw.Add(softwareINI);
                                }
                            }
                        }
                    }
                }
                // The complete list is passed on even when it is empty.
                SoftwareUtils.WriteAllFiles(checkUpdateSw);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            return checkUpdateSw;
        }

        /// <summary>
        /// Convert FileInfor to SoftwareIni
        /// </summary>
        /// <param name="fileInfor">fileInfor</param>
        /// <param name="moduleName">module name</param>
        /// <param name="url">url</param>
        /// <param name="currentVersion">currentVersion</param>
        /// <returns></returns>
        private SoftwareINI ConvertToSoftWareINI(FileInfor fileInfor, string moduleName, string url, string currentVersion)
        {
            try
            {
                // LastestVersion comes from the first version element only; an empty version list
                // throws and the method returns null. Verify and RealeaseNotes are copied without
                // null substitution, unlike the other fields.
                SoftwareINI softwareIni = new SoftwareINI
                {
                    Name = moduleName ?? string.Empty,                                    // module_name
                    CurrentVersion = currentVersion ?? string.Empty,
                    LastestVersion = fileInfor.version[0].value ?? string.Empty,           //  version
                    Http = url ?? string.Empty,                                            //  url
                    File = fileInfor.filename ?? string.Empty,                             //  filename
                    Verify = fileInfor.verify.value,    //  filesize
                    RealeaseNotes = fileInfor.releasenoteURL                                 // releasenoteURL
                };

                return softwareIni;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return null;
            }
        }

        #endregion

        #region PreDownLoadSoftWare

        /// <summary>
        /// Pres the down load software.
        /// </summary>
        /// <param name="swInfo">The sw info.</param>
        /// <returns>Value result</returns>
        public bool PreDownLoadSoftWare(SoftwareINI swInfo)
        {
            // The subfolder names found under the download root are compared as they are with
            // LastestVersion, so a cached download is only found in a folder named exactly like
            // the version string.
            var listFolder = new List<string>();

            BRATEVEXUtility.ProcessSubDirectory(this.m_FolderDownLoadRoot, listFolder);
            // An empty result means there is no cache and false is returned, so the caller is
            // expected to download.
            if (listFolder.Count <= 0)
            {

                return false;
            }

            foreach (var item in listFolder)
            {
                try
                {
                    if (swInfo.LastestVersion.Equals(item))
                    {
                        var listFile = new List<string>();
                        // ProcessDirectory is given the download root and the file name, not the
                        // matching version folder.
                        BRATEVEXUtility.ProcessDirectory(this.m_FolderDownLoadRoot, listFile, swInfo.File);
                        if (listFile.Count <= 0)
                        {
                            // The first matching version folder that yields no files ends the
                            // search with false; later folders are not examined.
                            return false;
                        }
                        foreach (var path in listFile)
                        {
                            if (!string.IsNullOrEmpty(path) && File.Exists(path))
                            {
                                var file = new FileInfo(path);

                                // The cache is accepted only when the file length, written as
                                // decimal text, equals Verify exactly: a 1048576-byte file matches
                                // Verify "1048576" but not "1,048,576". On success
                                // m_FolderDownLoad is set so that ExtraExe can find the file.
                                if (file.Length.ToString().Equals(swInfo.Verify))
                                {
                                    this.m_FolderDownLoad = Path.Combine(this.m_FolderDownLoadRoot, swInfo.LastestVersion);
                                    return true;
                                }
                            }
                        }

                    }
                }
                catch (Exception ex)
                {
                    // Any exception stops the whole search and reports no cache.
                    LogCtrl.WritelogError(ex);
                    return false;
                }
            }

            return false;
        }

        #endregion

        #region DownloadInstallerFile

        /// <summary>
        /// Downloads the installer file.
        /// </summary>
        /// <param name="swInfo">The sw info.</param>
        /// <returns>Value result</returns>
        public bool DownloadInstallerFile(ref SoftwareINI swInfo)
        {
            // The locals are declared outside the try so the catch can delete the partial file and
            // the finally can log status.
            var urlDownLoad = string.Empty;
            var fileLocal = string.Empty;
            var verify = string.Empty;
            var status = Constant.SERVICE_SPORTCODE_0;
            long byteRead = 0;

            try
            {
                // If PathEXE already names an existing file, nothing is downloaded and true is
                // returned. m_FolderDownLoad is not updated on this path.
                var pathExe = swInfo.PathEXE;
                if (!string.IsNullOrEmpty(pathExe) && File.Exists(pathExe))
                {
                    status += Constant.SERVICE_SPORTCODE_1;
                    return true;
                }

                // WorkerSupportsCancellation must be true for CancelAsync to set
                // CancellationPending, which the read loop below checks.
                this.m_Worker = new BackgroundWorker
                {
                    WorkerSupportsCancellation = true,
                    WorkerReportsProgress = true
                };
                // The URL is a plain concatenation of Http and File, so Http must already end with
                // a path separator.
                urlDownLoad = string.Format("{0}{1}", swInfo.Http, swInfo.File);
                verify = swInfo.Verify;
                status += Constant.SERVICE_SPORTCODE_2;

                //Check file is null
                if (string.IsNullOrEmpty(urlDownLoad) || string.IsNullOrEmpty(verify))
                {
                    LogCtrl.WritelogInfo(LogMessage.SERVICE_UPDATE_FILE_IS_NULL);
                    status += Constant.SERVICE_SPORTCODE_3;
                    return false;
                }

                status += Constant.SERVICE_SPORTCODE_4;
                // As in DownLoadXml, the probe result is only recorded in status; the download is
                // attempted whatever the server status.
                var proxyUtility = new ProxyUtility();
                proxyUtility.ReadProxy();
                var serverStatus = proxyUtility.CheckProxyFromServer(urlDownLoad);
                if (serverStatus == SERVERSTATUS.PROXY_AUTHENTICATION_REQUIRED)
                {
                    status += Constant.SERVICE_SPORTCODE_5;
                }
                else if (serverStatus == SERVERSTATUS.DISCONNECTED ||
                    serverStatus == SERVERSTATUS.TIMEOUT ||
                    serverStatus == SERVERSTATUS.SERVER_ERROR)
                {
                    status += Constant.SERVICE_SPORTCODE_6;
                }

                status += Constant.SERVICE_SPORTCODE_7;
                //Check file local
                string versionFolder = swInfo.LastestVersion;
                // The target folder is the download root plus LastestVersion. This is the same
                // naming that PreDownLoadSoftWare searches for.
                this.m_FolderDownLoad = Path.Combine(this.m_FolderDownLoadRoot, versionFolder);
                if (!Directory.Exists(this.m_FolderDownLoad))
                {
                    LogCtrl.WritelogInfo(this.m_FolderDownLoad);
                    BRATEVEXUtility.CreateFolderTemp(this.m_FolderDownLoad);
                }

                // CheckDiskSpace gets Verify as the expected size. A true result ends the download
                // with false and removes the newly prepared version folder; a failed delete is
                // only logged.
                status += Constant.SERVICE_SPORTCODE_8;
                //Check disk space
                if (BRATEVEXUtility.CheckDiskSpace(this.m_FolderDownLoad, verify))
                {
                    status += Constant.SERVICE_SPORTCODE_9;
                    var deleteFolder = BRATEVEXUtility.DeleteFolder(this.m_FolderDownLoad);
                    if (!deleteFolder)
                    {
                        LogCtrl.WritelogInfo(LogMessage.DELETE_FOLDER_FAIL);
                    }

                    return false;
                }

                // DownLoader opens the remote stream before the local file is created, so a
                // failure to connect leaves no empty file behind.
                status += Constant.SERVICE_SPORTCODE_10;

                //Open stream download file from server
                this.m_StrRemote = UpdateVersion.DownLoader(urlDownLoad);
                byteRead = 0;

                // If File is empty, fileLocal stays empty and the FileStream constructor throws,
                // which ends in the catch below.
                GetFileLocal(ref fileLocal, swInfo.File);
                // FileMode.Create truncates any earlier partial file of the same name, and
                // FileShare.None blocks other access while the download is in progress.
                this.m_StrLocal = new FileStream(fileLocal, FileMode.Create, FileAccess.Write, FileShare.None);

                var buffer = new Byte[1024];
                // A non-numeric Verify makes Convert.ToInt64 throw; the catch then deletes the new
                // file and returns false.
                var byteLength = Convert.ToInt64(verify);
                this.m_PathFileDownLoad = fileLocal;

                int timeout = 0;
                // The timeout setting is in seconds. A non-numeric, zero or negative value falls
                // back to 60, so a setting of "30" gives a ReadTimeout of 30000 ms and "abc" gives
                // 60000 ms.
                int.TryParse(AppSettings.CreateInstance().DownloadTimeout, out timeout);
                timeout = timeout <= 0 ? 60 : timeout;
                this.m_StrRemote.ReadTimeout = (timeout) * 1000;

                status += Constant.SERVICE_SPORTCODE_11;

                // An expected size of zero or less skips reading entirely and the method returns
                // false.
                if (byteLength > 0)
                {
                    status += Constant.SERVICE_SPORTCODE_12;
                    var iByteSize = 0;
                    // Read returns 0 at the end of the stream, which ends the loop; a pending
                    // cancellation ends it too.
                    while ((iByteSize = this.m_StrRemote.Read(buffer, 0, buffer.Length)) > 0 && !(this.m_Worker.CancellationPending))
                    {
                        this.m_StrLocal.Write(buffer, 0, iByteSize);
                        byteRead += iByteSize;
                    }

                    status += Constant.SERVICE_SPORTCODE_13;
                    // Success needs at least the expected number of bytes, and more also passes.
                    // With Verify "2048", two full 1024-byte reads give 2048 >= 2048. A shorter
                    // stream returns false but leaves the file in place.
                    if (byteRead >= byteLength && File.Exists(fileLocal))
                    {
                        LogCtrl.WritelogInfo(LogMessage.SERVICE_UPDATE_DOWNLOAD_FILE_INSTALL_SUCCESS);
                        status += Constant.SERVICE_SPORTCODE_14;
                        return true;
                    }
                }

                status += Constant.SERVICE_SPORTCODE_17;

                return false;
            }
            catch (Exception ex)
            {
                // Only the exception path deletes the partial file.
                LogCtrl.WritelogError("fileLocal: " + fileLocal);
                BRATEVEXUtility.DeleteFile(fileLocal);
                LogCtrl.WritelogError(ex);
                return false;
            }
            finally
            {
                #region Close open stream
                // Runs on every exit, including the early returns where some streams were never
                // opened; CloseResponse checks each one for null.
                this.CloseResponse();
                #endregion

                LogCtrl.WritelogInfo(string.Format(LogMessage.STATUS_DOWNLOAD_INSTALLER, status));
            }
        }

        /// <summary>
        /// Closes the response.
        /// </summary>
        private void CloseResponse()
        {
            // The fields are not set to null afterwards, so later calls, including KillThread,
            // still see the closed objects.
            if (this.m_Worker != null)
            {
                this.m_Worker.Dispose();
            }

            if (this.m_StrRemote != null)
            {
                this.m_StrRemote.Close();
                this.m_StrRemote.Dispose();
            }

            if (this.m_StrLocal != null)
            {
                this.m_StrLocal.Close();
                this.m_StrLocal.Dispose();
            }
        }

        #endregion

        #region ExtraExe

        /// <summary>
        /// Extras the exe.
        /// </summary>
        /// <param name="swInput">The sw input.</param>
        /// <returns>Value return</returns>
        public string ExtraExe(SoftwareINI swInput)
        {
            // The path is built only from m_FolderDownLoad, so ExtraExe depends on a prior
            // successful PreDownLoadSoftWare or DownloadInstallerFile in the same instance.
            var pathExe = string.Empty;

            try
            {
                LogCtrl.WritelogInfo(LogMessage.START_EXTRA_FILE);
                // With no download folder recorded there is nothing to extract, and an empty
                // string signals failure.
                if (string.IsNullOrEmpty(this.m_FolderDownLoad))
                {
                    return string.Empty;
                }

                LogCtrl.WritelogInfo("ServiceUpdate/ExtraExe/m_FolderDownLoad:" + this.m_FolderDownLoad);
                LogCtrl.WritelogInfo(string.Format("ServiceUpdate/ExtraExe/ExtractType: {0} IsVendorInstall: {1}", swInput.ExtractType, swInput.IsVendorInstall));
                //Install Self
                if (swInput.IsVendorInstall == "1" || swInput.ExtractType != "self")
                {
                    // When IsVendorInstall is "1" or ExtractType is anything other than "self",
                    // the downloaded file itself is the installer. Its path is returned without
                    // checking that it exists.
                    pathExe = this.m_FolderDownLoad + @"\" + swInput.File;
                    LogCtrl.WritelogInfo("ServiceUpdate/ExtraExe/pathExe:" + pathExe);
                    return pathExe;
                }

                // Self-extract case: every file in the folder whose lower-cased extension contains
                // FILE_EXE is run hidden, one at a time. Its argument is ExtractPar followed
                // directly by the folder path, with no space inserted.
                var files = Directory.GetFiles(this.m_FolderDownLoad);
                foreach (var item in files)
                {
                    if (!string.IsNullOrEmpty(Path.GetExtension(item)))
                    {
                        var ext = Path.GetExtension(item);
                        LogCtrl.WritelogInfo(string.Format(LogMessage.SERVICE_UPDATE_FILE_EXTRA, item));
                        if (ext != null && ext.ToLower().Contains(Constant.FILE_EXE))
                        {
                            var startInfo = new ProcessStartInfo()
                            {
                                FileName = item,
                                Arguments = string.Format("{0}{1}", swInput.ExtractPar, this.m_FolderDownLoad),
                                WindowStyle = ProcessWindowStyle.Hidden
                            };

                            using (var proc = Process.Start(startInfo))
                            {
                                // WaitForExit has no timeout, so a self-extractor that never exits
                                // blocks this call.
                                proc.WaitForExit();
                            }
                        }
                    }
                }

                // The expected extraction result is File with every ".exe" removed, compared
                // case-sensitively, so "setup.exe" gives folder\setup. Either a file or a
                // directory of that name is accepted.
                pathExe = this.m_FolderDownLoad + @"\" + swInput.File.Replace(".exe", "");
                LogCtrl.WritelogInfo(pathExe);
                if (!string.IsNullOrEmpty(pathExe))
                {
                    if (File.Exists(pathExe) || Directory.Exists(pathExe))
                    {
                        LogCtrl.WritelogInfo(string.Format(LogMessage.SERVICE_UPDATE_PATH_FILE_INSTALL, pathExe));
                        return pathExe;
                    }
                }

                LogCtrl.WritelogInfo(LogMessage.SERVICE_UPDATE_NO_FILE_INSTALL);
                return string.Empty;
            }
            catch (Exception ex)
            {
                // Failures, including a missing folder or a process start error, return an empty
                // string like the not-found case.
                LogCtrl.WritelogError(ex);
                return string.Empty;
            }
        }

        #endregion

        #region GetFileInfor

        /// <summary>
        /// Gets the file infor.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="mdl">The MDL.</param>
        /// <param name="currentVersion">The current version.</param>
        /// <returns>Value return</returns>
        public FileInfor GetFileInfor(Module module, string mdl, string currentVersion)
        {
            // Keeps the file entries for this module that match the OS version, architecture and
            // language and are strictly newer than currentVersion after the exclude and include
            // rules, then returns the first one kept.
            try
            {
                IList<FileInfor> operatingSystemType = new List<FileInfor>();
                // The culture LCID as invariant text, for example "1033" for en-US or "2057" for
                // en-GB, is compared with each entry's languageID.
                var codeLocale = CultureInfo.CurrentCulture.LCID.ToString(CultureInfo.InvariantCulture);
                // The check uses the operating system's bitness, not the current process's.
                var architecture = Environment.Is64BitOperatingSystem ? "64" : "32";
                // Only major.minor is compared, so OS version 6.1 becomes "6.1" and must appear
                // literally in an entry's operatingSystem list.
                var operatingSystem = Environment.OSVersion.Version.Major + "." + Environment.OSVersion.Version.Minor;

                LogCtrl.WritelogInfo(string.Format(LogMessage.SERVICE_UPDATE_OPERATING_SYSTEM, operatingSystem));
                // currentVersion must parse as a System.Version with at least major and minor. An
                // empty string or "1" throws, and the catch returns null.
                var version = new Version(currentVersion);
                foreach (var item in module.file)
                {
                    // Entries without module_name apply to every module; otherwise the names are
                    // compared trimmed and case-insensitively.
                    if (string.IsNullOrEmpty(item.module_name) || item.module_name.ToLower().Trim().Equals(mdl.ToLower().Trim()))
                    {
                        // Blank entries are removed from the XML object in place, and an empty
                        // list afterwards means no OS restriction. The same rule applies to
                        // architecture below.
                        item.operatingSystem.RemoveAll(x => x.Equals(string.Empty));
                        if (item.operatingSystem.Count == 0 || item.operatingSystem.Contains(operatingSystem))
                        {
                            LogCtrl.WritelogInfo("ServiceUpdate/GetFileInfor/pass check operatingSystem");
                            item.architecture.RemoveAll(x => x.Equals(string.Empty));
                            if (item.architecture.Count == 0 || item.architecture.Contains(architecture))
                            {
                                LogCtrl.WritelogInfo("ServiceUpdate/GetFileInfor/pass check architecture");

                                // An entry is accepted if it has no languageID, matches the
                                // current LCID, or is "1033", which is always accepted.
                                if (string.IsNullOrEmpty(item.languageID) || item.languageID.Equals(codeLocale) || item.languageID.Equals("1033"))
                                {
                                    LogCtrl.WritelogInfo("ServiceUpdate/GetFileInfor/pass check languageID");
                                    // Only the entry's first version element is compared.
                                    var versionItem = new Version(item.version[0].value);

                                    var result = version.CompareTo(versionItem);

                                    // Only strictly newer entries go on. With current 1.2.0 and
                                    // item 1.2.0 the result is 0 and the entry is skipped.
                                    // Comparison is per component, so 1.10 counts as newer than
                                    // 1.9.
                                    if (result >= 0)
                                    {
                                        LogCtrl.WritelogInfo(string.Format(LogMessage.SERVICE_UPDATE_VERSION_GT, version, versionItem));
                                    }
                                    else
                                    {
                                        LogCtrl.WritelogInfo(string.Format(LogMessage.SERVICE_UPDATE_VERSION_LT, version, versionItem));

                                        var isUpdate = false;

                                        // Exclude rules are applied only if any are present. The
                                        // entry survives only if EvaluateExclude leaves isUpdate
                                        // true.
                                        item.ex.RemoveAll(x => x.ex_cmp.Equals(string.Empty));
                                        if (item.ex.Count > 0)
                                        {
                                            this.EvaluateExclude(ref isUpdate, item.ex, version);
                                            if (!isUpdate)
                                            {
                                                continue;
                                            }
                                        }

                                        LogCtrl.WritelogInfo("ServiceUpdate/GetFileInfor/pass check EvaluateExclude");
                                        // Reset before the include rules because EvaluateInclude
                                        // leaves the flag unchanged when a rule's value fails to
                                        // parse. Without this reset, a true from the exclude step
                                        // would pass an entry whose include rules all failed.
                                        isUpdate = false;
                                        item.update.RemoveAll(x => x.update_cmp.Equals(string.Empty));
                                        if (item.update.Count > 0)
                                        {
                                            this.EvaluateInclude(ref isUpdate, item.update, version);
                                            if (!isUpdate)
                                            {
                                                continue;
                                            }
                                        }

                                        LogCtrl.WritelogInfo("ServiceUpdate/GetFileInfor/pass check EvaluateInclude");
                                        operatingSystemType.Add(item);
                                    }
                                }
                            }
                        }
                    }
                }

                LogCtrl.WritelogInfo(string.Format(LogMessage.SERVICE_UPDATE_NUMBER_VERSION, operatingSystemType.Count()));
                // No qualifying entry gives null, which CheckUpdate treats as no update for this
                // module.
                if (operatingSystemType.Count == 0)
                {
                    return null;
                }

                //Print list version
                var listVersion = string.Empty;
                foreach (var item in operatingSystemType)
                {
                    listVersion += item.version[0].value + ";";
                }

                LogCtrl.WritelogInfo(string.Format(LogMessage.SERVICE_UPDATE_LIST_LASTEST_VERSION, listVersion));

                //Get top version
                var fileInfor = operatingSystemType.FirstOrDefault();

                // The first qualifying entry in the order of module.file is returned; candidates
                // are not compared with each other. With candidates 2.0 then 3.0, the result is
                // 2.0.
                return fileInfor;
            }
            catch (FormatException ex)
            {
                // A malformed version (FormatException or OverflowException) or any other error is
                // logged and gives null, the same as no candidate.
                LogCtrl.WritelogError(ex);
                return null;
            }
            catch (OverflowException ex)
            {
                LogCtrl.WritelogError(ex);
                return null;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return null;
            }
        }

        /// <summary>
        /// Evaluates the include.
        /// </summary>
        /// <param name="isValid">if set to <c>true</c> [is valid].</param>
        /// <param name="updates">The updates.</param>
        /// <param name="currentVersion">The current version.</param>
        private void EvaluateInclude(ref bool isValid, List<Update> updates, Version currentVersion)
        {
            // Any-of semantics: the loop stops at the first rule that passes. With rules "lt 2.0"
            // and "eq 3.0" and current 1.5, the first rule makes isValid true. With current 2.5
            // both rules fail and isValid ends false.
            foreach (var item in updates)
            {
                try
                {
                    if (string.IsNullOrEmpty(item.update_cmp))
                    {
                        continue;
                    }

                    // A value that does not parse is logged and skipped, leaving isValid as the
                    // previous rule left it.
                    var versionItem = new Version(item.value);
                    LogCtrl.WritelogInfo("ServiceUpdate/EvaluateInclude/update_cmp: " + item.update_cmp + ":value: " + item.value);
                    switch (item.update_cmp)
                    {
                        case "eq":
                            isValid = currentVersion.CompareTo(versionItem) == 0;
                            break;
                        case "gt":
                            isValid = currentVersion.CompareTo(versionItem) > 0;
                            break;
                        case "gteq":
                            isValid = currentVersion.CompareTo(versionItem) >= 0;
                            break;
                        case "lt":
                            isValid = currentVersion.CompareTo(versionItem) < 0;
                            break;
                        case "lteq":
                            isValid = currentVersion.CompareTo(versionItem) <= 0;
                            break;
                        // An unknown comparator counts as not matching, and the next rule is still
                        // tried.
                        default:
                            isValid = false;
                            break;
                    }

                    LogCtrl.WritelogInfo("ServiceUpdate/EvaluateInclude/isvalid : " + isValid);
                    if (isValid)
                    {
                        break;
                    }
                }
                catch (FormatException ex)
                {
                    LogCtrl.WritelogError(ex);
                }
                catch (OverflowException ex)
                {
                    LogCtrl.WritelogError(ex);
                }
            }
        }

        /// <summary>
        /// Evaluates the exclude.
        /// </summary>
        /// <param name="isValid">if set to <c>true</c> [is valid].</param>
        /// <param name="excludes">The excludes.</param>
        /// <param name="currentVersion">The current version.</param>
        private void EvaluateExclude(ref bool isValid, List<Ex> excludes, Version currentVersion)
        {
            // All-of semantics: each rule names versions to exclude and isValid means not
            // excluded, so the loop stops at the first rule that excludes. With "gt 2.0", current
            // 2.5 compares as greater and isValid becomes false. With "lt 1.0", current 1.5 stays
            // valid.
            foreach (var item in excludes)
            {
                try
                {
                    if (string.IsNullOrEmpty(item.ex_cmp))
                    {
                        continue;
                    }

                    // If no rule's value parses, isValid keeps the caller's initial false and
                    // GetFileInfor skips the entry.
                    var versionItem = new Version(item.value);
                    LogCtrl.WritelogInfo("ServiceUpdate/EvaluateExclude/ex_cmp: " + item.ex_cmp + ":value: " + item.value);
                    switch (item.ex_cmp)
                    {
                        case "eq":
                            isValid = currentVersion.CompareTo(versionItem) != 0;
                            break;
                        case "gt":
                            isValid = currentVersion.CompareTo(versionItem) <= 0;
                            break;
                        case "gteq":
                            isValid = currentVersion.CompareTo(versionItem) < 0;
                            break;
                        case "lt":
                            isValid = currentVersion.CompareTo(versionItem) >= 0;
                            break;
                        case "lteq":
                            isValid = currentVersion.CompareTo(versionItem) > 0;
                            break;
                        // An unknown comparator counts as excluded and, through the check below,
                        // ends the loop.
                        default:
                            isValid = false;
                            break;
                    }

                    LogCtrl.WritelogInfo("ServiceUpdate/EvaluateExclude/isvalid : " + isValid);
                    if (!isValid)
                    {
                        break;
                    }
                }
                catch (FormatException ex)
                {
                    LogCtrl.WritelogError(ex);
                }
                catch (OverflowException ex)
                {
                    LogCtrl.WritelogError(ex);
                }
            }
        }

        #endregion

        /// <summary>
        /// Gets the file local.
        /// </summary>
        /// <param name="fileLocal">The file local.</param>
        /// <param name="File">The file.</param>
        /// <returns>Value result</returns>
        private bool GetFileLocal(ref string fileLocal, string File)
        {
            try
            {
                // fileLocal is always reset, so an empty File gives an empty path while the method
                // still returns true. Only an exception from Path.Combine gives false.
                fileLocal = string.Empty;
                if (!string.IsNullOrEmpty(File))
                {
                    fileLocal = Path.Combine(this.m_FolderDownLoad, File);
                }

                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Kills the thread.
        /// </summary>
        public void KillThread()
        {
            try
            {
                #region Close connection
                // The streams are only closed here; disposal is left to CloseResponse.
                if (this.m_StrRemote != null)
                {
                    this.m_StrRemote.Close();
                }

                if (this.m_StrLocal != null)
                {
                    this.m_StrLocal.Close();
                }

                // The partial download is deleted only inside this branch, that is, only when the
                // worker reports IsBusy.
                if (this.m_Worker != null && this.m_Worker.IsBusy)
                {
                    this.m_Worker.CancelAsync();
                    this.m_Worker.Dispose();
                    if (!string.IsNullOrEmpty(this.m_PathFileDownLoad) && File.Exists(this.m_PathFileDownLoad))
                    {
                        File.Delete(this.m_PathFileDownLoad);
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Searches the file.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <param name="fileType">Type of the file.</param>
        /// <returns>Value return</returns>
        private string SearchFile(string folder, string fileType)
        {
            // Returns the first file in folder whose lower-cased extension contains fileType, so
            // fileType needs to be lower case to match. A missing folder or any other error gives
            // an empty string.
            var file = string.Empty;
            try
            {
                foreach (var item in Directory.GetFiles(folder))
                {
                    var ext = Path.GetExtension(item);
                    LogCtrl.WritelogInfo(item);
                    if (ext != null && ext.ToLower().Contains(fileType))
                    {
                        file = item;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                file = string.Empty;
            }

            return file;
        }

        /// <summary>
        /// Checks the DPM run.
        /// </summary>
        /// <returns>Value result</returns>
        public bool CheckDpmRun()
        {
            try
            {
                // GetProcessesByName matches the process name without the ".exe" extension. True
                // means at least one instance is running.
                Process[] appsDpm = Process.GetProcessesByName(this.m_appSettings.ProcessName);
                return !(appsDpm.Length == 0);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Checks the user login.
        /// </summary>
        /// <returns>Value result</returns>
        public bool CheckUserLogin()
        {
            try
            {
                // The service INI is read first so the Login and Logoff values below are current.
                ServiceUtils.Read();
                var loginCount = 0;
                var logOffCount = 0;
                var login = ServiceINI.Instance.Login;
                var logoff = ServiceINI.Instance.Logoff;
                // A missing Login counts as 1 and a missing Logoff as 0; unparsable text becomes 0
                // through TryParse. Login "3" and Logoff "2" give true, "2" and "2" give false,
                // and both missing gives 1 > 0, which is true.
                if (!string.IsNullOrEmpty(login))
                {
                    int.TryParse(login, out loginCount);
                }
                else
                {
                    loginCount = 1;
                }

                if (!string.IsNullOrEmpty(logoff))
                {
                    int.TryParse(logoff, out logOffCount);
                }
                else
                {
                    logOffCount = 0;
                }

                if (loginCount > logOffCount)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }

            return false;
        }

        /// <summary>
        /// Checks the version service.
        /// </summary>
        /// <param name="swInfo">The sw info.</param>
        /// <returns>Value result</returns>
        private bool CheckVersionService(SoftwareINI swInfo)
        {
            try
            {
                // Configuration is reloaded before m_appSettings.LatestVersion is read below.
                this.m_initSetting.GetAppConfig();

                // Lastest version
                var lastestVersion = swInfo.LastestVersion;

                // Current version
                var currentVersion = this.m_appSettings.LatestVersion;
                LogCtrl.WritelogInfo("Current version: " + currentVersion);
                LogCtrl.WritelogInfo("Lastest version: " + lastestVersion);
                // Despite the local names, the result is true only when swInfo.LastestVersion is
                // strictly greater than the stored version. Stored 1.2 with offered 1.3 gives
                // true, while equal versions, an empty value or a parse error give false.
                if (!string.IsNullOrEmpty(lastestVersion) && !string.IsNullOrEmpty(currentVersion))
                {
                    var currentVersionType = new Version(lastestVersion);

                    var lastestVersionTypeOS = new Version(currentVersion);
                    var result = lastestVersionTypeOS.CompareTo(currentVersionType);

                    if (result >= 0)
                    {
                        return false;
                    }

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
        /// Deletes the old folder version.
        /// </summary>
        public void DeleteOldFolderVersion()
        {
            try
            {
                this.m_initSetting.GetAppConfig();

                // Lastest version
                var lastestVersion = this.m_appSettings.LatestVersion;
                // The stored LatestVersion must parse; otherwise the outer catch ends the method
                // before anything is deleted.
                var lastestVersionType = new Version(lastestVersion);
                var renvelinUpdateFolderPath = Path.Combine(BRATEVEXUtility.GetAllUserPath("RENVELINUpdate"));

                if (Directory.Exists(renvelinUpdateFolderPath))
                {
                    var dirInfo = new DirectoryInfo(renvelinUpdateFolderPath);
                    var dirs = dirInfo.GetDirectories();
                    foreach (var item in dirs)
                    {
                        // Each subfolder name must parse as a version. A name like "temp" throws
                        // outside the inner try, so the outer catch stops the loop and later
                        // folders are not examined.
                        var folderName = new Version(item.Name);
                        var result = lastestVersionType.CompareTo(folderName);
                        // Folders at or below the stored version are deleted recursively. With
                        // stored 2.1 and folders 2.0, 2.1 and 2.2, the first two are removed and
                        // 2.2 is kept.
                        if (result >= 0)
                        {
                            try
                            {
                                LogCtrl.WritelogInfo(string.Format(LogMessage.DELETE_OLD_FOLDER_NAME, item.Name));
                                item.Delete(true);                          
                            }
                            catch (Exception ex)
                            {
                                LogCtrl.WritelogError(ex);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
    }
}
