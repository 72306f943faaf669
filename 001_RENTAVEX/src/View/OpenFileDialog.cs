/*
 * A folder picker window that lets the user browse either CYMEREL folders or local services and
 * folders, then confirm one. It hands navigation to an OpenFileDialogCtrl built from the starting
 * BrowseFilePage, which loads folders and raises OnLoadDocumentComplete when a load ends. The
 * window rebuilds its three path strings (txtPath, m_IdPath, m_Path) from the controller's
 * ListHistory each time a load completes, and again whenever a list item is selected. Buttons are
 * disabled and a progress bar is shown while a load runs, then restored by the completion handler.
 * After Select closes the dialog with DialogResult true, the caller can read the folder ID, paths
 * and server ID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using TELRORIX.Common;
using RENTAVEX.Controller.OpenFileDialog;
using RENTAVEX.Entity;
using RENTAVEX.Common;
using MahApps.Metro.Controls;
using System.Net.NetworkInformation;
using TELRORIX;
using System.Windows.Input;
using System.Windows.Controls;
using System.Threading;


namespace RENTAVEX.View
{
    public partial class OpenFileDialog : MetroWindow
    {
        /// <summary>
        /// Signature for the static overlay notification; ShowMessageError raises it with true
        /// after an error box has been shown.
        /// </summary>
        public delegate void ShowOrHideOverLayUi(bool showorhide);

        /// <summary>
        /// Static, so one subscriber list is shared by every OpenFileDialog instance; subscribers
        /// stay attached after a window closes unless they remove themselves.
        /// </summary>
        public static event ShowOrHideOverLayUi EventShowOrHideOverLayUi;

        /// <summary>
        /// Folder ID of the page the dialog was opened from; set in the constructor whether or not
        /// Initialize succeeds.
        /// </summary>
        public string m_OrginalPath = string.Empty;
        /// <summary>
        /// Path built from display names, prefixed with "CYMEREL_ROOT_CONTAINER" and ending in "\".
        /// </summary>
        public string m_Path = string.Empty;
        /// <summary>
        /// Same shape as m_Path but built from folder IDs instead of names.
        /// </summary>
        public string m_IdPath = string.Empty;
        /// <summary>
        /// ID of the folder the dialog currently points at; set on load, after each successful
        /// navigation, and on list selection. GetCurrentFolderID returns it.
        /// </summary>
        private string m_FolderID = string.Empty;

        /// <summary>
        /// Created only when Initialize returns true; otherwise it stays null and Loaded is never
        /// hooked.
        /// </summary>
        private OpenFileDialogCtrl m_OpenFileDialogCtrl;//controller
        /// <summary>
        /// Supplies widthWin, the width passed to every message box in ShowMessageError.
        /// </summary>
        private MainInfo m_Infor = MainInfo.CreateInstance();

        /// <summary>
        /// OpenFileDialog construction
        /// </summary>
        /// <param name="browseFilePage">browseFilePage</param>
        public OpenFileDialog(BrowseFilePage browseFilePage)
        {
            // Loads the XAML controls, which must exist before Initialize applies language
            // resources to them.
            this.InitializeComponent();
            // When language setup fails, the controller is not created and no handlers are
            // attached, so the window has no navigation.
            if (this.Initialize())
            {
                //Init OpenFileDialogCtrl to control all bussiness in class
                this.m_OpenFileDialogCtrl = new OpenFileDialogCtrl(browseFilePage);
                //Event completed to reload UI
                this.m_OpenFileDialogCtrl.OnLoadDocumentComplete += this.OnLoadDocumentComplete;
                // EventLoaded reads the controller's history, so it is hooked only after the
                // controller exists.
                this.Loaded += this.EventLoaded;
            }
            // Reads the starting page directly rather than the controller, so this works even when
            // the branch above was skipped.
            this.m_OrginalPath = browseFilePage.FolderCurrentId;
        }

        #region COMMON FUNCTION

        /// <summary>
        /// Reads the live history item, so after a service is picked at the local root this returns
        /// the ServerID written by lstFolder_SelectionChanged.
        /// </summary>
        public string GetServerID()
        {
            return m_OpenFileDialogCtrl.m_HistoryOpenFileDialogItem.ServerID;
        }

        public string GetCurrentFolderID()
        {
            return m_FolderID;
        }

        /// <summary>
        /// Returns the display path exactly as shown, e.g. "\A\B\"; at the local root after a
        /// selection it has no leading backslash.
        /// </summary>
        public string GetCurrentDisplayPath()
        {
            return this.txtPath.Text;
        }

        /// <summary>
        /// Error event handler
        /// </summary>
        /// <param name="browseFileError"></param>
        private void OnLoadDocumentComplete(BROWSEFILEERROR browseFileError, string error)
        {
            // Queues the work on the window's dispatcher so UI controls are only touched on their
            // own thread, whichever thread raises the event.
            this.Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                try
                {
                    // The controller updates this history item during the load, so it already
                    // holds the page reached, or the unchanged history if the load failed.
                    HistoryOpenFileDialogItem historyOpenFileDialogItem = m_OpenFileDialogCtrl.m_HistoryOpenFileDialogItem;
                    this.prbLoadService.Visibility = Visibility.Collapsed;
                    if (browseFileError != BROWSEFILEERROR.NO_ERROR)
                    {
                        // On failure m_FolderID is left unchanged, but the path and buttons below
                        // are still rebuilt so the window leaves its loading state.
                        ShowMessageError(browseFileError, error);
                    }
                    else
                    {
                        this.m_FolderID = historyOpenFileDialogItem.Current.FolderCurrentId;
                    }
                    List<BrowseFilePage> listHistory = historyOpenFileDialogItem.ListHistory;
                    // Select needs one level for CYMEREL but two for local, because the local root
                    // lists services rather than folders. Go Up needs a parent in either case.
                    if (historyOpenFileDialogItem.ListHistory[0].BrowseFileType == BROWSEFILETYPE.CSBSERVICE)
                    {
                        // For CYMEREL, one history entry already means Select is allowed, so the
                        // root itself can be chosen.
                        DisplayFolderWithCYMEREL(historyOpenFileDialogItem);
                        this.btnSelected.IsEnabled = listHistory.Count() > 0;
                    }
                    else
                    {
                        DisplayFolderWithLocal(historyOpenFileDialogItem);
                        this.btnSelected.IsEnabled = listHistory.Count() > 1;
                    }
                    // Go Up needs at least one parent entry to navigate to.
                    this.btnGoUp.IsEnabled = listHistory.Count() > 1;
                }
                catch (Exception exception)
                {
                    // Any exception here is only logged; the progress bar may already be collapsed
                    // while the buttons keep their previous state.
                    LogCtrl.WritelogError(exception);
                }
            }));
        }

        /// <summary>
        /// Show folder with cymerel
        /// </summary>
        /// <param name="historyOpenFileDialogItem"></param>
        private void DisplayFolderWithCYMEREL(HistoryOpenFileDialogItem historyOpenFileDialogItem)
        {
            try
            {
                List<BrowseFilePage> listHistory = historyOpenFileDialogItem.ListHistory;
                // The label always shows the first history entry's name, whatever the depth.
                this.tblServiceName.Content = historyOpenFileDialogItem.ListHistory[0].ServerName;
                // A single entry means the CYMEREL root; the path is just "\" and both paths become
                // "CYMEREL_ROOT_CONTAINER\".
                if (listHistory.Count() == 1)
                {
                    this.txtPath.Text = @"\";
                    this.m_IdPath = "CYMEREL_ROOT_CONTAINER" + this.txtPath.Text;
                    this.m_Path = "CYMEREL_ROOT_CONTAINER" + this.txtPath.Text;
                }
                else
                {
                    CreatePath(listHistory);
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }

        /// <summary>
        /// Show folder with local
        /// </summary>
        /// <param name="historyOpenFileDialogItem"></param>
        private void DisplayFolderWithLocal(HistoryOpenFileDialogItem historyOpenFileDialogItem)
        {
            // Local counterpart of DisplayFolderWithCYMEREL; index 0 is the local root and index 1
            // is the chosen service.
            try
            {
                List<BrowseFilePage> listHistory = historyOpenFileDialogItem.ListHistory;
                if (listHistory.Count() > 1)
                {
                    // When a service has been entered, the label shows that service's name rather
                    // than the root's.
                    this.tblServiceName.Content = historyOpenFileDialogItem.ListHistory[1].ServerName;
                }
                else
                {
                    this.tblServiceName.Content = "";
                }
                // Count 1 is the service list and count 2 is the top of a service; both show "\"
                // because no folder segment exists yet.
                if (listHistory.Count() == 1 || listHistory.Count() == 2)
                {
                    this.txtPath.Text = @"\";
                    this.m_IdPath = "CYMEREL_ROOT_CONTAINER" + this.txtPath.Text;
                    this.m_Path = "CYMEREL_ROOT_CONTAINER" + this.txtPath.Text;
                }
                else
                {
                    CreatePath(listHistory);
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }

        /// <summary>
        /// Create path from history
        /// </summary>
        /// <param name="listHistory"></param>
        private void CreatePath(List<BrowseFilePage> listHistory)
        {
            // Overwrites all three path fields; callers reach it only once there is at least one
            // folder segment past the root (CYMEREL) or service (local) entry.
            try
            {
                string namePath = string.Empty;
                string idPath = string.Empty;
                // Local history keeps two leading entries (root, then the service whose name is
                // shown as the service label), while CYMEREL keeps one (the root), so folder segments
                // start at index 2 or 1. Example for CYMEREL with [root, A(id a), B(id b)]: txtPath
                // "\A\B\", m_IdPath "CYMEREL_ROOT_CONTAINER\a\b\", m_Path "CYMEREL_ROOT_CONTAINER\A\B\".
                int num = (listHistory[0].BrowseFileType == BROWSEFILETYPE.LOCAL) ? 2 : 1;
                // Local example with [root, service S, A(id a)]: num is 2, giving txtPath "\A\",
                // m_IdPath "CYMEREL_ROOT_CONTAINER\a\", m_Path "CYMEREL_ROOT_CONTAINER\A\".
                for (int i = num; i <= (listHistory.Count() - 1); i++)
                {
                    // ServerName of a history entry is used as the folder's display name.
                    namePath = namePath + @"\" + listHistory[i].ServerName;
                    idPath = idPath + @"\" + listHistory[i].FolderCurrentId;
                }
                this.txtPath.Text = namePath + @"\";
                this.m_IdPath = "CYMEREL_ROOT_CONTAINER" + idPath + @"\";
                this.m_Path = "CYMEREL_ROOT_CONTAINER" + this.txtPath.Text;
            }
            catch (Exception exception)
            {
                // If an exception interrupts the method, fields assigned before it keep their new
                // values and later ones keep their old values.
                LogCtrl.WritelogError(exception);
            }
        }

        #endregion COMMON FUNCTION

        #region EVENT FUNCTION

        /// <summary>
        /// When load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EventLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Both buttons start disabled, and OnLoadDocumentComplete enables them when the
                // first load ends; in the local branch nothing re-enables them until a navigation
                // or selection.
                this.btnGoUp.IsEnabled = false;
                this.btnSelected.IsEnabled = false;
                // Binds the list to the controller's ContainerDisplay collection, so the
                // controller's loads fill the list without the window copying items.
                this.lstFolder.DataContext = m_OpenFileDialogCtrl.m_HistoryOpenFileDialogItem.ContainerDisplay;
                this.txtPath.Text = @"\";
                // Starts from the folder the dialog opened on, so Select can return it even if the
                // user never navigates.
                this.m_FolderID = m_OpenFileDialogCtrl.m_HistoryOpenFileDialogItem.Current.FolderCurrentId;

                // Only CYMEREL starts with a load, so only it shows the progress bar. History is
                // rebuilt from the starting CurrentID before refreshing, so Go Up works from the
                // start.
                if (this.m_OpenFileDialogCtrl.m_HistoryOpenFileDialogItem.Current.BrowseFileType == BROWSEFILETYPE.CSBSERVICE)
                {
                    // Shown before CreateHistory and the refresh; the completion handler collapses
                    // it.
                    this.prbLoadService.Visibility = Visibility.Visible;
                    CreateHistory();
                    // Must follow CreateHistory so that the completion handler sees the full
                    // rebuilt history when it computes paths and button states.
                    m_OpenFileDialogCtrl.RefreshDataInPage();
                }
                else
                {
                    this.prbLoadService.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }

        /// <summary>
        /// Create history
        /// </summary>
        private void CreateHistory()
        {
            // Turns the starting page's CurrentID into history entries, one per folder below the
            // root. Example: CurrentID "CYMEREL_ROOT_CONTAINER\a\b\" and DisplayPath "\A\B\" split
            // to IDs [root, a, b] (after dropping empties) and names ["", A, B, ""]; i runs 1..2,
            // adding A(a) and B(b).
            try
            {
                List<BrowseFilePage> browseFilePages = new List<BrowseFilePage>();
                BrowseFilePage current = this.m_OpenFileDialogCtrl.m_HistoryOpenFileDialogItem.Current;
                string[] strArray = current.CurrentID.Split(new char[] { '\\' });
                // Drops empty segments from leading, trailing or doubled separators; DisplayPath
                // is not filtered, so its leading empty segment is what lines its names up with
                // the ID indexes.
                strArray = (from o in strArray
                            where !string.IsNullOrEmpty(o)
                            select o).ToArray();
                string[] displayNames = current.DisplayPath.Split(new char[] { '\\' });
                // Starts at 1 to skip the root segment, which stays represented by the existing
                // first history entry.
                for (int i = 1; i < strArray.Count(); i++)
                {
                    BrowseFilePage browseFilePage = new BrowseFilePage();
                    browseFilePage.ServerID = current.ServerID.ToString();
                    browseFilePage.FolderCurrentId = strArray[i];
                    // If DisplayPath has fewer segments than CurrentID, this throws and the catch
                    // logs it before anything is added to history.
                    browseFilePage.ServerName = displayNames[i];
                    browseFilePage.BrowseFileType = BROWSEFILETYPE.CSBSERVICE;
                    // Each rebuilt entry gets an empty container list; its contents are not loaded
                    // here.
                    browseFilePage.Container = new ListContainer();
                    browseFilePages.Add(browseFilePage);
                }
                // The three path fields are copied straight from the starting page instead of
                // being rebuilt by CreatePath.
                this.txtPath.Text = current.DisplayPath;
                this.m_IdPath = current.CurrentID;
                this.m_Path = current.PathName;
                this.m_OpenFileDialogCtrl.m_HistoryOpenFileDialogItem.Add(browseFilePages);
                // Gives the root entry the root ID, so Go Up from the first folder requests
                // "CYMEREL_ROOT_CONTAINER".
                this.m_OpenFileDialogCtrl.m_HistoryOpenFileDialogItem.ListHistory[0].FolderCurrentId = "CYMEREL_ROOT_CONTAINER";
                // Points the history index at the newest entry, i.e. the starting folder.
                this.m_OpenFileDialogCtrl.m_HistoryOpenFileDialogItem.Index = this.m_OpenFileDialogCtrl.m_HistoryOpenFileDialogItem.ListHistory.Count()-1;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }

        /// <summary>
        /// Event double click folder or cymerel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EventDoubleClickItemData(object sender, MouseButtonEventArgs e)
        {
            // Only the left button navigates; other buttons are ignored without any message.
            if (e.ChangedButton == MouseButton.Left)
            {
                try
                {
                    // Network availability is checked first, so no navigation starts while
                    // offline.
                    if (!NetworkInterface.GetIsNetworkAvailable())
                    {
                        this.ShowMessageError(BROWSEFILEERROR.NETWORK_ERROR);
                    }
                    else
                    {
                        // A direct cast, so a source that is not a FrameworkElement throws and is
                        // reported below as FOLDER_ERROR.
                        FrameworkElement originalSource = (FrameworkElement)e.OriginalSource;
                        Child dataContext = originalSource.DataContext as Child;
                        // A null result means the click did not land on a list item, and nothing
                        // happens.
                        if (dataContext != null)
                        {
                            this.btnGoUp.IsEnabled = false;
                            this.btnSelected.IsEnabled = false;
                            this.prbLoadService.Visibility = Visibility.Visible;
                            // Buttons stay disabled and the progress bar stays visible until the
                            // controller reports completion through OnLoadDocumentComplete.
                            this.m_OpenFileDialogCtrl.DoubleClickGirdItems(dataContext);
                        }
                    }
                }
                catch (Exception exception)
                {
                    LogCtrl.WritelogError(exception);
                    ShowMessageError(BROWSEFILEERROR.FOLDER_ERROR);
                }
            }
        }

        /// <summary>
        /// Show error messages
        /// </summary>
        /// <param name="browseFileError"></param>
        /// <param name="error">error</param>
        private void ShowMessageError(BROWSEFILEERROR browseFileError, string error = "")
        {
            try
            {
                // Dims the window behind the message box; the call is not awaited.
                this.ShowOverlayAsync();
                switch (browseFileError)
                {
                    case BROWSEFILEERROR.ERRORS_FROM_SERVICE:
                    // For these two codes the incoming error text is replaced by a localized
                    // message naming NameError, the folder set by the last Go Up, if any.
                    case BROWSEFILEERROR.FOLDER_ERROR:
                        error = string.Format(LocalizeHelper.Content(MessageID.MSG_ERROR_ACCESS_FOLDER), this.m_OpenFileDialogCtrl.m_HistoryOpenFileDialogItem.NameError);
                        RENTAVEX.Common.MessageUtils.ShowMessageWithContent(MessageUtils.MessageType.OK, MessageID.MSG_TITLE_ERROR_FOLDER_ACCESS, error, m_Infor.widthWin);
                        break;
                    case BROWSEFILEERROR.NETWORK_ERROR:
                        // This and the remaining cases ignore the error argument; any code not
                        // listed shows no message, but the overlay steps below still run.
                        RENTAVEX.Common.MessageUtils.ShowMessage(this, MessageUtils.MessageType.OK, MessageID.MSG_NETWORK_CONNECTION_ERROR_HEADER, MessageID.MSG_CONTENT_UNABLE_TO_COMMUNICATE_CYMEREL, m_Infor.widthWin);
                        break;
                    case BROWSEFILEERROR.TIMEOUT_ERROR:
                        RENTAVEX.Common.MessageUtils.ShowMessage(this, MessageUtils.MessageType.OK, MessageID.IDS_SEARCH_TIME_OUT_HEADER, MessageID.IDS_SEARCH_TIME_OUT_CONTENT, m_Infor.widthWin);
                        break;

                    case BROWSEFILEERROR.BAD_VALUE:
                        RENTAVEX.Common.MessageUtils.ShowMessage(this, MessageUtils.MessageType.OK, MessageID.MSG_SEARCH_FILE_HEADER, MessageID.MSG_SEARCH_FILE_CONTENT, m_Infor.widthWin);
                        break;

                    case BROWSEFILEERROR.USER_PASS_INCORRECT:
                        RENTAVEX.Common.MessageUtils.ShowMessage(this, MessageUtils.MessageType.OK, MessageID.IDS_LOGIN_EMAIL_PASSWORD_INCORRECT_HEADER, MessageID.IDS_LOGIN_EMAIL_PASSWORD_INCORRECT, m_Infor.widthWin);
                        break;
                    case BROWSEFILEERROR.NO_SUCH_RESOURCE:
                        RENTAVEX.Common.MessageUtils.ShowMessage(this, MessageUtils.MessageType.OK, MessageID.MSG_TITLE_SERVICE_IS_CURRENTLY_UNAVAILABLE, MessageID.MSG_CONTENT_SERVICE_IS_CURRENTLY_UNAVAILABLE, m_Infor.widthWin);
                        break;
                    case BROWSEFILEERROR.NETWORK_NOT_AVAILABLE:
                        RENTAVEX.Common.MessageUtils.ShowMessage(this, MessageUtils.MessageType.OK, MessageID.MSG_TITLE_ERROR_NETWORK, MessageID.MSG_NETWORK_ERROR_UPDATE, m_Infor.widthWin);
                        break;
                }
                this.HideOverlayAsync();
                // Always notifies subscribers with true after the message, whichever case ran.
                this.SetOverLayUI(true);
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }

        private void SetOverLayUI(bool value)
        {
            // With no subscribers the event is null, so the check avoids invoking a null delegate.
            if (EventShowOrHideOverLayUi != null)
            {
                EventShowOrHideOverLayUi(value);
            }
        }

        #endregion EVENT FUNCTION

        #region encapsule
        /// <summary>
        /// Set up language for this form
        /// </summary>
        /// <returns></returns>
        public bool Initialize()
        {
            // Its result decides in the constructor whether the controller and Loaded handler are
            // wired.
            return Utility.MultiLanguage(this);
        }
        #endregion
        #region other event (close window, next,..

        /// <summary>
        /// Event close on this form 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Cancel(object sender, RoutedEventArgs e)
        {
            // Closes without setting RequestCancel, unlike btnCancel_Click.
            this.Close();
        }

        private void btnGoUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                List<BrowseFilePage> historyList = this.m_OpenFileDialogCtrl.m_HistoryOpenFileDialogItem.ListHistory;
                // With one entry there is no parent, so the click does nothing.
                if (historyList.Count > 1)
                {
                    // A network check is made only when going up starts a remote load: always for
                    // CYMEREL, and for local only when more than two entries exist. Going from a
                    // service top back to the local service list is allowed offline.
                    if (
                            (
                                (historyList[0].BrowseFileType == BROWSEFILETYPE.CSBSERVICE)
                                ||
                                (historyList[0].BrowseFileType == BROWSEFILETYPE.LOCAL && historyList.Count > 2)
                            )
                            &&
                            (!NetworkInterface.GetIsNetworkAvailable())
                        )
                    {
                        ShowMessageError(BROWSEFILEERROR.NETWORK_ERROR);
                    }
                    else
                    {
                        // Records the parent's name so a failed load can name it in the
                        // FOLDER_ERROR message.
                        this.m_OpenFileDialogCtrl.m_HistoryOpenFileDialogItem.NameError = historyList[historyList.Count - 2].ServerName;
                        // Clears any earlier cancel request so this load is not treated as
                        // cancelled.
                        this.m_OpenFileDialogCtrl.m_HistoryOpenFileDialogItem.RequestCancel = false;
                        this.prbLoadService.Visibility = Visibility.Visible;
                        this.btnGoUp.IsEnabled = false;
                        this.btnSelected.IsEnabled = false;
                        // Requests the second-to-last entry, the parent; history and buttons are
                        // refreshed when OnLoadDocumentComplete fires.
                        this.m_OpenFileDialogCtrl.GetFolder(historyList[historyList.Count - 2].FolderCurrentId);
                    }
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                // Any exception during Go Up is reported as a network error, whatever its cause.
                ShowMessageError(BROWSEFILEERROR.NETWORK_ERROR);
            }
        }

        private void btnSelected_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult gives ShowDialog a true result; the caller then reads the
            // folder ID and paths.
            base.DialogResult = true;
            base.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Set before closing so the controller can see that this load was abandoned.
            this.m_OpenFileDialogCtrl.m_HistoryOpenFileDialogItem.RequestCancel = true;
            this.Close();
        }

        /// <summary>
        /// Previews the selected item's path without navigating: the path fields describe the item
        /// as if it were entered, which Select then returns.
        /// </summary>
        private void lstFolder_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (this.lstFolder.SelectedIndex != -1)
                {
                    HistoryOpenFileDialogItem historyOpenFileDialogItem = m_OpenFileDialogCtrl.m_HistoryOpenFileDialogItem;
                    // If the item is not a Child this is null, and the next use throws and is only
                    // logged.
                    Child containers = this.lstFolder.SelectedItem as Child;
                    if (historyOpenFileDialogItem.ListHistory.Count() == 1)
                    {
                        // At the local root the items are services, so the display path is just
                        // the service name, the ID paths stay at the root, and the service's ID
                        // becomes the history's ServerID.
                        if (historyOpenFileDialogItem.ListHistory[0].BrowseFileType == BROWSEFILETYPE.LOCAL)
                        {
                            this.txtPath.Text = containers.name + @"\";
                            this.m_IdPath = "CYMEREL_ROOT_CONTAINER" + @"\";
                            this.m_Path = "CYMEREL_ROOT_CONTAINER" + @"\";
                            historyOpenFileDialogItem.ServerID = containers.service.ToString();
                        }
                        else
                        {
                            // At the CYMEREL root the item is a top-level folder, e.g. folder B
                            // with id b gives "\B\" and "CYMEREL_ROOT_CONTAINER\b\".
                            this.txtPath.Text = @"\" + containers.name + @"\";
                            this.m_IdPath = "CYMEREL_ROOT_CONTAINER" + @"\" + containers.id + @"\";
                            this.m_Path = "CYMEREL_ROOT_CONTAINER" + this.txtPath.Text;
                        }
                    }
                    else
                    {
                        string namePath = string.Empty;
                        string idPath = string.Empty;
                        List<BrowseFilePage> listHistory = historyOpenFileDialogItem.ListHistory;
                        // Same segment rule as CreatePath, then the selected item is appended.
                        // CYMEREL example with [root, A(a)] and B(b) selected: txtPath "\A\B\",
                        // m_IdPath "CYMEREL_ROOT_CONTAINER\a\b\".
                        int num = (listHistory[0].BrowseFileType == BROWSEFILETYPE.LOCAL) ? 2 : 1;
                        for (int i = num; i <= (listHistory.Count() - 1); i++)
                        {
                            namePath = namePath + @"\" + listHistory[i].ServerName;
                            idPath = idPath + @"\" + listHistory[i].FolderCurrentId;
                        }
                        this.txtPath.Text = namePath + @"\" + containers.name + @"\";
                        this.m_IdPath = "CYMEREL_ROOT_CONTAINER" + idPath + @"\" + containers.id + @"\";
                        this.m_Path = "CYMEREL_ROOT_CONTAINER" + this.txtPath.Text;
                    }
                    // Selection overrides the current folder, so Select returns the highlighted
                    // item rather than the folder being shown.
                    this.m_FolderID = containers.id;
                    // Any selection enables Select, including a service at the local root, which
                    // OnLoadDocumentComplete would otherwise leave disabled.
                    this.btnSelected.IsEnabled = true;
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }
        #endregion
    }
}
