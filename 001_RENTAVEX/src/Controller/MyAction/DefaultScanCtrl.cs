/*
 * Drives a scan screen end to end: LoadScanSettingsData makes the AdjustScanner, fills m_ScanData
 * with the scanner's resolutions, colours, sources, brightness and contrast ranges and fitting
 * paper sizes, then builds the list of save services. Scanning writes the chosen settings into the
 * scanner's static property objects and starts the scan, whose results and completion come back
 * through events relayed from AdjustScanner. Pages live as numbered TIFF files in a temporary scan
 * folder and in AdjustScanner.ListFileData, and they can be reloaded, renumbered or deleted there.
 * Saving turns those page files into PDF, TIFF or per-page images, then writes them locally,
 * uploads them to the document hub or prepares them as e-mail attachments. Most methods report
 * results through events rather than return values, and m_ScanData.m_IsStopThread is checked
 * inside the long loops so that a stop request ends them early.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using RENTAVEX.Common;
using RENTAVEX.Controller.BrowseFile;
using RENTAVEX.Controller.DocHubManager;
using RENTAVEX.Entity;
using TELRORIX;
using TELRORIX.Common;
using TELRORIX.Entity;

namespace RENTAVEX.Controller.MyAction
{
    /// <summary>
    /// Controller of the scan screen: reads what the scanner supports, scans through
    /// AdjustScanner, reloads the pages of an earlier scan, saves or e-mails the pages and keeps
    /// the default settings. Its events arrive on worker threads.
    /// </summary>
    public class DefaultScanCtrl
    {
        /// <summary>
        /// Every completion event carries an int code: a SCANNER_SUPPORTED value for the settings
        /// load, the scanner's error for scans, and -1 after reloading pages.
        /// </summary>
        public delegate void ScanCompleteDelegate(int errorCode);
        public delegate void SaveImageComplete(SaveImageData saveImageData);
        public delegate void GetServiceCompleteDelegate(string serverId);

        /// <summary>
        /// Each event is raised only when a handler is attached, so a missing subscriber silently
        /// drops the result.
        /// </summary>
        public event ScanCompleteDelegate GetScanSettingsCompleted;
        public event ScanCompleteDelegate GetListImageCompleted;
        public event ScanCompleteDelegate ScanCompleted;
        public event ScanCompleteDelegate FirstScanCompleted;
        public event SaveImageComplete SaveImgComplete;
        public event GetServiceCompleteDelegate GetServicesComplete;

        /// <summary>
        /// State shared with the screen: lists, chosen settings, login flag, password and the stop
        /// flag that all the loops here poll.
        /// </summary>
        public DataDefaultScan m_ScanData;
        /// <summary>Settings kept while the business-card scan replaces them.</summary>
        public ScanFavortiteItem m_TempSettings;
        /// <summary>Marker file that says the current pages are saved; deleted on any change.</summary>
        public string m_StrFileSaved;

        /// <summary>
        /// Null until LoadScanSettingsData runs; StopScanning and CheckSegmentationFillter test for
        /// that, while Scanning then fails inside its try block and returns false.
        /// </summary>
        private AdjustScanner m_AdjustScanner;
        /// <summary>
        /// Used as the parent, current and folder id of every hub service, and as the upload folder
        /// when a service has no folder chosen.
        /// </summary>
        private const string ROOT_CONTAINER = "CYMEREL_ROOT_CONTAINER";

        /// <summary>
        /// The marker path is fixed here, from the temporary scan folder as it is at construction.
        /// </summary>
        public DefaultScanCtrl(DataDefaultScan scanData)
        {
            m_ScanData = scanData;
            m_StrFileSaved = TempScanFolder() + Constant.DATA_TEMP_FILE_SAVED;
        }

        /// <summary>
        /// Callers append file names straight to this string (folder + name), so the value acts as
        /// a prefix and must already end with a path separator.
        /// </summary>
        private static string TempScanFolder()
        {
            return AdjustScanner.m_Path + Utility.GetFolderTemp(Constant.FOLDER_TEMP_SCAN);
        }

        #region Settings

        /// <summary>
        /// Reads what the scanner supports into the lists of the screen, then the save services.
        /// SCAN_COMPLETE when the scanner answered, GET_SUPPORT_SCAN_ERROR when it is not there.
        /// </summary>
        public void LoadScanSettingsData()
        {
            // Starts as the error code and is switched to SCAN_COMPLETE only after every list is
            // filled, so an absent scanner or an exception anywhere reports the error.
            int code = (int)SCANNER_SUPPORTED.GET_SUPPORT_SCAN_ERROR;
            try
            {
                // A new AdjustScanner is made on each call, and its scan events are relayed to
                // this class's own events.
                m_AdjustScanner = new AdjustScanner(m_ScanData.Scanner);
                m_AdjustScanner.ScanCompleted += (error) => { if (ScanCompleted != null) ScanCompleted(error); };
                m_AdjustScanner.FirstScanCompleted += (error) => { if (FirstScanCompleted != null) FirstScanCompleted(error); };
                if (m_AdjustScanner.IsConnectDevice())
                {
                    List<Resolution> resolutions = new List<Resolution>();
                    m_AdjustScanner.GetResolutionFromScanner(ref resolutions);
                    m_ScanData.AddItem(resolutions, DEFAULT_SCAN_SETTINGS.RESOLUTION);

                    List<ColorSetting> colors = new List<ColorSetting>();
                    m_AdjustScanner.GetColorSupportScanner(ref colors);
                    m_ScanData.AddItem(colors, DEFAULT_SCAN_SETTINGS.COLOR);

                    List<SourceScan> sources = new List<SourceScan>();
                    m_AdjustScanner.GetKindOfScanSupported(ref sources);
                    m_ScanData.AddItem(sources, DEFAULT_SCAN_SETTINGS.SOURCE);

                    List<double> brightness = new List<double>();
                    // The range is taken only when the query succeeds and returns values;
                    // otherwise the earlier min and max in m_ScanData stay as they were.
                    if (m_AdjustScanner.GetBrightnessOrContrastFromScanner(true, ref brightness) && brightness.Count > 0)
                    {
                        m_ScanData.MinBrightness = brightness.Min();
                        m_ScanData.MaxBrightness = brightness.Max();
                    }
                    List<double> contrast = new List<double>();
                    if (m_AdjustScanner.GetBrightnessOrContrastFromScanner(false, ref contrast) && contrast.Count > 0)
                    {
                        m_ScanData.MinContrast = contrast.Min();
                        m_ScanData.MaxContrast = contrast.Max();
                    }

                    RangeOfScan flatbed = new RangeOfScan();
                    RangeOfScan feeder = new RangeOfScan();
                    // Both areas are filled in one call, and each is then reduced to the standard
                    // sizes that fit it.
                    m_AdjustScanner.GetDocumentSizeSupport(ref flatbed, ref feeder);
                    m_ScanData.ItemDocumentSizesOfFlatbed = GetDocumentSizes(flatbed);
                    m_ScanData.ItemDocumentSizesOfFeeder = GetDocumentSizes(feeder);
                    // Shows the feeder sizes when the current source is anything other than
                    // flatbed, and the flatbed sizes for flatbed.
                    m_ScanData.ReloadDocumentSize(m_ScanData.SettingsData.KindOfScanner != SCAN_PROPERTY.KIND.FLATBED.VALUE.ToString());

                    // The resize list is every standard size plus an "original" entry of 0 x 0
                    // inches, which stands for no resizing.
                    m_ScanData.AddItem(GetStandardSizes(), DEFAULT_SCAN_SETTINGS.RESIZE);
                    m_ScanData.InserItem(NewSize(Constant.ORIGINAL, 0, 0, LocalizeID.IDS_DEFAULT_SCAN_PAGE_ORIGINAL), DEFAULT_SCAN_SETTINGS.RESIZE);
                    m_ScanData.AddItem(GetLanguages(), DEFAULT_SCAN_SETTINGS.LANGUAGES);
                    // Services come last, so GetServicesComplete fires before
                    // GetScanSettingsCompleted.
                    GetListService();
                    code = (int)SCANNER_SUPPORTED.SCAN_COMPLETE;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            // Raised on every path, after a caught exception too, so the screen always hears back.
            if (GetScanSettingsCompleted != null)
            {
                GetScanSettingsCompleted(code);
            }
        }

        /// <summary>The standard sizes that fit the scan area (thousandths of an inch); all of them when the scanner gave none.</summary>
        public static List<DocumentSize> GetDocumentSizes(RangeOfScan range)
        {
            // A null range or a zero or negative side means the scanner gave no area, and then the
            // full list is returned unfiltered.
            List<DocumentSize> sizes = GetStandardSizes();
            if (range != null && range.maxHorizontal > 0 && range.maxVertical > 0)
            {
                // Inches become thousandths with a tolerance of 5: A4's 8.27 in is 8270 and still
                // passes when the scanner reports 8267, since 8270 <= 8272.
                sizes = sizes.Where(m => (m.Width * 1000) <= range.maxHorizontal + 5 && (m.Height * 1000) <= range.maxVertical + 5).ToList();
            }
            return sizes;
        }

        /// <summary>Paper sizes in inches, portrait.</summary>
        public static List<DocumentSize> GetStandardSizes()
        {
            // Widths are the short sides. GetCropSizes and the area filter compare them as such,
            // and FindSize accepts either orientation.
            return new List<DocumentSize>
            {
                NewSize(Constant.PAGESIZE_A3, 11.69, 16.54, LocalizeID.IDS_DEFAULT_SCAN_PAGE_A3),
                NewSize(Constant.PAGESIZE_A4, 8.27, 11.69, LocalizeID.IDS_DEFAULT_SCAN_PAGE_A4),
                NewSize(Constant.PAGESIZE_A5, 5.83, 8.27, LocalizeID.IDS_DEFAULT_SCAN_PAGE_A5),
                NewSize(Constant.PAGESIZE_A6, 4.13, 5.83, LocalizeID.IDS_DEFAULT_SCAN_PAGE_A6),
                NewSize(Constant.PAGESIZE_B4, 10.12, 14.33, LocalizeID.IDS_DEFAULT_SCAN_PAGE_B4),
                NewSize(Constant.PAGESIZE_B5, 7.17, 10.12, LocalizeID.IDS_DEFAULT_SCAN_PAGE_B5),
                NewSize(Constant.PAGESIZE_B6, 5.04, 7.17, LocalizeID.IDS_DEFAULT_SCAN_PAGE_B6),
                NewSize(Constant.PAGESIZE_LETTER, 8.5, 11, LocalizeID.IDS_DEFAULT_SCAN_PAGE_LETTER),
                NewSize(Constant.PAGESIZE_LEGAL, 8.5, 14, LocalizeID.IDS_DEFAULT_SCAN_PAGE_LEGAL)
            };
        }

        private static DocumentSize NewSize(string pageSize, double width, double height, string textId)
        {
            return new DocumentSize { PageSize = pageSize, Width = width, Height = height, DisplayName = LocalizeHelper.Content(textId) };
        }

        private static List<Languages> GetLanguages()
        {
            // Each row pairs an OCR language code with the text id of its display name.
            string[,] languages =
            {
                { Constant.OCR_LANGUAGE_AUTO, LocalizeID.IDS_DEFAULT_SCAN_LG_AUTO }, { Constant.OCR_LANGUAGE_ENG, LocalizeID.IDS_DEFAULT_SCAN_LG_ENGLISH },
                { Constant.OCR_LANGUAGE_GER, LocalizeID.IDS_DEFAULT_SCAN_LG_GERMAN }, { Constant.OCR_LANGUAGE_DUT, LocalizeID.IDS_DEFAULT_SCAN_LG_DUT },
                { Constant.OCR_LANGUAGE_DAN, LocalizeID.IDS_DEFAULT_SCAN_LG_DAN }, { Constant.OCR_LANGUAGE_NOR, LocalizeID.IDS_DEFAULT_SCAN_LG_NOR },
                { Constant.OCR_LANGUAGE_SWE, LocalizeID.IDS_DEFAULT_SCAN_LG_SWE }, { Constant.OCR_LANGUAGE_FRE, LocalizeID.IDS_DEFAULT_SCAN_LG_FRE },
                { Constant.OCR_LANGUAGE_ITA, LocalizeID.IDS_DEFAULT_SCAN_LG_ITA }, { Constant.OCR_LANGUAGE_SPA, LocalizeID.IDS_DEFAULT_SCAN_LG_SPA }
            };
            // Ids are the row indexes as strings, so the automatic entry is "0" and the order
            // above is the order on screen.
            List<Languages> list = new List<Languages>();
            for (int i = 0; i < languages.GetLength(0); i++)
            {
                list.Add(new Languages { Id = i.ToString(), Name = languages[i, 0], DisplayName = LocalizeHelper.Content(languages[i, 1]) });
            }
            return list;
        }

        /// <summary>Size of a page in inches, two decimals, from its pixels and resolution.</summary>
        public DocumentSize ConvertToInch(double height, double width, int resolution)
        {
            // Pixels divided by dots per inch, rounded to two decimals so it can be compared
            // exactly with the two-decimal table: 2480 x 3508 at 300 dpi gives 8.27 x 11.69, which
            // is A4. A resolution of 0 gives infinite or NaN sides.
            return new DocumentSize { Width = Math.Round(width / resolution, 2), Height = Math.Round(height / resolution, 2) };
        }

        /// <summary>
        /// The crop or resize size that a page of these pixels has, either way round; a custom size
        /// of the page itself when none matches.
        /// </summary>
        public DocumentSize GetPageSizeName(SCANTAG tag, double height, double width, int resolution)
        {
            DocumentSize inch = ConvertToInch(height, width, resolution);
            // RESIZE tags search the resize list; any other tag searches the crop (page size)
            // list.
            List<DocumentSize> list = tag == SCANTAG.RESIZE ? m_ScanData.ItemResize : m_ScanData.ItemPagesSize;
            DocumentSize found = FindSize(list, inch);
            if (found != null)
            {
                return found;
            }
            // The custom size keeps the page's own inches, so the screen can show its real
            // dimensions.
            inch.PageSize = LocalizeID.IDS_DEFAULT_SCAN_CUSTOM_PAGE;
            inch.DisplayName = LocalizeHelper.Content(LocalizeID.IDS_DEFAULT_SCAN_CUSTOM_PAGE);
            return inch;
        }

        public static DocumentSize FindSize(IEnumerable<DocumentSize> list, DocumentSize inch)
        {
            // Exact double equality, so values must be rounded the same way as the table (two
            // decimals). Landscape matches too, because the sides may be swapped, and the first
            // match in list order wins.
            return list.FirstOrDefault(m => (m.Width == inch.Width && m.Height == inch.Height) || (m.Width == inch.Height && m.Height == inch.Width));
        }

        /// <summary>
        /// The crop sizes of a page of this size: the standard sizes that fit in it, then the page
        /// itself (1 x 1: the page's own sides), which is the default.
        /// </summary>
        public void ReLoadPageSize(DocumentSize value)
        {
            // The flag is raised only for the span of replacing the page size list, then lowered
            // again.
            m_ScanData.IsChangeComboBoxPageSize = true;
            List<DocumentSize> sizes = GetCropSizes(value);
            // The 1 x 1 entry, named by the "original" text id, goes last. It means the page is
            // not cropped.
            sizes.Add(NewSize(LocalizeID.IDS_DEFAULT_SCAN_PAGE_ORIGINAL, 1, 1, LocalizeID.IDS_DEFAULT_SCAN_PAGE_ORIGINAL));
            m_ScanData.AddItem(sizes, DEFAULT_SCAN_SETTINGS.PAGE_SIZE);
            m_ScanData.IsChangeComboBoxPageSize = false;
        }

        public static List<DocumentSize> GetCropSizes(DocumentSize page)
        {
            // The page is normalised to portrait, so a landscape page of 11.69 x 8.27 still yields
            // A4, A5, A6, B5 and B6, since each one's width and height fit within 8.27 and 11.69.
            double shortSide = Math.Min(page.Width, page.Height);
            double longSide = Math.Max(page.Width, page.Height);
            return GetStandardSizes().Where(m => m.Width <= shortSide && m.Height <= longSide).ToList();
        }

        /// <summary>The stored default settings as the screen's settings, written with the PC's defaults first when none were stored.</summary>
        public void MapItemFavoriteToDefault()
        {
            // An empty colour setting is taken to mean nothing was ever stored, so the PC's
            // defaults are written first.
            if (string.IsNullOrEmpty(DefaultScanSetting.Instance.ColorSetting))
            {
                SetUpSettingDefault();
            }
            // A copy is given to the screen, so edits on the screen leave
            // DefaultScanSetting.Instance untouched until SaveSettingDefault copies them back.
            ScanFavortiteItem setting = new ScanFavortiteItem();
            CopySettings(DefaultScanSetting.Instance, setting);
            m_ScanData.SettingsData = setting;
        }

        /// <summary>Writes the PC's defaults (paper by the region of the language) as the stored default settings.</summary>
        public void SetUpSettingDefault()
        {
            LogCtrl.WritelogInfo(LogMessage.DEFAULT_SCAN_LOCATE_SETTING_PC + BRATEVEXUtility.m_currentLanguageAndLocation);
            MyActionCtrl.SetUpSettingDefault();
        }

        /// <summary>
        /// Restores the favourite's stored settings (a favourite scan), or the stored default
        /// settings on any other screen.
        /// </summary>
        public void SetupSettingFavoriteDefault()
        {
            ScanFavortiteItem current = m_ScanData.SettingsData;
            // Looks for the current setting's name in the regular favourites first, then in the
            // second list, taking the first match. With no current settings nothing is looked up.
            ScanFavortiteItem stored = current == null ? null : ListScanFavorite.Instance.ListScanFavortite
                .Concat(ListScanFavorite.Instance.ListScanFavortiteCYMEREL)
                .FirstOrDefault(m => m.ScanSettingName == current.ScanSettingName);
            // Any mode other than a favourite scan, or a favourite that no longer exists, falls
            // back to the stored defaults.
            if (m_ScanData.Mode != DEFAULT_SCAN_MODE.FAVORITE_SCAN || stored == null)
            {
                MapItemFavoriteToDefault();
                return;
            }
            ScanFavortiteItem setting = new ScanFavortiteItem();
            CopySettings(stored, setting);
            m_ScanData.SettingsData = setting;
        }

        /// <summary>Keeps the screen's settings as the default settings (file of the user's data folder).</summary>
        public bool SaveSettingDefault(ScanFavortiteItem settings)
        {
            try
            {
                // The singleton is overwritten before the write, so a failed save still leaves the
                // new values in memory and returns false.
                CopySettings(settings, DefaultScanSetting.Instance);
                return DefaultScanSetting.SaveXMLFile();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>Copies every setting of a favourite; the save services are copied one by one.</summary>
        public static void CopySettings(ScanFavortiteItem from, ScanFavortiteItem to)
        {
            to.ScanSettingName = from.ScanSettingName;
            to.BlankPageRemovable = from.BlankPageRemovable;
            to.Brightness = from.Brightness;
            to.ColorSetting = from.ColorSetting;
            to.Contrast = from.Contrast;
            to.DocumentSize = from.DocumentSize;
            to.FileType = from.FileType;
            to.FileTypeOCR = from.FileTypeOCR;
            to.ImageEnhancement = from.ImageEnhancement;
            to.IsSaveEachFile = from.IsSaveEachFile;
            to.PDFPassword = from.PDFPassword;
            to.OCRLanguage = from.OCRLanguage;
            to.Resolution = from.Resolution;
            to.KindOfScanner = from.KindOfScanner;
            // The services are rebuilt as new ItemService objects, so the two settings never share
            // a list or its entries. Fields of ItemService not named here are not copied.
            to.ServiceSaveFile = from.ServiceSaveFile.Select(m => new ItemService { Name = m.Name, PathName = m.PathName, PathId = m.PathId, Subject = m.Subject, ServiceId = m.ServiceId }).ToList();
        }

        #endregion

        #region Services

        /// <summary>
        /// The places to save to: this PC (server "0", the default folder under My Pictures), then
        /// the document hub's services of the logged-in user. GetServicesComplete tells each one.
        /// </summary>
        private void GetListService()
        {
            // The local entry is always first and always present, even when not logged in, with
            // server id VALUE_ZERO, which the save code uses to recognise it.
            List<BrowseFilePage> services = new List<BrowseFilePage>();
            string local = LocalizeHelper.Content(LocalizeID.IDS_TITLE_LOCAL_NETWORKS);
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), Constant.DEFAULT_FOLDER);
            services.Add(new BrowseFilePage { BrowseFileType = BROWSEFILETYPE.LOCAL, ServerID = Constant.VALUE_ZERO, ServerName = Constant.SERVICE_LOCAL, DisplaySeverName = local, PathName = folder, DisplayPath = folder, ShowPath = folder });
            // Hub services are added only when logged in and the context holds a service list.
            if (m_ScanData.IsLogin && ClouldContext.Current.Services != null && ClouldContext.Current.Services.services != null)
            {
                foreach (Service service in ClouldContext.Current.Services.services)
                {
                    // A stop request ends the loop, but the services added so far are still stored
                    // and announced below.
                    if (m_ScanData.m_IsStopThread)
                    {
                        LogCtrl.WritelogInfo(LogMessage.MY_ACTION_DEFAULT_SCAN_STOP_LOAD_SERVICE);
                        break;
                    }
                    // The service whose id equals the configured scan e-mail link gets the e-mail
                    // server name and shows the user name as its path instead of a folder.
                    bool isEmail = service.id.Equals(AppSettings.CreateInstance().ScanEmailLink);
                    services.Add(new BrowseFilePage
                    {
                        BrowseFileType = BROWSEFILETYPE.CSBSERVICE,
                        ServerID = service.id,
                        ServerName = isEmail ? Constant.SERVER_NAME_EMAIL_ME : service.description,
                        DisplaySeverName = service.description,
                        ParentID = ROOT_CONTAINER,
                        CurrentID = ROOT_CONTAINER + Constant.DEFAULT_SCAN_DOUBLE_S,
                        FolderCurrentId = ROOT_CONTAINER,
                        PathName = ROOT_CONTAINER + Constant.DEFAULT_SCAN_DOUBLE_S,
                        DisplayPath = Constant.DEFAULT_SCAN_DOUBLE_S,
                        ShowPath = isEmail ? ClouldContext.Current.UserName : Constant.DEFAULT_SCAN_DOUBLE_S
                    });
                }
            }
            // Replaces the service list with new pages, so earlier ticks are lost unless the
            // caller restores them as ReGetListService does.
            m_ScanData.AddItem(services, DEFAULT_SCAN_SETTINGS.SERVICE_SOURCE);
            if (GetServicesComplete != null)
            {
                // The event fires once per service, the local one included, after the whole list
                // is stored.
                foreach (BrowseFilePage page in services)
                {
                    GetServicesComplete(page.ServerID);
                }
            }
        }

        /// <summary>Builds the services again (after a log-in), keeping which ones were ticked.</summary>
        public void ReGetListService()
        {
            // The ticked ids are read before the rebuild, because the rebuilt pages are new
            // objects without ticks.
            List<string> checkedIds = GetListServiceSelected().Select(m => m.ServerID).ToList();
            GetListService();
            // Ticks are restored by server id, and services that vanished after the new log-in are
            // simply not re-ticked.
            foreach (BrowseFilePage page in m_ScanData.ItemServiceSource.Where(m => checkedIds.Contains(m.ServerID)))
            {
                page.IsChecked = true;
            }
        }

        public List<BrowseFilePage> GetListServiceSelected()
        {
            return m_ScanData.ItemServiceSource.Where(m => m.IsChecked).ToList();
        }

        public bool CheckServiceIsChecked()
        {
            return GetListServiceSelected().Count > 0;
        }

        public void UnCheckedService(string serverId)
        {
            // Clears every entry with that id, not just the first.
            foreach (BrowseFilePage page in m_ScanData.ItemServiceSource.Where(m => m.ServerID.Equals(serverId)))
            {
                page.IsChecked = false;
            }
        }

        /// <summary>Sets the folder of a service (the same rule as the upload dialog's).</summary>
        public bool SelectionChangeItemService(string serverId, string path, string currentId, string folderCurrentId, string displayName)
        {
            // A throwaway dialog controller is pointed at this screen's service list, so its
            // folder choice is written onto these same pages.
            DlgSelectFolderCloudCtrl folders = new DlgSelectFolderCloudCtrl(new List<BrowseFilePage>());
            folders.ListServiceUpload = m_ScanData.ItemServiceSource;
            return folders.SelectionChangeItemService(serverId, path, currentId, folderCurrentId, displayName);
        }

        #endregion

        #region Scan

        /// <summary>
        /// Hands the settings to the scanner and starts the scan on its thread; ScanCompleted and
        /// FirstScanCompleted follow.
        /// </summary>
        public bool Scanning(ScanFavortiteItem settings)
        {
            try
            {
                // The stop flag is cleared first so a stop from an earlier run does not end this
                // one.
                m_ScanData.m_IsStopThread = false;
                // Resolution, source and colour are numeric strings; a non-numeric value throws,
                // which is logged and returned as false.
                int resolution = Convert.ToInt32(settings.Resolution);
                int source = Convert.ToInt32(settings.KindOfScanner);
                // The chosen paper is looked up among the sizes of the current source; a size it
                // no longer offers falls back to A4.
                DocumentSize size = m_ScanData.ItemDocumentSizes.FirstOrDefault(m => m.PageSize == settings.DocumentSize)
                    ?? GetStandardSizes().First(m => m.PageSize == Constant.PAGESIZE_A4);
                ScannerProperty property = AdjustScanner.m_ScannerProperty;
                property.WIA_COLOR_SCAN_SETTING.Value = Convert.ToInt32(settings.ColorSetting);
                property.WIA_HORIZONTAL_SCAN_RESOLUTION_DPI.Value = resolution;
                property.WIA_VERTICAL_SCAN_RESOLUTION_DPI.Value = resolution;
                // The scan area in pixels is inches times dpi, truncated: A4 at 300 dpi is 2481 x
                // 3507.
                property.WIA_HORIZONTAL_SCAN_SIZE_PIXELS.Value = (int)(size.Width * resolution);
                property.WIA_VERTICAL_SCAN_SIZE_PIXELS.Value = (int)(size.Height * resolution);
                // An empty value scans at 0. Decimal text is truncated, so "12.7" becomes 12.
                property.WIA_SCAN_BRIGHTNESS_PERCENTS.Value = (int)Convert.ToDouble(string.IsNullOrEmpty(settings.Brightness) ? "0" : settings.Brightness);
                property.WIA_SCAN_CONTRAST_PERCENTS.Value = (int)Convert.ToDouble(string.IsNullOrEmpty(settings.Contrast) ? "0" : settings.Contrast);
                // The source goes to the device-level property, not the item-level one used above.
                AdjustScanner.m_DeviceScannerProperty.WIA_SCAN_DOCUMENT_HANDLING_SELECT.Value = source;
                return m_AdjustScanner.Scan(m_ScanData.IsSegFilter, m_ScanData.IsVcard, m_ScanData.IsScanAnother, m_ScanData.IDocumentSize);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        public void StopScanning()
        {
            if (m_AdjustScanner != null)
            {
                m_AdjustScanner.CancelScan();
            }
        }

        public bool CheckSegmentationFillter()
        {
            return m_AdjustScanner != null && m_AdjustScanner.CheckSegmentFilter();
        }

        #endregion

        #region Pages

        /// <summary>True when the temporary scan folder still holds pages of an earlier scan (n.tiff, in page order).</summary>
        public bool CheckLoadAllImage(ref string[] allFile)
        {
            string folder = TempScanFolder();
            if (!Directory.Exists(folder))
            {
                return false;
            }
            // allFile is only replaced when the folder exists; otherwise the caller's array is
            // left as it was.
            allFile = GetPageFiles(folder);
            return allFile.Length > 0;
        }

        public static string[] GetPageFiles(string folder)
        {
            int number;
            // Only files whose name is a whole number are pages. They are sorted numerically so
            // 10.tiff comes after 2.tiff, where text order would put it first.
            return Directory.GetFiles(folder, "*.tiff")
                .Where(m => int.TryParse(Path.GetFileNameWithoutExtension(m), out number))
                .OrderBy(m => int.Parse(Path.GetFileNameWithoutExtension(m)))
                .ToArray();
        }

        /// <summary>Puts the pages of an earlier scan back in the list; GetListImageCompleted follows.</summary>
        public void LoadAllImage(string[] allFile, string date)
        {
            LogCtrl.WritelogInfo(LogMessage.MY_ACTION_DEFAULT_SCAN_START_LOAD_IMAGE);
            foreach (string file in allFile)
            {
                // Stops on a stop request, or as soon as the list's stamp differs from the date
                // passed in, so a load whose list has been restarted adds no more pages.
                if (m_ScanData.m_IsStopThread || !date.Equals(AdjustScanner.ListFileData.DateTimeAddImage))
                {
                    break;
                }
                long width = 0, height = 0;
                int resolution = 0;
                PIXELFORMAT pixel = PIXELFORMAT.OTHER;
                Utility.GetImageInfomation(file, ref width, ref height, ref pixel, ref resolution);
                string name = Path.GetFileName(file);
                // The same bare file name fills all three name fields, so a reloaded page starts
                // with no separate edited copy.
                FileScanData data = new FileScanData { ImageFile = name, TempImageFile = name, TempImageSaveFile = name, Width = width, Height = height, Resolution = resolution };
                // Any pixel format other than colour counts as black and white for enhancement.
                data.EnhanceIsBlackAndWhite = pixel != PIXELFORMAT.COLOR;
                System.Windows.Media.Imaging.BitmapImage image = new System.Windows.Media.Imaging.BitmapImage();
                // A page whose bitmap cannot be read is skipped and not added to the list.
                if (Utility.BitmapFromUri(file, DECODEPIXEL.BROWSE_FILE, ref image))
                {
                    // Freezing the bitmap lets the UI thread use it although it was made on this
                    // worker thread.
                    image.Freeze();
                    data.Img = image;
                    AdjustScanner.ListFileData.Add(data);
                }
            }
            LogCtrl.WritelogInfo(LogMessage.MY_ACTION_DEFAULT_SCAN_END_LOAD_IMAGE);
            if (GetListImageCompleted != null)
            {
                // -1 here marks the end of a reload, not a scanner code.
                GetListImageCompleted(-1);
            }
        }

        /// <summary>Deletes the pages of an earlier scan from the temporary scan folder.</summary>
        public void IsDeleteImgScanedBefore()
        {
            // Deletes every file in the folder, not only the page files.
            string folder = TempScanFolder();
            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder))
                {
                    Utility.DeleteFile(file);
                }
            }
        }

        /// <summary>
        /// After a save has dropped the pages marked for deletion, the files of the pages left are
        /// numbered again 1.tiff, 2.tiff, ... in list order, and the other files of the folder go.
        /// </summary>
        public bool DeleteAndRenameDataFiles()
        {
            try
            {
                string folder = TempScanFolder();
                List<FileScanData> pages = AdjustScanner.ListFileData.ListData;
                // Files to keep are matched by bare name against each page's edited file; every
                // other file in the folder is deleted.
                List<string> keep = pages.Select(m => m.TempImageSaveFile).ToList();
                foreach (string file in Directory.GetFiles(folder).Where(m => !keep.Contains(Path.GetFileName(m))))
                {
                    File.Delete(file);
                }
                // Renaming goes through a "_" prefix first, because renaming straight to n.tiff
                // could hit a name still held by another page: pages 2.tiff and 1.tiff in that
                // order would collide when 2.tiff became 1.tiff.
                for (int i = 0; i < pages.Count; i++)
                {
                    File.Move(folder + pages[i].TempImageSaveFile, folder + "_" + (i + 1) + ".tiff");
                }
                for (int i = 0; i < pages.Count; i++)
                {
                    string name = (i + 1) + ".tiff";
                    File.Move(folder + "_" + name, folder + name);
                    // After the move all three names point to the one renumbered file, so no
                    // separate edited copy is left.
                    pages[i].ImageFile = name;
                    pages[i].TempImageFile = name;
                    pages[i].TempImageSaveFile = name;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any failure part-way leaves the files as far as they got, and false is returned.
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        #endregion

        #region Save

        /// <summary>
        /// The edited files of the pages not marked for deletion, in page order, once the edits of
        /// the page on screen are written (isSaveNormal false: for an e-mail, the screen keeps its
        /// edits); null when they cannot be written.
        /// </summary>
        private static List<string> GetPagesToSave(bool isSaveNormal)
        {
            // A failed write of the on-screen edits is reported as null, and callers turn that
            // into SAVE_SCAN_ERROR.
            if (!ScanUtils.Save(isSaveNormal))
            {
                return null;
            }
            string folder = TempScanFolder();
            // Pages whose delete marker is visible are the ones marked for deletion and are left
            // out. The rest keep their list order.
            return AdjustScanner.ListFileData.ListData
                .Where(m => m.VisibleDeleteImage != Visibility.Visible)
                .Select(m => folder + m.TempImageSaveFile).ToList();
        }

        /// <summary>
        /// Saves the pages to every ticked service: files in this PC's folder, uploads to the
        /// document hub (text recognition there for an OCR file type). SaveImgComplete follows.
        /// </summary>
        public void SaveAllImage(string localPath, string fileName, SaveAsFileType itemType, string languagesOCR, string subjectEmail)
        {
            SaveImageData result = new SaveImageData { Status = SAVE_SCAN_STATUS.OK, IsSaveNormal = true, ErrorMessage = string.Empty };
            // A temporary folder for intermediate files; the finally block removes it whatever the
            // outcome.
            string tempFolder = Utility.GetAllUserPath(Utility.GetFolderTemp(Constant.FOLDER_TEMP_EMAIL));
            try
            {
                List<string> pages = GetPagesToSave(true);
                // With no pages the status is already an error, so the loop below stops before
                // saving anywhere.
                if (pages == null)
                {
                    result.Status = SAVE_SCAN_STATUS.SAVE_SCAN_ERROR;
                }
                // Per-page files need both the setting to be on and a file type that supports
                // splitting.
                bool isSaveEach = Constant.ON.Equals(m_ScanData.SettingsData.IsSaveEachFile) && itemType.IsSaveEachDocument;
                foreach (BrowseFilePage service in GetListServiceSelected())
                {
                    // The first failing service, or a stop request, ends the run. The reported
                    // status is that of the last service attempted.
                    if (result.Status != SAVE_SCAN_STATUS.OK || m_ScanData.m_IsStopThread)
                    {
                        break;
                    }
                    if (Constant.VALUE_ZERO.Equals(service.ServerID))
                    {
                        // A local entry with no folder of its own uses the path given by the
                        // caller.
                        string folder = string.IsNullOrEmpty(service.PathName) ? localPath : service.PathName;
                        LogCtrl.WritelogInfo(string.Format(LogMessage.DEFAULT_SCAN_SAVE_SAVE_ALL_IMAGE, folder, fileName));
                        List<string> output;
                        string error = string.Empty;
                        // The output list of the plain save is not used here; only its status
                        // counts.
                        result.Status = itemType.IsOCR
                            ? SaveOcrToLocal(pages, folder, tempFolder, fileName, itemType.FileType, languagesOCR, ref error)
                            : SaveImage(pages, folder, fileName, itemType.FileType, m_ScanData.PassWord, isSaveEach, out output);
                        result.ErrorMessage = error;
                    }
                    else
                    {
                        // Only this branch leaves the previous error message unchanged, since
                        // uploads report no message.
                        result.Status = UploadToService(service, pages, tempFolder, fileName, itemType, languagesOCR, subjectEmail);
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                result.Status = SAVE_SCAN_STATUS.OTHER;
            }
            finally
            {
                // Runs after both success and failure, so the temporary PDF or TIFF made for OCR
                // or uploads never outlives the call.
                Utility.DeleteFolder(tempFolder);
            }
            if (SaveImgComplete != null)
            {
                SaveImgComplete(result);
            }
        }

        /// <summary>
        /// Text recognition into this PC's folder: the pages as one PDF go to the document hub,
        /// which makes the file of the chosen type, downloaded into the folder. The task is kept in
        /// the user settings until the download ends, so a later log-in fetches a file it missed.
        /// </summary>
        private SAVE_SCAN_STATUS SaveOcrToLocal(List<string> pages, string folder, string tempFolder, string fileName, string mediaType, string languagesOCR, ref string error)
        {
            List<string> files;
            // Every page goes into one PDF without a password, because the hub needs readable
            // input; the password is passed to the hub instead.
            SAVE_SCAN_STATUS status = SaveImage(pages, tempFolder, fileName, Constant.PDF, string.Empty, false, out files);
            if (status != SAVE_SCAN_STATUS.OK)
            {
                return status;
            }
            try
            {
                string url = DocHubManagerCtrl.CreateInputDocumentUri(Constant.MAPPINGEXTENSION[Constant.PDF]);
                using (WebClient client = new WebClient { Credentials = ClouldContext.Current.Credentials })
                {
                    if (ClouldContext.Current.Proxy != null)
                    {
                        client.Proxy = ClouldContext.Current.Proxy;
                    }
                    client.Headers[HttpRequestHeader.ContentType] = Constant.MAPPINGEXTENSION[Constant.PDF];
                    // The PDF is sent with a PUT to the input address the hub provided.
                    client.UploadData(url, "PUT", File.ReadAllBytes(files[0]));
                }
                string taskId = string.Empty;
                bool isEnhance = Constant.ON.Equals(m_ScanData.SettingsData.ImageEnhancement);
                // The one enhancement setting turns on both enhancement options of the hub.
                status = DocHubManagerCtrl.ProcessDocument(url, languagesOCR, isEnhance, isEnhance, Constant.ON.Equals(m_ScanData.SettingsData.BlankPageRemovable), mediaType, m_ScanData.PassWord, ref taskId, ref error);
                if (status != SAVE_SCAN_STATUS.OK || !DocHubManagerCtrl.WaitLoopbackProcess(taskId))
                {
                    // The hub accepted the task but the wait for it failed, so this is reported as
                    // a download error.
                    return status == SAVE_SCAN_STATUS.OK ? SAVE_SCAN_STATUS.LOCALOCR_DOWNLOAD_ERROR : status;
                }
                string extension;
                UserSettings.Instance.LocalOCR.TaskID = taskId;
                // Media types missing from the map get a PDF file name. The name is made unique
                // before the download so no existing file is overwritten.
                UserSettings.Instance.LocalOCR.Path = GetUniqueFileName(folder, fileName, Constant.MAPPINGTYPE.TryGetValue(mediaType, out extension) ? extension : Constant.PDF);
                // The task id and target path are written to disk before the download starts, so
                // they survive a failed or interrupted download.
                UserSettings.SaveXMLFile();
                status = DocHubManagerCtrl.DownloadFile(taskId, UserSettings.Instance.LocalOCR.Path, ref error);
                if (status == SAVE_SCAN_STATUS.OK)
                {
                    // Cleared only after a successful download; on failure the task stays
                    // recorded.
                    UserSettings.Instance.LocalOCR.TaskID = string.Empty;
                    UserSettings.Instance.LocalOCR.Path = string.Empty;
                    UserSettings.SaveXMLFile();
                }
                return status;
            }
            catch (WebException ex)
            {
                LogCtrl.WritelogWarning(ex);
                return SAVE_SCAN_STATUS.LOCALOCR_UPLOAD_ERROR;
            }
        }

        /// <summary>One upload: the file (or the multi-page TIFF for text recognition) made in the temporary folder, sent to the service's folder.</summary>
        private SAVE_SCAN_STATUS UploadToService(BrowseFilePage service, List<string> pages, string tempFolder, string fileName, SaveAsFileType itemType, string languagesOCR, string subject)
        {
            // A service with no folder chosen uploads to the root container.
            string url = DocHubManagerCtrl.CreateUploadUrl(service.ServerID, string.IsNullOrEmpty(service.FolderCurrentId) ? ROOT_CONTAINER : service.FolderCurrentId);
            Dictionary<string, string> postData = new Dictionary<string, string>();
            List<string> files;
            // For OCR the pages go up as one multi-page TIFF without a password, and the chosen
            // file type and password go along with the OCR request.
            SAVE_SCAN_STATUS status = SaveImage(pages, tempFolder, fileName, itemType.IsOCR ? Constant.TIFF : itemType.FileType, itemType.IsOCR ? string.Empty : m_ScanData.PassWord, false, out files);
            // The predicate re-reads status for each file, so after the first failed upload the
            // remaining files are skipped. If the files could not be made, nothing is uploaded and
            // their error is returned.
            foreach (string file in files.Where(m => status == SAVE_SCAN_STATUS.OK))
            {
                string error;
                bool uploaded;
                if (itemType.IsOCR)
                {
                    LogCtrl.WritelogInfo(LogMessage.MY_ACTION_DEFAULT_SCAN_SAVE_IMAGE_LANGUAGE + languagesOCR);
                    uploaded = DocHubManagerCtrl.UploadImageWithOcr(url, postData, fileName, file, languagesOCR, false, false, Constant.ON.Equals(m_ScanData.SettingsData.BlankPageRemovable), itemType.FileType, subject, m_ScanData.PassWord);
                }
                else if (service.ServerID.Equals(AppSettings.CreateInstance().ScanEmailLink))
                {
                    uploaded = DocHubManagerCtrl.UploadImage(url, postData, Path.GetFileName(file), file, subject);
                }
                else
                {
                    string contentType;
                    // A file type missing from the map is sent with an empty content type.
                    Constant.MAPPINGEXTENSION.TryGetValue(itemType.FileType, out contentType);
                    uploaded = DocHubManagerCtrl.UploadFile(url, postData, Path.GetFileName(file), contentType ?? string.Empty, file, out error);
                }
                status = uploaded ? SAVE_SCAN_STATUS.OK : SAVE_SCAN_STATUS.UPLOAD_ERROR;
            }
            return status;
        }

        /// <summary>
        /// Makes the file(s) of the pages in the folder: PDF or TIFF as one file of every page
        /// (one a page when saveEach), the other types one file a page ("name-2.png"). A name that
        /// is taken gets "(1)", "(2)", ... A PDF gets the password when one is given.
        /// </summary>
        public static SAVE_SCAN_STATUS SaveImage(List<string> pages, string folder, string fileName, string fileType, string password, bool saveEach, out List<string> output)
        {
            output = new List<string>();
            try
            {
                // Creates the folder if needed; an existing one is left as it is.
                Directory.CreateDirectory(folder);
                if (!Utility.CheckAccessControlType(folder, System.Security.AccessControl.FileSystemRights.Write))
                {
                    LogCtrl.WritelogWarning(string.Format(LogMessage.DEFAULT_SCAN_SAVE_IMAGE_PATH, folder));
                    return SAVE_SCAN_STATUS.PERMISSION;
                }
                // Only PDF and TIFF can hold several pages in one file. Every other type is
                // converted page by page, and the TIFF enum value below is used only on the
                // multi-page path.
                bool isMulti = Constant.PDF.Equals(fileType) || Constant.TIFF.Equals(fileType);
                IMAGE_TYPE type = Constant.PDF.Equals(fileType) ? IMAGE_TYPE.PDF : IMAGE_TYPE.TIFF;
                // A null password counts as none, and any password is dropped for types other than
                // PDF.
                string pdfPassword = type == IMAGE_TYPE.PDF ? (password ?? string.Empty) : string.Empty;
                if (isMulti && !saveEach)
                {
                    // fileType is appended as the extension exactly as given.
                    string file = GetUniqueFileName(folder, fileName, fileType);
                    output.Add(file);
                    return Utility.ConvertImageAndSave(pages.ToArray(), file, type, pdfPassword);
                }
                for (int i = 0; i < pages.Count; i++)
                {
                    // A single page keeps the plain name. Otherwise pages are numbered from 1:
                    // three PNG pages named "scan" become scan-1.png, scan-2.png and scan-3.png.
                    string file = GetUniqueFileName(folder, pages.Count == 1 ? fileName : fileName + "-" + (i + 1), fileType);
                    output.Add(file);
                    bool saved = isMulti
                        ? Utility.ConvertImageAndSave(pages[i], file, type, pdfPassword) == SAVE_SCAN_STATUS.OK
                        : NativeMethods.ConvertImage(pages[i], file);
                    // Stops at the first page that fails. Output then lists the files up to and
                    // including the failed one.
                    if (!saved)
                    {
                        return SAVE_SCAN_STATUS.SAVE_SCAN_ERROR;
                    }
                }
                return SAVE_SCAN_STATUS.OK;
            }
            catch (UnauthorizedAccessException ex)
            {
                LogCtrl.WritelogError(ex);
                return SAVE_SCAN_STATUS.PERMISSION;
            }
            catch (IOException ex)
            {
                LogCtrl.WritelogError(ex);
                return SAVE_SCAN_STATUS.FULL_DISK_SPACE;
            }
        }

        /// <summary>Path of "name.ext" in the folder, or of "name(n).ext" with the first n not taken.</summary>
        public static string GetUniqueFileName(string folder, string fileName, string extension)
        {
            string path = Path.Combine(folder, fileName + extension);
            // Counts up from 1 until a free name is found: with report.pdf and report(1).pdf
            // taken, report(2).pdf is returned. The file itself is not created here.
            for (int i = 1; File.Exists(path); i++)
            {
                path = Path.Combine(folder, fileName + "(" + i + ")" + extension);
            }
            return path;
        }

        /// <summary>
        /// Makes the file(s) to attach to an e-mail in the temporary e-mail folder; SaveImgComplete
        /// follows with the list to attach (path, file name).
        /// </summary>
        public void SaveAllImageEmail(string fileName, SaveAsFileType itemType)
        {
            SaveImageData result = new SaveImageData { IsSaveNormal = false, ErrorMessage = string.Empty, ListDataSendMail = new Dictionary<string, string>() };
            try
            {
                // Same temporary e-mail folder as SaveAllImage, but it is not deleted here,
                // because the files must remain to be attached.
                string folder = Utility.GetAllUserPath(Utility.GetFolderTemp(Constant.FOLDER_TEMP_EMAIL));
                bool isSaveEach = Constant.ON.Equals(m_ScanData.SettingsData.IsSaveEachFile) && itemType.IsSaveEachDocument;
                List<string> files = new List<string>();
                // false keeps the edits of the page on screen, as an e-mail must not disturb the
                // page being worked on.
                List<string> pages = GetPagesToSave(false);
                // When the pages cannot be written no files are made, and the attachment list
                // stays empty.
                result.Status = pages == null ? SAVE_SCAN_STATUS.SAVE_SCAN_ERROR : SaveImage(pages, folder, fileName, itemType.FileType, m_ScanData.PassWord, isSaveEach, out files);
                foreach (string file in files)
                {
                    // Keyed by full path, so each file appears once, with its bare name as the
                    // attachment name.
                    result.ListDataSendMail[file] = Path.GetFileName(file);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                result.Status = SAVE_SCAN_STATUS.OTHER;
            }
            if (SaveImgComplete != null)
            {
                SaveImgComplete(result);
            }
        }

        #endregion
    }
}
