/*
 * Runs as a Windows service that periodically checks a server for software updates and downloads
 * their installers. Start and continue both reset state and hand off to a thread that may wait
 * once for a freeze delay. After that, a repeating timer runs a check cycle: the stored last-check
 * date decides whether a new check is due, the status is set to BUSY, the server XML is turned
 * into a software list written to INI files, and a short poll timer reads an INI command to
 * download either the requested installers or, in mode "1", all listed ones. State is shared
 * through the ServiceINI and DPHINI singletons, persisted with ServiceUtils.Write and
 * RENVELINUtils.Write, and through instance fields that the System.Timers handlers read and write
 * on thread-pool threads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Timers;
using System.IO;
using System.ComponentModel;
using TELRORIX;
using TELRORIX.Common;
using TELRORIX.Entity;
using TELRORIX.Communicate;
using TELRORIX.PrinterController;
using TELRORIX.UpdateSW;
using TELRORIX.XmlHelper;

using WorkerInfo = TELRORIX.XmlHelper.XmlServer.File;

namespace TALRETIX
{
    public sealed class ServiceUpdate : ServiceBase
    {
        #region "Khai bao bien"
        /// <summary>
        /// Shared singleton holding the command file read by RENVELINUtils.Read; the poll handler
        /// takes the download command, the requested names and the written mode from it.
        /// </summary>
        private static readonly DPHINI renvelinINI = DPHINI.Instance;
        /// <summary>
        /// Shared singleton for the service's own persisted state (status, last check date, mode,
        /// freeze flag, login counters); changes reach storage only through ServiceUtils.Write.
        /// </summary>
        private static readonly ServiceINI service = ServiceINI.Instance;

        private readonly UpdateSW m_updateSw = new UpdateSW();
        private readonly InitSetting m_InitSetting = new InitSetting();
        private readonly LocalizeHelper m_Localize = new LocalizeHelper();

        /// <summary>
        /// Entries read from the server XML by the download handler; null or empty means the
        /// software list is not built and later polls do nothing.
        /// </summary>
        private List<WorkerInfo> m_ObjTopXml = null;
        /// <summary>
        /// Software list shared by the XML handler, GetListSoftWareDownLoad and the stop and
        /// restart paths, which all replace or clear it.
        /// </summary>
        private List<SoftwareINI> lstSWINI = new List<SoftwareINI>();
        private readonly AppSettings m_appSettings = AppSettings.CreateInstance();

        /// <summary>
        /// Repeating timer for the main check cycle; its interval comes from
        /// Service_TimeCheckBigUpdate.
        /// </summary>
        private System.Timers.Timer m_TimerStartService = null;
        /// <summary>
        /// Timer for the one-time startup delay; its handler stops it, so it fires at most once.
        /// </summary>
        private System.Timers.Timer m_TimerFreezeService = null;

        /// <summary>
        /// In-memory counters that start again at 0 and 1 in each new process; the stored Login and
        /// Logoff values are overwritten from them.
        /// </summary>
        private int m_CountLogOff = 0;
        private int m_CountLogIn = 1;
        private int m_CountStartService = 0;
        /// <summary>
        /// Gate for the automatic download in mode "1": 0 allows one run, and the poll handler
        /// increments it so later polls skip until a restart or range check resets it to 0.
        /// </summary>
        private int m_TheFistUpdate = 0;
        /// <summary>
        /// Working mode for the current cycle; "1" enables automatic download of all listed
        /// software, and empty means it is not yet resolved.
        /// </summary>
        private string m_ModeRENVELIN = string.Empty;

        /// <summary>
        /// Retry timer for reading the server XML; it is restarted only when the read gives nothing
        /// or throws.
        /// </summary>
        private System.Timers.Timer m_DownloadXML = null;
        /// <summary>
        /// Poll timer that checks the command file every Service_TimeReadINI seconds.
        /// </summary>
        private System.Timers.Timer m_TimerFlagRQDownLoad = null;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Starts true, is then set by each XML read, and gates all work in the poll handler.
        /// </summary>
        private Boolean isDownloadXML = true;
        #endregion

        #region "Khai bao Function"
        /* Service scope */

        public ServiceUpdate()
        {
            // tell windows sercice control mannager other function will be supported
            CanHandlePowerEvent = true;
            // Session events reach OnSessionChange only because this is set; CanPauseAndContinue
            // is what lets OnContinue be called.
            CanHandleSessionChangeEvent = true;
            CanPauseAndContinue = true;
            CanShutdown = true;
            CanStop = true;
        }

        /// <summary>
        /// Any exception from setup is logged and not rethrown, so the service still reports as
        /// started even when setup failed.
        /// </summary>
        protected override void OnStart(string[] strings)
        {
            try
            {
                InitStart();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        protected override void OnStop()
        {
            StopJob();
        }

        protected override void OnContinue()
        {
            try
            {
                InitStart();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        protected override void OnSessionChange(SessionChangeDescription changeDescription)
        {
            // Example: the counter starts at 1, so the first unlock stores Login as "2"; locks
            // count up from 0.
            switch (changeDescription.Reason)
            {
                case SessionChangeReason.SessionUnlock:
                    m_CountLogIn++;
                    service.Login = m_CountLogIn.ToString();
                    LogCtrl.WritelogInfo(LogMessage.USER_LOGIN);
                    break;
                case SessionChangeReason.SessionLock:
                    m_CountLogOff++;
                    service.Logoff = m_CountLogOff.ToString();
                    LogCtrl.WritelogInfo(LogMessage.USER_LOCK_COMPUTER);
                    break;
                default:
                    break;
            }

            // The INI is written on every session change, including reasons the switch ignores.
            bool ret = ServiceUtils.Write(service);
            if (!ret)
            {
                LogCtrl.WritelogError("ServiceUpdate/OnSessionChange/save login info error");
            }
        }

        private static void Main()
        {
            // Blocks until the service control manager stops the service.
            ServiceBase.Run(new ServiceUpdate());
        }
        // Initlize
        private void InitStart()
        {
            bool ret = false;
            // If localization or config loading fails, setup ends here with no thread started and
            // no timers, so the service stays idle until it is continued or restarted.
            if (!m_Localize.Initialize())
            {
                return;
            }

            ret = m_InitSetting.GetAppConfig();
            if (ret == false)
            {
                return;
            }

            // Clears every value from a previous run, because OnContinue also calls this on a
            // process that already ran.
            m_ObjTopXml = new List<WorkerInfo>();
            m_ModeRENVELIN = string.Empty;
            m_TheFistUpdate = 0;
            lstSWINI.Clear();

            string path = LogCtrl.ClearOldLog(Constant.LOG_SERVICE, true);
            LogCtrl.WritelogInfo(@"TALRETIX.exe write log in path: " + path);

            TELRORIX.ProxyEx.ProxyUtility proxy = new TELRORIX.ProxyEx.ProxyUtility();
            proxy.ReadProxy();

            //////////////Write status service is stop////////////////
            string status = service.ServiceStatus;
            // Only a status that already exists is reset to IDLE; this clears a BUSY status left
            // by a previous run, which would otherwise block checks inside the time window.
            if (!string.IsNullOrEmpty(status))
            {
                service.ServiceStatus = "IDLE";
                if (ServiceUtils.Write(service) == false)
                {
                    LogCtrl.WritelogWarning("ServiceUpdate/InitStart/save ServiceStatus info error");
                }
            }

            LogCtrl.WritelogInfo(LogMessage.SERVICE_UPDATE_ONSTART + service.ServiceStatus.ToString());

            // The freeze delay and first check run on their own thread, so OnStart and OnContinue
            // return without waiting for them.
            Thread thStartService = new Thread(StartService);
            thStartService.Name = Constant.THREAD_SERVICE_NAME;
            thStartService.Start();
        }

        // Start service after time
        private void StartService()
        {
            try
            {
                LogCtrl.WritelogInfo(LogMessage.SERVICE_UPDATE_START_SERVICE);

                // A failed read is only logged; the method goes on with whatever values the
                // singleton already holds.
                if (!ServiceUtils.Read())
                {
                    LogCtrl.WritelogError(@"StartService/ read service utility error line: 220");
                }

                string startFreezeTime = service.ServiceStartFreezeTime;
                if (string.IsNullOrEmpty(startFreezeTime))
                {
                    startFreezeTime = "0";
                }

                LogCtrl.WritelogInfo(string.Format(LogMessage.SERVICE_UPDATE_START_FREEZETIME, startFreezeTime));

                // A stored flag of "1" means the delay was already applied in an earlier start, so
                // checking begins at once.
                if (!string.IsNullOrEmpty(startFreezeTime) && startFreezeTime.Equals("1"))
                {
                    StartServiceWithoutFreezeTime();
                }
                else
                {
                    double freezeTime = 0;
                    // A missing or unparseable setting leaves 0 seconds, which starts checking at
                    // once; for example "120" gives 120000 ms.
                    double.TryParse(m_appSettings.Service_StartFreezeTime, out freezeTime);
                    double freezeTimerInterval = TimeSpan.FromSeconds(freezeTime).TotalMilliseconds;
                    LogCtrl.WritelogInfo(LogMessage.SERVICE_FREEZE_TIME + freezeTimerInterval.ToString());
                    if (freezeTimerInterval <= 0)
                    {
                        StartServiceWithoutFreezeTime();
                        return;
                    }
                    m_TimerFreezeService = new System.Timers.Timer(freezeTimerInterval);
                    m_TimerFreezeService.Elapsed += m_TimerFreezeService_Elapsed;
                    // The flag is saved before the timer fires, so later starts skip the delay as
                    // long as the stored flag stays "1".
                    service.ServiceStartFreezeTime = "1";
                    ServiceUtils.Write(service);

                    if (m_TimerFreezeService != null)
                    {
                        m_TimerFreezeService.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        // Hist a time and have to do a funtion
        private void m_TimerFreezeService_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (m_TimerFreezeService != null)
            {
                m_TimerFreezeService.Stop();
            }
            // Runs on a timer thread; stopping first keeps the default auto-reset from firing a
            // second time.
            StartServiceWithoutFreezeTime();
        }

        // start service without Freezetime
        private void StartServiceWithoutFreezeTime()
        {                       
            double timeCheckBigUpdate = 0;
            // A missing, zero or negative setting falls back to 3600 seconds, so the timer
            // interval is 3600000 ms.
            double.TryParse(m_appSettings.Service_TimeCheckBigUpdate, out timeCheckBigUpdate);
            if (timeCheckBigUpdate <= 0)
            {
                timeCheckBigUpdate = 3600;
            }

            double timerInterval = TimeSpan.FromSeconds(timeCheckBigUpdate).TotalMilliseconds;

            // An older timer is stopped and disposed before it is replaced, so only one main cycle
            // timer raises events.
            if (m_TimerStartService != null)
            {
                m_TimerStartService.Stop();
                m_TimerStartService.Dispose();
            }
            m_TimerStartService = new System.Timers.Timer(timerInterval);
            m_TimerStartService.Elapsed += m_timerStartService_Elapsed;
            // Calling the handler directly runs the first check now; the handler starts the timer,
            // which then repeats at the interval.
            m_timerStartService_Elapsed(null, null);
        }

        /// <summary>
        /// Also called directly with null arguments, so the handler must not use sender or e.
        /// </summary>
        private void m_timerStartService_Elapsed(object sender, object e)
        {
            if (m_TimerStartService != null)
            {
                m_TimerStartService.Start();
            }

            // The turn count only grows while the process lives and is used just for logging.
            m_CountStartService += 1;
            LogCtrl.WritelogInfo(string.Format(LogMessage.SERVICE_UPDATE_START_TURN, m_CountStartService));

            StartUpdateSoftware();
        }

        // first run.
        private void StartUpdateSoftwareTheFirst()
        {
            // Tinh toan thoi gian
            string dateTime = DateTime.Now.ToString();
            // The date is set before ReStartService, so the write inside that call already
            // persists it.
            service.DateLastCheck = dateTime;
            // ReStartService clears m_ModeRENVELIN, so the line below always takes the mode from the
            // settings.
            ReStartService();

            string settingAutomaticInPrefs = m_appSettings.SettingAutomaticallyCheckForUpdate;
            LogCtrl.WritelogWarning(@"ServiceUpdate/StartUpdateSoftwareTheFirst/ mode of service = " + m_ModeRENVELIN);
            LogCtrl.WritelogWarning(@"ServiceUpdate/StartUpdateSoftwareTheFirst/ mode define setting = " + settingAutomaticInPrefs);


            // The value is stored back as ModeServiceWorking, so later cycles reuse it instead of
            // the setting.
            m_ModeRENVELIN = (m_ModeRENVELIN == string.Empty) ? settingAutomaticInPrefs : m_ModeRENVELIN;

            service.ModeServiceWorking = m_ModeRENVELIN;
            bool retWriteDate = ServiceUtils.Write(service);
            if (retWriteDate == false)
            {
                LogCtrl.WritelogWarning("ServiceUpdate/StartUpdateSoftware/save DateLastCheck info error");
            }

            LogCtrl.WritelogInfo(string.Format(LogMessage.SERVICE_UPDATE_MODE, m_ModeRENVELIN));
        }

        /// <summary>
        /// Returns false only when the last check is within the window and the status is BUSY; a
        /// due check, any other status, or a thrown error returns true, and true lets the caller
        /// run a full update.
        /// </summary>
        private bool StartUpdateSoftwareInRangeTime()
        {
            try
            {
                DateTime currentTime = DateTime.Now;
                // Resetting here re-arms the one-time automatic download even when no new check is
                // due.
                m_TheFistUpdate = 0;
                // Example: DashVersionCheckDuration "1" and a last check 10 hours ago give 10h
                // minus 24h, which is minus 50400 seconds, so the method takes the early branch; a
                // last check 30 hours ago gives plus 21600 seconds and starts a new check.
                DateTime lastTime = Convert.ToDateTime(service.DateLastCheck);
                double dashVers = Convert.ToDouble(m_appSettings.DashVersionCheckDuration);
                TimeSpan spanDSV = TimeSpan.FromDays(dashVers);
                TimeSpan ret = currentTime.Subtract(lastTime) - spanDSV;

                LogCtrl.WritelogInfo(string.Format(LogMessage.SERVICE_UPDATE_START_UPDATE_SW, ret.TotalSeconds));
                if (ret.TotalSeconds < 0)
                {
                    LogCtrl.WritelogInfo(LogMessage.SERVICE_UPDATE_STATUS + service.ServiceStatus);
                    // ProcessingUpdate sets BUSY and no code in this class sets it back until a
                    // restart, so inside the window this usually skips the tick.
                    return (service.ServiceStatus == "BUSY") ? false : true;
                }

                // Timers and state are reset first; this clears m_ModeRENVELIN, and the lines
                // below rebuild it from storage or settings.
                ReStartService();
                // tinh toan thoi gian                
                service.DateLastCheck = System.DateTime.Now.ToString();

                m_ModeRENVELIN = service.ModeServiceWorking ?? string.Empty;
                if (string.IsNullOrEmpty(m_ModeRENVELIN))
                {
                    m_ModeRENVELIN = m_appSettings.SettingAutomaticallyCheckForUpdate;
                }

                service.ModeServiceWorking = m_ModeRENVELIN;
                ServiceUtils.Write(service);
                LogCtrl.WritelogInfo(string.Format(LogMessage.SERVICE_UPDATE_MODE, m_ModeRENVELIN));
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return true;
            }
        }

        // Continue Check update, if the software wasnt updated yet
        private void StartUpdateSoftware()
        {
            try
            {
                // The mode is reloaded from storage on each tick, so a change saved by another
                // cycle takes effect here.
                m_ModeRENVELIN = service.ModeServiceWorking ?? string.Empty;
                string lastCheck = service.DateLastCheck;
                LogCtrl.WritelogInfo(string.Format(LogMessage.SERVICE_DATE_LAST_CHECK, lastCheck));
                // An empty last-check date means no check was ever recorded, so the first-run path
                // sets it up and ProcessingUpdate runs without the time-window test.
                if (string.IsNullOrEmpty(lastCheck))
                {
                    StartUpdateSoftwareTheFirst();
                }
                else
                {
                    if (!StartUpdateSoftwareInRangeTime())
                    {
                        return;
                    }
                }

                ProcessingUpdate();

            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private bool ProcessingUpdate()
        {
            try
            {
                // Reloads the app config each cycle; if that fails, the cycle stops before
                // anything is marked BUSY.
                if (!InitlizeService())
                {
                    return false;
                }
                LogCtrl.WritelogInfo(LogMessage.SERVICE_UPDATE_INIT_SUCCESS);

                //////////////////write status service is busy///////////
                service.ServiceStatus = "BUSY";
                // This status is what later makes StartUpdateSoftwareInRangeTime skip ticks inside
                // the time window.
                ServiceUtils.Write(service);
                LogCtrl.WritelogInfo(LogMessage.SERVICE_UPDATE_STATUS + ServiceINI.Instance.ServiceStatus);

                //////////////get all of list soft ware need update//////////
                DownLoadXMLService();

                // If have new version, download it
                DownloadSoftWare();
                LogCtrl.WritelogInfo(LogMessage.SERVICE_UPDATE_CHECK_UPDATE);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the XML read at once and keeps a retry timer; it must run before DownloadSoftWare
        /// so that isDownloadXML is set before the first poll.
        /// </summary>
        private bool DownLoadXMLService()
        {
            try
            {
                LogCtrl.WritelogInfo(LogMessage.SERVICE_UPDATE_START_TIMER_DOWNLOAD_XML);
                double timeCheckAndDownload = 0; 
                // A missing, zero or negative setting falls back to 3600 seconds.
                double.TryParse(m_appSettings.Service_TimeCheckAndDownload, out timeCheckAndDownload);
                if (timeCheckAndDownload <= 0)
                {
                    timeCheckAndDownload = 3600;
                }
                double timerInterval = TimeSpan.FromSeconds(timeCheckAndDownload).TotalMilliseconds;

                if (m_DownloadXML != null)
                {
                    m_DownloadXML.Stop();
                    m_DownloadXML.Dispose();
                }
                m_DownloadXML = new System.Timers.Timer(timerInterval);
                m_DownloadXML.Elapsed += m_DownloadXML_Elapsed;
                // The direct call performs the first read now; the timer only takes over if that
                // read gives nothing.
                m_DownloadXML_Elapsed(null, null);
                LogCtrl.WritelogInfo(LogMessage.SERVICE_UPDATE_END_TIMER_DOWNLOAD_XML);
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        // Hist a time and have to do a funtion
        private void m_DownloadXML_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                if (m_DownloadXML != null)
                {
                    m_DownloadXML.Stop();
                }

                ////////////// download xml file
                m_ObjTopXml = TELRORIX.XmlHelper.ReadXmlServer.ReadAll();
                if (m_ObjTopXml == null)
                {
                    isDownloadXML = false;
                }
                else
                {
                    isDownloadXML = m_ObjTopXml.Count > 0;
                }

                /*****************start down load xml ********/
                if (isDownloadXML)
                {
                    // The checked list is kept in the shared field and written to the software INI
                    // files for later polls; an empty list or a failed write is only logged.
                    lstSWINI = TELRORIX.XmlHelper.Download.CheckSoftware(m_ObjTopXml);
                    if (lstSWINI.Count <= 0 || !SoftwareUtils.WriteAllFiles(lstSWINI))
                    {
                        LogCtrl.WritelogInfo(@"ServiceUpdate/ProcessingUpdate/ CheckUpdate get list soft ware error");
                    }
                }
                else
                {
                    // The timer is restarted only on failure; after a good read it stays stopped
                    // until the next cycle builds a new one.
                    if (m_DownloadXML != null)
                    {
                        m_DownloadXML.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                // An exception also schedules a retry after the same interval.
                if (m_DownloadXML != null)
                {
                    m_DownloadXML.Start();
                }
            }
        }

        /// <summary>
        /// Sets up the command-file poll and runs one poll at once; returns false only if setting
        /// up the timer throws.
        /// </summary>
        private bool DownloadSoftWare()
        {
            try
            {
                LogCtrl.WritelogInfo(LogMessage.SERVICE_UPDATE_TIMER_START_CHECK_FLAG_DPM);
                double time = 0;
                double.TryParse(m_appSettings.Service_TimeReadINI, out time);

                // A missing, zero or negative setting falls back to 10 seconds, so the command
                // file is read every 10000 ms.
                time = (time <= 0) ? 10 : time;

                double timerInterval = TimeSpan.FromSeconds(time).TotalMilliseconds;

                if (m_TimerFlagRQDownLoad != null)
                {
                    m_TimerFlagRQDownLoad.Stop();
                    m_TimerFlagRQDownLoad.Dispose();
                }
                m_TimerFlagRQDownLoad = new System.Timers.Timer(timerInterval);
                m_TimerFlagRQDownLoad.Elapsed += m_FlagDPM_Elapsed;
                m_FlagDPM_Elapsed(null, null);
                LogCtrl.WritelogInfo(LogMessage.SERVICE_UPDATE_TIMER_END_CHECK_FLAG_DPM);
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            return false;
        }

        /// <summary>
        /// Each run stops the timer and restarts it in finally, so one poll never overlaps the
        /// next, even when a download takes longer than the interval.
        /// </summary>
        private void m_FlagDPM_Elapsed(object sender, ElapsedEventArgs e)
        {
            /// stop time
            if (m_TimerFlagRQDownLoad != null)
            {
                m_TimerFlagRQDownLoad.Stop();
            }

            try
            {
                // Nothing happens while the last XML read failed; the timer keeps polling until it
                // succeeds.
                if (isDownloadXML)
                {
                    RENVELINUtils.Read();
                    string reqOfDPM = renvelinINI.Command ?? string.Empty;
                    // A mode written in the command file overrides the stored mode for this poll.
                    m_ModeRENVELIN = string.IsNullOrEmpty(renvelinINI.ModeRENVELINWrite) ? service.ModeServiceWorking : renvelinINI.ModeRENVELINWrite;

                    List<SoftwareINI> lstSWPreDownLoad = new List<SoftwareINI>();
                    // An explicit request is handled first and is not limited by the one-time
                    // gate, so it can repeat while the service runs.
                    if (PrinterUtil.CompareValue(reqOfDPM, "REQ_DOWNLOAD_SW_NOW"))
                    {
                        LogCtrl.WritelogInfo(string.Format(LogMessage.SERVICE_REQUEST_FLAG_DPM, reqOfDPM));
                        lstSWPreDownLoad = GetListSoftWareDownLoad();
                        // The command is cleared and saved before downloading, so the next poll
                        // does not run the same request again.
                        renvelinINI.Command = string.Empty;
                        RENVELINUtils.Write();
                        SoftWareDownloading(lstSWPreDownLoad);

                    }
                    else if (m_ModeRENVELIN == "1" && m_TheFistUpdate == 0)
                    {
                        ++m_TheFistUpdate;
                        lstSWPreDownLoad = SoftwareUtils.ReadAllFiles();
                        LogCtrl.WritelogInfo(@"m_FlagDPM_Elapsed mode = MODE_AUTO");
                        SoftWareDownloading(lstSWPreDownLoad);
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            finally
            {
                if (m_TimerFlagRQDownLoad != null)
                {
                    m_TimerFlagRQDownLoad.Start();
                }
            }
        }

        // Initla service
        private bool InitlizeService()
        {
            try
            {
                // Only the app config is loaded; a false result or an exception both make the
                // caller stop the cycle.
                if (m_InitSetting.GetAppConfig() == false)
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        // Download EXE tool
        private void SoftWareDownloading(List<SoftwareINI> lstSWINI)
        {
            try
            {
                LogCtrl.WritelogInfo(string.Format(LogMessage.SERVICE_UPDATE_WORKING_MODE, m_ModeRENVELIN));
                // A null list, as GetListSoftWareDownLoad returns when nothing was requested,
                // skips all downloads, but the finally block still records
                // INSTALLER_DOWNLOAD_FINISH.
                if (lstSWINI == null || lstSWINI.Count <= 0)
                {
                    return;
                }
                List<SoftwareINI> lstSWINIDownLoad = new List<SoftwareINI>();
                foreach (SoftwareINI swINI in lstSWINI)
                {
                    // Entries already marked done are skipped and left out of the list written
                    // below, so only entries handled in this pass are passed to WriteAllFiles.
                    if (swINI.SoftwareStatusDownLoad == "INSTALLER_DOWNLOAD_DONE")
                    {
                       continue;
                    }

                    SoftwareINI file = swINI;
                    string path = string.Empty;

                    // Check existed and download if it is not existed yet
                    bool ret = m_updateSw.PreDownLoadSoftWare(file);
                    // A false result from the pre-check leads to a download; when it is true the
                    // download is skipped and the file is unpacked directly.
                    if (ret == false)
                    {
                        ret = m_updateSw.DownloadInstallerFile(ref file);
                        LogCtrl.WritelogInfo(LogMessage.SERVICE_UPDATE_END_TIMER_INSTALL);
                    }

                    // An empty path covers both a failed download and a failed unpack, and either
                    // one marks the entry as an error.
                    path =  (ret == true) ? m_updateSw.ExtraExe(file) : string.Empty;
                    file.PathEXE = path;

                    if (!string.IsNullOrEmpty(path))
                    {
                        LogCtrl.WritelogInfo(LogMessage.SERVICE_UPDATE_DOWNLOAD_INSTALLER_SUCCESS);
                        LogCtrl.WritelogInfo(LogMessage.SERVICE_UPDATE_DOWNLOAD_INSTALLER_STATUS_DONE);
                        LogCtrl.WritelogInfo(LogMessage.SERVICE_UPDATE_DOWNLOAD_SOFTWARE_SUCCESS + file.name);
                        file.SoftwareStatusDownLoad = "INSTALLER_DOWNLOAD_DONE";
                    }
                    else
                    {
                        LogCtrl.WritelogInfo(LogMessage.SERVICE_UPDATE_DOWNLOAD_SOFTWARE_ERROR + file.name);
                        file.SoftwareStatusDownLoad = "INSTALLER_DOWNLOAD_ERROR";
                    }
                    lstSWINIDownLoad.Add(file);
                }

                ////////////////Write file ini//////////////////
                bool retWrite = SoftwareUtils.WriteAllFiles(lstSWINIDownLoad);
                if (retWrite == false)
                {
                    LogCtrl.WritelogWarning(LogMessage.SERVICE_UPDATE_STATUS_SAVE_DATA);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            finally
            {
                /////////////////////refresh list sw
                if (lstSWINI != null)
                {
                    // This clears the list that was passed in, which in mode "1" is the list read
                    // from the INI files, not the shared field.
                    lstSWINI.Clear();
                }
                ////////////////Write file ini//////////////////
                service.ServiceStatusDownload = "INSTALLER_DOWNLOAD_FINISH";
                bool ret = ServiceUtils.Write(service);
                if (ret == false)
                {
                    LogCtrl.WritelogWarning(LogMessage.SERVICE_UPDATE_STATUS_SAVE_DATA);
                }
            }
        }

        // Get list soft ware and return list soft ware from servier if old version availa soft
        private List<SoftwareINI> GetListSoftWareDownLoad()
        {
            // The shared field is replaced with the entries read from the INI files, so a list
            // built by the XML handler is dropped here.
            lstSWINI.Clear();
            lstSWINI = SoftwareUtils.ReadAllFiles();
            try
            {
                List<SoftwareINI> lstSWNeedUpdate = new List<SoftwareINI>();
                // Returns the entries whose Name is in the requested names, keeping INI file
                // order; mode "1", an empty request list or an exception returns null.
                if (m_ModeRENVELIN != "1")
                {
                    if (renvelinINI.ListSWNeedUpdate != null && renvelinINI.ListSWNeedUpdate.Count > 0)
                    {
                        foreach (SoftwareINI swINI in lstSWINI)
                        {
                            foreach (string swRequestDownload in renvelinINI.ListSWNeedUpdate)
                            {
                                // The match is an exact, case-sensitive string comparison; the
                                // break keeps an entry from being added twice when a name is
                                // repeated in the request.
                                if (swRequestDownload.Equals(swINI.Name))
                                {
                                    lstSWNeedUpdate.Add(swINI);
                                    break;
                                }
                            }
                        }

                        return lstSWNeedUpdate;
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            return null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Service Controller
        // Stop job threat
        private void StopJob()
        {
            // The main cycle timer is only stopped, not disposed or set to null, unlike the three
            // timers released in StopTimer.
            try
            {
                LogCtrl.WritelogInfo(LogMessage.SERVICE_UPDATE_STOP_SERVICE);

                if (m_TimerStartService != null)
                {
                    m_TimerStartService.Stop();
                }

                StopTimer();

                lstSWINI.Clear();
                
                service.ServiceStatus = "STOP";
                ServiceUtils.Write(service);

                // Called after the status is saved as STOP, so the stored state is written even if
                // ending the worker threads takes time.
                m_updateSw.KillThread();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Setting each timer to null makes an Elapsed handler that is already running see null and
        /// skip restarting it.
        /// </summary>
        private void StopTimer()
        {
            if (m_TimerFreezeService != null)
            {
                m_TimerFreezeService.Stop();
                m_TimerFreezeService.Dispose();
                m_TimerFreezeService = null;
            }

            if (m_DownloadXML != null)
            {
                m_DownloadXML.Stop();
                m_DownloadXML.Dispose();
                m_DownloadXML = null;
            }

            if (m_TimerFlagRQDownLoad != null)
            {
                m_TimerFlagRQDownLoad.Stop();
                m_TimerFlagRQDownLoad.Dispose();
                m_TimerFlagRQDownLoad = null;
            }
        }

        // Restart service
        private void ReStartService()
        {
            // Called at the start of a new check; it drops the XML, poll and freeze timers so that
            // ProcessingUpdate can create fresh ones.
            StopTimer();

            m_ModeRENVELIN = string.Empty;
            m_TheFistUpdate = 0;
            lstSWINI.Clear();

            // The status goes back to IDLE here, and this is the only place in the cycle that
            // clears the BUSY status set by ProcessingUpdate.
            service.ServiceStatus = "IDLE";
            ServiceUtils.Write(service);

            m_updateSw.KillThread();
        }
        #endregion
        #endregion

        /// <summary>
        /// Creates the container that Dispose releases and sets ServiceName to "Service1".
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ServiceName = "Service1";
        }
    }
}
