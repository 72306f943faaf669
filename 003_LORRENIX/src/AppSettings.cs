/*
 * Holds the program's settings in one object that callers share through CreateInstance. The first
 * call creates the object and stores it in a static field, and later calls return that same
 * object. Every setting is a plain auto-property with no checks, so values hold whatever the last
 * writer set. Apart from the booleans and SysOidCount, the settings are strings, including timings
 * and limits, so readers must parse them.
 */
using System.Resources;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Net.NetworkInformation;

namespace LORRENIX
{
    /// <summary>
    /// The class keeps its implicit public parameterless constructor, so code that calls new
    /// AppSettings() directly gets a separate object.
    /// </summary>
    public class AppSettings
    {
        /// <summary>
        /// Stays null until the first CreateInstance call.
        /// </summary>
        static AppSettings m_instance;

        public static AppSettings CreateInstance()
        {
            // The null-coalescing operator returns the stored object if there is one; otherwise it
            // assigns a new object to the field and returns it.
            return m_instance ?? (m_instance = new AppSettings());
        }

        public bool AutoLogin { set; get; }

        //Status Login
        public bool StatusLogin { set; get; }
        /// <summary>
        /// Nothing here keeps StatusLogout and StatusLogin opposite to each other.
        /// </summary>
        public bool StatusLogOut { set; get; }
        public int SysOidCount { get; set; }
        public string LatestVersion { get; set; }
        public string AppDataFolder { get; set; }
        public string AppName { get; set; }
        public string UpdateFileInfo { get; set; }
        public string MaxNum_SupportPrinter { get; set; }
        public string CYMEREL_Link { get; set; }
        public string CYMEREL_Link_US { get; set; }
        public string CYMEREL_Link_EU { get; set; }
        public string CYMEREL_Link_CREATE_ACCOUNT { get; set; }
        public string CYMEREL_Link_FORGOT_PASSWORD { get; set; }
        public string Languages { set; get; }

        /// <summary>
        /// Durations are strings, so each caller parses them; the units are not defined here.
        /// </summary>
        public string PrinterStatusUpdateDuration { set; get; }
        public string PrinterStatusTimerCheck { set; get; }
        public string DashVersionCheckDuration { set; get; }
        public string FirmwareUpdateTimeout { get; set; }
        public string FirmwareUpdateCheckStatusDuration { set; get; }
        public string SettingAlertWhenPrinterError { get; set; }
        public string SettingAutomaticallyCheckForUpdate { get; set; }
        public string CommunityName { get; set; }
        public string lastVersionPrinter { get; set; }
        public string LastUpdatePrinter { set; get; }
        public string LastUpdateDmp { set; get; }
        public string About_LicenseStatement_Link { set; get; }
        public string Manual_URL { set; get; }
        public string Download_URL { set; get; }
        public string About_Support_Link { get; set; }
        public string ToolBoxPath { get; set; }
        public string SearchTimeOut { get; set; }
        /// <summary>
        /// This limit is also a string, not a number.
        /// </summary>
        public string MinDiskFreeSpaceToSaveFile { get; set; }
        public string ProcessName { get; set; }
        public string ProcessNameCM { set; get; }
        public string ProcessNameICO { set; get; }
        public string OCRProcess { get; set; }
        public string ScanEmailLink { get; set; }
        public string Service_TimeDownload { set; get; }
        public string Service_TimeReadINI { set; get; }
        public string Service_TimeCallInstall { set; get; }
        public string Service_TimeReadRequest { set; get; }
    }

}
