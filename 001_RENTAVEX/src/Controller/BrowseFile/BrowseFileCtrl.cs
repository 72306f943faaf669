/*
 * Drives a file browser over one local path and a set of cloud services, keeping its shared state
 * in the DataBrowseFile singleton. The constructor registers a local page for the given path.
 * CreateCYMERELServer starts one thread per service from ClouldContext; each thread fetches that
 * service's root container and reports through OnCreateCYMERELServerComplete with an error code
 * and a page, or null. When a page is chosen, ChangeDisplayCompleted creates or reuses a
 * DataBrowseFileItem keyed by server name. Search, refresh and cancel fan out to each item's
 * BrowseFileListItem, and the singleton's IsSearch flag decides whether a display change reshows
 * pages or only reloads images.
 */
using TELRORIX;
using TELRORIX.Common;
using RENTAVEX.Controller.DocHubManager;
using RENTAVEX.Entity;
using System;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Security;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using System.Windows;
using RENTAVEX.View;
using System.Windows.Threading;
using System.Windows.Media.Imaging;
using System.Security.Cryptography;
using static RENTAVEX.Controller.DocHubManager.DocHubManagerCtrl;

namespace RENTAVEX.Controller.BrowseFile
{
    public class BrowseFileCtrl
    {
        /// <summary>
        /// browseFileError is a BROWSEFILEERROR value cast to int. data is null whenever no page
        /// could be built for the service.
        /// </summary>
        public delegate void EventCYMERELServerCompleteDelegate(int browseFileError, BrowseFilePage data);
        /// <summary>
        /// Event create CYMEREL Server complete
        /// </summary>
        public event EventCYMERELServerCompleteDelegate OnCreateCYMERELServerComplete;

        #region Member

        /// <summary>
        /// Holds only the thread started last, because each loop iteration in CreateCYMERELServer
        /// overwrites it.
        /// </summary>
        private Thread m_threadBrowse;
        private ThreadStart m_threadStart;
        /// <summary>
        /// This dialog reference is handed by ref to every BrowseFileListItem this class creates.
        /// </summary>
        private FolderBrowserDialog m_FolderBrowserDialog;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for FolderBrowserDialog
        /// </summary>
        /// <param name="folder">Reference FolderBrowserDialog is created in a View (Window, User Control)</param>
        /// <param name="path">Path of the local location</param>
        public BrowseFileCtrl(ref FolderBrowserDialog folder, string path)
        {
            DataBrowseFile.Instance.WaterMark = LocalizeHelper.Content(LocalizeID.IDS_BRF_SEARCH);

            m_FolderBrowserDialog = folder;

            // The progress header is made visible before the local page is registered, so the view
            // shows loading from the start.
            DataBrowseFile.Instance.ProcessBarHeader = Visibility.Visible;

            // The local page is added to the singleton during construction, so it is in the list
            // before any cloud service page.
            CreateServiceWithLocal(path);
        }

        #endregion

