/*
 * Holds the state behind a default scan screen. This includes the selected mode, scanner and
 * settings, the brightness and contrast ranges, and several option lists that each hold one kind
 * of entry selected by a DEFAULT_SCAN_SETTINGS value. Scalar properties store their value through
 * the inherited SetProperty. Each list method builds a new list and passes it to SetProperty
 * instead of editing the stored one. The public list methods only dispatch on the settings value
 * to a private generic helper bound to the matching field. The login flag and the current scanner
 * ID and settings name are static, so every instance shares them, and static accessors read them
 * without an instance.
 */
using RENTAVEX.Common;
using TELRORIX.Common;
using TELRORIX.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RENTAVEX.Entity
{
    public class DataDefaultScan : PropertyChangeBase
    {
        private DEFAULT_SCAN_MODE mode;
        private String wtm_subject;
        /// <summary>
        /// Source lists for ReloadDocumentSize, which copies one of them into ItemDocumentSizes.
        /// These are public fields filled from outside, and this class never changes their
        /// contents.
        /// </summary>
        public List<DocumentSize> ItemDocumentSizesOfFeeder =  new List<DocumentSize>();
        public List<DocumentSize> ItemDocumentSizesOfFlatbed =  new List<DocumentSize>();
        private String passWord = string.Empty;
        private Boolean enhanceIsBlackAndWhite;
        /// <summary>
        /// Static, so one login flag is shared by all instances. The constructor resets it to
        /// false, and the IsLogin property and GetIsLogin both work on this same field.
        /// </summary>
        private static Boolean isLogin;
        private Scanner scanner;
        private DataScanToFolder browseFolderData;
        private ScanFavortiteItem settingsData;
        /// <summary>
        /// Option lists tied one-to-one to DEFAULT_SCAN_SETTINGS values and changed only through
        /// the dispatch methods below. itemDocumentSizes is the exception: only ReloadDocumentSize
        /// replaces it.
        /// </summary>
        private List<Languages> itemLanguages = new List<Languages>();
        private List<SaveService> itemSerivces = new List<SaveService>();
        private List<BrowseFilePage> itemServiceSource = new List<BrowseFilePage>();
        private List<ColorSetting> itemColorSettings = new List<ColorSetting>();
        private List<SourceScan> itemSources = new List<SourceScan>();
        private List<DocumentSize> itemDocumentSizes = new List<DocumentSize>();
        private List<Resolution> itemResolutions = new List<Resolution>();
        /// <summary>
        /// Slider ranges are stored as given. Nothing here checks that a minimum is below its
        /// maximum or that an increment is positive.
        /// </summary>
        private Double minBrightness;
        private Double incrementBrightness;
        private Double maxBrightness;
        private Double minContrast;
        private Double maxContrast;
        private Double incrementContrast;
        private Boolean isSegFilter;
        private Int32 iDocumentSize;
        private Boolean isVcard;
        private Boolean isScanAnother;
        /// <summary>
        /// Public flag that the constructor sets to false. No code in this class reads or changes
        /// it afterwards.
        /// </summary>
        public Boolean m_IsStopThread;
        private List<DocumentSize> itemPagesSize = new List<DocumentSize>();
        private List<DocumentSize> itemResize = new List<DocumentSize>();
        /// <summary>
        /// Plain public fields assigned directly, so unlike the properties they do not go through
        /// SetProperty.
        /// </summary>
        public Boolean IsChangeComboBoxPageSize;
        public Boolean IsAutoScan;
        public AUTO_SCAN_MODE AutoScanFavorite;


        /// <summary>
        /// Sets the mode to DEFAULT_SCAN and clears the black-and-white and stop flags. Because
        /// isLogin is static, creating any new instance also resets the login state seen by all
        /// existing instances and by GetIsLogin.
        /// </summary>
        public DataDefaultScan()
        {
            this.mode = DEFAULT_SCAN_MODE.DEFAULT_SCAN;
            this.enhanceIsBlackAndWhite = false;
            isLogin = false;
            m_IsStopThread = false;
        }

        public DEFAULT_SCAN_MODE Mode
        {
            get { return this.mode; }
            set { this.SetProperty<DEFAULT_SCAN_MODE>(ref mode, value); }
        }

        public String Wtm_subject
        {
            get { return this.wtm_subject; }
            set { this.SetProperty<String>(ref wtm_subject, value); }
        }

        public String PassWord
        {
            get { return this.passWord; }
            set { this.SetProperty<String>(ref passWord, value); }
        }

        public Boolean EnhanceIsBlackAndWhite
        {
            get { return this.enhanceIsBlackAndWhite; }
            set { this.SetProperty<Boolean>(ref enhanceIsBlackAndWhite, value); }
        }

        public Boolean IsLogin
        {
            // Both accessors work on the static field, so setting IsLogin on one instance changes
            // it for every instance.
            get { return isLogin; }
            set { this.SetProperty<Boolean>(ref isLogin, value); }
        }

        public Scanner Scanner
        {
            get { return this.scanner; }
            set { this.SetProperty<Scanner>(ref scanner, value); 
                // After storing the scanner, copies its Id into the static currentScanID read by
                // CurrentScanID, so the last scanner set on any instance wins. A null value throws
                // at value.Id, after SetProperty has already run.
                currentScanID = value.Id; 
                
            }
        }

        public DataScanToFolder BrowseFolderData
        {
            get { return this.browseFolderData; }
            set { this.SetProperty<DataScanToFolder>(ref browseFolderData, value); }
        }

        public ScanFavortiteItem SettingsData
        {
            get { return this.settingsData; }
            set { this.SetProperty<ScanFavortiteItem>(ref settingsData, value);
                // Copies the settings name into the static currentScanName read by
                // CurrentScanName. As with Scanner, a null value throws here after SetProperty has
                // run.
                currentScanName = value.ScanSettingName;
            }
        }

        public Double MinBrightness
        {
            get { return this.minBrightness; }
            set { this.SetProperty<Double>(ref minBrightness, value); }
        }

        public Double IncrementBrightness
        {
            get { return this.incrementBrightness; }
            set { this.SetProperty<Double>(ref incrementBrightness, value); }
        }

        public Double MaxBrightness
        {
            get { return this.maxBrightness; }
            set { this.SetProperty<Double>(ref maxBrightness, value); }
        }

        public Double MinContrast
        {
            get { return this.minContrast; }
            set { this.SetProperty<Double>(ref minContrast, value); }
        }

        public Double MaxContrast
        {
            get { return this.maxContrast; }
            set { this.SetProperty<Double>(ref maxContrast, value); }
        }

        public Double IncrementContrast
        {
            get { return this.incrementContrast; }
            set { this.SetProperty<Double>(ref incrementContrast, value); }
        }

        /// <summary>
        /// No setter: the contents change only through the methods below, which pass a new list to
        /// SetProperty.
        /// </summary>
        public List<Languages> ItemLanguages
        {
            get { return this.itemLanguages; }
        }

        public List<SaveService> ItemSerivces
        {
            get { return this.itemSerivces; }
        }

        public List<BrowseFilePage> ItemServiceSource
        {
            get { return this.itemServiceSource; }
        }

        public List<ColorSetting> ItemColorSettings
        {
            get { return this.itemColorSettings; }
        }

        public List<SourceScan> ItemSources
        {
            get { return this.itemSources; }
        }

        public List<DocumentSize> ItemDocumentSizes
        {
            get { return this.itemDocumentSizes; }
        }

        public List<Resolution> ItemResolutions
        {
            get { return this.itemResolutions; }
        }

        public Boolean IsSegFilter
        {
            get { return isSegFilter; }
            set { this.SetProperty<Boolean>(ref isSegFilter, value);
            isSegFilter = value;
            
            
            }

        }


        public Int32 IDocumentSize
        {
            get { return this.iDocumentSize; }
            set { this.SetProperty<Int32>(ref iDocumentSize, value); 
            
            }
        }

        public Boolean IsVcard
        {
            get { return this.isVcard; }
            set { this.SetProperty(ref isVcard, value); }
        }

        public Boolean IsScanAnother
        {
            get { return this.isScanAnother; }
            set { this.SetProperty(ref isScanAnother, value); }
        }

        public List<DocumentSize> ItemPagesSize
        {
            get { return this.itemPagesSize; }
        }

        public List<DocumentSize> ItemResize
        {
            get { return this.itemResize; }
        }

        /// <summary>
        /// Switches ItemDocumentSizes between the feeder and flatbed size lists. Example: with a
        /// feeder list of three sizes, ReloadDocumentSize(true) stores a new list holding those
        /// three in the same order. The copy is shallow, so the DocumentSize objects are shared,
        /// but later additions to ItemDocumentSizesOfFeeder do not appear here.
        /// </summary>
        public void ReloadDocumentSize(Boolean isFeeder)
        {
            // Empties the list object stored before the swap, so any code still holding that old
            // reference sees it empty.
            this.itemDocumentSizes.Clear();
            List<DocumentSize> item = new List<DocumentSize>();
            if (isFeeder)
            {
                item.AddRange(this.ItemDocumentSizesOfFeeder);
            }
            else
            {
                item.AddRange(this.ItemDocumentSizesOfFlatbed);
            }
            this.SetProperty<List<DocumentSize>>(ref itemDocumentSizes, item);
        }

        /// <summary>
        /// Dispatches on settings to the private front-insert helper. Because value is cast with
        /// as, a value whose type does not match the chosen list becomes null and is ignored.
        /// Settings values not listed fall to default and change nothing.
        /// </summary>
        public void InserItem<T>(T value, DEFAULT_SCAN_SETTINGS settings)
        {
            switch (settings)
            {
                case DEFAULT_SCAN_SETTINGS.SOURCE:
                    this.InserItem<SourceScan>(ref itemSources, value as SourceScan);
                    break;
                case DEFAULT_SCAN_SETTINGS.COLOR:
                    this.InserItem<ColorSetting>(ref itemColorSettings, value as ColorSetting);
                    break;
                case DEFAULT_SCAN_SETTINGS.RESIZE:
                    this.InserItem<DocumentSize>(ref itemResize, value as DocumentSize);
                    break;
                case DEFAULT_SCAN_SETTINGS.LANGUAGES:
                    this.InserItem<Languages>(ref itemLanguages, value as Languages);
                    break;
                case DEFAULT_SCAN_SETTINGS.PAGE_SIZE:
                    this.InserItem<DocumentSize>(ref itemPagesSize, value as DocumentSize);
                    break;
                case DEFAULT_SCAN_SETTINGS.RESOLUTION:
                    this.InserItem<Resolution>(ref itemResolutions, value as Resolution);
                    break;
                case DEFAULT_SCAN_SETTINGS.SERVICE:
                    this.InserItem<SaveService>(ref itemSerivces, value as SaveService);
                    break;
                case DEFAULT_SCAN_SETTINGS.SERVICE_SOURCE:
                    this.InserItem<BrowseFilePage>(ref itemServiceSource, value as BrowseFilePage);
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Copies the current list, treating a null list as empty, and puts value at index 0. For
        /// example, [A, B] with C gives [C, A, B]. A null value leaves the list untouched.
        /// </summary>
        private void InserItem<T>(ref List<T> parent, T value)
        {
            if (value != null)
            {
                List<T> items = new List<T>();
                if (parent != null)
                {
                    items.AddRange(parent);
                }
                items.Insert(0, value);
                this.SetProperty<List<T>>(ref parent, items);
            }
        }

        /// <summary>
        /// Same dispatch as InserItem, but the helper appends at the end. Mismatched types and
        /// unknown settings are ignored in the same way.
        /// </summary>
        public void AddItem<T>(T value, DEFAULT_SCAN_SETTINGS settings)
        {
            switch (settings)
            {
                case DEFAULT_SCAN_SETTINGS.SOURCE:
                    this.AddItem<SourceScan>(ref itemSources, value as SourceScan);
                    break;
                case DEFAULT_SCAN_SETTINGS.COLOR:
                    this.AddItem<ColorSetting>(ref itemColorSettings, value as ColorSetting);
                    break;
                case DEFAULT_SCAN_SETTINGS.RESIZE:
                    this.AddItem<DocumentSize>(ref itemResize, value as DocumentSize);
                    break;
                case DEFAULT_SCAN_SETTINGS.LANGUAGES:
                    this.AddItem<Languages>(ref itemLanguages, value as Languages);
                    break;
                case DEFAULT_SCAN_SETTINGS.PAGE_SIZE:
                    this.AddItem<DocumentSize>(ref itemPagesSize, value as DocumentSize);
                    break;
                case DEFAULT_SCAN_SETTINGS.RESOLUTION:
                    this.AddItem<Resolution>(ref itemResolutions, value as Resolution);
                    break;
                case DEFAULT_SCAN_SETTINGS.SERVICE:
                    this.AddItem<SaveService>(ref itemSerivces, value as SaveService);
                    break;
                case DEFAULT_SCAN_SETTINGS.SERVICE_SOURCE:
                    this.AddItem<BrowseFilePage>(ref itemServiceSource, value as BrowseFilePage);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Copies the list, then appends: [A, B] with C gives [A, B, C]. Null values are skipped
        /// and a null list counts as empty.
        /// </summary>
        private void AddItem<T>(ref List<T> parent, T value)
        {
            if (value != null)
            {
                List<T> items = new List<T>();
                if (parent != null)
                {
                    items.AddRange(parent);
                }
                items.Add(value);
                this.SetProperty<List<T>>(ref parent, items);
            }
        }

        /// <summary>
        /// A List argument binds here rather than to the single-item AddItem, since List&lt;T&gt;
        /// is the more specific parameter type. The whole list replaces the stored one instead of
        /// being appended to it.
        /// </summary>
        public void AddItem<T>(List<T> value, DEFAULT_SCAN_SETTINGS settings)
        {
            switch (settings)
            {
                case DEFAULT_SCAN_SETTINGS.SOURCE:
                    this.AddItem<SourceScan>(ref itemSources, value as List<SourceScan>);
                    break;
                case DEFAULT_SCAN_SETTINGS.COLOR:
                    this.AddItem<ColorSetting>(ref itemColorSettings, value as List<ColorSetting>);
                    break;
                case DEFAULT_SCAN_SETTINGS.RESIZE:
                    this.AddItem<DocumentSize>(ref itemResize, value as List<DocumentSize>);
                    break;
                case DEFAULT_SCAN_SETTINGS.LANGUAGES:
                    this.AddItem<Languages>(ref itemLanguages, value as List<Languages>);
                    break;
                case DEFAULT_SCAN_SETTINGS.PAGE_SIZE:
                    this.AddItem<DocumentSize>(ref itemPagesSize, value as List<DocumentSize>);
                    break;
                case DEFAULT_SCAN_SETTINGS.RESOLUTION:
                    this.AddItem<Resolution>(ref itemResolutions, value as List<Resolution>);
                    break;
                case DEFAULT_SCAN_SETTINGS.SERVICE:
                    this.AddItem<SaveService>(ref itemSerivces, value as List<SaveService>);
                    break;
                case DEFAULT_SCAN_SETTINGS.SERVICE_SOURCE:
                    this.AddItem<BrowseFilePage>(ref itemServiceSource, value as List<BrowseFilePage>);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Replaces rather than merges: stored [A, B] with value [C] becomes [C], and an empty
        /// value list leaves the target empty. The copy keeps later edits to the caller's list out
        /// of the stored one. A null value changes nothing.
        /// </summary>
        private void AddItem<T>(ref List<T> parent, List<T> value)
        {
            if (value != null)
            {
                List<T> items = new List<T>();
                items.AddRange(value);
                this.SetProperty<List<T>>(ref parent, items);
            }
        }

        /// <summary>
        /// Dispatches removal by position to the matching list. Unknown settings change nothing.
        /// </summary>
        public void RemoveAt(int index, DEFAULT_SCAN_SETTINGS settings)
        {
            switch (settings)
            {
                case DEFAULT_SCAN_SETTINGS.SOURCE:
                    this.RemoveAt<SourceScan>(ref itemSources, index);
                    break;
                case DEFAULT_SCAN_SETTINGS.COLOR:
                    this.RemoveAt<ColorSetting>(ref itemColorSettings, index);
                    break;
                case DEFAULT_SCAN_SETTINGS.RESIZE:
                    this.RemoveAt<DocumentSize>(ref itemResize, index);
                    break;
                case DEFAULT_SCAN_SETTINGS.LANGUAGES:
                    this.RemoveAt<Languages>(ref itemLanguages, index);
                    break;
                case DEFAULT_SCAN_SETTINGS.PAGE_SIZE:
                    this.RemoveAt<DocumentSize>(ref itemPagesSize, index);
                    break;
                case DEFAULT_SCAN_SETTINGS.RESOLUTION:
                    this.RemoveAt<Resolution>(ref itemResolutions, index);
                    break;
                case DEFAULT_SCAN_SETTINGS.SERVICE:
                    this.RemoveAt<SaveService>(ref itemSerivces, index);
                    break;
                case DEFAULT_SCAN_SETTINGS.SERVICE_SOURCE:
                    this.RemoveAt<BrowseFilePage>(ref itemServiceSource, index);
                    break;
                default:
                    break;
            }
        }

        private void RemoveAt<T>(ref List<T> parent, int index)
        {
            // Indexes outside 0 to Count-1 are ignored. With [A, B, C], index 1 gives [A, C],
            // while index 3 or -1 leaves the list as it is.
            if (index >= 0 && index < parent.Count)
            {
                List<T> items = new List<T>();
                if (parent != null)
                {
                    items.AddRange(parent);
                }
                items.RemoveAt(index);
                this.SetProperty<List<T>>(ref parent, items);
            }
        }

        /// <summary>
        /// Positional insert, unlike InserItem, which always inserts at the front. It uses the same
        /// as-cast dispatch, so mismatched types are ignored.
        /// </summary>
        public void InsertItem<T>(T value, DEFAULT_SCAN_SETTINGS settings, int index)
        {
            switch (settings)
            {
                case DEFAULT_SCAN_SETTINGS.SOURCE:
                    this.InsertItem<SourceScan>(ref itemSources, value as SourceScan, index);
                    break;
                case DEFAULT_SCAN_SETTINGS.COLOR:
                    this.InsertItem<ColorSetting>(ref itemColorSettings, value as ColorSetting, index);
                    break;
                case DEFAULT_SCAN_SETTINGS.RESIZE:
                    this.InsertItem<DocumentSize>(ref itemResize, value as DocumentSize, index);
                    break;
                case DEFAULT_SCAN_SETTINGS.LANGUAGES:
                    this.InsertItem<Languages>(ref itemLanguages, value as Languages, index);
                    break;
                case DEFAULT_SCAN_SETTINGS.PAGE_SIZE:
                    this.InsertItem<DocumentSize>(ref itemPagesSize, value as DocumentSize, index);
                    break;
                case DEFAULT_SCAN_SETTINGS.RESOLUTION:
                    this.InsertItem<Resolution>(ref itemResolutions, value as Resolution, index);
                    break;
                case DEFAULT_SCAN_SETTINGS.SERVICE:
                    this.InsertItem<SaveService>(ref itemSerivces, value as SaveService, index);
                    break;
                case DEFAULT_SCAN_SETTINGS.SERVICE_SOURCE:
                    this.InsertItem<BrowseFilePage>(ref itemServiceSource, value as BrowseFilePage, index);
                    break;
                default:
                    break;
            }
        }

        private void InsertItem<T>(ref List<T> parent, T value, int index)
        {
            // The index may equal Count, which appends. For [A, B] with X, index 2 gives [A, B, X]
            // and index 0 gives [X, A, B]. Index 3 is ignored, as are negative indexes and null
            // values.
            if (value != null && index >= 0 && index <= parent.Count)
            {
                List<T> items = new List<T>();
                if (parent != null)
                {
                    items.AddRange(parent);
                }
                items.Insert(index, value);
                this.SetProperty<List<T>>(ref parent, items);
            }
        }
        /// <summary>
        /// Shared across all instances and written only by the Scanner and SettingsData setters.
        /// Both stay empty strings until one of those setters runs.
        /// </summary>
        private static String currentScanID = string.Empty;
        private static String currentScanName = string.Empty;
        /// <summary>
        /// Static reader, so code without an instance can get the ID of the scanner last assigned
        /// on any instance.
        /// </summary>
        public static String CurrentScanID()
        {
            return currentScanID;
        }
        /// <summary>
        /// Reads the shared login flag that IsLogin sets and every constructor resets.
        /// </summary>
        public static Boolean GetIsLogin()
        {
            return isLogin;
        }

        /// <summary>
        /// Returns the ScanSettingName of the settings object last assigned through SettingsData on
        /// any instance, or an empty string if none has been.
        /// </summary>
        public static String CurrentScanName()
        {
            return currentScanName;
        }
    }
}
