/*
 * Shows a modal WPF window for choosing a folder on a remote service, while OpenFileDialogCtrl
 * fetches folders and keeps the navigation history. On load the window rebuilds history from a
 * previously chosen folder and asks the controller to refresh. Each fetch ends in
 * OnLoadDocumentComplete, which is marshalled to the dispatcher and updates the error text, the
 * paths and the Go Up and Select buttons. The window keeps three parallel paths: display names in
 * txtPath, folder ids in m_IdPath, and m_Path, which is the root prefix plus the display names.
 * The public getters expose these paths after the dialog closes, and errors also raise a static
 * event that toggles an overlay.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using BRIVANIA.Common;
using BRIVANIA.Controller.OpenFileDialog;
using BRIVANIA.Entity;

namespace BRIVANIA.View
{
    public partial class OpenFileDialog : Window, IComponentConnector
    {
        /// <summary>
        /// Handler shape for the overlay event; the argument says whether to show the overlay.
        /// </summary>
        public delegate void ShowOrHideOverLayUi(bool showorhide);

        /// <summary>
        /// Static, so every subscriber receives raises from any dialog instance; in this class it
        /// is raised only with true, from ShowMessageError.
        /// </summary>
        public static event ShowOrHideOverLayUi EventShowOrHideOverLayUi;

        private Window m_Owner;
        /// <summary>
        /// Owns the navigation history shared by every handler here; each folder request goes
        /// through it.
        /// </summary>
        private OpenFileDialogCtrl m_OpenFileDialogCtrl;
        /// <summary>
        /// Checked on every load completion; once cancellation is requested the dialog closes with
        /// DialogResult false.
        /// </summary>
        private CancellationToken m_RequestToken;
        private DataCommon dataCommon = DataCommon.CreateInstance();
        /// <summary>
        /// Root-prefixed path of display names, kept in step with txtPath.
        /// </summary>
        public string m_Path = string.Empty;
        /// <summary>
        /// Root-prefixed path of folder ids; for root, A (id 7) it is "CYMEREL_ROOT_CONTAINER\7\".
        /// </summary>
        public string m_IdPath = string.Empty;
        /// <summary>
        /// Id of the folder currently shown or selected, refreshed on load, on successful
        /// completion and on selection.
        /// </summary>
        private string m_FolderID = string.Empty;

        public OpenFileDialog(BrowseFilePage browseFilePage, Window owner, CancellationToken token)
        {
            // Initialize runs after InitializeComponent so the named controls exist when language
            // text is applied.
            InitializeComponent();
            Initialize();
            // Owner is set before showing so CenterOwner can place the window over it.
            Owner = owner;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            m_Owner = owner;
            m_RequestToken = token;
            m_OpenFileDialogCtrl = new OpenFileDialogCtrl(browseFilePage);
            // Subscribed before Loaded fires, so the completion of the first refresh in
            // EventLoaded is not missed.
            m_OpenFileDialogCtrl.OnLoadDocumentComplete += OnLoadDocumentComplete;
            Loaded += EventLoaded;
        }

        public string GetServerID()
        {
            // Read from the controller's history item, not stored in this window.
            return m_OpenFileDialogCtrl.m_HistoryOpenFileDialogItem.ServerID;
        }

        public string GetCurrentFolderID()
        {
            return m_IdPath;
        }

        public string GetCurrentDisplayPath()
        {
            return txtPath.Text;
        }

        /// <summary>
        /// Raised by the controller when a folder fetch finishes; the UI work is queued on the
        /// dispatcher because controls may only be touched on the UI thread.
        /// </summary>
        private void OnLoadDocumentComplete(BROWSEFILEERROR browseFileError, string error)
        {
            Dispatcher.BeginInvoke((ThreadStart)delegate
            {
                try
                {
                    if (m_RequestToken.IsCancellationRequested)
                    {
                        DialogResult = false;
                        Close();
                    }
                    HistoryOpenFileDialogItem historyOpenFileDialogItem = m_OpenFileDialogCtrl.m_HistoryOpenFileDialogItem;
                    // A failure shows the mapped message, while success hides it and records the
                    // folder now open.
                    if (browseFileError != BROWSEFILEERROR.SUCCESS)
                    {
                        tbl_ErrorMessage.Visibility = Visibility.Visible;
                        ShowMessageError(browseFileError, error);
                    }
                    else
                    {
                        tbl_ErrorMessage.Visibility = Visibility.Hidden;
                        m_FolderID = historyOpenFileDialogItem.Current.FolderCurrentId;
                    }
                    List<BrowseFilePage> listHistory = historyOpenFileDialogItem.ListHistory;
                    DisplayFolderWithCYMEREL(historyOpenFileDialogItem);
                    // Select needs at least the root entry, and Go Up needs a parent, meaning at
                    // least two history entries.
                    btnSelected.IsEnabled = listHistory.Count() > 0;
                    btnGoUp.IsEnabled = listHistory.Count() > 1;
                }
                catch (Exception ex)
                {
                    LogCtrl.WritelogError(ex);
                }
            });
        }

        /// <summary>
        /// Entry 0 is the service root, and its ServerName labels the service; a history of exactly
        /// one entry means the root folder is open.
        /// </summary>
        private void DisplayFolderWithCYMEREL(HistoryOpenFileDialogItem historyOpenFileDialogItem)
        {
            try
            {
                List<BrowseFilePage> listHistory = historyOpenFileDialogItem.ListHistory;
                tblServiceName.Content = historyOpenFileDialogItem.ListHistory[0].ServerName;
                if (listHistory.Count() == 1)
                {
                    // At the root the display path is a single backslash and both returned paths
                    // are "CYMEREL_ROOT_CONTAINER\".
                    txtPath.Text = "\\";
                    m_IdPath = "CYMEREL_ROOT_CONTAINER" + txtPath.Text;
                    m_Path = "CYMEREL_ROOT_CONTAINER" + txtPath.Text;
                }
                else
                {
                    CreatePath(listHistory);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Builds both paths from history entries 1 onward. For entries root, A (id 7), B (id 9):
        /// display "\A\B\", id path "CYMEREL_ROOT_CONTAINER\7\9\", m_Path "CYMEREL_ROOT_CONTAINER\A\B\".
        /// </summary>
        private void CreatePath(List<BrowseFilePage> listHistory)
        {
            try
            {
                string text = string.Empty;
                string idPath = string.Empty;
                // Starts at 1 because entry 0 is the root, whose name is shown separately in
                // tblServiceName.
                for (int i = 1; i <= listHistory.Count() - 1; i++)
                {
                    text = text + "\\" + listHistory[i].ServerName + "";
                    idPath = idPath + "\\" + listHistory[i].FolderCurrentId + "";
                }
                txtPath.Text = text + "\\";
                m_IdPath = 
                    "CYMEREL_ROOT_CONTAINER" + idPath + "\\";
                m_Path = 
                    "CYMEREL_ROOT_CONTAINER" + txtPath.Text;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Disables both buttons until the first completion re-enables them, and binds the folder
        /// list to the controller's display collection.
        /// </summary>
        private void EventLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                btnGoUp.IsEnabled = false;
                btnSelected.IsEnabled = false;
                lstFolder.DataContext = m_OpenFileDialogCtrl.m_HistoryOpenFileDialogItem.ContainerDisplay;
                // Resets the paths to root first; CreateHistory then overwrites them if a saved
                // folder exists.
                txtPath.Text = "\\";
                m_FolderID = m_OpenFileDialogCtrl.m_HistoryOpenFileDialogItem.Current.FolderCurrentId;
                CreateHistory();
                // Starts the fetch whose result arrives in OnLoadDocumentComplete.
                m_OpenFileDialogCtrl.RefreshDataInPage();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Rebuilds history entries from a previously chosen folder. For CurrentID
        /// "CYMEREL_ROOT_CONTAINER\7\9\" and DisplayPath "\A\B\", the non-empty id parts are the root,
        /// 7 and 9, and the loop adds entries (7, A) and (9, B).
        /// </summary>
        private void CreateHistory()
        {
            try
            {
                List<BrowseFilePage> list = new List<BrowseFilePage>();
                BrowseFilePage current = m_OpenFileDialogCtrl.m_HistoryOpenFileDialogItem.Current;
                // Without a saved id path and display path there is nothing to rebuild, so the
                // history keeps only what the controller already holds.
                if (current == null || current.CurrentID == null || current.DisplayPath == null)
                {
                    return;
                }
                string[] source = current.CurrentID.Split('\\');
                // Empty parts are dropped only from the id path: "CYMEREL_ROOT_CONTAINER\7\9\"
                // splits with a trailing empty string that is removed.
                string[] array = source.Where((o) =>  !string.IsNullOrEmpty(o)).ToArray<string>();
                // The display path is not filtered, so its leading empty part keeps indexes
                // aligned: "\A\B\" gives "", A, B, "", and index 1 pairs A with id 7.
                string[] displayNames = current.DisplayPath.Split('\\');
                // Index 0 of the ids is the root container, which the history already represents.
                for (int i = 1; i < array.Count(); i++)
                {
                    BrowseFilePage browseFilePage = new BrowseFilePage();
                    browseFilePage.ServerID = current.ServerID.ToString();
                    browseFilePage.FolderCurrentId = array[i];
                    browseFilePage.ServerName = displayNames[i];
                    browseFilePage.Container = new ListContainer();
                    list.Add(browseFilePage);
                }
                txtPath.Text = current.DisplayPath;
                m_IdPath = current.CurrentID;
                m_Path = current.PathName;
                m_OpenFileDialogCtrl.m_HistoryOpenFileDialogItem.Add(list);
                // Forces the root entry's id to the root constant so later id paths start
                // correctly.
                m_OpenFileDialogCtrl.m_HistoryOpenFileDialogItem.ListHistory[0].FolderCurrentId = "CYMEREL_ROOT_CONTAINER";
                // Points the history index at its last entry, the deepest rebuilt folder.
                m_OpenFileDialogCtrl.m_HistoryOpenFileDialogItem.Index = m_OpenFileDialogCtrl.m_HistoryOpenFileDialogItem.ListHistory.Count() - 1;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void EventDoubleClickItemData(object sender, MouseButtonEventArgs e)
        {
            // Only a left double-click opens a folder.
            if (e.ChangedButton != MouseButton.Left)
            {
                return;
            }
            try
            {
                // Checks the network before sending a request, so the user sees an immediate
                // message instead of a failed fetch.
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    ShowMessageError(BROWSEFILEERROR.NETWORK_ERROR, "");
                    return;
                }
                FrameworkElement frameworkElement = (FrameworkElement)e.OriginalSource;
                // The clicked element's DataContext is a Child only when an item row was hit;
                // clicks elsewhere are ignored.
                Child child = frameworkElement.DataContext as Child;
                if (child != null)
                {
                    // Both buttons stay disabled until OnLoadDocumentComplete recomputes them from
                    // the new history.
                    btnGoUp.IsEnabled = false;
                    btnSelected.IsEnabled = false;
                    m_OpenFileDialogCtrl.DoubleClickGirdItems(child);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                ShowMessageError(BROWSEFILEERROR.FOLDER_ERROR, "");
            }
        }

        /// <summary>
        /// Maps an error kind to localized text in tbl_ErrorMessage, then raises the overlay event
        /// with true.
        /// </summary>
        private void ShowMessageError(BROWSEFILEERROR browseFileError, string error = "")
        {
            try
            {
                switch (browseFileError)
                {
                    case BROWSEFILEERROR.FOLDER_ERROR:
                    case BROWSEFILEERROR.ERRORS_FROM_SERVICE:
                        // Folder and service errors insert NameError, the folder name recorded
                        // before the request (see btnGoUp_Click).
                        error = string.Format(LocalizeHelper.Content(MessageID.MSG_ERROR_ACCESS_FOLDER), m_OpenFileDialogCtrl.m_HistoryOpenFileDialogItem.NameError);
                        tbl_ErrorMessage.Text = error;
                        break;
                    case BROWSEFILEERROR.NETWORK_ERROR:
                        tbl_ErrorMessage.Text = LocalizeHelper.Content(MessageID.MSG_CONTENT_UNABLE_TO_COMMUNICATE_CYMEREL);
                        break;
                    case BROWSEFILEERROR.USER_PASS_INCORRECT:
                        tbl_ErrorMessage.Text = LocalizeHelper.Content(MessageID.IDS_LOGIN_EMAIL_PASSWORD_INCORRECT);
                        break;
                    case BROWSEFILEERROR.NO_SUCH_RESOURCE:
                        tbl_ErrorMessage.Text = LocalizeHelper.Content(MessageID.MSG_TITLE_SERVICE_IS_CURRENTLY_UNAVAILABLE);
                        break;
                    case BROWSEFILEERROR.NETWORK_NOT_AVAILABLE:
                        tbl_ErrorMessage.Text = LocalizeHelper.Content(MessageID.MSG_NETWORK_ERROR_UPDATE);
                        break;
                    default:
                        // Unmapped kinds clear the text, but the overlay is still raised.
                        tbl_ErrorMessage.Text = string.Empty;
                        break;
                }
                SetOverLayUI(value: true);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void SetOverLayUI(bool value)
        {
            // With no subscribers, raising the overlay event does nothing.
            if (EventShowOrHideOverLayUi != null)
            {
                EventShowOrHideOverLayUi(value);
            }
        }

        public bool Initialize()
        {
            // Applies localized text to this window and returns the helper's result.
            return Utility.MultiLanguage(this);
        }

        private void btn_Cancel(object sender, RoutedEventArgs e)
        {
            // Closes without setting DialogResult or RequestCancel.
            Close();
        }

        private void btnGoUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                List<BrowseFilePage> listHistory = m_OpenFileDialogCtrl.m_HistoryOpenFileDialogItem.ListHistory;
                // The parent folder is the second-to-last history entry, so Go Up needs at least
                // two entries.
                if (listHistory.Count > 1)
                {
                    if (!NetworkInterface.GetIsNetworkAvailable())
                    {
                        ShowMessageError(BROWSEFILEERROR.NETWORK_ERROR, "");
                        return;
                    }
                    // Records the parent's name so that, if the fetch fails, ShowMessageError
                    // names that folder.
                    m_OpenFileDialogCtrl.m_HistoryOpenFileDialogItem.NameError = listHistory[listHistory.Count - 2].ServerName;
                    // Clears the cancel flag that btnCancel_Click sets on the shared history item.
                    m_OpenFileDialogCtrl.m_HistoryOpenFileDialogItem.RequestCancel = false;
                    btnGoUp.IsEnabled = false;
                    btnSelected.IsEnabled = false;
                    // Fetches the parent by id, and the result returns through
                    // OnLoadDocumentComplete.
                    m_OpenFileDialogCtrl.GetFolder(listHistory[listHistory.Count - 2].FolderCurrentId);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                ShowMessageError(BROWSEFILEERROR.NETWORK_ERROR, "");
            }
        }

        private void btnSelected_Click(object sender, RoutedEventArgs e)
        {
            // The paths were already computed by completion or selection, so callers read them
            // through the getters after this returns true.
            DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Marks cancellation on the shared history item before closing, unlike btn_Cancel.
            m_OpenFileDialogCtrl.m_HistoryOpenFileDialogItem.RequestCancel = true;
            Close();
        }

        private void lstFolder_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectedIndex is -1 when the selection is cleared, for example when the list
                // contents change.
                if (lstFolder.SelectedIndex != -1)
                {
                    HistoryOpenFileDialogItem historyOpenFileDialogItem = m_OpenFileDialogCtrl.m_HistoryOpenFileDialogItem;
                    Child child = lstFolder.SelectedItem as Child;
                    // At root, selecting X with id 5 gives "\X\", id path
                    // "CYMEREL_ROOT_CONTAINER\5\" and m_Path "CYMEREL_ROOT_CONTAINER\X\".
                    if (historyOpenFileDialogItem.ListHistory.Count() == 1)
                    {
                        txtPath.Text = "\\" + child.name + "\\";
                        m_IdPath = "CYMEREL_ROOT_CONTAINER\\" + child.id + "\\";
                        m_Path = "CYMEREL_ROOT_CONTAINER" + txtPath.Text;
                    }
                    else
                    {
                        string text = string.Empty;
                        string idPath = string.Empty;
                        List<BrowseFilePage> listHistory = historyOpenFileDialogItem.ListHistory;
                        // Builds the same paths as CreatePath, then appends the selected child, so
                        // the selection becomes the returned folder.
                        for (int i = 1; i <= listHistory.Count() - 1; i++)
                        {
                            text = text + "\\" + listHistory[i].ServerName + "";
                            idPath = idPath + "\\" + listHistory[i].FolderCurrentId + "";
                        }
                        txtPath.Text = text + "\\" + child.name + "\\";
                        m_IdPath = "CYMEREL_ROOT_CONTAINER" + idPath + "\\" + child.id + "\\";
                        m_Path = "CYMEREL_ROOT_CONTAINER" + txtPath.Text;
                    }
                    m_FolderID = child.id;
                    // Any selection enables Select, even before a fetch completes.
                    btnSelected.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
    }
}
