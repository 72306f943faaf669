/*
 * Runs a firmware update for one printer on a BackgroundWorker. CheckForUpdate reads the server
 * file list, asks LoadDynamicDLL which server version differs from the printer's, and stores the
 * chosen file, URL and version on the PrinterSetting, which it places in the shared
 * BRATEVEXUtility.ListPrinter. RunningUpdate later looks up that stored entry. It reuses a
 * downloaded file of the right size or downloads it through DownLoadInstall and DownloadWithBW.
 * Execute then starts an external installer process and polls through Timer and OnTimedEvent until
 * the printer reports the target version, a zero result arrives, or the timeout passes. The result
 * field and the aTimer, waitHandle and count fields carry state between these calls.
 */
using TELRORIX.Common;
using TELRORIX.Entity;
using TELRORIX.XmlHelper;
using TELRORIX.PrinterController;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Collections.Generic;
using System.ComponentModel;
using Timer = System.Timers.Timer;

namespace TELRORIX.UpdateFactory
{
    /// <summary>
    /// DownLoader and CreateFolderTemp are called here without a qualifier and are not declared in
    /// this class, so they come from the FactoryUpdater base.
    /// </summary>
    public class FirmWareUpdateUtil : FactoryUpdater
    {
        public static AppSettings m_AppSetting = AppSettings.CreateInstance();
        /// <summary>
        /// Static, so every instance shares this temp path; CheckForUpdate creates the folder and
        /// checks free space against it.
        /// </summary>
        public static string m_pathTempFolder = BRATEVEXUtility.GetUserPath()
                         + BRATEVEXUtility.GetFolderTemp(Constant.DATA_TEMP_FOLDER);
        /// <summary>
        /// Written by CheckForUpdate, RunningUpdate and DownLoadInstall so a caller can read it
        /// after a false return. Many failure paths leave it at SUCCESS, so only FULL_DISK and
        /// DOWNLOAD_ERROR tell the caller what kind of failure happened.
        /// </summary>
        public ERRORUPDATE result;

