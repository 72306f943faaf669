/*
 * Holds the view-model state shared by the Scan to RENVELIN settings; derived classes supply the
 * default ids and the Initialize, ApplySetting and SaveSetting steps. The protected Initialize
 * helpers set the lists from the connector. Each helper also picks a current entry: the one with
 * the default id or, failing that, the first entry. The Apply helpers look stored ids up in those
 * lists, so they must run after initialization. Nested settings objects raise their own changes,
 * and this class raises them again under the name of the property that holds them.
 */
namespace EvdaRel.View.ScanToRenvelinSetting
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Security;
    using System.Threading;
    using System.Threading.Tasks;
    using EvdaRel.Common;
    using EvdaRel.Model.SbmCommon.Interface;
    using EvdaRel.Model.UserSetting.Data;

    /// <summary>
    /// View model of the Scan to RENVELIN setting: the lists from the connector, the chosen
    /// entries and the options. Initialize fills the lists; ApplySetting/SaveSetting move the
    /// choices from and to the stored option.
    /// </summary>
    public abstract class ScanToRenvelinSettingBase : INotifyPropertyChanged
    {
        /// <summary>OCR (document) file formats.</summary>
        public const string FILEFORMAT_TYPE_OCR = "Document";
        public const string SAVELOCATION_TYPE_LOCAL = "Local";
        public const string SAVELOCATION_TYPE_CLOUD = "Cloud";

        /// <summary>
        /// AddCollectionFromTask passes this token when it waits for connector tasks, and derived
        /// classes can read it too.
        /// </summary>
        protected CancellationToken _token;

        private bool _visibleText;
        /// <summary>
        /// Starts as an empty SecureString rather than null, so a password can be read before any
        /// is set.
        /// </summary>
        private SecureString _filePassword = new SecureString();
        private bool _ocrRemoveBlank;
        private bool _ocrImageEnhancement;
        private IFileFormat _currentFileFormat;
        private IOcrLanguage _currentOcrLanguage;

        protected ScanToRenvelinSettingBase(CancellationToken token, int numOfScannedPage)
        {
            _token = token;
            // Any change inside BundlePageSetting is raised again as a BundlePageSetting change,
            // so bindings on the whole object refresh.
            BundlePageSetting = new BundlePageSetting { NumOfScannedPage = numOfScannedPage };
            BundlePageSetting.PropertyChanged += (s, e) => this.PropertyChanged.RaisePropertyChanged(this, "BundlePageSetting");
        }

        /// <summary>
        /// Format and OCR language defaults are compared case-sensitively; the save location
        /// default ignores case.
        /// </summary>
        protected abstract string FileFormatDefault { get; }
        protected abstract string SaveLocationDefault { get; }
        protected abstract string OcrLanguageDefault { get; }

        public abstract void Initialize();
        public abstract bool ApplySetting(ScanToRenvelinOption option);
        public abstract bool SaveSetting(ScanToRenvelinOption option);

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// パラメータ取得失敗のテキストを表示するか
        /// </summary>
        public bool VisibleText
        {
            get { return _visibleText; }
            set { this.PropertyChanged.SetProperty(this, ref _visibleText, value, "VisibleText"); }
        }

        public BundlePageSetting BundlePageSetting { get; private set; }

        public SecureString FilePassword
        {
            get { return _filePassword; }
            set { this.PropertyChanged.SetProperty(this, ref _filePassword, value, "FilePassword"); }
        }

        public bool OcrRemoveBlank
        {
            get { return _ocrRemoveBlank; }
            set { this.PropertyChanged.SetProperty(this, ref _ocrRemoveBlank, value, "OcrRemoveBlank"); }
        }

        public bool OcrImageEnhancement
        {
            get { return _ocrImageEnhancement; }
            set { this.PropertyChanged.SetProperty(this, ref _ocrImageEnhancement, value, "OcrImageEnhancement"); }
        }

        /// <summary>
        /// The lists start empty, so bindings and the Apply helpers see no entries rather than null
        /// before initialization.
        /// </summary>
        public IList<IFileFormat> FileFormatList { get; private set; } = new List<IFileFormat>();

        public IFileFormat CurrentFileFormat
        {
            get { return _currentFileFormat; }
            set { this.PropertyChanged.SetProperty(this, ref _currentFileFormat, value, "CurrentFileFormat"); }
        }

        public IList<IOcrLanguage> OcrLanguageList { get; private set; } = new List<IOcrLanguage>();

        public IOcrLanguage CurrentOcrLanguage
        {
            get { return _currentOcrLanguage; }
            set { this.PropertyChanged.SetProperty(this, ref _currentOcrLanguage, value, "CurrentOcrLanguage"); }
        }

        public IList<SaveLocationSetting> SaveLocationList { get; private set; } = new List<SaveLocationSetting>();

        /// <summary>
        /// Runs the task to its end; a cancelled or failed task adds nothing.
        /// </summary>
        protected void AddCollectionFromTask<T>(Task<IList<T>> task, List<T> list)
        {
            // Appends to the caller's list instead of replacing it, so several tasks can fill one
            // list in turn.
            IList<T> result = TaskHelper.RunSync(task, _token);
            if (result != null)
            {
                list.AddRange(result);
            }
        }

        protected void InitializeFileFormat(IList<IFileFormat> fileFormats)
        {
            FileFormatList = fileFormats;
            // Uses the format whose id equals the default, or else the first entry, and an empty
            // list leaves it null. Example: formats PDF and JPEG with the default JPEG select
            // JPEG, while the default TIFF selects PDF.
            CurrentFileFormat = fileFormats.FirstOrDefault(x => x.FormatId == FileFormatDefault) ?? fileFormats.FirstOrDefault();
        }

        /// <summary>
        /// The default location is selected (its id in any case: the connector's local location is "PCorNetwork");
        /// a location chosen later is raised as a change of the list.
        /// </summary>
        protected void InitializeSaveLocation(IList<ISaveLocation> saveLocations)
        {
            // Each location is wrapped in a new SaveLocationSetting, so the selection state lives
            // in the wrapper and not in the connector object; two ids that differ only in case
            // would both be selected.
            SaveLocationList = saveLocations.Select(x => new SaveLocationSetting(x) { IsSelected = string.Equals(x.LocationId, SaveLocationDefault, StringComparison.OrdinalIgnoreCase) }).ToList();
            foreach (var location in SaveLocationList)
            {
                // A change to any property of any wrapper, not only IsSelected, is raised as one
                // SaveLocationList change.
                location.PropertyChanged += (s, e) => this.PropertyChanged.RaisePropertyChanged(this, "SaveLocationList");
            }
        }

        protected void InitializeOcrLanguage(IList<IOcrLanguage> ocrLanguages)
        {
            OcrLanguageList = ocrLanguages;
            CurrentOcrLanguage = ocrLanguages.FirstOrDefault(x => x.OcrLanguageId == OcrLanguageDefault) ?? ocrLanguages.FirstOrDefault();
        }

        /// <summary>
        /// False when the stored format is not offered; the current one then stays.
        /// </summary>
        protected bool ApplyFormatSetting(string formatId)
        {
            IFileFormat format = FileFormatList.FirstOrDefault(x => x.FormatId == formatId);
            if (format == null)
            {
                return false;
            }

            CurrentFileFormat = format;
            return true;
        }

        /// <summary>
        /// Each stored directory selects and re-points the location with its id; a stored id
        /// that is no longer offered makes the result false.
        /// </summary>
        protected bool ApplyLocationSetting(IList<SaveDirectory> directories)
        {
            if (directories == null)
            {
                return false;
            }

            // The loop keeps going after a miss, so the offered locations still get their stored
            // state when the result is false. Example: stored ids A and B with only A offered
            // applies A and returns false.
            bool result = true;
            foreach (var directory in directories)
            {
                SaveLocationSetting location = SaveLocationList.FirstOrDefault(x => x.LocationId == directory.Id);
                if (location == null)
                {
                    result = false;
                    continue;
                }

                // Locations that no stored directory names keep the selection set at
                // initialization.
                location.IsSelected = directory.IsSelected;
                // An empty stored path leaves the connector's current path as it is. Otherwise the
                // path is set without verification, with the stored display path taken as it is;
                // the wrapper reads Path and DisplayPath through from the location, so it shows
                // the new values without raising a change event.
                if (!string.IsNullOrEmpty(directory.Path))
                {
                    location.Location.UpdatePathWithoutVerify(directory.Path, directory.DisplayPath);
                }
            }

            return result;
        }

        protected bool ApplyOcrSetting(string ocrLanguageId)
        {
            // Same lookup as for formats, but by OCR language id; when no language matches, the
            // current one stays.
            IOcrLanguage language = OcrLanguageList.FirstOrDefault(x => x.OcrLanguageId == ocrLanguageId);
            if (language == null)
            {
                return false;
            }

            CurrentOcrLanguage = language;
            return true;
        }
    }

    /// <summary>
    /// 複数ページを1ファイルに纏めるかの設定
    /// </summary>
    public class BundlePageSetting : INotifyPropertyChanged
    {
        private bool _bundlePage;

        /// <summary>
        /// Only BundlePage raises a change notification; NumOfScannedPage does not.
        /// </summary>
        public int NumOfScannedPage { get; set; }

        public bool BundlePage
        {
            get { return _bundlePage; }
            set { this.PropertyChanged.SetProperty(this, ref _bundlePage, value, "BundlePage"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>
    /// 保存先とその選択状態
    /// </summary>
    public class SaveLocationSetting : INotifyPropertyChanged
    {
        private bool _isSelected;

        public SaveLocationSetting(ISaveLocation location)
        {
            Location = location;
        }

        /// <summary>
        /// LocationId, Path and DisplayPath are read from the wrapped location on every get; only
        /// IsSelected is stored here and raises change events.
        /// </summary>
        public ISaveLocation Location { get; private set; }
        public string LocationId => Location.LocationId;
        public string Path => Location.Path;
        public string DisplayPath => Location.DisplayPath;
        public bool IsSelected
        {
            get { return _isSelected; }
            set { this.PropertyChanged.SetProperty(this, ref _isSelected, value, "IsSelected"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
