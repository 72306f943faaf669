/*
 * Holds the settings of one software module as stored in its .ini file, together with display
 * state for a list of modules. Each value lives in a public field. The lowercase properties wrap
 * those fields and call SetProperty from PropertyChangeBase, so a change made through a property
 * raises PropertyChanged while a direct field write does not.
 */
namespace TELRORIX.Communicate
{
    using TELRORIX.Entity;

    /// <summary>
    /// Thong tin software trong file software .ini
    /// </summary>
    public class SoftwareINI : PropertyChangeBase
    {
        /// <summary>
        /// The first eight fields have no property wrapper; SoftwareUtils writes and reads them as
        /// COMMONSOFTWARE keys with the same names.
        /// </summary>
        public string IsVendorInstall;

        public string ExtractType;

        public string ExtractPar;

        public string ExecCom;

        public string ExecPar;

        public string ExecDir;

        public string ExecLog;

        /// <summary>
        /// ModuleID also forms the file name: WriteAllFiles saves each object to ModuleID plus
        /// TYPE_INI and skips objects whose ModuleID is null or empty.
        /// </summary>
        public string ModuleID;

        public string Name;

        public string CurrentVersion;

        public string LastestVersion;

        /// <summary>
        /// StatusSetup and IsNeedUpdate are not among the keys SoftwareUtils writes or reads, so
        /// they start false on every object GetSoftwareInfor builds.
        /// </summary>
        public bool StatusSetup ;

        public string Http;

        public string File;

        public string Verify;

        public string RealeaseNotes;

        public string ListExcludeVersion;

        public string SoftwareStatusDownLoad;

        public string PathEXE;

        public bool IsNeedUpdate;

        /// <summary>
        /// From here on the fields hold display values as text, and SoftwareUtils neither saves nor
        /// loads them.
        /// </summary>
        public string VisibleVersion;

        public string VisibleProgressRing;

        public string ImgPath; 

        public string VisibleImgResult;

        public string CurrentVersionText;
 
        public string UpdateVersionText;

        public string CheckBoxEnable;

        public string VisibleVersionUpdate;

        public string ErrorItem;

        public string VisibleTextError;

        /// <summary>
        /// SetProperty is called without a property name, so each event carries a null
        /// PropertyName, which INotifyPropertyChanged listeners take as all properties having
        /// changed. Assigning a value equal to the current one raises nothing.
        /// </summary>
        public string name { get { return Name; } set { SetProperty(ref Name, value); } }
        public string currentVersion { get { return CurrentVersion; } set { SetProperty(ref CurrentVersion, value); } }
        public string lastestVersion { get { return LastestVersion; } set { SetProperty(ref LastestVersion, value); } }
        public bool statusSetup { get { return StatusSetup; } set { SetProperty(ref StatusSetup, value); } }
        public string http { get { return Http; } set { SetProperty(ref Http, value); } }
        public string file { get { return File; } set { SetProperty(ref File, value); } }
        public string verify { get { return Verify; } set { SetProperty(ref Verify, value); } }
        public string realeaseNotes { get { return RealeaseNotes; } set { SetProperty(ref RealeaseNotes, value); } }
        public string listExcludeVersion { get { return ListExcludeVersion; } set { SetProperty(ref ListExcludeVersion, value); } }
        public string softwareStatusDownLoad { get { return SoftwareStatusDownLoad; } set { SetProperty(ref SoftwareStatusDownLoad, value); } }
        public string pathEXE { get { return PathEXE; } set { SetProperty(ref PathEXE, value); } }
        public bool isNeedUpdate { get { return IsNeedUpdate; } set { SetProperty(ref IsNeedUpdate, value); } }
        public string visibleVersion { get { return VisibleVersion; } set { SetProperty(ref VisibleVersion, value); } }
        public string visibleProgressRing { get { return VisibleProgressRing; } set { SetProperty(ref VisibleProgressRing, value); } }
        public string imgPath { get { return ImgPath; } set { SetProperty(ref ImgPath, value); } }
        public string visibleImgResult { get { return VisibleImgResult; } set { SetProperty(ref VisibleImgResult, value); } }
        public string currentVersionText { get { return CurrentVersionText; } set { SetProperty(ref CurrentVersionText, value); } }
        public string updateVersionText { get { return UpdateVersionText; } set { SetProperty(ref UpdateVersionText, value); } }
        public string checkBoxEnable { get { return CheckBoxEnable; } set { SetProperty(ref CheckBoxEnable, value); } }
        public string visibleVersionUpdate { get { return VisibleVersionUpdate; } set { SetProperty(ref VisibleVersionUpdate, value); } }
        public string errorItem { get { return ErrorItem; } set { SetProperty(ref ErrorItem, value); } }
        public string visibleTextError { get { return VisibleTextError; } set { SetProperty(ref VisibleTextError, value); } }
    }
}