        #region DOWNLOAD WITH BG
        /// <summary>
        /// Copies the stream from DownLoader into sFileOutExe in 1 KB chunks. It returns true only
        /// when the copy reaches the end of the stream without cancellation or exception. size is
        /// the expected byte count as a decimal string and is used only to compute progress.
        /// </summary>
        private bool DownloadWithBW(BackgroundWorker worker,
                                           string sFileInExe, string sFileOutExe, string size,
                                           bool isReport = false)
        {
            FileStream Target = null;
            Stream strStream = null;
            int Size = 0;
            try
            {
                // All four inputs are required. An empty size is rejected here, before the
                // Convert.ToInt64 call below.
                if (worker == null || string.IsNullOrEmpty(sFileInExe) ||
                    string.IsNullOrEmpty(sFileOutExe) || string.IsNullOrEmpty(size))
                {
                    LogCtrl.WritelogInfo(LogMessage.DOWNLOAD_WITH_BG_1);
                    return false;
                }
                LogCtrl.WritelogInfo(string.Format(LogMessage.DOWNLOAD_WITH_BG_2, sFileInExe, sFileOutExe, size));

                strStream = DownLoader(sFileInExe);
                // A non-numeric size makes Convert.ToInt64 throw; the catch below logs it and
                // returns false, and the finally still closes the stream.
                long FileSize = Convert.ToInt64(size);
                if (FileSize <= 0 || strStream == null)
                {
                    LogCtrl.WritelogInfo(LogMessage.DOWNLOAD_WITH_BG_3);
                    return false;
                }

                // FileMode.Create truncates any file already at this path, and FileShare.None
                // keeps other readers out while it is written.
                Target = new FileStream(sFileOutExe, FileMode.Create, FileAccess.Write, FileShare.None);
                var byteBuffer = new byte[1024];
                var timeout = 0;
                // A missing, non-numeric or non-positive setting falls back to 60 seconds. For
                // example, "0" or "abc" gives a ReadTimeout of 60000 ms.
                int.TryParse(AppSettings.CreateInstance().DownloadTimeout, out timeout);
                if (timeout <= 0)
                {
                    timeout = 60;
                }
                // A stream that cannot time out throws on this setter, and the catch turns that
                // into a false return.
                strStream.ReadTimeout = timeout * 1000;
                // Read returning 0 marks the end of the stream. Cancellation is checked after each
                // read, so the chunk just read when a cancel arrives is not written.
                while ((Size = (strStream.Read(byteBuffer, 0, byteBuffer.Length))) > 0 && worker.CancellationPending != true)
                {
                    // Blocks here between chunks until BRATEVEXUtility._pauseEvent is signalled,
                    // so other code can hold the download without closing the stream.
                    BRATEVEXUtility._pauseEvent.WaitOne();
                    Target.Write(byteBuffer, 0, Size);
                    if (isReport)
                    {
                        // The percentage is halved, so the download fills only 0–50 of the
                        // progress bar (Execute reports 60 next). With integer math, 524288 of
                        // 1048576 bytes gives 52428800 / 1048576 = 50, then / 2 = 25.
                        int fileP = Convert.ToInt32((Target.Length * 100) / FileSize / 2);
                        worker.ReportProgress(fileP);
                    }
                }
                // A cancel that ends the loop returns false and leaves a partial file behind.
                // RunningUpdate's size check later catches such a file and deletes it.
                return !worker.CancellationPending;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
            finally
            {
                // The finally runs on every path, so the output file is closed before
                // CheckFileSize reads its length or the file is deleted.
                if (strStream != null)
                {
                    strStream.Close();
                    strStream.Dispose();
                }
                if (Target != null)
                {
                    Target.Close();
                    Target.Dispose();
                }
            }
        }
        #endregion

        #region Check for Update
        /// <summary>
        /// Picks a differing server version for this printer's model and module and registers the
        /// printer for RunningUpdate. It returns true even when no differing version is found; it
        /// returns false when no module exists, the disk check fails, the list is null, the worker
        /// is cancelled, the registration fails, or an exception occurs.
        /// </summary>
        public bool CheckForUpdate(BackgroundWorker worker, PrinterSetting printer, UpdateFWInfomation infor,
                                   List<XmlServer.File> xml = null, bool isAuto = false)
        {
            try
            {
                result = ERRORUPDATE.SUCCESS;
                LogCtrl.WritelogInfo(LogMessage.CHECK_FOR_UPDATE_1 + (printer.PrinterModelName ?? string.Empty));
                // An empty module means the model has no firmware module. The method returns false
                // but leaves result at SUCCESS, so the caller sees no error.
                string module = PrinterUtil.GetModuleNameFW(printer.PrinterModelName);
                LogCtrl.WritelogInfo(LogMessage.CHECK_FOR_UPDATE_2 + module);
                if (string.IsNullOrEmpty(module))
                {
                    result = ERRORUPDATE.SUCCESS;
                    return false;
                }
                // The folder is created first because the disk-space check takes its path.
                BRATEVEXUtility.CreateFolderTemp(m_pathTempFolder);
                // A true return here is treated as too little free space compared with
                // MinDiskFreeSpaceToSaveFile.
                if (BRATEVEXUtility.CheckDiskSpace(m_pathTempFolder, AppSettings.CreateInstance().MinDiskFreeSpaceToSaveFile))
                {
                    result = ERRORUPDATE.FULL_DISK;
                    return false;
                }
                List<XmlServer.File> list = null;
                // A caller that already holds the server list can pass it in; otherwise the list
                // is read fresh with ReadXmlServer.ReadAll.
                list = xml ?? ReadXmlServer.ReadAll();
                LogCtrl.WritelogInfo(LogMessage.CHECK_FOR_UPDATE_3);
                if (list == null)
                {
                    result = ERRORUPDATE.DOWNLOAD_ERROR;
                    return false;
                }
                foreach (XmlServer.File f in list)
                {
                    // string.Equals is ordinal and case-sensitive, so groupID must match the model
                    // name exactly. A null groupID or moduleID throws, and the outer catch turns
                    // that into false.
                    if (f.groupID.Equals(printer.PrinterModelName) && f.moduleID.Equals(module))
                    {
                        var firmwareVersion = string.Empty;
                        foreach (XmlServer.Version version in f.version)
                        {
                            // A version entry without a name is treated as the network firmware
                            // name.
                            var firmwareVersionName = string.IsNullOrEmpty(version.name)
                                                      ? Constant.TARGET_FIRMWARE_NAME_NETWORK
                                                      : version.name;
                            var newVersion = version.value.Trim();
                            if (!string.IsNullOrEmpty(firmwareVersionName)
                                && !string.IsNullOrEmpty(newVersion))
                            {
                                // so sánh để cập nhật FW mới nhất
                                #region Get latest version
                                if (LoadDynamicDLL.CompareVersion(printer,
                                                                  firmwareVersionName, newVersion)
                                == (int)VERSION_COMPARE.FW_NOT_EQUAL_SERVERFW)
                                {
                                    // The printer's own first firmware version name, when present,
                                    // replaces the constant as the name that needs no refresh.
                                    var firmwareVersionNameNetwork = Constant.TARGET_FIRMWARE_NAME_NETWORK;
                                    if (printer.firmwareVersionNameList != null
                                        && printer.firmwareVersionNameList.Count > 0
                                        && !string.IsNullOrEmpty(printer.firmwareVersionNameList[0]))
                                    {
                                        firmwareVersionNameNetwork = printer.firmwareVersionNameList[0];
                                    }
                                    if (firmwareVersionName.Equals(firmwareVersionNameNetwork))
                                    {
                                        firmwareVersion = firmwareVersionName + ":" + newVersion;
                                    }
                                    else
                                    {
                                        // For any other name, GetFirmwareVersion refreshes the
                                        // printer for that name before the result is recorded.
                                        // Both branches build "name:version"; for example, a name
                                        // X and value 1.20 give "X:1.20".
                                        LoadDynamicDLL.GetFirmwareVersion(ref printer, firmwareVersionName);
                                        firmwareVersion = firmwareVersionName + ":" + newVersion;
                                    }
                                    // paramCompare and firmwareNewVersion are read back by
                                    // GetFinalResult and OnTimedEvent. URL and fileInfor are read
                                    // by RunningUpdate and DownLoadInstall.
                                    printer.firmwareNewVesisonStr = firmwareVersion;
                                    printer.paramCompare = firmwareVersionName;
                                    printer.firmwareNewVersion = newVersion;
                                    printer.fileInfor = f;
                                    #region DOWNLOAD NEW VERSION
                                    printer.URL = f.http;
                                    printer.fileInfor = f;
                                    var infors = new UpdateFWInfomation();
                                    infors.driverName = printer.driverName;
                                    infors.portName = printer.portName;
                                    // Records the chosen version name and version as the last
                                    // check for this driver and port pair.
                                    PrinterUtil.SetLastCheck(infors, LASTCHECK.FW_VERSION_NAME, printer.paramCompare);
                                    PrinterUtil.SetLastCheck(infors, LASTCHECK.FW_VERSION, printer.firmwareNewVersion);

                                    // AddNewPrinter stores this same PrinterSetting object in
                                    // ListPrinter, replacing any earlier entry for the same port
                                    // and driver.
                                    if (worker.CancellationPending || !AddNewPrinter(printer))
                                    {
                                        LogCtrl.WritelogInfo(LogMessage.CHECK_FOR_UPDATE_7);
                                        return false;
                                    }
                                    #endregion
                                    LogCtrl.WritelogInfo(LogMessage.CHECK_FOR_UPDATE_8 + printer.URL + f.href);
                                    // The break leaves only the version loop. The outer loop goes
                                    // on, so a later matching file entry can overwrite the fields
                                    // set on printer above.
                                    break;
                                }
                                else
                                {
                                    LogCtrl.WritelogInfo(
                                        string.Format(LogMessage.GET_FILE_INFOR_8, firmwareVersionName, newVersion));
                                    // An equal version, or any other comparison result, moves on
                                    // to the next version in this file entry.
                                    continue; //*** lấy tiếp giá trị khác
                                }
                                #endregion
                            }
                        }
                    }
                }
                result = ERRORUPDATE.SUCCESS;
                return true;
            }
            catch (Exception ex)
            {
                // An exception returns false but leaves result at SUCCESS.
                result = ERRORUPDATE.SUCCESS;
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Keeps at most one entry per port and driver pair: it removes the first match, then
        /// appends the new object. The break ends the enumeration right after Remove, so the
        /// changed collection is not enumerated again.
        /// </summary>
        private bool AddNewPrinter(PrinterSetting printer)
        {
            try
            {
                if (printer == null
                    || string.IsNullOrEmpty(printer.portName)
                    || string.IsNullOrEmpty(printer.driverName))
                {
                    LogCtrl.WritelogInfo(LogMessage.ADD_NEW_PRINTER);
                    return false;
                }
                var listPrinter = BRATEVEXUtility.ListPrinter;
                foreach (
                    var item in listPrinter.Where(item => item.portName.Equals(printer.portName)
                                                          && item.driverName.Equals(printer.driverName)))
                {
                    BRATEVEXUtility.ListPrinter.Remove(item);
                    break;
                }
                BRATEVEXUtility.ListPrinter.Add(printer);
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// printerID joins port and driver with the separator constant. The method returns the
        /// stored LatestServerFWversionName for that ID, or an empty string when either input is
        /// empty, no record exists, or an exception occurs. Only the success path writes the final
        /// log line.
        /// </summary>
        public string FindParamVersion(string portName, string driverName)
        {
            var paramVersionName = string.Empty;
            LastCheckINI lastCheckINI = null;
            try
            {
                var printerID = string.Empty;
                if (!string.IsNullOrEmpty(portName) && !string.IsNullOrEmpty(driverName))
                {
                    printerID = portName + Constant.SEPERATE_PRINTER_ID + driverName;
                }
                if (string.IsNullOrEmpty(printerID))
                {
                    return paramVersionName;
                }

                lastCheckINI = LastCheckINI.Instance.LastCheck.FirstOrDefault(x => x.PrinterID.Equals(printerID));
                if (lastCheckINI == null || String.IsNullOrEmpty(lastCheckINI.LatestServerFWversionName))
                {
                    return paramVersionName;
                }
                paramVersionName = lastCheckINI.LatestServerFWversionName;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return paramVersionName;
            }
            LogCtrl.WritelogInfo(LogMessage.FIND_PARAM + paramVersionName);
            return paramVersionName;
        }

        /// <summary>
        /// Both the stored version name and the stored version are required. The method returns
        /// true only when CompareVersionEx reports a difference, and only then writes newVersion
        /// and param; on false both refs keep their input values. The finally logs on every exit.
        /// </summary>
        public bool IsNeedToUpdate(UpdateFWInfomation printer, ref string newVersion, ref string param)
        {
            LogCtrl.WritelogInfo(LogMessage.IS_NEED_UPDATE_1);
            try
            {
                var lastcheck = GetModuleInfoEx(printer);
                if (lastcheck == null || String.IsNullOrEmpty(lastcheck.LatestServerFWversionName)
                    || String.IsNullOrEmpty(lastcheck.LatestServerFWversion))
                {
                    LogCtrl.WritelogInfo(LogMessage.IS_NEED_UPDATE_2);
                    return false;
                }

                #region Get latest version
                if (LoadDynamicDLL.CompareVersionEx(printer, lastcheck.LatestServerFWversionName, lastcheck.LatestServerFWversion)
                    == (int)VERSION_COMPARE.FW_NOT_EQUAL_SERVERFW)
                {
                    newVersion = lastcheck.LatestServerFWversion;
                    param = lastcheck.LatestServerFWversionName;
                    return true;
                }
                return false;
                #endregion
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
            finally
            {
                LogCtrl.WritelogInfo(LogMessage.IS_NEED_UPDATE_3);
            }
        }

        /// <summary>
        /// Returns the object held in ListPrinter, not the argument. That stored object carries the
        /// URL and fileInfor set by CheckForUpdate. The method returns null when the port is empty,
        /// nothing matches, or an exception occurs.
        /// </summary>
        private PrinterSetting GetModuleInfo(PrinterSetting Printer)
        {
            try
            {
                if (Printer == null || string.IsNullOrEmpty(Printer.portName))
                {
                    LogCtrl.WritelogInfo(LogMessage.GET_MODULE_INFOR);
                    return null;
                }
                PrinterSetting item = null;
                var lst = BRATEVEXUtility.ListPrinter;
                item = lst.FirstOrDefault(x => (x.portName.Equals(Printer.portName) && x.driverName.Equals(Printer.driverName)));

                return item;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return null;
            }
        }

        /// <summary>
        /// The printer ID comes from PrinterUtil.GetPrinterID. The method returns the first
        /// last-check record with an equal ID, or null.
        /// </summary>
        private LastCheckINI GetModuleInfoEx(UpdateFWInfomation printer)
        {
            try
            {
                var printerID = string.Empty;
                PrinterUtil.GetPrinterID(ref printerID, printer);
                LastCheckINI lastCheckINI = null;
                lastCheckINI = LastCheckINI.Instance.LastCheck.FirstOrDefault(x => x.PrinterID.Equals(printerID));
                return lastCheckINI;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return null;
            }
        }

        public bool RunningUpdate(BackgroundWorker worker, PrinterSetting Printer, UpdateFWInfomation mPrinterInfo)
        {
            // Downloads go into their own temp folder, separate from m_pathTempFolder.
            string filePath = BRATEVEXUtility.GetUserPath()
                              + BRATEVEXUtility.GetFolderTemp(Constant.DATA_TEMP_FOLDER_PRINTER_UPDATE);
            try
            {
                result = ERRORUPDATE.SUCCESS;
                PrinterSetting item = null;
                // When the printer is not registered, CheckForUpdate and IsNeedToUpdate run first.
                // Their return values are ignored; only the second lookup decides whether the
                // update goes on.
                item = GetModuleInfo(Printer);
                if (item == null)
                {
                    LogCtrl.WritelogInfo(LogMessage.RUNNING_UPDATE_1);
                    CheckForUpdate(worker, Printer, mPrinterInfo);
                    var curr = String.Empty;
                    var latest = String.Empty;
                    IsNeedToUpdate(mPrinterInfo, ref latest, ref curr);
                    item = GetModuleInfo(Printer);
                }
                // The update needs a stored entry with a URL, and the argument needs a driver and
                // port, because RemovePrinter and the installer use them.
                if (worker.CancellationPending || item == null || string.IsNullOrEmpty(item.URL) ||
                    Printer == null || string.IsNullOrEmpty(Printer.driverName) || string.IsNullOrEmpty(Printer.portName))
                {
                    LogCtrl.WritelogInfo(LogMessage.RUNNING_UPDATE_2);
                    return false;
                }
                if (worker.CancellationPending || !CreateFolderTemp(filePath))
                {
                    LogCtrl.WritelogInfo(LogMessage.RUNNING_UPDATE_3);
                    return false;
                }
                // href comes from the server list. Path.Combine returns href alone when it is
                // rooted, and ".." segments can leave the folder, so the check below refuses any
                // file outside filePath.
                var filePathExe = Path.Combine(filePath, item.fileInfor.href);
                if (!IsPathInsideFolder(filePath, filePathExe))
                {
                    LogCtrl.WritelogInfo(LogMessage.RUNNING_UPDATE_2);
                    return false;
                }
                // A file already present with exactly the expected size is installed without
                // downloading. A file of any other size is deleted and downloaded again.
                if (File.Exists(filePathExe))
                {
                    #region CheckFileExist

                    if (CheckFileSize(filePathExe, item.fileInfor.verify.size))
                    {
                        #region UPDATE
                        if (worker.CancellationPending || !Execute(worker, item, filePathExe))
                        {
                            LogCtrl.WritelogInfo(LogMessage.RUNNING_UPDATE_4);
                            return false;
                        }
                        #endregion
                    }
                    else
                    {
                        if (worker.CancellationPending || !BRATEVEXUtility.DeleteFile(filePathExe))
                        {
                            LogCtrl.WritelogInfo(LogMessage.RUNNING_UPDATE_5);
                            return false;
                        }
                        // Free space is checked against the expected file size; a true return
                        // means not enough space.
                        if (worker.CancellationPending
                                       || BRATEVEXUtility.CheckDiskSpace(filePath, item.fileInfor.verify.size))
                        {
                            LogCtrl.WritelogInfo(LogMessage.RUNNING_UPDATE_6);
                            result = ERRORUPDATE.FULL_DISK;
                            return false;
                        }

                        if (worker.CancellationPending ||
                                       !DownLoadInstall(worker, item, filePathExe))
                        {
                            LogCtrl.WritelogInfo(LogMessage.RUNNING_UPDATE_7);
                            return false;
                        }
                    }

                    #endregion
                }
                else
                {
                    if (worker.CancellationPending || BRATEVEXUtility.CheckDiskSpace(filePath, item.fileInfor.verify.size))
                    {
                        LogCtrl.WritelogInfo(LogMessage.RUNNING_UPDATE_6);
                        result = ERRORUPDATE.FULL_DISK;
                        return false;
                    }

                    if (worker.CancellationPending ||
                                   !DownLoadInstall(worker, item, filePathExe))
                    {
                        LogCtrl.WritelogInfo(LogMessage.RUNNING_UPDATE_7);
                        return false;
                    }
                }

                // On success the entry is removed from ListPrinter, so a later run has to go
                // through CheckForUpdate again.
                RemovePrinter(Printer);
                return true;
            }
            catch (IOException ex)
            {
                // Every IOException, not only a lack of space, is reported as FULL_DISK.
                result = ERRORUPDATE.FULL_DISK;
                LogCtrl.WritelogError(ex);
                return false;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        private static bool IsPathInsideFolder(string folder, string path)
        {
            var baseFull = Path.GetFullPath(folder);
            var separator = Path.DirectorySeparatorChar.ToString();
            if (!baseFull.EndsWith(separator))
            {
                baseFull += separator;
            }
            var full = Path.GetFullPath(path);
            return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase)
                   && full.Length > baseFull.Length;
        }

        /// <summary>
        /// Returns true only when the printer now reports the target version stored in paramCompare
        /// and firmwareNewVersion. Any other comparison result, or an exception, gives false.
        /// </summary>
        private bool GetFinalResult(PrinterSetting printer)
        {
            IntPtr dynamicLibrary = IntPtr.Zero;
            try
            {
                if (LoadDynamicDLL.CompareVersion(printer, printer.paramCompare, printer.firmwareNewVersion) ==
                    (int)VERSION_COMPARE.PRINTER_FCVERSION_EQUAL_SERVERFW)
                {
                    LogCtrl.WritelogInfo(LogMessage.GET_FINAL_RESULT);
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
            finally
            {
                LoadDynamicDLL.FreeDLL(ref dynamicLibrary);
            }
        }

        /// <summary>
        /// Runs one check right away; if the update is already done, no timer is created. Otherwise
        /// a System.Timers.Timer repeats OnTimedEvent on thread-pool threads at the configured
        /// interval in seconds until something stops it. A setting that parses to zero makes the
        /// Interval setter throw; that is logged here, and no polling runs.
        /// </summary>
        private void Timer(BackgroundWorker worker, PrinterSetting printer)
        {
            try
            {
                if (string.IsNullOrEmpty(printer.nameOS))
                {
                    return;
                }
                if (OnTimedEvent(worker, printer))
                {
                    return;
                }
                
                var INTImer_INTERVAL = AppSettings.CreateInstance().FirmwareUpdateCheckStatusDuration; // thời gian giữa mỗi lần kiểm tra
                var timerInterval = 0.0;
                double.TryParse(INTImer_INTERVAL, out timerInterval);
                LogCtrl.WritelogInfo(string.Format(LogMessage.TIMER_1, INTImer_INTERVAL));
                LogCtrl.WritelogInfo(string.Format(LogMessage.TIMER_2, timerInterval));
                // Create a timer with a second interval.
                var timeSpan = TimeSpan.FromSeconds(timerInterval);
                aTimer = new Timer();
                aTimer.Interval = timeSpan.TotalMilliseconds;
                // The return value of OnTimedEvent is ignored here; OnTimedEvent stops the timer
                // itself when it reports completion.
                aTimer.Elapsed += (sender, e) => OnTimedEvent(worker, printer);
                aTimer.Start();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Set by OnTimedEvent to release the wait in Execute. Execute creates a new handle for
        /// each run.
        /// </summary>
        EventWaitHandle waitHandle;
        /// <summary>
        /// The polling timer. OnTimedEvent stops it on completion, and Execute stops it after its
        /// wait.
        /// </summary>
        Timer aTimer;
        /// <summary>
        /// Added to 80 for each status message OnTimedEvent reports, then incremented, so the third
        /// message is sent at 82.
        /// </summary>
        int count;
        /// <summary>
        /// Compares the file length, formatted with the invariant culture, to the expected string
        /// as text. "1024" matches a 1024-byte file, but "01024" or " 1024" does not.
        /// </summary>
        private bool CheckFileSize(string filePath, string fileSize)
        {
            try
            {
                if (File.Exists(filePath))
                {
                    var fileInfo = new FileInfo(filePath);
                    if (fileInfo.Length.ToString(CultureInfo.InvariantCulture).Equals(fileSize))
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        // ** dùng hàm này thông báo hoàn thành
        private bool OnTimedEvent(BackgroundWorker worker, PrinterSetting printer)
        {
            // Completion is either the printer reporting the target version or GetResult giving 0.
            // In both cases the timer stops and waitHandle is set, so Execute stops waiting.
            // Otherwise any status text is sent as progress and false is returned, so polling goes
            // on.
            IntPtr dynamicLibrary = IntPtr.Zero;
            try
            {
                // Both nameOS and vendorDLL are needed by the LoadDynamicDLL calls below.
                if (string.IsNullOrEmpty(printer.nameOS) || string.IsNullOrEmpty(printer.vendorDLL))
                {
                    return false;
                }
                #region Event = Get2ndFieldStatus
                if (LoadDynamicDLL.CompareVersion(printer, printer.paramCompare, printer.firmwareNewVersion) ==
                    (int)VERSION_COMPARE.PRINTER_FCVERSION_EQUAL_SERVERFW)
                {
                    LogCtrl.WritelogInfo(LogMessage.ON_TIME_EVENT_1);
                    if (aTimer != null) { aTimer.Stop(); }
                    if (waitHandle != null) { waitHandle.Set(); }
                    return true;
                }
                #endregion

                int nResult = -50;
                if (!LoadDynamicDLL.GetResult(printer, ref nResult))
                {
                    LogCtrl.WritelogInfo(LogMessage.ON_TIME_EVENT_2);
                    return false;
                }
                LogCtrl.WritelogInfo(LogMessage.ON_TIME_EVENT_3 + nResult);
                // A result of zero counts as finished even before the version comparison matches.
                // Execute still decides through GetFinalResult.
                if (nResult == 0)
                {
                    // SUCCESS
                    if (aTimer != null) { aTimer.Stop(); }
                    if (waitHandle != null) { waitHandle.Set(); }
                    return true;
                }
                var content = LoadDynamicDLL.GetUpdateStatus(printer);
                if (string.IsNullOrEmpty(content))
                {
                    LogCtrl.WritelogInfo(LogMessage.ON_TIME_EVENT_4);
                    return false;
                }
                LogCtrl.WritelogInfo(LogMessage.ON_TIME_EVENT_5 + content);
                // The status text travels as UserState. Its percentage sits above the download's
                // 0–50 and the 60 that Execute reports.
                worker.ReportProgress((80 + count), content);
                count++;
                return false;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
            finally
            {
                LoadDynamicDLL.FreeDLL(ref dynamicLibrary);
            }
        }

        /// <summary>
        /// Removes the stored object found by port and driver; it does nothing when no entry
        /// matches.
        /// </summary>
        public void RemovePrinter(PrinterSetting print)
        {
            var item = GetModuleInfo(print);
            if (item != null)
            {
                BRATEVEXUtility.ListPrinter.Remove(item);
            }
        }

        /// <summary>
        /// URL and href are joined with no separator added, so the URL must already end where href
        /// begins. A failed or cancelled download, or a size mismatch after the download, sets
        /// DOWNLOAD_ERROR.
        /// </summary>
        private bool DownLoadInstall(BackgroundWorker worker, PrinterSetting item, string filePathExe)
        {
            var url = string.Empty;
            url = item.URL + item.fileInfor.href;
            if (worker.CancellationPending
                || !(DownloadWithBW(worker, url, filePathExe, item.fileInfor.verify.size, true))
                || worker.CancellationPending ||
                !CheckFileSize(filePathExe, item.fileInfor.verify.size))
            {
                LogCtrl.WritelogInfo(LogMessage.DOWNLOAD_INSTALL);
                result = ERRORUPDATE.DOWNLOAD_ERROR;
                return false;
            }
            return Execute(worker, item, filePathExe);
        }

        /// <summary>
        /// Reports 60% progress and checks PrinterUtil.IsOverTimeOut before sending anything. It
        /// then sets the shared isRunningUpdate and isWaitingGetResult flags and launches the
        /// installer.
        /// </summary>
        private bool Execute(BackgroundWorker worker, PrinterSetting printer, string filePathExe)
        {
            worker.ReportProgress(60);
            if (PrinterUtil.IsOverTimeOut()) // check timeout
            {
                LogCtrl.WritelogInfo(LogMessage.EXECUTE_1);
                return false;
            }
            BRATEVEXUtility.isRunningUpdate = false;
            BRATEVEXUtility.isWaitingGetResult = true;
            
            if (worker.CancellationPending || !InstallExeFile(printer, filePathExe))
            {
                LogCtrl.WritelogInfo(LogMessage.EXECUTE_2);
                return false;
            }

            // wait until receive expected result or timeout
            waitHandle = new EventWaitHandle(false, EventResetMode.ManualReset);
            Timer(worker, printer);
            try
            {
                var INTUPDATE_TIMEOUT = AppSettings.CreateInstance().FirmwareUpdateTimeout;
                var timerInterval = 0.0;
                double.TryParse(INTUPDATE_TIMEOUT, out timerInterval);
                LogCtrl.WritelogInfo(string.Format(LogMessage.EXECUTE_3, INTUPDATE_TIMEOUT));
                LogCtrl.WritelogInfo(string.Format(LogMessage.EXECUTE_4, timerInterval));
                // Waits up to FirmwareUpdateTimeout seconds; a non-numeric value parses to 0 and
                // the wait returns at once. The return value is ignored, so timing out and being
                // signalled both fall through to GetFinalResult.
                waitHandle.WaitOne(TimeSpan.FromSeconds(timerInterval));
            }
            catch(Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            // Stops polling after a timeout so no further checks or progress reports run.
            if (aTimer != null) { aTimer.Stop(); }
            // The outcome rests only on the version comparison. A zero result from GetResult
            // without a matching version still returns false.
            if (!GetFinalResult(printer))
            {
                LogCtrl.WritelogInfo(LogMessage.EXECUTE_5);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds five arguments, each wrapped by FORMAT_ARGUMENTS and joined with spaces: the OS
        /// name, the full path of the vendor DLL under dlls, the downloaded file, a "1" or "0"
        /// community flag, and the community name. When a community is needed, the name comes from
        /// the last-check record, falling back to the CommunityName setting.
        /// </summary>
        private bool InstallExeFile(PrinterSetting printer, string filePathExe)
        {
            try
            {
                var need_set_community = BRATEVEXUtility.IsNeedSetCommunity(printer.modeConnect, printer.PrinterModelName);
                LastCheckInfor infors = new LastCheckInfor();
                string CommunityChk = "0";
                if (need_set_community)
                {
                    CommunityChk = "1";
                    PrinterUtil.GetLastCheck(
                        new UpdateFWInfomation { driverName = printer.driverName, portName = printer.portName }, ref infors);
                    if (string.IsNullOrEmpty(infors.communityName))
                    {
                        infors.communityName = AppSettings.CreateInstance().CommunityName;
                    }
                }
                var model =
                    String.Format(Constant.FORMAT_ARGUMENTS, printer.nameOS);
                var dll =
                  String.Format(Constant.FORMAT_ARGUMENTS, BRATEVEXUtility.GetCurrentPathApp("dlls\\" + printer.vendorDLL));
                var filePath =
                    String.Format(Constant.FORMAT_ARGUMENTS, filePathExe);
                var communityName =
                   String.Format(Constant.FORMAT_ARGUMENTS, infors.communityName);
                var need_set_community1 =
                    String.Format(Constant.FORMAT_ARGUMENTS, CommunityChk);
                string param = model + Constant.SPACE + dll + Constant.SPACE + filePath
                               + Constant.SPACE + need_set_community1 + Constant.SPACE + communityName;
                LogCtrl.WritelogInfo(LogMessage.INSTALL_EXE_FILE_1 + param);
                // The installer executable is the ProcessNameFW setting resolved against the
                // application folder; Install runs it with the argument string.
                var path = BRATEVEXUtility.GetCurrentPathApp(AppSettings.CreateInstance().ProcessNameFW); // tên tiến trình
                LogCtrl.WritelogInfo(LogMessage.INSTALL_EXE_FILE_2 + path);
                return BRATEVEXUtility.Install(path, param);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Only a busy worker is cancelled. CancelAsync only sets CancellationPending, so the
        /// running update stops at its next CancellationPending check.
        /// </summary>
        public void KillThread(BackgroundWorker worker)
        {
            if (worker != null)
            {
                if (worker.IsBusy)
                {
                    worker.CancelAsync();
                    worker.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns a delegate without running it. When started on a thread, it polls IsBusy every
        /// 100 ms until the worker finishes; a null worker ends at once.
        /// </summary>
        public ThreadStart IsWaiting(BackgroundWorker worker)
        {
            return new ThreadStart(delegate
            {
                if (worker != null)
                {
                    while (worker.IsBusy)
                    {
                        Thread.Sleep(100);
                    }
                }
            });
        }
        #endregion
    }
}
