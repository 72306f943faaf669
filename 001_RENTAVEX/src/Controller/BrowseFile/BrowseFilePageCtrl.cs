/*
 * Runs a file-browse page over either a local folder tree or a remote document service, picking
 * the path by the current page's BrowseFileType. Each public navigation call (init, refresh, open
 * item, search, go to folder) clears the shown content and starts a new background thread on a
 * worker method. All workers share m_HistoryBrowseFileItem and take turns through its
 * InitThreadCompleted and RequestCancel flags: a new worker sets RequestCancel and polls each
 * second until the running one finishes, claims the flag, loads, updates the history and calls
 * ResetContent. It then reports a BROWSEFILEERROR through OnLoadDocumentComplete on that thread.
 * Uploading, local copying, email attachment preparation and default scan settings run on the
 * caller's thread and report through their own events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RENTAVEX.Entity;
using Attribute = RENTAVEX.Entity.Attribute;
using System.Windows.Shapes;
using System.Windows;
using System.Security.AccessControl;
using System.Security.Principal;
using System.IO.Compression;
using System.Threading;
using TELRORIX.Common;
using TELRORIX;
using TELRORIX.Entity;
using RENTAVEX.Common;
using RENTAVEX.Controller.DocHubManager;
using System.Windows.Controls;
using System.Net.NetworkInformation;
using Microsoft.Win32;
using System.IO;

namespace RENTAVEX.Controller.BrowseFile
{
    public class BrowseFilePageCtrl
    {
        /// <summary>
        /// errorMode carries the outcome. error holds raw service text only when
        /// GetCurrentDocumentCYMERELServer or UploadAllFile pass it; every other raiser leaves the
        /// default empty string.
        /// </summary>
        public delegate void EventCompleteDelegate(BROWSEFILEERROR errorMode, string error = "");
        /// <summary>
        /// Raised on the worker thread at the end of each browse or search worker. A search that
        /// gives way to a newer search in CheckInitDataWhenThread returns without raising it.
        /// </summary>
        public event EventCompleteDelegate OnLoadDocumentComplete;
        /// <summary>
        /// Raised by UploadAllFile and CopyLocalFile, in both cases only while RequestCancel is
        /// false.
        /// </summary>
        public event EventCompleteDelegate OnExcuteFunctionComplete;

        /// <summary>
        /// dataSend maps the path to attach to its ASCII-converted file name. isDeleteFile is true
        /// when CallEmail made a temporary copy for the attachment.
        /// </summary>
        public delegate void EventEmailCompleteDelegate(Dictionary<string, string> dataSend, bool isDeleteFile, BROWSEFILEERROR errorMode, string error = "");
        public event EventEmailCompleteDelegate OnExcuteEmailComplete;

        /// <summary>
        /// Holds only the thread started most recently; each call overwrites it. Earlier threads
        /// keep running and are stopped only through RequestCancel.
        /// </summary>
        private Thread m_threadBrowse;
        /// <summary>
        /// Overwritten by each starter before its thread is built, so it matches m_threadBrowse
        /// only until the next call.
        /// </summary>
        private ThreadStart m_threadStart;
        /// <summary>
        /// Taken only by GetChildDocument and GetChildDocumentCYMERELServer, around their
        /// wait-then-claim of InitThreadCompleted.
        /// </summary>
        private readonly object m_GateLock = new object();

        /// <summary>
        /// Navigation state shared by every worker: the list of visited pages, Index of the current
        /// one, search text and the running and cancel flags.
        /// </summary>
        public HistoryBrowseFileItem m_HistoryBrowseFileItem = new HistoryBrowseFileItem();

        /// <summary>
        /// Replaced with a new instance for each local copy and for each email temp copy.
        /// </summary>
        public CopyFileUtils m_CopyFile;

        /// <summary>
        /// Resets the history to a single root page at index 0. When initData is false, nothing is
        /// loaded until another call starts a worker.
        /// </summary>
        public BrowseFilePageCtrl(BrowseFilePage browseFile, bool initData)
        {
            try
            {
                m_HistoryBrowseFileItem.Clear();
                m_HistoryBrowseFileItem.Add(browseFile);

                // Any visibility other than Collapsed, Hidden included, stores true.
                m_HistoryBrowseFileItem.IsTokenExpired = browseFile.Visibility == Visibility.Collapsed ? false : true;
                m_HistoryBrowseFileItem.Index = 0;

                if (initData)
                {
                    InitPages();
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Reloads the current page in place without adding history. Unlike navigation it does not
        /// cancel a running load: it returns at once when a worker is still busy.
        /// </summary>
        public void RefreshDataInPage()
        {
            try
            {
                if (!m_HistoryBrowseFileItem.InitThreadCompleted)
                {
                    return;
                }

                // The page is emptied on the caller's thread before the worker starts, so the old
                // listing is gone while the reload runs.
                m_HistoryBrowseFileItem.ClearContent();

                if (m_HistoryBrowseFileItem.Current.BrowseFileType == BROWSEFILETYPE.LOCAL)
                {
                    m_threadStart = new ThreadStart(GetCurrentDocument);
                }
                else
                {
                    m_threadStart = new ThreadStart(GetCurrentDocumentCYMERELServer);
                }

                m_threadBrowse = new Thread(this.m_threadStart);
                m_threadBrowse.Name = "RefreshDataInPage";
                m_threadBrowse.Start();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Opens a child item on a new thread. A true result only means the thread was started;
        /// success or failure arrives later through OnLoadDocumentComplete.
        /// </summary>
        public bool DoubleClickGirdItems(Child browseFileItem)
        {
            bool result = true;
            try
            {
                // History is trimmed through CheckRemoveHistory here, before the worker pushes the
                // child page.
                m_HistoryBrowseFileItem.CheckRemoveHistory();
                m_HistoryBrowseFileItem.ClearContent();
             
                if (m_HistoryBrowseFileItem.Current.BrowseFileType == BROWSEFILETYPE.LOCAL)
                {
                    this.m_threadStart = new ThreadStart(() => GetChildDocument(browseFileItem.id));
                }
                else
                {
                    // A remote item supplies its own service as the server id, its id as the
                    // folder and its name for display. false keeps CheckRemoveCYMERELHistory from
                    // running.
                    this.m_threadStart = new ThreadStart(() => GetChildDocumentCYMERELServer(browseFileItem.service, browseFileItem.id, browseFileItem.name, false));
                }

                m_threadBrowse = new Thread(this.m_threadStart);
                m_threadBrowse.Name = "DoubleClickGirdItems";
                m_threadBrowse.Start();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Runs the remote child load on the caller's thread whatever the page type, showing Name
        /// instead of the item's own name. The call blocks while an earlier worker is still
        /// running, because GetChildDocumentCYMERELServer polls until it ends.
        /// </summary>
        public bool DoubleClickGirdItems(Child browseFileItem, string Name)
        {
            bool result = true;
            try
            {          
                m_HistoryBrowseFileItem.CheckRemoveHistory();
                m_HistoryBrowseFileItem.ClearContent();
                GetChildDocumentCYMERELServer(browseFileItem.service, browseFileItem.id, Name, false);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Returns false only when a worker is still running and this same text is already the
        /// recorded search, so repeating the search in progress starts nothing. Otherwise it
        /// returns true, even when starting the thread failed.
        /// </summary>
        public bool SearchPage(string searchValue)
        {
            try
            {
                // Example: searching "report" twice while the first search runs returns false the
                // second time. Searching "reports" instead starts a thread whose
                // CheckInitDataWhenThread records the new text, so an older search still waiting
                // gives up.
                if (!m_HistoryBrowseFileItem.InitThreadCompleted && m_HistoryBrowseFileItem.SearchValue.Equals(searchValue))
                {
                    return false;
                }

                m_HistoryBrowseFileItem.ClearContent();
                if (m_HistoryBrowseFileItem.Current.BrowseFileType == BROWSEFILETYPE.LOCAL)
                {
                    // Local search text is lowercased; the remote search gets the text as typed.
                    this.m_threadStart = new ThreadStart(() => SearchFileAndFolder(searchValue.ToLower()));
                }
                else
                {
                    this.m_threadStart = new ThreadStart(() => SearchCYMERELServer(m_HistoryBrowseFileItem.Current, searchValue));
                }

                m_threadBrowse = new Thread(this.m_threadStart);
                m_threadBrowse.Name = "SearchPage";
                m_threadBrowse.Start();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            return true;
        }

        /// <summary>
        /// Starts the first load: a local page loads the folder named by the current page's
        /// ServerID, and a remote page loads through InitCYMERELServer.
        /// </summary>
        private void InitPages()
        {
            try
            {
                DataBrowseFile.Instance.ShowMessage = true;
                if (m_HistoryBrowseFileItem.Current.BrowseFileType == BROWSEFILETYPE.LOCAL)
                {
                    this.m_threadStart = new ThreadStart(() => InitLocalNetwork(m_HistoryBrowseFileItem.Current.ServerID));
                }
                else
                {
                    this.m_threadStart = new ThreadStart(() => InitCYMERELServer());
                }

                m_threadBrowse = new Thread(this.m_threadStart);
                m_threadBrowse.Name = "InitPages";
                m_threadBrowse.Start();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Jumps to a folder already known by id, as a new history page. Returns false only when
        /// starting the thread threw.
        /// </summary>
        public bool GetFolder(string value)
        {
            try
            {
                m_HistoryBrowseFileItem.ClearContent();
                if (m_HistoryBrowseFileItem.Current.BrowseFileType == BROWSEFILETYPE.LOCAL)
                {
                    this.m_threadStart = new ThreadStart(() => GetChildDocument(value));
                }
                else
                {
                    // Contains is a substring match, so a page with FolderCurrentId "A12" also
                    // matches value "A1"; the first match in history order supplies the name.
                    var list = m_HistoryBrowseFileItem.ListHistory.Where(o => o.FolderCurrentId.Contains(value));
                    // The query runs here on the caller's thread, so serviceName is fixed before
                    // the worker starts. With no match it is null, and
                    // GetChildDocumentCYMERELServer then shows "\\".
                    string serviceName = list.Select(o => o.ServerName).FirstOrDefault();
                    // This passes the history's ServerID rather than the matched page's, and true
                    // makes the worker call CheckRemoveCYMERELHistory(value) before pushing the
                    // page.
                    this.m_threadStart = new ThreadStart(() => GetChildDocumentCYMERELServer(m_HistoryBrowseFileItem.ServerID, value, serviceName, true));
                }


                m_threadBrowse = new Thread(this.m_threadStart);
                m_threadBrowse.Name = "GetFolder";
                m_threadBrowse.Start();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds a DataDefaultScan in browse-file mode whose destination is the folder now shown
        /// and whose settings come from DefaultScanSetting, then switches to the default scan page
        /// with it.
        /// </summary>
        public void Scan(RENTAVEX.Entity.Scanner scanner)
        {
            DataDefaultScan data = new DataDefaultScan();
            data.Scanner = scanner;
            data.Mode = DEFAULT_SCAN_MODE.BROWSE_FILE;
            data.IsLogin = AppSettings.CreateInstance().StatusLogin;
            data.BrowseFolderData = m_HistoryBrowseFileItem.CreateDataScanToThisFolder();

            //using favorite setting for default scan

            data.SettingsData = MapItemFavoriteToDefault();

            // get setting favorite and set to page default scan
            SwitchPage.Current.SwitchDefaultScanner(data);          
        }

        /// <summary>
        /// Copies every field of the DefaultScanSetting singleton into a new ScanFavortiteItem,
        /// seeding factory defaults first when needed. If something throws, the item is returned as
        /// far as it was filled.
        /// </summary>
        public ScanFavortiteItem MapItemFavoriteToDefault()
        {
            ScanFavortiteItem favorite = new ScanFavortiteItem();
            try
            {
                //default setting
                if (string.IsNullOrEmpty(DefaultScanSetting.Instance.ColorSetting))
                {
                    SetUpSettingDefault();
                }

                // Favorite (capital F) is the shared settings source; favorite is the new item
                // returned.
                DefaultScanSetting Favorite = DefaultScanSetting.Instance;
                if (favorite == null)
                {
                    favorite = new ScanFavortiteItem();
                }
                if (favorite != null && Favorite != null)
                {
                    favorite.BlankPageRemovable = Favorite.BlankPageRemovable;
                    favorite.Brightness = Favorite.Brightness;
                    favorite.ColorSetting = Favorite.ColorSetting;
                    favorite.Contrast = Favorite.Contrast;
                    favorite.DocumentSize = Favorite.DocumentSize;
                    favorite.FileType = Favorite.FileType;
                    favorite.FileTypeOCR = Favorite.FileTypeOCR;
                    favorite.ImageEnhancement = Favorite.ImageEnhancement;
                    favorite.IsSaveEachFile = Favorite.IsSaveEachFile;
                    favorite.PDFPassword = Favorite.PDFPassword;
                    favorite.KindOfScanner = Favorite.KindOfScanner;
                    favorite.OCRLanguage = Favorite.OCRLanguage;
                    favorite.Resolution = Favorite.Resolution;
                    favorite.ScanSettingName = Favorite.ScanSettingName;
                    // Entries are added one by one to the new item's ServiceSaveFile list, after
                    // anything its constructor put there.
                    foreach (ItemService item in Favorite.ServiceSaveFile)
                    {
                        favorite.ServiceSaveFile.Add(item);
                    }
                }

            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            return favorite;
        }

        /// <summary>
        /// set up to default values
        /// </summary>
        public void SetUpSettingDefault()
        {
            try
            {
                string picture = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
                string path = System.IO.Path.Combine(picture, Constant.DEFAULT_FOLDER);

                //location
                string lang = BRATEVEXUtility.m_currentLanguageAndLocation;
                string location = string.Empty;
                if (!string.IsNullOrEmpty(lang))
                {
                    // Example: "en-US" splits into "en" and "US", giving Letter size; "ja-JP"
                    // gives "JP" and A4. A tag with no '-', such as "en", leaves location empty
                    // and so also gives A4.
                    string[] langArr = lang.Split(new char[] { '-' });// ex en-US, ja-JP
                    if (langArr.Length >= 2)
                    {
                        location = langArr[1];
                    }
                }

                DefaultScanSetting.Instance.BlankPageRemovable = Constant.OFF;
                DefaultScanSetting.Instance.OCRLanguage = Utility.GetOCRLanguage();
                DefaultScanSetting.Instance.ImageEnhancement = Constant.ON;
                DefaultScanSetting.Instance.Brightness = Constant.VALUE_ZERO;
                DefaultScanSetting.Instance.ColorSetting = "1";
                DefaultScanSetting.Instance.Contrast = Constant.VALUE_ZERO;

                // ToUpper lets a lowercase "us" match as well.
                if (location.ToUpper().Equals("US"))
                {
                    DefaultScanSetting.Instance.DocumentSize = Constant.PAGESIZE_LETTER;
                }
                else
                {
                    DefaultScanSetting.Instance.DocumentSize = Constant.PAGESIZE_A4;
                }
                DefaultScanSetting.Instance.FileTypeOCR = string.Empty;
                DefaultScanSetting.Instance.FileType = Constant.PDF;
                DefaultScanSetting.Instance.IsSaveEachFile = Constant.OFF;
                DefaultScanSetting.Instance.KindOfScanner = SCAN_PROPERTY.KIND.FLATBED.VALUE.ToString();
                DefaultScanSetting.Instance.Resolution = Constant.Dpi_300;
                DefaultScanSetting.Instance.ScanSettingName = LocalizeHelper.Content(LocalizeID.IDS_DEFAULTSCAN_TITLE);
                // Cleared first, so the list ends up with exactly one local save target.
                DefaultScanSetting.Instance.ServiceSaveFile.Clear();
                DefaultScanSetting.Instance.ServiceSaveFile.Add(new ItemService()
                {
                    Name = Constant.SERVICE_LOCAL,
                    PathName = path, 
                });

                // Saved so the values persist. If saving throws, the in-memory values stay set and
                // the error is only logged.
                DefaultScanSetting.SaveXMLFile();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        #region Internal Method (Get all data in local network)

        /// <summary>
        /// Lists the subfolders of directoryInfo as container items: id is the full path, and
        /// service is the parent's full path, or "" for a drive root. An out-of-memory error is
        /// rethrown so workers can report OUT_OF_MEMORY. Other errors are logged and leave the list
        /// empty.
        /// </summary>
        private void CreateListBrowseFileForFolder(DirectoryInfo directoryInfo, out List<Child> listBrowseFileItem)
        {
            listBrowseFileItem = new List<Child>();
            List<DirectoryInfo> listFile = new List<DirectoryInfo>();

            try
            {
                Utility.GetAllFolderInPath(directoryInfo, out listFile);

                listBrowseFileItem = listFile.Select(o => new Child
                {
                    id = o.FullName,
                    callevent = false,
                    check = false,
                    service = o.Parent == null ? "" : o.Parent.FullName,
                    location = m_HistoryBrowseFileItem.ServerName,
                    type = Constant.BROWSE_FILE_CONTAINER,
                    isLocal = true,
                    attributes = CreateAttributes(o)
                }).ToList<Child>();
            }
            catch (OutOfMemoryException ex)
            {
                LogCtrl.WritelogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Lists the top-level files of directoryInfo as document items, with the path in service;
        /// id is not set here. System files are always left out, and hidden ones are left out
        /// unless Utility.IsDisplayHiddenFile says to show them.
        /// </summary>
        private void CreateListBrowseFileForFile(DirectoryInfo directoryInfo, out List<Child> listBrowseFileItem)
        {
            listBrowseFileItem = new List<Child>();
            try
            {
                FileData[] listFile = FastDirectoryEnumerator.GetFiles(directoryInfo.FullName, "*", SearchOption.TopDirectoryOnly);
                if (listFile != null && listFile.Count() > 0)
                {
                    if (Utility.IsDisplayHiddenFile())
                    {
                        // Example: a file marked Hidden|Archive passes this filter, while
                        // Hidden|System does not.
                        listBrowseFileItem = listFile.Where(o => (o.Attributes& FileAttributes.System) != FileAttributes.System).Select(o => new Child
                        {
                            callevent = false,
                            check = false,
                            service = o.Path,
                            location = m_HistoryBrowseFileItem.ServerName,
                            type = Constant.BROWSE_FILE_DOCUMENT,
                            isLocal = true,
                            attributes = CreateAttributes(o)
                        }).ToList<Child>();
                    }
                    else
                    {
                        listBrowseFileItem = listFile.Where(o => (o.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden && (o.Attributes & FileAttributes.System) != FileAttributes.System).Select(o => new Child
                        {
                            callevent = false,
                            check = false,
                            service = o.Path,
                            location = m_HistoryBrowseFileItem.ServerName,
                            type = Constant.BROWSE_FILE_DOCUMENT,
                            isLocal = true,
                            attributes = CreateAttributes(o)
                        }).ToList<Child>();
                    }


                }
            }
            catch (OutOfMemoryException ex)
            {
                LogCtrl.WritelogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Builds the name/value attributes the grid shows, for DirectoryInfo, FileInfo or FileData
        /// input; any other type gives an empty list. Folders get no SIZE and an empty MEDIA_TYPE.
        /// The icon attribute holds the full path, and times are formatted with the current
        /// culture.
        /// </summary>
        private List<Attribute> CreateAttributes(object objectTemp)
        {
            List<Attribute> listAttributes = new List<Attribute>();

            try
            {
                if (objectTemp is DirectoryInfo)
                {
                    DirectoryInfo directory = (DirectoryInfo)objectTemp;
                    listAttributes.Add(new Attribute(":NAME:NAME", directory.Name));
                    listAttributes.Add(new Attribute(":UPDATED:UPDATED", directory.LastWriteTime.ToString()));
                    listAttributes.Add(new Attribute(":FILE_TYPE_ICON_MEDIUM:FILE_TYPE_ICON_MEDIUM", directory.FullName));
                    listAttributes.Add(new Attribute(":MEDIA_TYPE:MEDIA_TYPE", ""));
                }
                else if (objectTemp is FileInfo)
                {
                    FileInfo fileInfo = (FileInfo)objectTemp;
                    listAttributes.Add(new Attribute(":NAME:NAME", fileInfo.Name));
                    listAttributes.Add(new Attribute(":UPDATED:UPDATED", fileInfo.LastWriteTime.ToString()));
                    listAttributes.Add(new Attribute(":SIZE:SIZE", fileInfo.Length.ToString()));
                    listAttributes.Add(new Attribute(":FILE_TYPE_ICON_MEDIUM:FILE_TYPE_ICON_MEDIUM", fileInfo.FullName));
                    listAttributes.Add(new Attribute(":MEDIA_TYPE:MEDIA_TYPE", fileInfo.Extension));
                }
                else if (objectTemp is FileData)
                {
                    FileData fileInfo = (FileData)objectTemp;
                    listAttributes.Add(new Attribute(":NAME:NAME", fileInfo.Name));
                    listAttributes.Add(new Attribute(":UPDATED:UPDATED", fileInfo.LastWriteTime.ToString()));
                    listAttributes.Add(new Attribute(":SIZE:SIZE", fileInfo.Size.ToString()));
                    listAttributes.Add(new Attribute(":FILE_TYPE_ICON_MEDIUM:FILE_TYPE_ICON_MEDIUM", fileInfo.Path));
                    // GetExtension keeps the dot and only the last part, so "a.tar.gz" gives ".gz"
                    // and "readme" gives "". GetContentType expects that dotted form.
                    listAttributes.Add(new Attribute(":MEDIA_TYPE:MEDIA_TYPE", System.IO.Path.GetExtension(fileInfo.Name)));
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            return listAttributes;
        }

        /// <summary>
        /// Loads the root local folder. The wait below sets RequestCancel each second until the
        /// running worker finishes, then claims InitThreadCompleted. This method takes no lock for
        /// that.
        /// </summary>
        private void InitLocalNetwork(string path)
        {
            while (!m_HistoryBrowseFileItem.InitThreadCompleted)
            {
                m_HistoryBrowseFileItem.RequestCancel = true;
                LogCtrl.WritelogInfo(LogMessage.BROWSE_FILE_PAGE_CONTROL_STOP_THREAD);
                Thread.Sleep(1000);
            }

            BROWSEFILEERROR errorMode = BROWSEFILEERROR.SUCCESS;
            try
            {
                m_HistoryBrowseFileItem.InitThreadCompleted = false;
                m_HistoryBrowseFileItem.RequestCancel = false;

                DirectoryInfo directoryInfo = new DirectoryInfo(path);
                // On success the root page's container is refilled in place, Index returns to 0
                // and history is trimmed, unless a newer worker asked to cancel during the load.
                if (directoryInfo.Exists)
                {
                    GetDataLocalNetwork(m_HistoryBrowseFileItem.Current, directoryInfo);

                    if (!m_HistoryBrowseFileItem.RequestCancel)
                    {
                        m_HistoryBrowseFileItem.Index = 0;
                        m_HistoryBrowseFileItem.CheckRemoveHistory();
                        m_HistoryBrowseFileItem.ResetContent(true);
                    }
                }
                else
                {
                    // NameError keeps the folder's name for the error message shown with
                    // FOLDER_ERROR.
                    DataBrowseFile.Instance.NameError = directoryInfo.Name;
                    m_HistoryBrowseFileItem.ResetContent(false);
                    errorMode = BROWSEFILEERROR.FOLDER_ERROR;
                }
            }
            catch (OutOfMemoryException ex)
            {
                errorMode = BROWSEFILEERROR.OUT_OF_MEMORY;
                LogCtrl.WritelogError(ex);
            }
            catch (Exception ex)
            {
                errorMode = BROWSEFILEERROR.FOLDER_ERROR;
                LogCtrl.WritelogError(ex);
            }
            finally
            {
                // Set in finally so a failed load still lets waiting workers go on. A cancel
                // request overrides any earlier result.
                m_HistoryBrowseFileItem.InitThreadCompleted = true;
                if (m_HistoryBrowseFileItem.RequestCancel)
                    errorMode = BROWSEFILEERROR.REQUEST_CANCEL;
            }

            // loop when completed event has not been register yet
            while (this.OnLoadDocumentComplete == null)
            {
                Thread.Sleep(500);
            }

            if (this.OnLoadDocumentComplete != null)
            {
                this.OnLoadDocumentComplete(errorMode);
            }
        }

        /// <summary>
        /// Fills browseFile from one folder. Files are set as the children first, then the folder
        /// list is passed to Container.Add. Every child's location is set to the history's
        /// ServerName, and the page's ServerID becomes the folder's full path. Errors other than
        /// out-of-memory are logged and leave the page partly filled.
        /// </summary>
        private void GetDataLocalNetwork(BrowseFilePage browseFile, DirectoryInfo directoryInfo)
        {
            List<Child> list;
            try
            {
                list = new List<Child>();
                CreateListBrowseFileForFile(directoryInfo, out list);
                browseFile.Container.Clear();
                browseFile.Container.children = list;

                CreateListBrowseFileForFolder(directoryInfo, out list);
                browseFile.Container.Add(list);

                browseFile.ServerName = m_HistoryBrowseFileItem.ServerName;
                browseFile.Container.children.ForEach(o => o.location = m_HistoryBrowseFileItem.ServerName);
                browseFile.ServerID = directoryInfo.FullName;
            }
            catch (OutOfMemoryException ex)
            {
                LogCtrl.WritelogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Records searchValue as the latest search, then waits for the running worker. If another
        /// search changes SearchValue meanwhile, this one sets RequestCancel and returns false.
        /// </summary>
        private bool CheckInitDataWhenThread(string searchValue)
        {
            m_HistoryBrowseFileItem.SearchValue = searchValue;
            while (!m_HistoryBrowseFileItem.InitThreadCompleted)
            {
                // Example: a search for "a" is waiting when one for "ab" starts; "ab" stores its
                // text, so on its next poll the "a" thread sees the mismatch and drops out without
                // raising any event.
                if (!m_HistoryBrowseFileItem.SearchValue.Equals(searchValue))
                {
                    m_HistoryBrowseFileItem.RequestCancel = true;
                    return false;
                }
                Thread.Sleep(1000);
            }

            return true;
        }

        /// <summary>
        /// Searches the current folder and its subfolders for matching files and, unless cancelled,
        /// pushes the results as a new history page and makes it current.
        /// </summary>
        private void SearchFileAndFolder(string searchValue)
        {
            bool checkSuccess = CheckInitDataWhenThread(searchValue);
            if (!checkSuccess)
            {
                return;
            }

            BROWSEFILEERROR errorMode = BROWSEFILEERROR.SUCCESS;
            try
            {
                m_HistoryBrowseFileItem.InitThreadCompleted = false;
                m_HistoryBrowseFileItem.RequestCancel = false;

                DirectoryInfo directoryInfo = new DirectoryInfo(m_HistoryBrowseFileItem.Current.ServerID);
                if (directoryInfo.Exists)
                {
                    BrowseFilePage browseFile = new BrowseFilePage();
                    browseFile.ServerName = m_HistoryBrowseFileItem.ServerName;

                    // RequestCancel is passed by ref, so the callee works on the field itself
                    // rather than a copy.
                    List<Child> listFileSearch = SearchFileItemInDirectory(searchValue.ToLower(), directoryInfo,
                        ref m_HistoryBrowseFileItem.RequestCancel);

                    if (!m_HistoryBrowseFileItem.RequestCancel)
                    {

                        browseFile.Container.children = listFileSearch;
                        browseFile.ServerID = directoryInfo.FullName;

                        // The result page is appended and Index moved to it, so going back returns
                        // to the folder that was searched.
                        m_HistoryBrowseFileItem.Add(browseFile);

                        m_HistoryBrowseFileItem.Index = m_HistoryBrowseFileItem.ListHistory.Count - 1;
                        m_HistoryBrowseFileItem.ResetContent(true);
                    }
                }
                else
                {
                    // A folder that no longer exists empties the current page and records its name
                    // for the error message.
                    m_HistoryBrowseFileItem.Current.Container.Clear();
                    DataBrowseFile.Instance.NameError = directoryInfo.Name;
                    errorMode = BROWSEFILEERROR.FOLDER_ERROR;
                    m_HistoryBrowseFileItem.ResetContent(false);
                }
            }
            catch (OutOfMemoryException ex)
            {
                errorMode = BROWSEFILEERROR.OUT_OF_MEMORY;
                LogCtrl.WritelogError(ex);
            }
            catch (Exception ex)
            {
                errorMode = BROWSEFILEERROR.FOLDER_ERROR;
                LogCtrl.WritelogError(ex);
            }

            m_HistoryBrowseFileItem.InitThreadCompleted = true;
            // Only a cancel caused by a newer search with different text is reported as
            // REQUEST_CANCEL. A cancel from a navigation while SearchValue is unchanged still
            // reports the search's own result.
            if (m_HistoryBrowseFileItem.RequestCancel && !m_HistoryBrowseFileItem.SearchValue.Equals(searchValue))
            {
                errorMode = BROWSEFILEERROR.REQUEST_CANCEL;
            }

            if (this.OnLoadDocumentComplete != null)
            {
                this.OnLoadDocumentComplete(errorMode);
            }
        }

        /// <summary>
        /// Maps matching files found under directoryInfo to document items, with both id and
        /// service set to the full path. Location is the file's folder, or the history's ServerName
        /// when the folder name is empty. Non-memory errors give an empty list.
        /// </summary>
        private List<Child> SearchFileItemInDirectory(string searchValue, DirectoryInfo directoryInfo, ref bool requestCancel)
        {
            List<Child> listBrowseFileItem = new List<Child>();

            List<FileInfo> listSearch = new List<FileInfo>();

            try
            {
                listSearch = Utility.GetAllFileInPathAndSubPath(directoryInfo, searchValue, Utility.IsDisplayHiddenFile(), ref requestCancel);

                listBrowseFileItem = listSearch.Select(item => new Child
                {
                    callevent = false,
                    check = false,
                    id = item.FullName,
                    type = Constant.BROWSE_FILE_DOCUMENT,
                    service = item.FullName,
                    location = string.IsNullOrEmpty(item.DirectoryName) ? m_HistoryBrowseFileItem.ServerName : item.DirectoryName,
                    isLocal = true,
                    attributes = CreateAttributes(item)
                }).ToList<Child>();

                return listBrowseFileItem;
            }
            catch (OutOfMemoryException ex)
            {
                LogCtrl.WritelogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return listBrowseFileItem;
            }
        }

        /// <summary>
        /// Maps the matching folders found under directoryInfo to container items, with the same
        /// id, service and location rules as CreateListBrowseFileForFolder.
        /// </summary>
        private List<Child> SearchFolderItemInDirectory(string searchValue, DirectoryInfo directoryInfo)
        {
            List<Child> listBrowseFileItem = new List<Child>();
            List<DirectoryInfo> listSearch = new List<DirectoryInfo>();

            try
            {
                listSearch = Utility.GetAllFoderAndSubFolderInPath(directoryInfo, searchValue);

                listBrowseFileItem = listSearch.Select(item => new Child
                {
                    callevent = false,
                    check = false,
                    id = item.FullName,
                    type = Constant.BROWSE_FILE_CONTAINER,
                    service = (item.Parent == null) ? "" : item.Parent.FullName,
                    location = m_HistoryBrowseFileItem.ServerName,
                    isLocal = true,
                    attributes = CreateAttributes(item)
                }).ToList<Child>();
            }
            catch (OutOfMemoryException ex)
            {
                LogCtrl.WritelogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            return listBrowseFileItem;
        }

        /// <summary>
        /// Opens a local subfolder as a new history page. The wait and the claim of
        /// InitThreadCompleted happen together under m_GateLock, so two child loads cannot both see
        /// the flag free and both claim it.
        /// </summary>
        private void GetChildDocument(string id)
        {
            lock (m_GateLock)
            {
                while (!m_HistoryBrowseFileItem.InitThreadCompleted)
                {
                    m_HistoryBrowseFileItem.RequestCancel = true;
                    LogCtrl.WritelogInfo(LogMessage.BROWSE_FILE_PAGE_CONTROL_GET_CHILD_DOCUMENT);
                    Thread.Sleep(1000);
                }
                m_HistoryBrowseFileItem.InitThreadCompleted = false;
            }

            BROWSEFILEERROR errorMode = BROWSEFILEERROR.SUCCESS;
            try
            {
                m_HistoryBrowseFileItem.InitThreadCompleted = false;
                m_HistoryBrowseFileItem.RequestCancel = false;

                DirectoryInfo directoryInfo = new DirectoryInfo(id);
                // The folder is loaded only when the Read-rights check passes and the folder
                // exists; otherwise the result is FOLDER_ERROR.
                if (Utility.CheckAccessControlType(directoryInfo, FileSystemRights.Read) && directoryInfo.Exists)
                {
                    BrowseFilePage browseFile = new BrowseFilePage();
                    GetDataLocalNetwork(browseFile, directoryInfo);

                    if (!m_HistoryBrowseFileItem.RequestCancel)
                    {
                        // The new page is appended and made current only when no cancel arrived
                        // during the load.
                        m_HistoryBrowseFileItem.Add(browseFile);
                        m_HistoryBrowseFileItem.Index = m_HistoryBrowseFileItem.ListHistory.Count - 1;
                        m_HistoryBrowseFileItem.ResetContent(true);
                    }
                }
                else
                {
                    errorMode = BROWSEFILEERROR.FOLDER_ERROR;
                    m_HistoryBrowseFileItem.ResetContent(false);
                }
            }
            catch (OutOfMemoryException ex)
            {
                errorMode = BROWSEFILEERROR.OUT_OF_MEMORY;
                LogCtrl.WritelogError(ex);
            }
            catch (Exception ex)
            {
                errorMode = BROWSEFILEERROR.FOLDER_ERROR;
                LogCtrl.WritelogError(ex);
            }

            m_HistoryBrowseFileItem.InitThreadCompleted = true;
            if (m_HistoryBrowseFileItem.RequestCancel)
            {
                errorMode = BROWSEFILEERROR.REQUEST_CANCEL;
            }
            if (this.OnLoadDocumentComplete != null)
            {
                this.OnLoadDocumentComplete(errorMode);
            }
        }

        /// <summary>
        /// Reloads the current local folder into a throwaway page, then moves only its Container
        /// onto the current history page, so the history position and the page's other fields stay
        /// as they were.
        /// </summary>
        private void GetCurrentDocument()
        {
            while (!m_HistoryBrowseFileItem.InitThreadCompleted)
            {
                m_HistoryBrowseFileItem.RequestCancel = true;
                LogCtrl.WritelogInfo(LogMessage.BROWSE_FILE_PAGE_CONTROL_GET_CURRENT_DOCUMENT);
                Thread.Sleep(1000);
            }

            BROWSEFILEERROR errorMode = BROWSEFILEERROR.SUCCESS;
            try
            {
                m_HistoryBrowseFileItem.InitThreadCompleted = false;
                m_HistoryBrowseFileItem.RequestCancel = false;

                string path = m_HistoryBrowseFileItem.Current.ServerID;
                DirectoryInfo directoryInfo = new DirectoryInfo(path);
                if (directoryInfo.Exists)
                {
                    BrowseFilePage browseFile = new BrowseFilePage();
                    GetDataLocalNetwork(browseFile, directoryInfo);

                    if (!m_HistoryBrowseFileItem.RequestCancel)
                    {
                        // Swapped in only when not cancelled, so a cancelled reload leaves the
                        // previous listing in place.
                        m_HistoryBrowseFileItem.Current.Container = browseFile.Container;
                        m_HistoryBrowseFileItem.ResetContent(true);
                    }
                }
                else
                {
                    // A missing folder clears the current page and records its name for the error
                    // message.
                    DataBrowseFile.Instance.NameError = directoryInfo.Name;
                    m_HistoryBrowseFileItem.Current.Container.Clear();
                    errorMode = BROWSEFILEERROR.FOLDER_ERROR;
                    m_HistoryBrowseFileItem.ResetContent(false);
                }
            }
            catch (OutOfMemoryException ex)
            {
                errorMode = BROWSEFILEERROR.OUT_OF_MEMORY;
                LogCtrl.WritelogError(ex);
            }
            catch (Exception ex)
            {
                errorMode = BROWSEFILEERROR.FOLDER_ERROR;
                LogCtrl.WritelogError(ex);
            }

            m_HistoryBrowseFileItem.InitThreadCompleted = true;
            if (m_HistoryBrowseFileItem.RequestCancel)
            {
                errorMode = BROWSEFILEERROR.REQUEST_CANCEL;
            }
            if (this.OnLoadDocumentComplete != null)
            {
                this.OnLoadDocumentComplete(errorMode);
            }
        }
        #endregion

        #region cloud access

        /// <summary>
        /// Fetches the listing for browseFile's ServerID and FolderCurrentId through
        /// DocHubManagerCtrl and fills its container. On failure the error text is compared exactly
        /// against the known constants, and anything else counts as NETWORK_ERROR.
        /// </summary>
        private BROWSEFILEERROR GetDataCYMERELServer(BrowseFilePage browseFile)
        {
            BROWSEFILEERROR errorMode = BROWSEFILEERROR.SUCCESS;
            try
            {
                ClouldResult<ListContainer> clouldResult = new ClouldResult<ListContainer>();
                string errorData = string.Empty;

                DocHubManagerCtrl.GetDocuments(browseFile.ServerID, browseFile.FolderCurrentId, out clouldResult, out errorData);
                if (clouldResult.IsSuccess)
                {
                    browseFile.Container = clouldResult.ReadObject();
                    // Every child gets the history's ServerName as its location.
                    browseFile.Container.children.ForEach(o => o.location = m_HistoryBrowseFileItem.ServerName);
                }
                else
                {
                    if (errorData.Equals(Constant.USER_PASS_INCORRECT))
                    {
                        errorMode = BROWSEFILEERROR.USER_PASS_INCORRECT;
                    }
                    else if (errorData.Equals(Constant.NO_SUCH_RESOURCE))
                    {
                        errorMode = BROWSEFILEERROR.NO_SUCH_RESOURCE;
                    }
                    else
                    {
                        errorMode = BROWSEFILEERROR.NETWORK_ERROR;
                    }
                }
            }
            catch (Exception ex)
            {
                errorMode = BROWSEFILEERROR.NETWORK_ERROR;
                LogCtrl.WritelogError(ex);
            }
            return errorMode;
        }

        /// <summary>
        /// Loads the root page of the remote service. Like InitLocalNetwork it waits without the
        /// lock, setting RequestCancel each second until the running worker ends.
        /// </summary>
        private void InitCYMERELServer()
        {
            while (!m_HistoryBrowseFileItem.InitThreadCompleted)
            {
                m_HistoryBrowseFileItem.RequestCancel = true;
                LogCtrl.WritelogInfo(LogMessage.BROWSE_FILE_PAGE_CONTROL_INIT_CSBSEVER);
                Thread.Sleep(1000);
            }

            try
            {
                m_HistoryBrowseFileItem.InitThreadCompleted = false;
                m_HistoryBrowseFileItem.RequestCancel = false;

                BROWSEFILEERROR errorMode = GetDataCYMERELServer(m_HistoryBrowseFileItem.Current);
                // The view is reset only on success with no cancel. A failed fetch leaves the
                // content cleared and reports its error.
                if (!m_HistoryBrowseFileItem.RequestCancel && errorMode == BROWSEFILEERROR.SUCCESS)
                {
                    m_HistoryBrowseFileItem.ResetContent(true);
                }

                m_HistoryBrowseFileItem.InitThreadCompleted = true;
                if (m_HistoryBrowseFileItem.RequestCancel)
                    errorMode = BROWSEFILEERROR.REQUEST_CANCEL;

                // Unlike the local init, this does not wait for a handler to be attached.
                if (this.OnLoadDocumentComplete != null)
                {
                    this.OnLoadDocumentComplete(errorMode);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Searches the whole remote service from the root container and replaces the given page's
        /// children with the results in place. No new history page is pushed; Index goes back to 0
        /// after CheckRemoveHistory.
        /// </summary>
        private void SearchCYMERELServer(BrowseFilePage browseFile, string searchValue)
        {
            bool checkSuccess = CheckInitDataWhenThread(searchValue);
            if (!checkSuccess)
            {
                return;
            }

            BROWSEFILEERROR errorMode = BROWSEFILEERROR.SUCCESS;
            try
            {
                m_HistoryBrowseFileItem.InitThreadCompleted = false;
                m_HistoryBrowseFileItem.RequestCancel = false;

                // '&' is escaped first. If it came second, the '&' produced by escaping the quote
                // would be escaped again (for example "'" would become "&#x26;#x27;" instead of
                // "&#x27;").
                string search = searchValue.Replace("&", "&#x26;");
                search = search.Replace("'", "&#x27;");

                if (errorMode != BROWSEFILEERROR.BAD_VALUE)
                {
                    ClouldResult<SearchResult> clouldResult = new ClouldResult<SearchResult>();
                    // Success needs both the returned SEARCHERROR and the result's own IsSuccess
                    // flag.
                    SEARCHERROR errorCode = DocHubManagerCtrl.SearchDocuments(browseFile.ServerID, "CYMEREL_ROOT_CONTAINER",
                        search, out clouldResult
                       );

                    // A cancel that arrives during the remote call discards the result without
                    // touching the page or calling ResetContent.
                    if (!m_HistoryBrowseFileItem.RequestCancel)
                    {
                        if (clouldResult.IsSuccess && errorCode == SEARCHERROR.SUCCESS)
                        {
                            SearchResult searchResult = clouldResult.ReadObject();
                            if (!m_HistoryBrowseFileItem.RequestCancel)
                            {

                                if (searchResult != null && !m_HistoryBrowseFileItem.RequestCancel)
                                {
                                    // Cleared before adding, so results never mix with the earlier
                                    // listing, and each result is stamped with the server name.
                                    browseFile.Container.children.Clear();
                                    browseFile.Container.children.AddRange(searchResult.results);
                                    browseFile.Container.children.ForEach(o => o.location = m_HistoryBrowseFileItem.ServerName);
                                }

                                // The history is reset to its first page even when searchResult
                                // was null, which leaves the page's old children in place.
                                m_HistoryBrowseFileItem.Index = 0;
                                m_HistoryBrowseFileItem.CheckRemoveHistory();
                                m_HistoryBrowseFileItem.ResetContent(true);
                            }
                        }
                        else
                        {
                            // On failure the page is emptied and the SEARCHERROR is mapped; any
                            // code without its own case becomes NETWORK_ERROR.
                            browseFile.Container.children.Clear();

                            switch (errorCode)
                            {
                                case SEARCHERROR.USER_PASS_INCORRECT:
                                    errorMode = BROWSEFILEERROR.USER_PASS_INCORRECT;
                                    break;
                                case SEARCHERROR.NO_SUCH_RESOURCE:
                                    errorMode = BROWSEFILEERROR.NO_SUCH_RESOURCE;
                                    break;
                                case SEARCHERROR.TIMEOUT_ERROR:
                                    errorMode = BROWSEFILEERROR.TIMEOUT_ERROR;
                                    break;
                                default:
                                    errorMode = BROWSEFILEERROR.NETWORK_ERROR;
                                    break;
                            }
                            m_HistoryBrowseFileItem.ResetContent(false);
                        }
                    }
                }
                else
                {
                    browseFile.Container.children.Clear();
                    m_HistoryBrowseFileItem.ResetContent(false);
                }
            }
            catch (Exception ex)
            {
                errorMode = BROWSEFILEERROR.NETWORK_ERROR;
                LogCtrl.WritelogError(ex);
            }

            m_HistoryBrowseFileItem.InitThreadCompleted = true;
            if (m_HistoryBrowseFileItem.RequestCancel && !m_HistoryBrowseFileItem.SearchValue.Equals(searchValue))
            {
                errorMode = BROWSEFILEERROR.REQUEST_CANCEL;
            }
            if (this.OnLoadDocumentComplete != null)
            {
                this.OnLoadDocumentComplete(errorMode);
            }
        }

        /// <summary>
        /// Fetches a remote folder by service and id and pushes it as a new history page named
        /// serviceName, or "\\" when the name is empty. isRemoveHistory is true only on the
        /// GetFolder path.
        /// </summary>
        private void GetChildDocumentCYMERELServer(string service, string id, string serviceName, bool isRemoveHistory)
        {
            // This waits for the running load to finish, telling it to cancel each second. Only
            // then does this request take the gate, so two loads never write history at once.
            lock (m_GateLock)
            {
                while (!m_HistoryBrowseFileItem.InitThreadCompleted)
                {
                    m_HistoryBrowseFileItem.RequestCancel = true;
                    LogCtrl.WritelogInfo(LogMessage.BROWSE_FILE_PAGE_CONTROL_GET_CHILD_DOCUMENT_CSBSEVER);
                    Thread.Sleep(1000);
                }
                m_HistoryBrowseFileItem.InitThreadCompleted = false;
            }

            string error = string.Empty;
            BROWSEFILEERROR errorMode = BROWSEFILEERROR.SUCCESS;
            try
            {
                m_HistoryBrowseFileItem.InitThreadCompleted = false;
                m_HistoryBrowseFileItem.RequestCancel = false;

                ClouldResult<ListContainer> clouldResult = new ClouldResult<ListContainer>();
                DocHubManagerCtrl.GetDocuments(service, id, out clouldResult, out error);

                // A cancel that arrives during the fetch discards the result: no page is pushed,
                // ResetContent is not called, and REQUEST_CANCEL is reported.
                if (!m_HistoryBrowseFileItem.RequestCancel)
                {
                    if (clouldResult.IsSuccess && !m_HistoryBrowseFileItem.RequestCancel)
                    {
                        BrowseFilePage browseFile = new BrowseFilePage();
                        browseFile.ServerID = service;
                        browseFile.FolderCurrentId = id;
                        browseFile.ServerName = (string.IsNullOrEmpty(serviceName) ? "\\" : serviceName);
                        browseFile.BrowseFileType = BROWSEFILETYPE.CSBSERVICE;

                        browseFile.Container = clouldResult.ReadObject();
                        // Location comes from the first history page's ServerName, so items at
                        // every depth show the root service name.
                        browseFile.Container.children.ForEach(o => o.location = m_HistoryBrowseFileItem.ListHistory[0].ServerName);
                        LogCtrl.WritelogDebug("Item selected: " + browseFile.ServerName + " , total items in there: " + browseFile.Container.children.Count);

                        if (isRemoveHistory)
                        {
                            // Lets CheckRemoveCYMERELHistory trim the history for this id before
                            // the page is pushed again.
                            m_HistoryBrowseFileItem.CheckRemoveCYMERELHistory(id);
                        }
                        m_HistoryBrowseFileItem.Add(browseFile);

                        // The new page is appended last and becomes current.
                        m_HistoryBrowseFileItem.Index = m_HistoryBrowseFileItem.ListHistory.Count - 1;
                        m_HistoryBrowseFileItem.ResetContent(true);
                    }
                    else
                    {
                        // Checks run in this order. Empty text means NETWORK_ERROR; the
                        // service-header message means FOLDER_ERROR; then come credentials and
                        // missing resources, and any other text means ERRORS_FROM_SERVICE.
                        if (string.IsNullOrEmpty(error))
                        {
                            errorMode = BROWSEFILEERROR.NETWORK_ERROR;
                        }
                        else if (error.Equals(MessageID.MSG_ERRORS_FROM_SERVICE_HEADER))
                        {
                            errorMode = BROWSEFILEERROR.FOLDER_ERROR;
                        }
                        else if (error.Equals(Constant.USER_PASS_INCORRECT))
                        {
                            errorMode = BROWSEFILEERROR.USER_PASS_INCORRECT;
                        }
                        else if (error.Equals(Constant.NO_SUCH_RESOURCE))
                        {
                            errorMode = BROWSEFILEERROR.NO_SUCH_RESOURCE;
                        }
                        else
                        {
                            errorMode = BROWSEFILEERROR.ERRORS_FROM_SERVICE;
                        }
                        m_HistoryBrowseFileItem.ResetContent(false);
                    }
                }
            }
            catch (Exception ex)
            {
                errorMode = BROWSEFILEERROR.NETWORK_ERROR;
                LogCtrl.WritelogError(ex);
            }

            m_HistoryBrowseFileItem.InitThreadCompleted = true;
            if (m_HistoryBrowseFileItem.RequestCancel)
            {
                errorMode = BROWSEFILEERROR.REQUEST_CANCEL;
            }

            if (this.OnLoadDocumentComplete != null)
            {
                this.OnLoadDocumentComplete(errorMode);
            }
        }

        /// <summary>
        /// Reloads the current remote page in place. The wait loop takes no lock and writes no log
        /// while polling.
        /// </summary>
        private void GetCurrentDocumentCYMERELServer()
        {
            string error = string.Empty;

            while (!m_HistoryBrowseFileItem.InitThreadCompleted)
            {
                m_HistoryBrowseFileItem.RequestCancel = true;
                Thread.Sleep(1000);
            }

            BROWSEFILEERROR errorMode = BROWSEFILEERROR.SUCCESS;
            try
            {
                m_HistoryBrowseFileItem.InitThreadCompleted = false;
                m_HistoryBrowseFileItem.RequestCancel = false;

                // The history's own current page is changed directly rather than a copy.
                BrowseFilePage browseFile = m_HistoryBrowseFileItem.Current;
                ClouldResult<ListContainer> clouldResult = new ClouldResult<ListContainer>();
                DocHubManagerCtrl.GetDocuments(browseFile.ServerID, browseFile.FolderCurrentId, out clouldResult, out error);

                if (!m_HistoryBrowseFileItem.RequestCancel)
                {
                    if (clouldResult.IsSuccess)
                    {
                        // The new container replaces the old one only when the fetch succeeded and
                        // no cancel arrived during it.
                        browseFile.Container = clouldResult.ReadObject();
                        browseFile.Container.children.ForEach(o => o.location = m_HistoryBrowseFileItem.ServerName);
                        m_HistoryBrowseFileItem.ResetContent(true);
                    }
                    else
                    {
                        browseFile.Container.Clear();
                        // The same order as in GetChildDocumentCYMERELServer is used. Only this
                        // refresh also stores the server's display name for the error message and
                        // passes the raw error text to the handler.
                        if (string.IsNullOrEmpty(error))
                        {
                            errorMode = BROWSEFILEERROR.NETWORK_ERROR;
                        }
                        else if (error.Equals(MessageID.MSG_ERRORS_FROM_SERVICE_HEADER))
                        {
                            errorMode = BROWSEFILEERROR.FOLDER_ERROR;
                        }
                        else if (error.Equals(Constant.USER_PASS_INCORRECT))
                        {
                            errorMode = BROWSEFILEERROR.USER_PASS_INCORRECT;
                        }
                        else if (error.Equals(Constant.NO_SUCH_RESOURCE))
                        {
                            errorMode = BROWSEFILEERROR.NO_SUCH_RESOURCE;
                        }
                        else
                        {
                            errorMode = BROWSEFILEERROR.ERRORS_FROM_SERVICE;
                        }
                        // DisplaySeverName is stored for the error message.
                        DataBrowseFile.Instance.NameError = browseFile.DisplaySeverName;
                        m_HistoryBrowseFileItem.ResetContent(false);
                    }
                }
            }
            catch (Exception ex)
            {
                errorMode = BROWSEFILEERROR.NETWORK_ERROR;
                LogCtrl.WritelogError(ex);
            }

            m_HistoryBrowseFileItem.InitThreadCompleted = true;
            if (m_HistoryBrowseFileItem.RequestCancel)
            {
                errorMode = BROWSEFILEERROR.REQUEST_CANCEL;
            }
            if (this.OnLoadDocumentComplete != null)
            {
                // This is the only browse worker that passes the raw error text to the handler.
                this.OnLoadDocumentComplete(errorMode, error);
            }
        }

        /// <summary>
        /// Reads the "Content Type" value under the extension's key in HKEY_CLASSES_ROOT; the
        /// extension must include the dot, such as ".pdf". An empty extension, a missing key or
        /// value, or any error gives "application/unknown".
        /// </summary>
        private string GetContentType(string extension)
        {
            string mimeType = "application/unknown";
            try
            {
                if (!string.IsNullOrEmpty(extension))
                {
                    RegistryKey regKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(extension);
                    if (regKey != null && regKey.GetValue("Content Type") != null)
                    {
                        mimeType = regKey.GetValue("Content Type").ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            return mimeType;
        }

        /// <summary>
        /// Uploads one file to each target page's ServerID and FolderCurrentId in list order, on
        /// the caller's thread, and stops at the first failure. Example: with three targets where
        /// the second fails with NO_SUCH_RESOURCE, the third is skipped and the handler gets
        /// NO_SUCH_RESOURCE with the second attempt's error text. An empty list reports SUCCESS.
        /// </summary>
        public void UploadAllFile(string filePath, List<BrowseFilePage> listServiceSave, string fileName, string extension)
        {
            string error = string.Empty;
            BROWSEFILEERROR errorMode = BROWSEFILEERROR.SUCCESS;
            try
            {
                foreach (BrowseFilePage browseFilePage in listServiceSave)
                {
                    errorMode = UploadFile(filePath, browseFilePage.ServerID, browseFilePage.FolderCurrentId, fileName, extension, out error);
                    if (errorMode != BROWSEFILEERROR.SUCCESS)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                errorMode = BROWSEFILEERROR.UPLOAD;
                LogCtrl.WritelogError(ex);
            }

            // Not reported while a browse worker's cancel request is pending.
            if (this.OnExcuteFunctionComplete != null && !m_HistoryBrowseFileItem.RequestCancel)
            {
                this.OnExcuteFunctionComplete(errorMode, error);
            }
        }

        /// <summary>
        /// Uploads a single file. It checks first that some network interface is up, then builds
        /// the folder's upload URL and posts the file with no extra form fields and a MIME type
        /// taken from the extension. Failure text is mapped like the browse errors, with unknown
        /// text becoming NETWORK_ERROR and exceptions becoming UPLOAD.
        /// </summary>
        private BROWSEFILEERROR UploadFile(string filePath, string serverID, string folderID, string fileName, string extension, out string error)
        {
            error = string.Empty;
            BROWSEFILEERROR errorMode = BROWSEFILEERROR.SUCCESS;
            try
            {
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    errorMode = BROWSEFILEERROR.NETWORK_ERROR;
                }

                if (errorMode == BROWSEFILEERROR.SUCCESS)
                {
                    string uploadUrl = DocHubManagerCtrl.CreateUploadUrl(serverID, folderID);
                    Dictionary<string, string> values = new Dictionary<string, string>();

                    bool sucesss = DocHubManagerCtrl.UploadFile(uploadUrl, values, fileName, GetContentType(extension), filePath, out error);
                    if (!sucesss)
                    {
                        if (error.Equals(Constant.USER_PASS_INCORRECT))
                        {
                            errorMode = BROWSEFILEERROR.USER_PASS_INCORRECT;
                        }
                        else if (error.Equals(Constant.NO_SUCH_RESOURCE))
                        {
                            errorMode = BROWSEFILEERROR.NO_SUCH_RESOURCE;
                        }
                        else
                        {
                            errorMode = BROWSEFILEERROR.NETWORK_ERROR;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                errorMode = BROWSEFILEERROR.UPLOAD;
            }
            return errorMode;
        }
        #endregion

        #region Copy

        /// <summary>
        /// Copies a local file into the folder path on the caller's thread.
        /// Utility.CreateDownloadFileName may change fileName through ref to give a name for that
        /// folder. Argument, access and IO exceptions report FILE_ERROR; any other exception
        /// reports COPY.
        /// </summary>
        public void CopyLocalFile(string inputFile, string path)
        {
            BROWSEFILEERROR errorMode = BROWSEFILEERROR.SUCCESS;
            uint errorCode = 0;
            try
            {
                m_CopyFile = new CopyFileUtils();

                string fileName = string.Empty;
                FileInfo fileInfo = new FileInfo(inputFile);
                fileName = fileInfo.Name;
                Utility.CreateDownloadFileName(ref fileName, path);

                // The destination is built by string concatenation; Path.Combine with one argument
                // returns that string unchanged.
                if (!m_CopyFile.Copy(fileInfo.FullName, System.IO.Path.Combine(path + Constant.DEFAULT_SCAN_DOUBLE_S + fileName), true, false, out errorCode))
                {
                    // A failed copy's numeric code is turned into a category, and both values are
                    // logged.
                    errorMode = SwitchCopyError(errorCode);

                    LogCtrl.WritelogInfo(string.Format(LogMessage.BROWSE_FILE_PAGE_CONTROL_COPY_FILE, errorCode, errorMode));
                }
            }
            catch (ArgumentException ex)
            {
                LogCtrl.WritelogError(ex);
                errorMode = BROWSEFILEERROR.FILE_ERROR;
            }
            catch (UnauthorizedAccessException ex)
            {
                LogCtrl.WritelogWarning(ex);
                errorMode = BROWSEFILEERROR.FILE_ERROR;
            }
            catch (IOException ex)
            {
                LogCtrl.WritelogError(ex);
                errorMode = BROWSEFILEERROR.FILE_ERROR;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                errorMode = BROWSEFILEERROR.COPY;
            }

            if (this.OnExcuteFunctionComplete != null && !m_HistoryBrowseFileItem.RequestCancel)
            {
                this.OnExcuteFunctionComplete(errorMode, string.Empty);
            }
        }

        /// <summary>
        /// Sorts the numeric codes returned by CopyFileUtils.Copy into BROWSEFILEERROR categories;
        /// 0 is success, and any code not listed becomes COPY. Example: 112 gives
        /// COPY_ERROR_DISK_FULL, and 7 gives COPY.
        /// </summary>
        private BROWSEFILEERROR SwitchCopyError(uint errorCode)
        {
            switch (errorCode)
            {
                case 0:
                    return BROWSEFILEERROR.SUCCESS;
                case 2:
                    return BROWSEFILEERROR.FILE_ERROR;
                case 5:
                case 3:
                case 80:
                    return BROWSEFILEERROR.FOLDER_ERROR;
                case 65:
                case 1233:
                case 1230:
                case 1231:
                case 1232:
                case 54:
                case 1229:
                    return BROWSEFILEERROR.NETWORK_ERROR;
                case 112:
                case 39:
                    return BROWSEFILEERROR.COPY_ERROR_DISK_FULL;
                case 1235:
                    return BROWSEFILEERROR.REQUEST_CANCEL;
                default:
                    return BROWSEFILEERROR.COPY;
            }
        }

        #endregion

        #region Email attach file

        /// <summary>
        /// Prepares one local file as an email attachment. If the file name or its folder path
        /// changes under Utility.ConvertStringToASCII, the file is first copied into the temp email
        /// folder. The handler then gets the path to attach, mapped to the ASCII name, and learns
        /// whether a temporary copy was made.
        /// </summary>
        public void CallEmail(Child child)
        {
            Thread.Sleep(500);
            string pathTemp = Utility.GetAllUserPath(Utility.GetFolderTemp(Constant.FOLDER_TEMP_EMAIL));
            string fileName = System.IO.Path.GetFileName(child.service);//abcXYZ!.pdf
            // Replace removes every occurrence of the name. Example: service "D:\a\b.pdf" gives
            // fileName "b.pdf" and path "D:\a\".
            string path = child.service.Replace(fileName, "");//D:\folder\con\
            string fileConvert = Utility.ConvertStringToASCII(fileName);//abcXYZA.pdf khong dau
            // Kept in a shared Utility field as well, where other code can read the original name.
            Utility.m_EmailAttachFileName = fileName;
            string explorerFileName = fileName;
            string error = string.Empty;
            uint errorCode = 0;
            bool isCopyFile = false;
            Dictionary<string, string> dataSend = new Dictionary<string, string>();
            BROWSEFILEERROR errorMode = BROWSEFILEERROR.SUCCESS;
            try
            {
                if (!Directory.Exists(pathTemp))
                {
                    Directory.CreateDirectory(pathTemp);
                }

                // A name whose converted form differs is copied under its original name, taken
                // from m_EmailAttachFileName.
                if (!fileConvert.Equals(fileName))
                {
                    explorerFileName = Utility.m_EmailAttachFileName;
                    isCopyFile = true;
                }

                string folderPath = Utility.ConvertStringToASCII(path);
                // A folder path that changes under conversion also forces the temp copy, even when
                // the file name itself is plain.
                if (!folderPath.Equals(path))
                {
                    isCopyFile = true;
                }
                if (isCopyFile)
                {
                    m_CopyFile = new CopyFileUtils();
                    // pathTemp and the name are joined without a separator, so the copy lands
                    // inside the temp folder only if pathTemp ends with one.
                    if (!m_CopyFile.Copy(child.service, pathTemp + explorerFileName, true, false, out errorCode))
                    {
                        isCopyFile = false;
                        errorMode = BROWSEFILEERROR.EMAIL_ERROR;
                        LogCtrl.WritelogInfo(string.Format(LogMessage.BROWSE_FILE_PAGE_CONTROL_EMAIL_COPY_FILE, error, errorMode));
                    }
                    else
                    {
                        isCopyFile = true;
                    }
                }

                // Exactly one entry is added on success: the temp copy's path or the original
                // path. On failure dataSend stays empty.
                if (errorMode == BROWSEFILEERROR.SUCCESS)
                {
                    if (isCopyFile)
                    {
                        dataSend.Add(pathTemp + explorerFileName, fileConvert);
                    }
                    else
                    {
                        dataSend.Add(child.service, fileConvert);
                    }
                }

            }
            catch (Exception ex)
            {
                errorMode = BROWSEFILEERROR.EMAIL_ERROR;
                LogCtrl.WritelogError(ex);
            }

            // Raised even on failure, with an empty dataSend, unless a browse cancel is pending.
            if (this.OnExcuteEmailComplete != null && !m_HistoryBrowseFileItem.RequestCancel)
            {
                this.OnExcuteEmailComplete(dataSend, isCopyFile, errorMode, string.Empty);
            }
        }
        #endregion
    }
}
