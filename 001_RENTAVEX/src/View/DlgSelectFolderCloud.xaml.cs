/*
 * Shows a WPF dialog that lists cloud services as BrowseFilePage items and lets the user pick an
 * upload folder on one of them. The constructor hands the list to a DlgSelectFolderCloudCtrl, and
 * once the window loads that controller becomes the data context of lstSelectSaveOpt. Checking a
 * service, or clicking its path text, opens a modal OpenFileDialog under an overlay. A confirmed
 * folder is passed back through SelectionChangeItemService. OK is enabled only while the
 * controller's ListServiceUpload holds a checked item. OK and Cancel close with DialogResult true
 * or false.
 */
using RENTAVEX.Controller.BrowseFile;
using RENTAVEX.Entity;
using TELRORIX;
using TELRORIX.Common;
using TELRORIX.Entity;
using RENTAVEX.Common;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RENTAVEX.View
{
    public partial class DlgSelectFolderCloud : MetroWindow
    {
        #region field
        private RENTAVEX.Entity.MainInfo m_Infor = RENTAVEX.Entity.MainInfo.CreateInstance();
        /// <summary>
        /// Holds the service list and selection state. It is created in the constructor but bound
        /// to the list only when the window has loaded.
        /// </summary>
        public DlgSelectFolderCloudCtrl m_DlgSelectFolderCloudCtrl;
        # endregion field

        #region Controller

        public DlgSelectFolderCloud(List<BrowseFilePage> listData)
        {
            /// <summary>
            /// The constructor.
            /// </summary>
            InitializeComponent();
            // Applies language text to this window through Utility.MultiLanguage; the returned
            // bool is not checked here.
            Initialize();
            m_DlgSelectFolderCloudCtrl = new DlgSelectFolderCloudCtrl(listData);
            // Binding is deferred to Loaded so SetDataContext runs after the window's controls are
            // in place.
            Loaded += new RoutedEventHandler(EventLoaded);
        }
        #endregion Controller

        #region action
        
        /// <summary>
        /// Clicking the path text opens the folder dialog whatever the item's checked state, unlike
        /// chkService_Click.
        /// </summary>
        private void tblDirectionPath_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var item = (sender as TextBlock);
            if (item != null)
            {
                var browseFile = item.DataContext as BrowseFilePage;
                if (browseFile != null)
                {
                    OpenDialogSelectFolder(browseFile);
                }
            }
        }

        private void img_brokenLink_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The support link comes from AppSettings and is logged before Process.Start opens
                // it. Any failure, such as an unusable URL, is logged and not rethrown.
                var url = AppSettings.CreateInstance().CYMEREL_Link;
                LogCtrl.WritelogInfo(LogMessage.LOGIN_LINK_SUPPORT + url);
                System.Diagnostics.Process.Start(url);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void chkService_Click(object sender, RoutedEventArgs e)
        {
            var item = (sender as CheckBox);
            if (item != null)
            {
                var browseFile = item.DataContext as BrowseFilePage;
                // The folder dialog opens only when the click leaves the box checked; unchecking a
                // service opens nothing.
                if (browseFile != null && browseFile.IsChecked)
                {
                    OpenDialogSelectFolder(browseFile);
                }
            }
        }

        /// <summary>
        /// Process action change item in list services
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An object that contains no event data.</param>
        private void chkService_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender != null)
                {
                    // The cast throws if the sender is not a CheckBox whose DataContext is a
                    // BrowseFilePage; the catch below logs that.
                    BrowseFilePage item = (BrowseFilePage)((CheckBox)sender).DataContext;
                    // Check item offline
                    if (item.Visibility == Visibility.Visible)
                    {
                        // A visible Visibility marks an offline service. Its check is undone and
                        // the method returns before btnOK is updated. Otherwise OK is enabled when
                        // FirstOrDefault finds any checked service, and disabled when none is
                        // checked.
                        item.IsChecked = false;
                        return;
                    }
                    // Check double select item service
                    var temp = m_DlgSelectFolderCloudCtrl.ListServiceUpload.Where(m => m.IsChecked).Select(m => m).FirstOrDefault();
                                   
                    // if Service is selected then Enable button OK, otherwise disable button OK
                    btnOK.IsEnabled = temp != null ? true : false;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Handles the Loaded event of the window
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An object that contains no event data.</param>
        private void EventLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                SetDataContext();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            this.Close();
        }

        private void OpenDialogSelectFolder(BrowseFilePage browseFile)
        {
            try
            {
                // The overlay stays up for the whole modal dialog, and the finally block hides it
                // even if the dialog throws.
                ShowOverlayAsync();
                var dialog = new OpenFileDialog(browseFile);
                // The folder dialog is owned by the application's main window, not by this dialog.
                dialog.Owner = SwitchPage.Current.mainWindow;
                dialog.ShowInTaskbar = false;
                dialog.ShowDialog();

                // An empty m_Path means no folder was chosen, so the item is left unchanged.
                if (!String.IsNullOrEmpty(dialog.m_Path))
                {
                    if (dialog.DialogResult.Equals(true))
                    {
                        // On confirmation the item is unchecked, and the controller records the
                        // server ID, path, ID path, current folder ID and display path for this
                        // service.
                        browseFile.IsChecked = false;
                        this.m_DlgSelectFolderCloudCtrl.SelectionChangeItemService(browseFile.ServerID, dialog.m_Path, dialog.m_IdPath, dialog.GetCurrentFolderID(), dialog.GetCurrentDisplayPath());
                    }
                    else
                    {
                        // When the dialog is closed without confirming, only the folder it ended
                        // in is kept on the item as FolderCurrentId.
                        browseFile.FolderCurrentId = dialog.GetCurrentFolderID();
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            finally
            {
                HideOverlayAsync();
            }
        }
        #endregion action

        #region GUI

        /// <summary>
        /// Set datacontext lstSelectSaveOpt
        /// </summary>
        private void SetDataContext()
        {
            try
            {
                // Only the list is bound; OK and Cancel are driven by the handlers in code.
                lstSelectSaveOpt.DataContext = m_DlgSelectFolderCloudCtrl;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public bool Initialize()
        {
            return RENTAVEX.Common.Utility.MultiLanguage(this);
        }
        #endregion GUI
 
    }
}
