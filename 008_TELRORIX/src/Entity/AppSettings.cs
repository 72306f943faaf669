/*
 * Holds application-wide settings in one shared object. CreateInstance builds it on the first call
 * and hands back that same object on every later call, so a value one caller sets is seen by all
 * others. Most values, including durations, timeouts and maximum counts, are stored as strings, so
 * a consumer must parse them before using them as numbers. LstCurrentPrinter carries the
 * per-printer descriptors defined by CurrentPrinter.
 */
using System.Collections.Generic;

namespace TELRORIX.Entity
{
    public class AppSettings
    {
        /// <summary>
        /// Stays null until the first CreateInstance call fills it.
        /// </summary>
        private static AppSettings m_instance = null;

        public static AppSettings CreateInstance()
        {
            // The ?? assignment runs only while m_instance is null, so one object is created and
            // then reused.
            return m_instance ?? (m_instance = new AppSettings());
        }
        
        /// <summary>
        /// Not initialized here, so it stays null until a caller assigns a list.
        /// </summary>
        public List<CurrentPrinter> LstCurrentPrinter { get; set; }        

        public bool AutoLogin { get; set; }

        public bool StatusLogin { get; set; }
 
        public bool StatusLogOut { get; set; }
             
        public int SysOidCount { get; set; }

        public string LatestVersion { get; set; }

        public string AppDataFolder { get; set; }

        public string ModuleID { get; set; }

        public string AppName { get; set; }

        public string UpdateFileInfo { get; set; }

        public string MaxNum_SupportPrinter { get; set; }

        public string CYMEREL_Link { get; set; }

        public string CYMEREL_Link_SignUp { get; set; }

        public string CYMEREL_Link_ForgotPass { get; set; }

        public string CYMEREL_Link_US { get; set; }

        public string CYMEREL_Link_EU { get; set; }

        public string Languages { get; set; }        
        
        /// <summary>
        /// Like the other duration and timeout settings below, this is text with no unit stated
        /// here, so readers must convert it themselves.
        /// </summary>
        public string PrinterStatusUpdateDuration { get; set; }        

        public string PrinterStatusTimerCheck { get; set; }        

        public string DashVersionCheckDuration { get; set; }        

        public string FirmwareUpdateTimeout { get; set; }        

        public string FirmwareUpdateCheckStatusDuration { get; set; }        

        public string FollowTheOSDefaultPrinter { get; set; }        

        public string SettingAlertWhenPrinterError { get; set; }        

        public string SettingAutomaticallyCheckForUpdate { get; set; }
 
        public string CommunityName { get; set; }

        public string NotifyWhenFirmwareUpdateAvailable { get; set; }

        public string lastVersionPrinter { get; set; }

        public string LastUpdatePrinter { get; set; }

        public string LastUpdateDmp { get; set; }
        
        /// <summary>
        /// Unlike the auto-properties, this is a public field that starts as an empty list, so
        /// callers can add to it without a null check.
        /// </summary>
        public List<string> LinkSupports = new List<string>();
        
        public string About_LicenseStatement_Link { get; set; }

        public string Manual_URL { get; set; }

        public string Download_URL { get; set; }

        public string Supply_URL { get; set; }

        public string About_Support_Link { get; set; }

        public string ToolBoxPath { get; set; }

        public string SearchTimeOut { get; set; }
        
        public string MinDiskFreeSpaceToSaveFile { get; set; }

        public string ProcessName { get; set; }
        
        public string ProcessNameICO { get; set; }
        
        public string ProcessNameFW { get; set; }
       
        public string OCRProcess { get; set; }
       
        public string ScanEmailLink { get; set; }

        public string Service_TimeCheckBigUpdate { get; set; }

        public string Service_TimeCheckAndDownload { get; set; }

        public string Service_StartFreezeTime { get; set; }

        public string Service_TimeReadINI { get; set; }

        public string Service_TimeCallInstall { get; set; }
        
        public string DownloadTimeout { get; set; }        

        public string Service_TimeReadRequest { get;set; }
        
        public string MaxNum_SupportFavorite { get; set; }        

        public string MaxNum_SupportFavoriteCYMEREL { get; set; }        
        
        public string SettingCheckboxUpdate { get; set; }      
       
    }
}
