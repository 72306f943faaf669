/*
 * Runs the settings window. It loads the update, alert and scan-folder preferences into the form,
 * and saves changes back to user settings, to an INI command and to the current-user registry. It
 * also drives a software update. Pressing update writes a download request through m_command, and
 * a DispatcherTimer then polls the service status until downloads finish. After that, the
 * downloaded entries are mapped onto the bound list, and a worker thread installs each selected
 * row. Rows it skips are collected in LstPlugin. If any of those rows is pending, the worker
 * blocks on _eventWait while the UI thread asks whether to hand them to an external updater.
 * isUpdating stays set for the whole run and keeps the window from closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Security.AccessControl;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using MahApps.Metro.Controls;

namespace RENTAVEX.View
{
    public partial class Setting : MetroWindow, IDash7
    {
        #region Define
        // Defines the delegate type
        public delegate void ShowOrHideOverLayUi(bool showorhide);

        //Define the event.
        public static event ShowOrHideOverLayUi EventShowOrHideOverLayUi;

        /// <summary>
        /// Polls the service status while a download requested by btnUpdate_Click is pending.
        /// CheckStatusUpdateOfService creates a new one for each update. CheckUpdateTick stops it
        /// on every tick and restarts it only while downloads are unfinished. CloseSetting stops it
        /// when the window closes.
        /// </summary>
        private DispatcherTimer m_TimerCheckUpdate;

        /// <summary>
        /// Built in LoadScanButtonManager from a two-item key list. Index 0 of DefaultValue holds
        /// the scan folder and index 1 holds the open-file flag. If construction threw, it stays
        /// null, and the exception that SaveRegistry then hits is logged there.
        /// </summary>
        private RENTAVEX.Common.ScanButtonManagerRegistry scanButtonManagerRegistry;

        /// <summary>
        /// Set when update is pressed. Cleared by the final dispatcher callback of
        /// UpdateMultiSoftware or by any failure path in btnUpdate_Click. CloseSetting cancels
        /// every close attempt while it is true.
        /// </summary>
        private bool isUpdating;

        /// <summary>
        /// Supplies this application's module ID, its installed version, the default checkbox
        /// values and the service poll interval.
        /// </summary>
        private readonly TELRORIX.Entity.AppSettings m_Appsettings = TELRORIX.Entity.AppSettings.CreateInstance();

        /// <summary>
        /// Per-user values. They win over m_Appsettings when the form loads, and they receive the
        /// checkbox changes.
        /// </summary>
        private readonly TELRORIX.Common.UserSettings m_Usersettings = TELRORIX.Common.UserSettings.Instance;

        /// <summary>
        /// Supplies widthWin, the width passed to every message box shown here.
        /// </summary>
        private readonly RENTAVEX.Entity.MainInfo m_MainInfo = RENTAVEX.Entity.MainInfo.CreateInstance();

        /// <summary>
        /// btnUpdate_Click sets Command and ListSWNeedUpdate on this shared object, and
        /// cbAutoUpdate_Click sets ModeRENVELINWrite; RENVELINUtils.Write is called after each
        /// change.
        /// </summary>
        private readonly TELRORIX.Communicate.DPHINI m_command = TELRORIX.Communicate.DPHINI.Instance;

        /// <summary>
        /// Bound to lst_fw_update. The update flow changes the visibility, icon and checkbox
        /// strings of its ListSoftware items to redraw the rows.
        /// </summary>
        private readonly TELRORIX.Communicate.ListSoftwareINI m_listsoftware = new TELRORIX.Communicate.ListSoftwareINI();
        
        /// <summary>
        /// Replaced in CheckUpdateTick once downloads finish. It is only used to copy paths,
        /// versions and status into m_listsoftware.
        /// </summary>
        private List<TELRORIX.Communicate.SoftwareINI> updateInfo = new List<TELRORIX.Communicate.SoftwareINI>();

        /// <summary>
        /// Starts signaled. UpdateMultiSoftware resets it before asking the user and then waits.
        /// Only Cancel, or a failure posting the dialog, sets it again, because OK ends the
        /// process.
        /// </summary>
        private readonly ManualResetEvent _eventWait = new ManualResetEvent(true);

        /// <summary>
        /// Rebuilt on each UpdateMultiSoftware run. It holds the rows the per-item install loop
        /// skips, plus the main application row added last.
        /// </summary>
        private List<TELRORIX.Communicate.SoftwareINI> LstPlugin = new List<TELRORIX.Communicate.SoftwareINI>();

        /// <summary>
        /// Static, so it is computed once, when the type is first used.
        /// </summary>
        public static string m_PathTempFolder = Common.Utility.GetUserPath() + RENTAVEX.Common.Utility.GetFolderTemp(TELRORIX.Constant.DATA_TEMP_FOLDER_DPM_UPDATE);

        /// <summary>
        /// Ends with a backslash, so a folder name can be appended directly.
        /// </summary>
        private readonly string folderSBM = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures) + @"\";

        /// <summary>
        /// Localized captions copied onto every row in LoadDataInForm.
        /// </summary>
        private readonly string m_currentVersionStr = TELRORIX.Common.LocalizeHelper.Content(TELRORIX.LocalizeID.IDS_CURRENT_VERSION_TITLE);
        private readonly string m_updateVersionStr = TELRORIX.Common.LocalizeHelper.Content(TELRORIX.LocalizeID.IDS_UPDATE_VERSION_TITLE);

        /// <summary>
        /// Shown on a row whose install failed, or that was still selected when the user declined
        /// the external update.
        /// </summary>
        string errorText = TELRORIX.Common.LocalizeHelper.Content(TELRORIX.LocalizeID.IDS_SETTING_UPDATE_SW_ERROR);
        #endregion Define

        #region Contructor
        /// <summary>
        /// Loads the form only when MultiLanguage succeeds; otherwise a log entry is written and
        /// the controls keep their XAML state. The scan button manager panel and the scan profile
        /// are collapsed after loading, so the Windows 8 check only sets IsEnabled on a hidden
        /// control. Exceptions are logged and not rethrown, so the window is still created.
        /// </summary>
        public Setting()
        {
            try
            {
                InitializeComponent();

                this.SizeToContent = SizeToContent.Manual;
                
                // Shared flag, cleared again in CloseSetting when a close is allowed.
                RENTAVEX.Common.Utility.isDisplaySetting = true;

                if (Initialize())
                {
                    LoadDataInForm();
                    LoadScanButtonManager();
                    IDS_SETTING_CONTENT_BTNMANAGER.Visibility = System.Windows.Visibility.Collapsed;
                    IDS_SETTING_SCAN_PROFILE.Visibility = System.Windows.Visibility.Collapsed;

                    var sysVersion = TELRORIX.Common.VersionWindow.NameOS;

                    if (sysVersion == TELRORIX.OS_SYSTEM.WIN_8)
                    {
                        IDS_SETTING_SCAN_PROFILE.IsEnabled = false;
                    }
                    else
                    {
                        IDS_SETTING_SCAN_PROFILE.IsEnabled = true;
                    }
                }
                else
                {
                    TELRORIX.Common.LogCtrl.WritelogError(TELRORIX.LogMessage.SET_LANGUAGE_FAIL);
                }
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }
        }
        #endregion

        #region Initialize UI

        /// <summary>
        /// Subscribes only after load, so tab selection changes made before Loaded never call
        /// SaveRegistry.
        /// </summary>
        private void Setting_Loaded(object sender, RoutedEventArgs e)
        {
            MetroTab.SelectionChanged += MetroTab_SelectionChanged;
        }

        /// <summary>
        /// The constructor skips all form loading when this returns false.
        /// </summary>
        public bool Initialize()
        {
            return RENTAVEX.Common.Utility.MultiLanguage(this);
        }
        #endregion

        #region EventUI

        /// <summary>
        /// Load data from form
        /// </summary>
        private void LoadDataInForm()
        {
            try
            {
                // Every update-related control starts hidden and is shown only once pending rows
                // are found, so the early return below leaves a consistent empty state.
                Exp_MultiUpdate.Visibility = Visibility.Collapsed;
                
                lbl_newupdate.Visibility = Visibility.Collapsed;

                btnUpdate.Visibility = Visibility.Collapsed;
                // Keeps the XAML default text when no version is stored.
                if (!string.IsNullOrEmpty(m_Appsettings.LatestVersion))
                {
                    lbl_VersionNumber.Text = m_Appsettings.LatestVersion; 
                }

                // Cleared before rebinding, so reloading doesn't duplicate rows.
                m_listsoftware.Clear();
                lst_fw_update.DataContext = m_listsoftware;

                // The user value wins, and the application default is used only when the user
                // value is null or empty. For example, an empty user value with an application
                // value of SETTING_VALUE_1 ends up checking the box.
                string autoValue = m_Usersettings.SettingAutomaticallyCheckForUpdate;
                if (string.IsNullOrEmpty(autoValue) && m_Appsettings != null && !string.IsNullOrEmpty(m_Appsettings.SettingAutomaticallyCheckForUpdate))
                {
                    autoValue = m_Appsettings.SettingAutomaticallyCheckForUpdate;
                }

                string alertValue = m_Usersettings.SettingAlertWhenPrinterError;
                if (string.IsNullOrEmpty(alertValue) && m_Appsettings != null && !string.IsNullOrEmpty(m_Appsettings.SettingAlertWhenPrinterError))
                {
                    alertValue = m_Appsettings.SettingAlertWhenPrinterError;
                }

                TELRORIX.Common.LogCtrl.WritelogInfo(string.Format("Setting.xaml.cs/LoadDataInForm/autoValue: {0}", autoValue));
                // Any value other than SETTING_VALUE_1, including empty, leaves the box unchecked.
                cbPrintError.IsChecked = alertValue == TELRORIX.Constant.SETTING_VALUE_1;
                cbAutoUpdate.IsChecked = autoValue == TELRORIX.Constant.SETTING_VALUE_1;
                TELRORIX.Common.LogCtrl.WritelogInfo(string.Format("Setting.xaml.cs/LoadDataInForm/cbAutoUpdate.IsChecked: {0}", cbAutoUpdate.IsChecked));
                lbCurrentVersion.Text = string.Format("{0}{1}", TELRORIX.Common.LocalizeHelper.Content(TELRORIX.LocalizeID.IDS_MODULE_VERSION_DISPLAY), m_Appsettings.LatestVersion);
                Notif_Text.Content = TELRORIX.Common.LocalizeHelper.Content(cbAutoUpdate.IsChecked == true ? TELRORIX.LocalizeID.IDS_APPSETTING_ENABLE_AUTOUPDATE_NOTIF : TELRORIX.LocalizeID.IDS_GET_NOTIF_WHEN_NEW_VERSION_AVAILABLE);
                // One SoftwareINI per pending download. A null or empty result logs and returns
                // with the update section still hidden.
                List<TELRORIX.Communicate.SoftwareINI> listsw = TELRORIX.Communicate.SoftwareUtils.ReadAllFiles();
                if (listsw != null && listsw.Count > 0)
                {
                    TELRORIX.Common.LogCtrl.WritelogInfo("Setting.xaml.cs/LoadDataInForm/ Have some software need update");

                    foreach (TELRORIX.Communicate.SoftwareINI sw in listsw)
                    {
                        // The row for this application itself is dropped, and its INI deleted,
                        // when IsNeedUpdate reports that the installed version needs no update.
                        // Rows for other modules are kept without any version check.
                        if (sw.ModuleID.Equals(m_Appsettings.ModuleID))
                        {
                            if (!RENTAVEX.Common.Utility.IsNeedUpdate(m_Appsettings.LatestVersion, sw.LastestVersion))
                            {
                                TELRORIX.Communicate.SoftwareUtils.DeleteSwIni(sw.ModuleID);
                                continue;
                            }
                        }
                        // Resets each row to its starting look: both versions shown, no spinner,
                        // no result icon, no error text, and the checkbox enabled.
                        sw.currentVersionText = m_currentVersionStr;
                        sw.updateVersionText = m_updateVersionStr;
                        sw.visibleVersion = "Visible";
                        sw.visibleVersionUpdate = "Visible";
                        sw.visibleProgressRing = "Collapsed";
                        sw.visibleImgResult = "Collapsed";
                        sw.checkBoxEnable = TELRORIX.Constant.TRUE_VALUE;
                        sw.visibleTextError = "Collapsed";
                        // All rows start selected or unselected together, depending on whether
                        // SettingCheckboxUpdate equals SETTING_VALUE_1.
                        sw.isNeedUpdate = m_Appsettings.SettingCheckboxUpdate.Equals(TELRORIX.Constant.SETTING_VALUE_1);
                        TELRORIX.Common.LogCtrl.WritelogInfo(string.Format("Setting.xaml.cs/LoadDataInForm/ Software: {0} have status: {1}", sw.Name, sw.SoftwareStatusDownLoad));
                        TELRORIX.Common.LogCtrl.WritelogInfo("Setting/LoadDataInForm/Module update: " + sw.ModuleID);
                        m_listsoftware.Add(sw);
                    }

                    // The update button appears when at least one row is both selected and
                    // enabled.
                    foreach (TELRORIX.Communicate.SoftwareINI item in m_listsoftware.ListSoftware)
                    {
                        if (item.isNeedUpdate && 
                            item.checkBoxEnable.Equals(TELRORIX.Constant.TRUE_VALUE))
                        {
                            btnUpdate.Visibility = Visibility.Visible;
                            break;
                        }
                    }
                }
                else
                {
                    TELRORIX.Common.LogCtrl.WritelogInfo("Setting.xaml.cs/LoadDataInForm/ Have not software need update");
                    return;
                }

                TELRORIX.Common.LogCtrl.WritelogInfo("Setting/LoadDataInForm/Module update: " + m_listsoftware.ListSoftware.Count);

                // The count can be zero here when the only entry was the up-to-date main
                // application row dropped above.
                Exp_MultiUpdate.Visibility = m_listsoftware.ListSoftware.Count > 0
                    ? Visibility.Visible
                    : Visibility.Collapsed;

                lbl_newupdate.Visibility = m_listsoftware.ListSoftware.Count > 0
                    ? Visibility.Visible
                    : Visibility.Collapsed;
            }
            catch (Exception err)
            {
                TELRORIX.Common.LogCtrl.WritelogError(err);
            }
        }

        /// <summary>
        /// Loads the scan button manager.
        /// </summary>
        private void LoadScanButtonManager()
        {
            try
            {
                // The default folder under Pictures is created when missing. A failure is only
                // logged, and the same path is still used as the registry default.
                string currentFolder = folderSBM + "Torritix Scans";

                try
                {
                    if (!System.IO.Directory.Exists(currentFolder))
                    {
                        System.IO.Directory.CreateDirectory(currentFolder);
                    }
                }
                catch (Exception err)
                {
                    TELRORIX.Common.LogCtrl.WritelogError(err);
                }

                // Registry defaults: the folder path at index 0 and the open-file flag set to 1 at
                // index 1. Both this method and SaveRegistry address them by these indexes.
                var keyValueList = new List<RENTAVEX.Common.KeyValue>();
                keyValueList.Add(new RENTAVEX.Common.KeyValue() { Key = "folder", Value = folderSBM + "Torritix Scans" });
                keyValueList.Add(new RENTAVEX.Common.KeyValue() { Key = "OpenFile", Value = 1 });
                scanButtonManagerRegistry = new RENTAVEX.Common.ScanButtonManagerRegistry(Microsoft.Win32.RegistryHive.CurrentUser, @"Software\Torritix\Torritix Printer Hub\Scan Button Manager", keyValueList);

                //Load Registry File
                if (scanButtonManagerRegistry.LoadAllRegistry())
                {
                    // The controls are filled from DefaultValue only when LoadAllRegistry returns
                    // true. The checkbox is checked only for the string "1".
                    txt_PathBrowse.Text = scanButtonManagerRegistry.DefaultValue[0].Value.ToString();
                    chkOpenFile.IsChecked = scanButtonManagerRegistry.DefaultValue[1].Value.ToString() == "1" ? true : false;
                }

            }
            catch (Exception err)
            {
                TELRORIX.Common.LogCtrl.WritelogError(err);
            }
        }

        /// <summary>
        /// Saves the registry.
        /// </summary>
        private void SaveRegistry()
        {
            try
            {
                // A typed path is kept only if that folder exists and differs from the stored one.
                // Otherwise the text box is set back to the stored path, so a nonexistent folder
                // such as C:\missing is replaced by the previous value.
                string path = txt_PathBrowse.Text;
                if (System.IO.Directory.Exists(path) && !path.Equals(scanButtonManagerRegistry.DefaultValue[0].Value.ToString()))
                {
                    scanButtonManagerRegistry.DefaultValue[0].Value = path;
                }
                else
                {
                    txt_PathBrowse.Text = scanButtonManagerRegistry.DefaultValue[0].Value.ToString();
                }
                // The checkbox state is stored as 1 or 0, the same encoding LoadScanButtonManager
                // compares against "1".
                scanButtonManagerRegistry.DefaultValue[1].Value = chkOpenFile.IsChecked.Value ? 1 : 0;

                // Called on every save, whichever value changed.
                scanButtonManagerRegistry.ApplyAllRegistry();
            }
            catch (Exception err)
            {
                TELRORIX.Common.LogCtrl.WritelogError(err);
            }
        }

        /// <summary>
        /// Lets the user pick a writable folder for scans.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void btn_Browse_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // The overlay stays up while the modal folder dialog is open.
                ShowOverlayAsync();
                var fbd = new System.Windows.Forms.FolderBrowserDialog();

                string initDir = txt_PathBrowse.Text;
                fbd.SelectedPath = initDir;
                System.Windows.Forms.DialogResult result = fbd.ShowDialog();

                // Cancelling, or getting an empty selection, leaves the text box unchanged.
                if (result == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(fbd.SelectedPath))
                {
                    // Loops until the chosen folder passes the write-access check or the user
                    // cancels the reopened dialog. Each rejected pick shows a permission message
                    // first.
                    while (!RENTAVEX.Common.Utility.CheckAccessControlType(new System.IO.DirectoryInfo(fbd.SelectedPath), FileSystemRights.Write))
                    {
                        double widthMsg = 0;
                        MetroWindow mwindow = new MetroWindow();
                        // The message is attached to the wider of the main window and this window,
                        // and uses that window's width.
                        if (m_MainInfo.widthWin >= this.Width)
                        {
                            widthMsg = m_MainInfo.widthWin;
                            mwindow = SwitchPage.Current.mainWindow;
                        }
                        else
                        {
                            widthMsg = this.Width;
                            mwindow = this;
                        }

                        RENTAVEX.Common.MessageUtils.ShowMessage(mwindow, RENTAVEX.Common.MessageUtils.MessageType.OK,
                                                             TELRORIX.MessageID.MSG_HEADER_NOT_HAVE_PERMISSION_SAVE,
                                                             TELRORIX.MessageID.MSG_NOT_HAVE_PERMISSION_SAVE,
                                                             widthMsg);

                        SetOverLayUI(true);

                        // On Cancel the dialog path is reset, the overlay is hidden and the text
                        // box keeps its old value.
                        if(fbd.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                        {
                            fbd.SelectedPath = txt_PathBrowse.Text;
                            HideOverlayAsync();
                            return;
                        }
                    }
                    // Only a folder that passed the write check reaches here. SaveRegistry stores
                    // it later, on a tab change or when closing.
                    txt_PathBrowse.Text = fbd.SelectedPath;
                }

                HideOverlayAsync();
                SetOverLayUI(true);
            }
            catch (Exception exx)
            {
                HideOverlayAsync();
                TELRORIX.Common.LogCtrl.WritelogError(exx);
            }
        }

        /// <summary>
        /// Runs when a row checkbox changes. Unselected rows lose any spinner, result icon or error
        /// left from an earlier run. The update button is shown again only if some enabled row is
        /// still selected.
        /// </summary>
        private void cb_ListSW_Checked(object sender, RoutedEventArgs e)
        {
            btnUpdate.Visibility = Visibility.Collapsed;

            foreach (var item in m_listsoftware.ListSoftware)
            {
                if (!item.isNeedUpdate)
                {
                    item.visibleProgressRing = "Collapsed";
                    item.visibleImgResult = "Collapsed";
                    item.visibleTextError = "Collapsed";
                }
            }

            foreach (var item in m_listsoftware.ListSoftware)
            {
                if (item.isNeedUpdate && 
                    item.checkBoxEnable.Equals(TELRORIX.Constant.TRUE_VALUE))
                {
                    btnUpdate.Visibility = Visibility.Visible;
                    break;
                }
            }
        }

        /// <summary>
        /// Locks the list, the main tab and the close button, and sets isUpdating, before doing
        /// anything else. Each exit path below that does not start polling undoes all four.
        /// </summary>
        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                btnUpdate.IsEnabled = false;
                lst_fw_update.IsEnabled = false;
                DisableUI(false);
                isUpdating = true;

                // Refuses to start when the service status compares equal to STOP and its download
                // status isn't INSTALLER_DOWNLOAD_FINISH. If the INI can't be read, the request
                // goes ahead.
                if (TELRORIX.Communicate.ServiceUtils.Read())
                {
                    if (TELRORIX.PrinterController.PrinterUtil.CompareValue(TELRORIX.Communicate.ServiceINI.Instance.ServiceStatus, "STOP")
                        && TELRORIX.Communicate.ServiceINI.Instance.ServiceStatusDownload != "INSTALLER_DOWNLOAD_FINISH")
                    {
                        ShowMessage(TELRORIX.LocalizeID.IDS_CANNOT_UPDATE_SERVICE_HEADER, TELRORIX.LocalizeID.IDS_CANNOT_UPDATE_SERVICE_CONTENT);
                        btnUpdate.IsEnabled = true;
                        lst_fw_update.IsEnabled = true;
                        DisableUI(true);
                        isUpdating = false;
                        return;
                    }
                }

                // Collects the names of selected, enabled rows for the service and shows a spinner
                // on each. A row with an empty name still gets a spinner but is not added to the
                // list.
                List<string> lstItems = new List<string>();
                
                foreach (var item in m_listsoftware.ListSoftware)
                {
                    if (item.IsNeedUpdate &&
                       item.checkBoxEnable.Equals(TELRORIX.Constant.TRUE_VALUE))
                    {
                        if (!string.IsNullOrEmpty(item.name))
                        {
                            lstItems.Add(item.name);
                        }
                        item.visibleImgResult = "Collapsed";
                        item.visibleProgressRing = "Visible";
                    }
                }

                // Only the request is written here. The outcome is picked up later by the timer
                // started in CheckStatusUpdateOfService.
                m_command.Command = "REQ_DOWNLOAD_SW_NOW";

                m_command.ListSWNeedUpdate = lstItems;

                // Polling starts only when the write succeeds. Otherwise the locks and isUpdating
                // are released and the failure is logged.
                if (TELRORIX.Communicate.RENVELINUtils.Write())
                {
                    CheckStatusUpdateOfService();
                }
                else
                {
                    btnUpdate.IsEnabled = true;
                    lst_fw_update.IsEnabled = true;
                    DisableUI(true);
                    isUpdating = false;

                    TELRORIX.Common.LogCtrl.WritelogError("Setting/btnUpdate_Click/save Command COMMAND_REQ_DOWNLOAD_SW_NOW error");
                }
            }
            catch (Exception exx)
            {
                btnUpdate.IsEnabled = true;
                lst_fw_update.IsEnabled = true;
                DisableUI(true);
                isUpdating = false;
                TELRORIX.Common.LogCtrl.WritelogError(exx);
            }
        }

        /// <summary>
        /// A flag of true enables the main tab and the close button; false disables them.
        /// </summary>
        private void DisableUI(bool flag)
        {
            Main_tabitem.IsEnabled = flag;
            btnClose.IsEnabled = flag;
        }

        /// <summary>
        /// Runs on the thread started by CheckUpdateTick, so the installer waits in
        /// StartInstallFile don't freeze the window. Rows fall into three groups. The main
        /// application row is set aside. Rows the external updater handles go to LstPlugin. All
        /// other selected rows are installed here, one by one.
        /// </summary>
        private void UpdateMultiSoftware()
        {
            LstPlugin.Clear();
            TELRORIX.Communicate.SoftwareINI renvelinSW = null;

            foreach (var item in m_listsoftware.ListSoftware)
            {
                TELRORIX.Common.LogCtrl.WritelogInfo("Setting/UpdateMultiSoftware/ModuleID: " + item.ModuleID);
                if (item.ModuleID.Equals(m_Appsettings.ModuleID))
                {
                    renvelinSW = item;
                    continue;
                }
                // plugin not check is need update
                if (item.IsVendorInstall.Equals("0") ||
                    TELRORIX.Constant.ListModuleForModel.Contains(item.ModuleID))
                {
                    // Rows with IsVendorInstall "0", or whose ModuleID is in ListModuleForModel,
                    // are not installed here. They wait in LstPlugin for the confirm step.
                    TELRORIX.Common.LogCtrl.WritelogInfo("Setting/UpdateMultiSoftware/Plugin: " + item.ModuleID);
                    LstPlugin.Add(item);
                    continue;
                }

                // Selected rows are installed in list order. A failure marks only that row, and
                // the loop moves on to the next one.
                if (item.IsNeedUpdate && item.checkBoxEnable.Equals(TELRORIX.Constant.TRUE_VALUE))
                {
                    if (UpdateSoftware(item))
                    {
                        TELRORIX.Common.LogCtrl.WritelogInfo("Setting/UpdateMultiSoftware/Update software Success: " + item.ModuleID);
                        // On success the row becomes a completed, disabled entry showing the new
                        // version. Its INI is deleted, so SoftwareUtils.ReadAllFiles no longer
                        // returns it.
                        item.imgPath = "/Image/ico_complete.png";
                        item.visibleImgResult = "Visible";
                        item.checkBoxEnable = TELRORIX.Constant.FALSE_VALUE;
                        item.visibleVersion = "Visible";
                        item.currentVersion = item.lastestVersion;
                        item.visibleVersionUpdate = "Collapsed";
                        item.visibleTextError = "Collapsed";
                        TELRORIX.Communicate.SoftwareUtils.DeleteSwIni(item.ModuleID);
                    }
                    else
                    {
                        item.imgPath = "/Image/ico_error.png";
                        item.visibleImgResult = "Visible";
                        item.visibleTextError = "Visible";
                        item.errorItem = errorText;
                    }

                    item.visibleProgressRing = "Collapsed";
                }
            }

            // Only ever 0 or 1, and it reduces to hasUpdate below.
            var isMultiUpdate = 0;
            // Final update button visibility, applied on the UI thread at the end.
            Visibility hideButtonUpdate = Visibility.Collapsed;
            // Check visible button update
            foreach (var item in m_listsoftware.ListSoftware)
            {
                if (item.isNeedUpdate && item.checkBoxEnable.Equals(TELRORIX.Constant.TRUE_VALUE))
                {
                    hideButtonUpdate = Visibility.Visible;
                    break;
                }
            }

            // The main application row joins LstPlugin last, after the other rows.
            if (renvelinSW != null)
            {
                LstPlugin.Add(renvelinSW);
            }

            foreach (var item in LstPlugin)
            {
                // A selected row counts only if MappingListUpdate filled its pathEXE. Only such
                // rows trigger the confirm dialog and keep the button visible.
                if (item.isNeedUpdate && item.checkBoxEnable.Equals(TELRORIX.Constant.TRUE_VALUE) && !string.IsNullOrEmpty(item.pathEXE))
                {
                    isMultiUpdate = 1;
                    hideButtonUpdate = Visibility.Visible;
                }
            }

            bool hasUpdate = isMultiUpdate == 1;

            // Blocks this worker until the dialog callback sets _eventWait. If the user confirms,
            // the process ends inside the callback and this wait never returns.
            if (hasUpdate)
            {
                TELRORIX.Common.LogCtrl.WritelogInfo("Setting/UpdateMultiSoftware/Show Message confirm");
                this._eventWait.Reset();
                ShowMessageConfirmUpdate();
                this._eventWait.WaitOne();
            }

            // Posted to the dispatcher because the controls belong to the UI thread. Every
            // LstPlugin row still selected at this point is shown as failed. Only after that are
            // the button, the list, the locks and isUpdating released.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                foreach (var item in LstPlugin)
                {
                    item.visibleProgressRing = "Collapsed";
                    if (item.isNeedUpdate && item.checkBoxEnable.Equals(TELRORIX.Constant.TRUE_VALUE))
                    {
                        item.imgPath = "/Image/ico_error.png";
                        item.visibleImgResult = "Visible";
                        item.visibleTextError = "Visible";
                        item.errorItem = errorText;
                    }
                }
                btnUpdate.IsEnabled = true;
                btnUpdate.Visibility = hideButtonUpdate;
                lst_fw_update.IsEnabled = true;
                DisableUI(true);
                isUpdating = false;
            }));
        }

        /// <summary>
        /// Copies path, latest version and download status onto selected rows with a matching
        /// ModuleID. Unselected or unmatched rows keep their values. If several entries share a
        /// ModuleID, the first one wins.
        /// </summary>
        private void MappingListUpdate(List<TELRORIX.Communicate.SoftwareINI> lstSWINI)
        {
            foreach (var software in m_listsoftware.ListSoftware)
            {
                if (software.IsNeedUpdate && software.checkBoxEnable.Equals(TELRORIX.Constant.TRUE_VALUE))
                {
                    var itemFind = lstSWINI.FirstOrDefault(x => x.ModuleID == software.ModuleID);
                    if (itemFind != null)
                    {
                        software.pathEXE = itemFind.PathEXE;
                        software.lastestVersion = itemFind.lastestVersion;
                        software.softwareStatusDownLoad = itemFind.softwareStatusDownLoad;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when the status is INSTALLER_DOWNLOAD_DONE, a path is present,
        /// CheckDiskSpace returns false and StartInstallFile succeeds. Any exception counts as a
        /// failure.
        /// </summary>
        private bool UpdateSoftware(TELRORIX.Communicate.SoftwareINI software)
        {
            try
            {
                if (!software.SoftwareStatusDownLoad.Equals("INSTALLER_DOWNLOAD_DONE"))
                {
                    TELRORIX.Common.LogCtrl.WritelogInfo("Setting/UpdateSoftware/Software status != download done: " + software.ModuleID);
                    return false;
                }

                if (string.IsNullOrEmpty(software.pathEXE))
                {
                    TELRORIX.Common.LogCtrl.WritelogInfo("Setting/UpdateSoftware/path empty ");
                    return false;
                }

                // The drive root of the installer path is passed to the disk check along with the
                // verify value. For example, C:\x\setup.exe gives C:\.
                var rootPath = System.IO.Path.GetPathRoot(software.pathEXE);
                if (TELRORIX.Common.BRATEVEXUtility.CheckDiskSpace(rootPath, software.verify))
                {
                    TELRORIX.Common.LogCtrl.WritelogInfo("Setting/UpdateSoftware/path empty");
                    return false;
                }

                return StartInstallFile(software);
            }
            catch (Exception exx)
            {
                TELRORIX.Common.LogCtrl.WritelogError(exx);
                return false;
            }
        }

        /// <summary>
        /// IsVendorInstall "2" launches an installer process and waits for it. Any other value goes
        /// through SoftwareVendorAPI, using the row's exec and extract settings.
        /// </summary>
        private bool StartInstallFile(TELRORIX.Communicate.SoftwareINI software)
        {
            try
            {
                // 2: Model 
                if (software.IsVendorInstall.Equals("2"))
                {
                    ProcessStartInfo start = new ProcessStartInfo();
                    // PathEXE is the installer itself unless the module extracts itself (UpdateSW.ExtraExe).
                    start.FileName = software.ExtractType != "self" ? software.PathEXE : System.IO.Path.Combine(software.PathEXE, software.ExecDir, software.ExecCom);
                    // The arguments stay empty when ExecPar is null or empty.
                    if (!string.IsNullOrEmpty(software.ExecPar))
                    {
                        start.Arguments = software.ExecPar;
                    }

                    TELRORIX.Common.LogCtrl.WritelogInfo("Setting/StartInstallFile/FileName:" + start.FileName);
                    TELRORIX.Common.LogCtrl.WritelogInfo("Setting/StartInstallFile/Arguments:" + start.Arguments);
                    // check admin right
                    if (!TELRORIX.Common.BRATEVEXUtility.GetAdminRight())
                    {
                        TELRORIX.Common.LogCtrl.WritelogInfo("Setting/StartInstallFile/Process not is administrator.");
                        // The runas verb asks Windows to elevate the installer when this process
                        // lacks administrator rights. If the prompt is declined, Start throws, and
                        // the catch logs it and returns false.
                        start.Verb = "runas";
                    }

                    Process install = new Process();
                    install.StartInfo = start;
                    install.Start();

                    // Blocks the worker thread until the installer exits. Only exit code 0 counts
                    // as success.
                    install.WaitForExit();
                    TELRORIX.Common.LogCtrl.WritelogInfo("Setting/StartInstallFile/install.ExitCode:" + install.ExitCode);

                    return install.ExitCode == 0;
                }

                TELRORIX.Common.LogCtrl.WritelogInfo("Setting/StartInstallFile/module Vendor:" + software.ModuleID);
                IF.ModuleSw module = new IF.ModuleSw();
                module.ExecCom = software.ExecCom;
                module.ExecDir = software.ExecDir;
                module.ExecPar = software.ExecPar;
                module.ExecLog = software.ExecLog;
                module.ExtractPar = software.ExtractPar;
                module.ExtractType = software.ExtractType;
                module.verify = software.verify;
                module.moduleID = software.ModuleID;

                TELRORIX.AsemblyLoader.SoftwareVendorAPI.Current.SiSetVerify(module);
                // errorCode is passed by ref and only logged. The bool result alone decides
                // success.
                int errorCode = -100;
                bool result = TELRORIX.AsemblyLoader.SoftwareVendorAPI.Current.SiSwUpdate(software.PathEXE, software.ModuleID, ref errorCode);
                TELRORIX.Common.LogCtrl.WritelogInfo("Setting/StartInstallFile/module Vendor update result :" + result);
                TELRORIX.Common.LogCtrl.WritelogInfo("Setting/StartInstallFile/module Vendor errorCode :" + errorCode);

                return result;
            }
            catch (Exception exx)
            {
                TELRORIX.Common.LogCtrl.WritelogError(exx);
                return false;
            }
        }

        /// <summary>
        /// Posts to the UI thread, so it can be called from any thread. A header equal to
        /// SETTING_SERVICE_BUSY uses ShowMessageWithContent, and any other header uses ShowMessage.
        /// Afterwards the overlay is hidden, the overlay event is raised and the update button is
        /// re-enabled.
        /// </summary>
        private void ShowMessageAfterCheck(string header, string content)
        {
            Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                ShowOverlayAsync();

                if (header == TELRORIX.Constant.SETTING_SERVICE_BUSY)
                {
                    RENTAVEX.Common.MessageUtils.ShowMessageWithContent(RENTAVEX.Common.MessageUtils.MessageType.OK, header, content, m_MainInfo.widthWin);
                }
                else
                {
                    RENTAVEX.Common.MessageUtils.ShowMessage(RENTAVEX.Common.MessageUtils.MessageType.OK, header, content, m_MainInfo.widthWin);
               }
                
                HideOverlayAsync();
                SetOverLayUI(true);
                btnUpdate.IsEnabled = true;
            }));
        }

        /// <summary>
        /// Because this is posted with BeginInvoke, btnUpdate_Click finishes unlocking its controls
        /// before the message appears.
        /// </summary>
        private void ShowMessage(string headerId, string contentId)
        {
            Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                ShowOverlayAsync();

                RENTAVEX.Common.MessageUtils.ShowMessage(RENTAVEX.Common.MessageUtils.MessageType.OK, headerId, contentId, m_MainInfo.widthWin);
               
                HideOverlayAsync();
                SetOverLayUI(true);
                btnUpdate.IsEnabled = true;
            }));
        }

        /// <summary>
        /// Called from the worker thread. The dialog runs on the UI thread while the worker waits
        /// on _eventWait. On OK, the selected LstPlugin module IDs are passed to the updater found
        /// by GetCurrentPathApp, and this process is killed. On Cancel, the overlay is hidden and
        /// the worker is released.
        /// </summary>
        private void ShowMessageConfirmUpdate()
        {
            try
            {
                Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    ShowOverlayAsync();
                    var result = RENTAVEX.Common.MessageUtils.ShowMessage(RENTAVEX.Common.MessageUtils.MessageType.OKCancel, TELRORIX.MessageID.MSG_CLOSE_APP_TO_UPDATE_SW_HEADER, TELRORIX.MessageID.MSG_CLOSE_APP_TO_UPDATE_SW, m_MainInfo.widthWin);
                    if (result == RENTAVEX.Common.MessageUtils.MessageResult.OK)
                    {
                        var arguments = string.Empty;
                        foreach (var item in LstPlugin)
                        {
                            TELRORIX.Common.LogCtrl.WritelogInfo("Setting/ShowMessageConfirmUpdate/ModuleID: " + item.ModuleID);
                            TELRORIX.Common.LogCtrl.WritelogInfo("Setting/ShowMessageConfirmUpdate/IsNeedUpdate: " + item.IsNeedUpdate);
                            TELRORIX.Common.LogCtrl.WritelogInfo("Setting/ShowMessageConfirmUpdate/checkBoxEnable: " + item.checkBoxEnable ?? string.Empty);
                            if (item.IsNeedUpdate && item.checkBoxEnable.Equals(TELRORIX.Constant.TRUE_VALUE))
                            {
                                // Each ID is followed by a space, so modules M1 and M2 produce the
                                // string "M1 M2 " with a trailing space.
                                arguments += item.ModuleID + " ";
                            }
                        }
                        TELRORIX.Common.LogCtrl.WritelogInfo("Setting/ShowMessageConfirmUpdate/Argument: " + arguments);
                        var pathDLDPHFW = TELRORIX.Common.BRATEVEXUtility.GetCurrentPathApp("DLDPHUC.exe");
                        TELRORIX.Common.LogCtrl.WritelogInfo("Setting/ShowMessageConfirmUpdate/pathDLDPHFW: " + pathDLDPHFW);
                        // Install
                        TELRORIX.Common.BRATEVEXUtility.InstallSW(pathDLDPHFW, arguments);
                        //Close Application
                        Process.GetCurrentProcess().Kill();
                    }
                    else
                    {
                        HideOverlayAsync();
                        SetOverLayUI(true);
                        this._eventWait.Set();
                    }
                }));
            }
            catch (Exception exx)
            {
                // If posting the dialog fails, _eventWait is still set, so the waiting worker
                // resumes.
                Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    TELRORIX.Common.LogCtrl.WritelogError(exx);
                    HideOverlayAsync();
                    SetOverLayUI(true);
                    this._eventWait.Set();
                }));
            }
        }

        /// <summary>
        /// The tick period is Service_TimeReadINI seconds. A value that doesn't parse leaves
        /// valueRead at 0, giving a zero interval.
        /// </summary>
        private void CheckStatusUpdateOfService()
        {
            try
            {
                m_TimerCheckUpdate = new DispatcherTimer();
                m_TimerCheckUpdate.Tick += CheckUpdateTick;
                m_TimerCheckUpdate.Start();
                var valueRead = 0.0;
                double.TryParse(m_Appsettings.Service_TimeReadINI, out valueRead);
                m_TimerCheckUpdate.Interval = TimeSpan.FromSeconds(valueRead);
            }
            catch (Exception exx)
            {
                TELRORIX.Common.LogCtrl.WritelogError(exx);
            }
        }

        /// <summary>
        /// Stops the timer on entry and restarts it only when the service INI can't be read,
        /// downloads aren't finished, or no entries were found. Once INSTALLER_DOWNLOAD_FINISH
        /// appears with entries, the timer stays stopped and the install thread takes over.
        /// </summary>
        private void CheckUpdateTick(object sender, EventArgs e)
        {
            try
            {
                if (m_TimerCheckUpdate != null)
                {
                    m_TimerCheckUpdate.Stop();
                }

                var isStatus = string.Empty;
                if (TELRORIX.Communicate.ServiceUtils.Read())
                {
                    isStatus = TELRORIX.Communicate.ServiceINI.Instance.ServiceStatusDownload;
                    if (TELRORIX.PrinterController.PrinterUtil.CompareValue(isStatus, "INSTALLER_DOWNLOAD_FINISH"))
                    {
                        if (updateInfo != null)
                        {
                            updateInfo.Clear();
                        }
                        updateInfo = TELRORIX.Communicate.SoftwareUtils.ReadAllFiles();
                        if (updateInfo != null && updateInfo.Count > 0)
                        {
                            MappingListUpdate(updateInfo);
                            // A separate thread is needed here. UpdateMultiSoftware waits on
                            // _eventWait for a dialog that is posted to this same dispatcher, so
                            // waiting on the UI thread would never let the dialog run.
                            var process = new Thread(UpdateMultiSoftware)
                            {
                                Name = TELRORIX.Constant.SETTING_THREAD_MULTI_UPDATE
                            };

                            process.Start();
                            return; //skip update
                        }
                    }
                }

                if (m_TimerCheckUpdate != null)
                {
                    m_TimerCheckUpdate.Start();
                }
            }
            catch (Exception exx)
            {
                TELRORIX.Common.LogCtrl.WritelogError(exx);
            }
        }

        /// <summary>
        /// Saves the choice as SETTING_VALUE_1 or SETTING_VALUE_0, both in user settings and in
        /// ModeRENVELINWrite. On an exception the user value is reset to empty, so the next
        /// LoadDataInForm falls back to the application default.
        /// </summary>
        private void cbAutoUpdate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (cbAutoUpdate.IsChecked == true)
                {
                    Notif_Text.Content = TELRORIX.Common.LocalizeHelper.Content(TELRORIX.LocalizeID.IDS_APPSETTING_ENABLE_AUTOUPDATE_NOTIF);
                }
                else
                {
                    Notif_Text.Content = TELRORIX.Common.LocalizeHelper.Content(TELRORIX.LocalizeID.IDS_GET_NOTIF_WHEN_NEW_VERSION_AVAILABLE);
                }
                var isstatus = cbAutoUpdate.IsChecked == true ? TELRORIX.Constant.SETTING_VALUE_1 : TELRORIX.Constant.SETTING_VALUE_0;
                TELRORIX.Common.UserSettings.Instance.SettingAutomaticallyCheckForUpdate = isstatus;
                TELRORIX.Common.UserSettings.SaveXMLFile(false);

                m_command.ModeRENVELINWrite = isstatus;
                TELRORIX.Communicate.RENVELINUtils.Write();
            }
            catch (Exception exx)
            {
                TELRORIX.Common.UserSettings.Instance.SettingAutomaticallyCheckForUpdate = string.Empty;
                TELRORIX.Common.UserSettings.SaveXMLFile(false);
                TELRORIX.Common.LogCtrl.WritelogError(exx);
            }
        }

        /// <summary>
        /// Turning the alert on also sets IsShowSettingAlert to ON in the alert INI; turning it off
        /// leaves that INI untouched. An exception clears the user value, with the same fallback to
        /// the application default as auto-update.
        /// </summary>
        private void cbPrintError_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var value = cbPrintError.IsChecked == true ? TELRORIX.Constant.SETTING_VALUE_1 : TELRORIX.Constant.SETTING_VALUE_0;

                if (cbPrintError.IsChecked == true)
                {
                    var alert = new TELRORIX.Entity.AlertINI();
                    TELRORIX.Common.AlertInformation.ReadAlert(ref alert);
                    alert.IsShowSettingAlert = "ON";
                    TELRORIX.Common.AlertInformation.WriteAlert(alert);
                }

                TELRORIX.Common.UserSettings.Instance.SettingAlertWhenPrinterError = value;
                TELRORIX.Common.UserSettings.SaveXMLFile(false);
            }
            catch (Exception exx)
            {
                TELRORIX.Common.UserSettings.Instance.SettingAlertWhenPrinterError = string.Empty;
                TELRORIX.Common.UserSettings.SaveXMLFile(false);
                TELRORIX.Common.LogCtrl.WritelogError(exx);
            }
        }

        /// <summary>
        /// Raises the static event only when a subscriber exists. Every call in this window passes
        /// true.
        /// </summary>
        private void SetOverLayUI(bool value)
        {
            if (EventShowOrHideOverLayUi != null)
            {
                EventShowOrHideOverLayUi(value);
            }
        }

        /// <summary>
        /// Saves on every change to a tab other than index 1, including when leaving index 1.
        /// btn_Close covers closing while index 1 is selected.
        /// </summary>
        private void MetroTab_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (MetroTab.SelectedIndex != 1)
            {
                SaveRegistry();
            }
        }

        private void btn_Close(object sender, RoutedEventArgs e)
        {
            if (MetroTab.SelectedIndex == 1)
            {
                SaveRegistry();
            }

            Close();
        }

        /// <summary>
        /// Cancels the close while an update runs. Otherwise it stops polling and clears
        /// isDisplaySetting. SaveRegistry runs only when closing through btn_Close.
        /// </summary>
        private void CloseSetting(CancelEventArgs e)
        {
            try
            {
                if (isUpdating)
                {
                    e.Cancel = true;
                    return;
                }

                if (m_TimerCheckUpdate != null)
                {
                    m_TimerCheckUpdate.Stop();
                }
                RENTAVEX.Common.Utility.isDisplaySetting = false;
            }
            catch (Exception exx)
            {
                TELRORIX.Common.LogCtrl.WritelogError(exx);
            }
        }

        /// <summary>
        /// Forwards the window's closing event so that CloseSetting can cancel it.
        /// </summary>
        protected void OnClosing(object sender, CancelEventArgs e)
        {
            CloseSetting(e);
        }

        /// <summary>
        /// Handles the MouseLeftButtonDown event of the tbSupport control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void AboutSupportClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            TELRORIX.PrinterController.PrinterUtil.OpenSupportUri(string.Empty);
        }

        /// <summary>
        /// Any exception from the overlay calls is logged and not rethrown.
        /// </summary>
        private void ShowOrHideOverlayUI(bool show)
        {
            try
            {
                if (show)
                {
                    ShowOverlayAsync();
                }
                else
                {
                    HideOverlayAsync();
                }
            }
            catch(Exception err)
            {
                TELRORIX.Common.LogCtrl.WritelogError(err);
            }
        }
        #endregion
    }
}