        #region Method
        /// <summary>
        /// Runs on a worker thread started by CreateCYMERELServer and raises the completion event
        /// once per call. There are three outcomes: a full page with its root container, a
        /// placeholder page on an expired token, or a null page with an error code.
        /// </summary>
        private void GetPageInService(Service service)
        {
            BROWSEFILEERROR error = BROWSEFILEERROR.SUCCESS;
            BrowseFilePage browseFilePage = null;
            try
            {
                ClouldResult<ListContainer> container = new ClouldResult<ListContainer>();
                // The initial container is replaced through the out parameter. Success is judged
                // by container.IsSuccess, while the failure branches below switch on the returned
                // DOCHUBERROR.
                DOCHUBERROR result = DocHubManagerCtrl.GetContainers(service.id, "CYMEREL_ROOT_CONTAINER", out container);
                if (container.IsSuccess) //success
                {

                    browseFilePage = new BrowseFilePage();
                    browseFilePage.BrowseFileType = BROWSEFILETYPE.CSBSERVICE;
                    browseFilePage.Container = container.ReadObject();
                    browseFilePage.ServerID = service.id;
                    browseFilePage.ServerName = service.description;
                    browseFilePage.DisplaySeverName = service.description;
                    browseFilePage.ParentID = "CYMEREL_ROOT_CONTAINER";
                    browseFilePage.CurrentID = "CYMEREL_ROOT_CONTAINER";
                    browseFilePage.FolderCurrentId = "CYMEREL_ROOT_CONTAINER";
                    // The logo URL is read from the first service attribute. If the list is empty,
                    // the exception is caught below and the reported error becomes NETWORK_ERROR.
                    BitmapImage logo = Common.Utility.GetImageFromUrl(service.attributes[0].value);
                    // Freezing lets WPF use the bitmap from threads other than this worker thread,
                    // which is where it was created.
                    logo.Freeze();
                    browseFilePage.ImageSource = logo;
                }
                else if (result == DOCHUBERROR.TOKEN_EXPIRED)
                {
                    // An expired token still reports SUCCESS. The page has no Container, but it is
                    // made visible with a tooltip built from the unable-to-access text, the header
                    // text and the server name, which is passed twice.
                    error = BROWSEFILEERROR.SUCCESS;
                    browseFilePage = new BrowseFilePage();
                    browseFilePage.BrowseFileType = BROWSEFILETYPE.CSBSERVICE;
                    browseFilePage.ServerID = service.id;
                    browseFilePage.ServerName = service.description;
                    browseFilePage.DisplaySeverName = service.description;
                    browseFilePage.ParentID = "CYMEREL_ROOT_CONTAINER";
                    browseFilePage.CurrentID = "CYMEREL_ROOT_CONTAINER";
                    browseFilePage.FolderCurrentId = "CYMEREL_ROOT_CONTAINER";
                    browseFilePage.Visibility = Visibility.Visible;
                    browseFilePage.Brf_ToolTip = string.Format(LocalizeHelper.Content(LocalizeID.IDS_UNABLE_ACCESS_CLOUD), LocalizeHelper.Content("IDS_HEADER"), browseFilePage.DisplaySeverName, browseFilePage.DisplaySeverName);
                }
                else if (result == DOCHUBERROR.USER_PASS_INCORRECT)
                {
                    // A wrong user or password leaves browseFilePage null, so handlers get only
                    // the error code.
                    error = BROWSEFILEERROR.USER_PASS_INCORRECT;
                }
                else
                {
                    // Any other DOCHUBERROR is reported as a network error with a null page.
                    error = BROWSEFILEERROR.NETWORK_ERROR;
                }
            }
            catch (Exception ex)
            {
                error = BROWSEFILEERROR.NETWORK_ERROR;
                LogCtrl.WritelogError(ex);
            }
            finally
            {
                // Raising the event from finally means it fires even when the call threw, so each
                // service produces exactly one callback.
                if (OnCreateCYMERELServerComplete != null)
                {
                    OnCreateCYMERELServerComplete((int)error, browseFilePage);
                }
            }
        }
        /// <summary>
        /// Write each Server in n Service 
        /// </summary>
        public void CreateCYMERELServer()
        {
            try
            {
                // Both the Services object and its list must exist. If either is missing, a single
                // UNABLE_DETERMINE_SERVICE callback with a null page is raised instead.
                if (RENTAVEX.Entity.ClouldContext.Current.Services != null && RENTAVEX.Entity.ClouldContext.Current.Services.services != null)
                {
                    // Cleared before the threads start. This method never sets it back to true.
                    DataBrowseFile.Instance.InitDataComplete = false;
                    foreach (Service service in RENTAVEX.Entity.ClouldContext.Current.Services.services)
                    {
                        // With C# 5 or later, the foreach variable is fresh on each iteration, so
                        // each lambda captures its own service.
                        m_threadStart = () =>
                        {
                            GetPageInService(service);
                        };
                        m_threadBrowse = new Thread(m_threadStart);
                        // Every thread gets the same name. IsBackground is not set, so these are
                        // foreground threads.
                        m_threadBrowse.Name = "CreateCYMERELServerInBrowseFile";
                        // Each service gets its own thread, so completions arrive in any order on
                        // background threads. Handlers of OnCreateCYMERELServerComplete have to
                        // marshal to the UI themselves.
                        m_threadBrowse.Start();
                    }
                }
                else
                {
                    if (OnCreateCYMERELServerComplete != null)
                    {
                        OnCreateCYMERELServerComplete((int)BROWSEFILEERROR.UNABLE_DETERMINE_SERVICE, null);
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Change display when the Change Completed event is executed
        /// </summary>
        /// <param name="browseFile">BrowseFilePage to display</param>
        /// <param name="displayScreen">DataBrowseFileItem that is displayed</param>
        /// <returns>Data control</returns>
        public bool ChangeDisplayCompleted(BrowseFilePage browseFile, out DataBrowseFileItem displayScreen, bool IsRoot = false)
        {
            // Returns false only when an exception was caught. In that case the progress
            // indicators are reset so the view does not stay in a loading state.
            bool flag = true;
            displayScreen = null;
            try
            {
                string serverName = browseFile.ServerName;
                // The match is by ServerName. An item whose ServerName is null makes Equals throw,
                // which falls into the catch.
                DataBrowseFileItem sv = DataBrowseFile.Instance.ListDataBrowseFileItem.Where(o => o.ServerName.Equals(serverName)).FirstOrDefault();

                //When user enter browser other location
                if (!DataBrowseFile.Instance.IsSearch)
                {
                    DataBrowseFile.Instance.InitImageComplete = false;
                    DataBrowseFile.Instance.ProcessBarHeader = Visibility.Visible;
                }
                // On first display of a server, a new item is built with the flag true (SearchPage
                // passes false). m_IsReLoadData is set to false to mark an initial load.
                if (sv == null)
                {
                    DataBrowseFileItem dataBrowseFileItem = new DataBrowseFileItem
                    {
                        ServerName = browseFile.ServerName,
                        Type = browseFile.BrowseFileType,
                        BrowseFileListItem = new BrowseFileListItem(ref m_FolderBrowserDialog, browseFile, true)
                    };
                    DataBrowseFile.Instance.AddItem(dataBrowseFileItem);
                    DataBrowseFile.Instance.DisplayService = browseFile.ServerName;
                    displayScreen = dataBrowseFileItem;
                    dataBrowseFileItem.BrowseFileListItem.m_IsReLoadData = false;
                }
                else
                {
                    // For a server already shown, the item is marked for reload and its pending
                    // requests are reset before it is shown again.
                    DataBrowseFile.Instance.DisplayService = sv.ServerName;
                    sv.BrowseFileListItem.m_IsReLoadData = true;
                    sv.BrowseFileListItem.ResetRequest();
                    if (!DataBrowseFile.Instance.IsSearch)
                    {
                        // Only a root navigation passes the page to ReShowPage. Otherwise the item
                        // reshows its own current page.
                        if (IsRoot)
                        {
                            sv.BrowseFileListItem.ReShowPage(browseFile);
                        }
                        else
                        {
                            sv.BrowseFileListItem.ReShowPage();
                        }
                    }
                    else
                    {
                        // During a search, only the images are reloaded, and the progress flags
                        // set above are left untouched.
                        sv.BrowseFileListItem.ReloadDisplayImage();
                    }
                    displayScreen = sv;
                }
            }
            catch (Exception ex)
            {
                DataBrowseFile.Instance.InitImageComplete = true;
                DataBrowseFile.Instance.ProcessBarHeader = Visibility.Collapsed;
                LogCtrl.WritelogError(ex);
                flag = false;
            }
            return flag;
        }
        /// <summary>
        /// Create Service in Local from ViewCell
        /// </summary>
        /// <param name="path">Path Setting</param>
        private void CreateServiceWithLocal(string path)
        {
            // Both ServerID and ParentID of the local page are the configured path, and its name
            // is the localized local networks title.
            BrowseFilePage browseFilePage = new BrowseFilePage();
            browseFilePage.BrowseFileType = BROWSEFILETYPE.LOCAL;

            browseFilePage.ServerID = path;
            string displayServer = LocalizeHelper.Content(LocalizeID.IDS_TITLE_LOCAL_NETWORKS);
            browseFilePage.ServerName = displayServer;
            browseFilePage.DisplaySeverName = displayServer;
            browseFilePage.ParentID = path;
            DataBrowseFile.Instance.AddService(browseFilePage);
            // The page is marked checked after it has been added to the singleton.
            browseFilePage.IsChecked = true;
        }
        #endregion

        /// <summary>
        /// Leaves search mode, then asks every created item to cancel its loading thread.
        /// </summary>
        public void CancelLoadContent()
        {
            DataBrowseFile.Instance.IsSearch = false;
            foreach (var item in DataBrowseFile.Instance.ListDataBrowseFileItem)
            {
                item.BrowseFileListItem.RequestCancelThread();
            }
        }
        /// <summary>
        /// Loads the data by click refresh in all pages
        /// </summary>
        public void RefreshDataAllPage()
        {
            try
            {
                // Refreshing always leaves search mode first, so later display changes reshow
                // pages rather than reload images.
                DataBrowseFile.Instance.IsSearch = false;
                foreach (var item in DataBrowseFile.Instance.ListDataBrowseFileItem)
                {
                    item.BrowseFileListItem.EventMouseDownInRefreshData();
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        /// <summary>
        /// Loads the data by click refresh in page present
        /// </summary>
        public void RefreshDataInPage(BrowseFileListItem data)
        {
            try
            {
                DataBrowseFile.Instance.IsSearch = false;
                // A null data argument throws here, and the exception is only logged.
                data.EventMouseDownInRefreshData();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Get File Local and Folder Local and display text
        /// </summary>
        public void DisplayTextSearch()
        {
            LogCtrl.WritelogInfo(LogMessage.BROWSE_FILE_CONTROL_DISPLAY_TEXT_START);
            DataBrowseFile.Instance.DisplayTextSearch();
            LogCtrl.WritelogInfo(LogMessage.BROWSE_FILE_CONTROL_DISPLAY_TEXT_END);

        }

        /// <summary>
        /// Loads the data by search in all pages
        /// </summary>
        public bool SearchPage(string searchValue)
        {
            bool flag = true;
            try
            {
                DataBrowseFile.Instance.IsSearch = true;

                // Items are created only when some pages have none yet. For example, with three
                // pages and one local item, the two cloud pages without an item get one each,
                // built with the flag false.
                if (DataBrowseFile.Instance.ListDataBrowseFileItem.Count < DataBrowseFile.Instance.ListBrowseFilePages.Count)
                {
                    foreach (BrowseFilePage browseFile in DataBrowseFile.Instance.ListBrowseFilePages)
                    {
                        if (DataBrowseFile.Instance.ListDataBrowseFileItem.Where(o => o.ServerName.Equals(browseFile.ServerName)).ToList().Count == 0)
                        {
                            DataBrowseFileItem dataBrowseFileItem = new DataBrowseFileItem
                            {
                                ServerName = browseFile.ServerName,
                                Type = browseFile.BrowseFileType,
                                BrowseFileListItem = new BrowseFileListItem(ref m_FolderBrowserDialog, browseFile, false)
                            };
                            DataBrowseFile.Instance.AddItem(dataBrowseFileItem);
                        }
                    }
                }

                // To always search from beginning
                DataBrowseFile.Instance.ListBrowseFilePages.ForEach(o => { o.SearchComplete = false; });

                // flag is overwritten on each iteration, so the returned value is the result of
                // the last item only. If an exception occurs, the value last assigned is returned.
                foreach (var item in DataBrowseFile.Instance.ListDataBrowseFileItem)
                {
                    flag = item.BrowseFileListItem.EventKeyDownInSearchData(searchValue);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            return flag;
        }
    }
}
