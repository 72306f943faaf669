/*
 * Handles saving scanned pages and the login flow for the scan page. Save checks the file type,
 * the network and the subject, then locks the UI and writes the toggles into the settings. It then
 * either saves to disk on a background thread or uploads a vCard, and undoes the UI lock if it
 * fails. Choosing a folder goes through a local folder dialog or a service dialog, with an overlay
 * shown around it. Login runs from CheckBypassProxy through EventCheckProxyCompleted to an STA
 * thread running Login_Start, and all of these share the ScanUtils.m_ScanUtilsData flags,
 * m_threadMain and alertSave.
 */
namespace RENTAVEX.View
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.ExceptionServices;
    using System.Security.AccessControl;
    using System.Threading;
    using System.Net.NetworkInformation;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using RENTAVEX.Common;
    using RENTAVEX.Controller;
    using RENTAVEX.Controller.MyAction;
    using RENTAVEX.Entity;
    using System.IO;
    using TELRORIX;
    using TELRORIX.Common;

    public partial class DefaultScan : Page
    {
        /// <summary>
        /// isAutoScan only ever sets the auto-scan flag to true, never to false. The save button
        /// passes false; auto-scan callers pass true so the scan cycle goes on after a successful
        /// hand-off.
        /// </summary>
        private void Save(bool isAutoScan)
        {
            // Starts true and is cleared on every cancel, validation failure or exception. The
            // finally block unlocks the crop only when it is false, so on the paths that hand work
            // off the crop stays locked and WaitSave stays true.
            bool isCanAddException = true;
            try
            {
                // The crop panel is locked, and WaitSave raised, before any check runs, so the
                // crop cannot change while the save decides what to do.
                if (this.expanderCrop.IsEnabled)
                {
                    ScanUtils.m_ScanUtilsData.WaitSave = true;
                    TELRORIX.Common.LogCtrl.WritelogInfo(string.Format(LogMessage.DEFAULT_SCAN_CALL_LOCK_CROP, "Save"));
                    ScanUtils.LockCrop(Visibility.Collapsed);
                }

                // Whether this is a vCard save is read from the first page of the list only.
                bool isVcard = AdjustScanner.ListFileData.ListData[0].IsVcard;
                var itemType = (SaveAsFileType)this.cboFileType.SelectedItem;
                // With no file type selected, the save falls back to plain PDF with OCR off.
                if (itemType == null)
                {
                    itemType = new SaveAsFileType { FileType = Constant.PDF, IsOCR = false };
                }

                // vCard upload and OCR both need the network, so this is checked before any UI is
                // locked and nothing has to be undone on this exit.
                if (isVcard || itemType.IsOCR)
                {
                    if (!NetworkInterface.GetIsNetworkAvailable())
                    {
                        MessageUtils.ShowMessage(MessageUtils.MessageType.OK, MessageID.MSG_TITLE_ERROR_NETWORK, MessageID.MSG_NETWORK_ERROR_UPDATE, Convert.ToDouble(this.m_Infor.widthWin));
                        isCanAddException = false;
                        return;
                    }
                }

                // A vCard with a blank subject asks for confirmation. Any answer other than OK
                // cancels the save and also clears IsAutoScan, so an auto-scan run stops here.
                if (isVcard && string.IsNullOrEmpty(this.txtSubject.Text))
                {
                    var mgs = MessageUtils.ShowMessage(MessageUtils.MessageType.OKCancel, MessageID.MSG_HEADER_SUBJECT_FIELD_BLANK, MessageID.MSG_SUBJECT_FIELD_BLANK, Convert.ToDouble(this.m_Infor.widthWin));
                    if (!mgs.Equals(MessageUtils.MessageResult.OK))
                    {
                        isCanAddException = false;
                        this.defaultScanCtrl.m_ScanData.IsAutoScan = false;
                        return;
                    }
                }

                // The name is trimmed, so a name of only spaces also gets the default: the scan
                // prefix followed by 14 timestamp digits for year, month, day, hour, minute and
                // second.
                var fileName = this.txtFileName.Text.Trim();
                if (string.IsNullOrEmpty(fileName))
                {
                    fileName = Constant.VALUE_SCAN + DateTime.Now.ToString("yyyyMMddhhmmss");
                }

                // From here on the save, revert and email actions, the preview list and the page
                // controls are disabled. Every later exit that does not start the save must turn
                // them back on, as the SaveSetting failure branch and the catch block do.
                ScanUtils.m_ScanUtilsData.IsEnable = false;
                ScanUtils.m_ScanUtilsData.IsRevert = false;
                ScanUtils.m_ScanUtilsData.IsEmail = false;
                ScanUtils.SetCropData();
                this.lstPreviewImage.IsEnabled = false;
                this.LockControlWhenSaveOrDelete(false);
                // The save reads these toggles from the settings, which SaveSetting refreshes only in default or browse mode.
                this.defaultScanCtrl.m_ScanData.SettingsData.IsSaveEachFile = this.chkIsSaveEachFile.IsChecked == true ? Constant.ON : Constant.OFF;
                this.defaultScanCtrl.m_ScanData.SettingsData.BlankPageRemovable = this.tglBlankPage.IsChecked == false ? Constant.OFF : Constant.ON;
                this.defaultScanCtrl.m_ScanData.SettingsData.ImageEnhancement = this.tglImageEnhance.IsChecked == true ? Constant.ON : Constant.OFF;
                // The disk save first saves the settings. If that fails, this branch reverses the
                // lock from above, hides the busy indicator and returns without saving any image.
                if (!isVcard)
                {
                    if (!this.SaveSetting())
                    {
                        TELRORIX.Common.LogCtrl.WritelogError(LogMessage.DEFAULT_SAVE_SETTING_ERROR);
                        ScanUtils.m_ScanUtilsData.IsEnable = true;
                        ScanUtils.m_ScanUtilsData.IsRevert = true;
                        ScanUtils.m_ScanUtilsData.IsEmail = true;
                        this.LockControlWhenSaveOrDelete(true);
                        this.lstPreviewImage.IsEnabled = true;
                        ScanUtils.m_ScanUtilsData.Visibility = Visibility.Collapsed;
                        isCanAddException = false;
                        return;
                    }
                    else
                    {
                        // With OCR chosen and the first destination in the service list checked,
                        // Back is disabled and dimmed to half opacity for the length of the save.
                        if (itemType.IsOCR && this.defaultScanCtrl.m_ScanData.ItemServiceSource[0].IsChecked)
                        {
                            this.btnBack.IsEnabled = false;
                            this.btnBack.Opacity = 0.5;
                        }

                        // OCR language falls back to AUTO when the language box has no selection.
                        string languagesOCR = Constant.AUTO;
                        var item = (Languages)this.cboLanguagesOCR.SelectedItem;
                        if (item != null)
                        {
                            languagesOCR = item.Name;
                        }

                        if (isAutoScan)
                        {
                            this.defaultScanCtrl.m_ScanData.IsAutoScan = true;
                        }

                        this.DisplayButtonDelete(Visibility.Collapsed);
                        // The alert dialog is made once and reused; the catch block sets it to
                        // null so the next save builds a fresh one.
                        if (this.alertSave == null)
                        {
                            this.alertSave = new DlgAlertSave(this.m_Infor.widthWin);
                        }

                        this.alertSave.Show();
                        // The save runs on its own thread so the UI thread can show the alert. The
                        // lambda reads the email subject when the thread runs, not when Save runs.
                        // m_threadMain is also used by the login thread, so starting one replaces
                        // the reference to the other.
                        ThreadStart threadStart = () => { this.SaveDataFromLocal(fileName, itemType, languagesOCR, RENTAVEX.Common.Utility.emailSubjectUtil); };
                        this.m_threadMain = new Thread(threadStart);
                        this.m_threadMain.Name = "SaveImageFromDefaultScan";
                        this.m_threadMain.Start();
                    }
                }
                else
                {
                    // The vCard path runs UploadVcard on the calling thread right after showing
                    // the alert. A failed upload clears the flag so the finally block unlocks the
                    // crop.
                    if (this.alertSave == null)
                    {
                        this.alertSave = new DlgAlertSave(this.m_Infor.widthWin);
                    }

                    this.alertSave.Show();
                    if (!this.UploadVcard())
                    {
                        isCanAddException = false;
                    }
                    else if (isAutoScan)
                    {
                        this.defaultScanCtrl.m_ScanData.IsAutoScan = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Puts back the same UI state as the SaveSetting failure branch. It also hides the
                // overlay and closes the alert if one was created, so a failed save leaves no
                // modal UI up.
                this.LockControlWhenSaveOrDelete(true);
                this.lstPreviewImage.IsEnabled = true;
                ScanUtils.m_ScanUtilsData.IsEnable = true;
                ScanUtils.m_ScanUtilsData.IsRevert = true;
                ScanUtils.m_ScanUtilsData.IsEmail = true;
                ScanUtils.m_ScanUtilsData.Visibility = Visibility.Collapsed;
                TELRORIX.Common.LogCtrl.WritelogError(ex);
                isCanAddException = false;
                if (alertSave != null)
                {
                    if (ShowOrHIdeOverlayUI != null)
                    {
                        ShowOrHIdeOverlayUI(false);
                        TELRORIX.Common.LogCtrl.WritelogInfo("Hide Overlay when Save scan image");
                    }

                    this.alertSave.Close();
                    this.alertSave = null;
                }
            }
            finally
            {
                // This reads expanderCrop.IsEnabled again rather than reusing the value from the
                // start of the method.
                if (expanderCrop.IsEnabled && !isCanAddException)
                {
                    ScanUtils.m_ScanUtilsData.WaitSave = false;
                    TELRORIX.Common.LogCtrl.WritelogInfo(string.Format(LogMessage.DEFAULT_SCAN_CALL_LOCK_CROP, "Save - finally"));
                    RENTAVEX.Controller.MyAction.ScanUtils.LockCrop(Visibility.Visible);
                }
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            this.Save(false);
        }

        /// <summary>
        /// Runs on the background save thread. It passes LocalPath as it is when the thread runs,
        /// so a folder change made before then is picked up.
        /// </summary>
        private void SaveDataFromLocal(string fileName, SaveAsFileType itemType, string languagesOCR, string subjectEmail)
        {
            this.defaultScanCtrl.SaveAllImage(this.LocalPath, fileName, itemType, languagesOCR, subjectEmail);
        }

        /// <summary>
        /// Email variant of the save: it passes only the name and file type, with no folder, OCR
        /// language or subject.
        /// </summary>
        private void SaveDataFromEmail(string fileName, SaveAsFileType itemType)
        {
            this.defaultScanCtrl.SaveAllImageEmail(fileName, itemType);
        }

        /// <summary>
        /// Converts the current page's pixel size to inches (height, then width, at the page
        /// resolution) and returns true only when both sides match the given document size exactly.
        /// Any exception gives false.
        /// </summary>
        private bool CheckSaveOrRevert(DocumentSize item)
        {
            try
            {
                var numberWidth = AdjustScanner.ListFileData.Current.Width;
                var numberHeight = AdjustScanner.ListFileData.Current.Height;
                var resolution = Convert.ToInt32(AdjustScanner.ListFileData.Current.Resolution);
                var value = this.defaultScanCtrl.ConvertToInch(numberHeight, numberWidth, resolution);

                if ((value.Width == item.Width) && (value.Height == item.Height))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Settings are written only in default-scan or browse-file mode, only when settings exist
        /// and only when ApplyActionSettingtoObj agrees. In every other case nothing is written and
        /// the result stays true, so only a failed write or an exception returns false.
        /// </summary>
        public bool SaveSetting()
        {
            bool result = true;
            try
            {
                if (this.defaultScanCtrl.m_ScanData.SettingsData != null)
                {
                    if (this.defaultScanCtrl.m_ScanData.Mode.Equals(DEFAULT_SCAN_MODE.DEFAULT_SCAN) || this.defaultScanCtrl.m_ScanData.Mode.Equals(DEFAULT_SCAN_MODE.BROWSE_FILE))
                    {
                        if (this.ApplyActionSettingtoObj())
                        {
                            result = this.defaultScanCtrl.SaveSettingDefault(this.defaultScanCtrl.m_ScanData.SettingsData);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
                return false;
            }

            return result;
        }

        private void txtFileName_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Resets the text colour to black when the box gets focus.
                this.txtFileName.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom("#000000");
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Fills a blank name box with the same prefix-plus-timestamp default that Save uses.
        /// Unlike Save, it does not trim, so a name of only spaces is left as it is.
        /// </summary>
        private void ReNameFileName()
        {
            try
            {
                if (string.IsNullOrEmpty(this.txtFileName.Text))
                {
                    var nameDefault = Constant.VALUE_SCAN + DateTime.Now.ToString("yyyyMMddhhmmss");
                    this.txtFileName.Text = nameDefault;
                }
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Rebuilds the page-size choice from the list's overall size. It takes the resolution from
        /// the current page and always treats the page as portrait.
        /// </summary>
        private void ApplyPagesizeCropAffterSave()
        {
            try
            {
                if (AdjustScanner.ListFileData.ListData != null && AdjustScanner.ListFileData.ListData.Count > 0)
                {
                    int numberHeight = Convert.ToInt32(AdjustScanner.ListFileData.Height);
                    int numberWidth = Convert.ToInt32(AdjustScanner.ListFileData.Width);
                    int swap;
                    // Swaps so width is never larger than height: 3300 by 2550 pixels becomes
                    // width 2550 and height 3300 before converting to inches.
                    if (numberWidth > numberHeight)
                    {
                        swap = 0;
                        swap = numberWidth;
                        numberWidth = numberHeight;
                        numberHeight = swap;
                    }

                    var value = this.defaultScanCtrl.ConvertToInch(numberHeight, numberWidth, Convert.ToInt32(AdjustScanner.ListFileData.Current.Resolution));

                    this.defaultScanCtrl.ReLoadPageSize(value);
                    this.ResetItemPageSize();
                }
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Works out whether Save should be enabled. It trusts m_IsSaveComplete only while the temp
        /// scan folder and its "saved" marker file still exist.
        /// </summary>
        private void ChangeDisplaySaveButton()
        {
            try
            {
                string folderPath;
                // A saved state is dropped once the temp folder or the marker is gone, for example
                // after the temp data is cleared, so the pages can be saved again.
                if (this.m_IsSaveComplete)
                {
                    folderPath = AdjustScanner.m_Path + Utility.GetFolderTemp(Constant.FOLDER_TEMP_SCAN);
                    if (!Directory.Exists(folderPath))
                    {
                        this.m_IsSaveComplete = false;
                    }
                    else
                    {
                        if (!File.Exists(folderPath + "saved"))
                        {
                            this.m_IsSaveComplete = false;
                        }
                    }
                }

                // Save needs at least one checked destination.
                var listSaveDocument = from m in this.defaultScanCtrl.m_ScanData.ItemServiceSource where m.IsChecked select m;

                if (listSaveDocument == null || (listSaveDocument != null && listSaveDocument.ToList().Count == 0))
                {
                    ScanUtils.m_ScanUtilsData.IsEnable = false;
                }

                // Save is enabled only with a checked destination, no completed save and no scan
                // running. If destinations are checked but one of the other conditions fails, the
                // current enabled state is left as it is.
                if (listSaveDocument != null && listSaveDocument.Count() > 0 && !this.m_IsSaveComplete && this.Status != TELRORIX.Constant.DEFAULT_SCAN_STATUS_SCANNING)
                {
                    ScanUtils.m_ScanUtilsData.IsEnable = true;
                }
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Lets the user pick a local folder for the destination. It does nothing when the entry
        /// has no display path, and the dialog opens at the entry's current path.
        /// </summary>
        private void OpenDialogSelectFolderInLocal(BrowseFilePage browseFile)
        {
            try
            {
                if (!string.IsNullOrEmpty(browseFile.DisplayPath))
                {
                    System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
                    dlg.SelectedPath = browseFile.PathName;
                    if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dlg.SelectedPath))
                    {
                        // Keeps reopening the dialog until the chosen folder is writable. Each
                        // failed try shows a permission message and shows the overlay again, and
                        // Cancel on a retry leaves without changing the destination.
                        while (!Utility.CheckAccessControlType(new DirectoryInfo(dlg.SelectedPath), FileSystemRights.Write))
                        {
                            MessageUtils.ShowMessage(MessageUtils.MessageType.OK, MessageID.MSG_HEADER_NOT_HAVE_PERMISSION_SAVE, MessageID.MSG_NOT_HAVE_PERMISSION_SAVE, Convert.ToDouble(this.m_Infor.widthWin));
                            if (ShowOrHIdeOverlayUI != null)
                            {
                                ShowOrHIdeOverlayUI(true);
                                TELRORIX.Common.LogCtrl.WritelogInfo("Show Overlay when open dialog select folder in local");
                            }

                            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                            {
                                dlg.SelectedPath = browseFile.DisplayPath;
                                return;
                            }
                        }

                        this.LocalPath = dlg.SelectedPath;
                        // Makes sure the path ends with the separator constant, so the file name
                        // can be appended directly.
                        if (!this.LocalPath.Substring(this.LocalPath.Length - 1, 1).Equals(Constant.DEFAULT_SCAN_DOUBLE_S))
                        {
                            this.LocalPath += Constant.DEFAULT_SCAN_DOUBLE_S;
                        }

                        var lengthPath = this.LocalPath.Length;
                        var lengthOfName = this.txtFileName.Text.Length;
                        // Cuts characters off the end of the file name until folder plus name is
                        // below FILENAME_MAX_CHARACTERS. With a path of 10 characters, a name of
                        // 12 and a limit of 20, three characters are removed, leaving 9 for a
                        // total of 19.
                        while (Constant.FILENAME_MAX_CHARACTERS <= lengthPath + lengthOfName)
                        {
                            var nameAfterReduceOneLetter = this.txtFileName.Text.Remove(lengthOfName - 1, 1);
                            this.txtFileName.Text = nameAfterReduceOneLetter;
                            lengthOfName = nameAfterReduceOneLetter.Length;
                        }

                        if (!string.IsNullOrEmpty(this.LocalPath))
                        {
                            // The entry is unchecked before the controller is told the new path.
                            // The three identifier arguments are empty because a local folder has
                            // no service IDs.
                            browseFile.IsChecked = false;
                            this.defaultScanCtrl.SelectionChangeItemService(browseFile.ServerID, this.LocalPath, string.Empty, string.Empty, string.Empty);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Picks a folder on an online service through the app's own dialog, after checking that
        /// the network is up.
        /// </summary>
        private void OpenDialogSelectFolderInService(BrowseFilePage browseFile)
        {
            try
            {
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    MessageUtils.ShowMessage(MessageUtils.MessageType.OK, MessageID.MSG_TITLE_ERROR_NETWORK, MessageID.MSG_NETWORK_ERROR_UPDATE, Convert.ToDouble(this.m_Infor.widthWin));
                    return;
                }

                var dlg = new OpenFileDialog(browseFile);
                dlg.Owner = SwitchPage.Current.mainWindow;
                dlg.ShowInTaskbar = false;
                dlg.ShowDialog();
                // An accepted dialog with a path updates the destination with the path, path ID,
                // folder ID and display path. A dialog closed with a path but not accepted puts
                // the entry's folder ID back to the dialog's original path.
                if (!string.IsNullOrEmpty(dlg.m_Path))
                {
                    if (dlg.DialogResult.Equals(true))
                    {
                        browseFile.IsChecked = false;
                        this.defaultScanCtrl.SelectionChangeItemService(browseFile.ServerID, dlg.m_Path, dlg.m_IdPath, dlg.GetCurrentFolderID(), dlg.GetCurrentDisplayPath());
                    }
                    else
                    {
                        browseFile.FolderCurrentId = dlg.m_OrginalPath;
                    }
                }
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Wraps either folder picker in overlay show and hide. Both pickers catch their own
        /// exceptions, so the hide at the end is always reached.
        /// </summary>
        private void OpenDialogSelectFolder(BrowseFilePage browseFile)
        {
            if (ShowOrHIdeOverlayUI != null)
            {
                ShowOrHIdeOverlayUI(true);
                TELRORIX.Common.LogCtrl.WritelogInfo("Show Overlay when open dialog select folder");
            }

            if ((BROWSE_FILE_HEADER_TYPE)browseFile.BrowseFileType == BROWSE_FILE_HEADER_TYPE.BROWSE_FILE_HEADER_TYPE_LOCALFILE)
            {
                this.OpenDialogSelectFolderInLocal(browseFile);
            }
            else
            {
                this.OpenDialogSelectFolderInService(browseFile);
            }

            if (ShowOrHIdeOverlayUI != null)
            {
                ShowOrHIdeOverlayUI(false);
                TELRORIX.Common.LogCtrl.WritelogInfo("Hide Overlay when open dialog select folder");
            }
        }

        /// <summary>
        /// Clicking a destination's path text opens the folder picker, except for the scan-to-email
        /// service, which is matched by ServerID.
        /// </summary>
        private void tblDirectionPath_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var tb = sender as TextBlock;
            if (tb != null)
            {
                var model = tb.DataContext as BrowseFilePage;
                if (model != null)
                {
                    if (!model.ServerID.Equals(TELRORIX.Entity.AppSettings.CreateInstance().ScanEmailLink))
                    {
                        this.OpenDialogSelectFolder(model);
                    }
                }
            }
        }

        /// <summary>
        /// Only checking a box does anything; unchecking is ignored. A checked storage service
        /// opens the folder picker, while the scan-to-email service opens the email dialog modally
        /// with the overlay around it.
        /// </summary>
        private void chkService_Click(object sender, RoutedEventArgs e)
        {
            var chk = sender as CheckBox;
            if (chk != null)
            {
                var model = chk.DataContext as BrowseFilePage;
                if (model != null && model.IsChecked)
                {
                    if (!model.ServerID.Equals(TELRORIX.Entity.AppSettings.CreateInstance().ScanEmailLink))
                    {
                        this.OpenDialogSelectFolder(model);
                    }
                    else
                    {
                        if (ShowOrHIdeOverlayUI != null)
                        {
                            ShowOrHIdeOverlayUI(true);
                            TELRORIX.Common.LogCtrl.WritelogInfo("Show Overlay after click checkbox Service");
                        }

                        var dialog = new DlgEmailMe() { Owner = SwitchPage.Current.mainWindow, ShowInTaskbar = false };

                        dialog.ShowDialog();
                        if (ShowOrHIdeOverlayUI != null)
                        {
                            ShowOrHIdeOverlayUI(false);
                            TELRORIX.Common.LogCtrl.WritelogInfo("Hide Overlay after click checkbox Service");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search of the visual tree. Each child is tested before its own descendants
        /// and before later siblings, and the first element of the wanted type is returned. It
        /// returns null when none is found or when an exception occurs.
        /// </summary>
        private childItem FindVisualChild<childItem>(DependencyObject obj) where childItem : DependencyObject
        {
            try
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(obj, i);

                    if (child != null && child is childItem)
                    {
                        return (childItem)child;
                    }
                    else
                    {
                        childItem childOfChild = FindVisualChild<childItem>(child);
                        if (childOfChild != null)
                        {
                            return childOfChild;
                        }
                    }
                }

                return null;
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
                return null;
            }
        }

        /// <summary>
        /// Shows the busy indicator and starts Login_Start on an STA thread. This replaces the
        /// m_threadMain reference, which Save also uses.
        /// </summary>
        private void OnCheckProxyCompleted(string user, string pass, bool keepLogin)
        {
            try
            {
                ScanUtils.m_ScanUtilsData.Visibility = Visibility.Visible;
                ThreadStart threadstart = () => { this.Login_Start(user, pass, keepLogin); };
                this.m_threadMain = new Thread(threadstart);
                this.m_threadMain.Name = "DefaultScan/ThreadLogin";
                this.m_threadMain.SetApartmentState(ApartmentState.STA);

                this.m_threadMain.Start();
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Records the user name with the current time in the account list and writes the list out;
        /// the stored password is always empty. An existing entry with the same user name
        /// (case-sensitive match) is removed and added again, so the latest login is at the end. An
        /// empty user name leaves the list unchanged.
        /// </summary>
        private void SaveAccount(string username, string password)
        {
            var accountModel = new RENTAVEX.Common.Account();
            accountModel.UserName = username;
            accountModel.Password = string.Empty;
            accountModel.Date = DateTime.Now;

            if (string.IsNullOrEmpty(username))
            {
                return;
            }

            var accountConfig = RENTAVEX.Common.AccountCYMEREL.Instance;
            var accountFound = accountConfig.listAccount.FirstOrDefault(x => x.UserName.Equals(username));
            if (accountFound == null)
            {
                accountConfig.listAccount.Add(accountModel);
            }
            else
            {
                accountConfig.listAccount.Remove(accountFound);
                accountConfig.listAccount.Add(accountModel);
            }

            RENTAVEX.Common.AccountCYMEREL.Write();
        }

        /// <summary>
        /// Runs on the login thread. A LoginAsync result of 0 means success; results of -2, -3 or 1
        /// show a network error, and any other value shows an incorrect email or password message.
        /// All UI changes are queued to the Dispatcher, while LoginCompleted is raised directly on
        /// this thread.
        /// </summary>
        private void Login_Start(string username, string password, bool keepLogin)
        {
            try
            {
                var appSettings = TELRORIX.Entity.AppSettings.CreateInstance();
                var userSettings = TELRORIX.Common.UserSettings.Instance;

                var isLogin = RENTAVEX.Controller.DocHubManager.DocHubManagerCtrl.LoginAsync(username, password, appSettings.CYMEREL_Link);

                if (isLogin == 0)
                {
                    userSettings.LogonUserName = username;
                    userSettings.LogonPassword = password;
                    userSettings.Islogged = 1;

                    // The remember-logon setting and the stored password both follow keepLogin.
                    if (keepLogin)
                    {
                        userSettings.RememberLogon = TELRORIX.Constant.SETTING_VALUE_1;
                        this.SaveEmailPasswordSuccess(userSettings, true);
                    }
                    else
                    {
                        userSettings.RememberLogon = TELRORIX.Constant.SETTING_VALUE_0;
                        this.SaveEmailPasswordSuccess(userSettings, false);
                    }

                    this.SaveAccount(username, password);
                    this.defaultScanCtrl.m_ScanData.IsLogin = true;
                    this.defaultScanCtrl.ReGetListService();

                    // IsInitOCR is cleared and the login status is set before the UI work is
                    // queued, so the file-type list is rebound with those values in place.
                    RENTAVEX.Controller.MyAction.SaveAsFileCollectionData.IsInitOCR = false;
                    appSettings.StatusLogin = true;
                    this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                    {
                        this.cboFileType.ItemsSource = RENTAVEX.Controller.MyAction.SaveAsFileCollectionData.ListData;
                        this.cboFileType.Items.Refresh();
                        this.LogInExpander.IsEnabled = true;

                        this.IDS_USERINFO_LOGOUT.Content = LocalizeHelper.Content(LocalizeID.IDS_USERINFO_LOGOUT);
                        this.txtUser.Text = ClouldContext.Current.UserName;
                    }));

                    if (LoginCompleted != null)
                    {
                        LoginCompleted();
                    }
                }
                else
                {
                    this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                    {
                        if (isLogin == -2 || isLogin == -3 || isLogin == 1)
                        {
                            MessageUtils.ShowMessage(MessageUtils.MessageType.OK, string.Empty, LocalizeID.IDS_LOGIN_NETWORK_ERROR, this.m_Infor.widthWin);
                        }
                        else
                        {
                            MessageUtils.ShowMessage(MessageUtils.MessageType.OK, string.Empty, LocalizeID.IDS_LOGIN_EMAIL_PASSWORD_INCORRECT, this.m_Infor.widthWin);
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }
            finally
            {
                // Queued whatever the outcome: it hides the busy indicator, turns revert back on
                // and unlocks the page controls, including after an exception.
                this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    ScanUtils.m_ScanUtilsData.Visibility = Visibility.Collapsed;
                    ScanUtils.m_ScanUtilsData.IsRevert = true;
                    this.LockControlWhenSaveOrDelete(true);
                }));
            }
        }

        /// <summary>
        /// Storing the password can fail without stopping the login; the error is only logged.
        /// </summary>
        private void SaveEmailPasswordSuccess(TELRORIX.Common.UserSettings userSettings, bool remember)
        {
            try
            {
                TELRORIX.Common.UserSettings.RememberPassword(userSettings.LogonUserName, userSettings.LogonPassword, remember, TELRORIX.Constant.CLICK_LOGIN);
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Login may be clicked only when nobody is logged in, the form is not loading, the busy
        /// indicator is hidden and the status is "NO_SCAN" or "SCAN_COMPLETE".
        /// </summary>
        private bool CheckEnableClickLogin()
        {
            if (!DataDefaultScan.GetIsLogin())
            {
                if (!this.IsLoadForm)
                {
                    if (ScanUtils.m_ScanUtilsData.Visibility == Visibility.Collapsed)
                    {
                        if (this.Status.Equals("NO_SCAN") || this.Status.Equals("SCAN_COMPLETE"))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        private void CheckBypassProxy(string user, string pass, bool keepLogin)
        {
            if (ShowOrHIdeOverlayUI != null)
            {
                ShowOrHIdeOverlayUI(false);
            }
            // A width of zero falls back to 950, so the message boxes below have a usable width.
            this.m_Infor.widthWin = this.m_Infor.widthWin == 0 ? 950 : this.m_Infor.widthWin;
            ProxyFactory proxyFac = new ProxyFactory();
            string urlRequest = TELRORIX.Entity.AppSettings.CreateInstance().CYMEREL_Link.ToString();
            // The first proxy check runs on the calling thread. Only an expired-proxy result is
            // checked again, on the UI thread, using the window width.
            TELRORIX.SERVERSTATUS serverStatus = proxyFac.CheckProxyFromServer(urlRequest);

            try
            {
                // The event starts signaled, so an offline server skips the wait. Otherwise this
                // thread blocks until the queued UI work calls Set, which means the method must
                // not run on the UI thread, or the wait would never end.
                ManualResetEvent _eventWait = new ManualResetEvent(true);
                if (serverStatus != TELRORIX.SERVERSTATUS.STATUS_SERVER_OFFLINE)
                {
                    _eventWait.Reset();
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        switch (serverStatus)
                        {
                            case TELRORIX.SERVERSTATUS.STATUS_PROXY_EXPIRE:
                                {
                                    serverStatus = proxyFac.CheckProxyFromServer(urlRequest, this.m_Infor.widthWin);
                                    break;
                                }
                        }

                        _eventWait.Set();
                    }));

                    _eventWait.WaitOne();
                }
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }
            finally
            {
                // Unless the proxy is still expired, the proxy credentials are saved and the proxy
                // alert is hidden. EventCheckProxyCompleted is raised in every case, carrying the
                // login details on.
                if (serverStatus != TELRORIX.SERVERSTATUS.STATUS_PROXY_EXPIRE)
                {
                    RENTAVEX.Controller.DocHubManager.DocHubManagerCtrl.SaveProxyInfo(TELRORIX.Entity.Proxy.Instance.UserName, TELRORIX.Entity.Proxy.Instance.PassWord);

                    this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                         {
                             SwitchPage.Current.mainPage.Dp_AlertProxy.Visibility = Visibility.Collapsed;
                             EventReloadHeightContent();
                         }));
                }

                if (EventCheckProxyCompleted != null)
                {
                    EventCheckProxyCompleted(user, pass, keepLogin);
                }
            }
        }

        /// <summary>
        /// Shows or hides the rotate, crop, enhance and resize panels together.
        /// </summary>
        private void DisplayTagExpanderIsEditImage(Visibility visibility)
        {
            expanderRotate.Visibility = visibility;
            expanderCrop.Visibility = visibility;
            expanderEnhance.Visibility = visibility;
            expanderResize.Visibility = visibility;
        }

        /// <summary>
        /// The delete button and its border are always shown or hidden together.
        /// </summary>
        private void DisplayButtonDelete(Visibility visibility)
        {
            this.boder_deletePrv.Visibility = visibility;
            this.btn_deletePrv.Visibility = visibility;
        }

        /// <summary>
        /// A save counts as done only when the temp scan folder exists and holds the "saved" marker
        /// file.
        /// </summary>
        private bool CheckExistsSaveFile()
        {
            string folderPath = AdjustScanner.m_Path + Utility.GetFolderTemp(Constant.FOLDER_TEMP_SCAN);
            if (!Directory.Exists(folderPath))
            {
                return false;
            }
            else
            {
                if (!File.Exists(folderPath + "saved"))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The form or scan should be recreated when the last save finished or when there are no
        /// pages.
        /// </summary>
        public bool CheckReCreateFormOrScan()
        {
            if (this.CheckExistsSaveFile() || AdjustScanner.ListFileData.ListData.Count == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// This attribute lets the catch below receive an access violation raised in the native
        /// Release call; on .NET Framework such corrupted-state exceptions otherwise skip managed
        /// catch blocks. Any failure returns false.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        private bool ReleaseConnect()
        {
            try
            {
                NativeMethods.Release();
                return true;
            }
            catch (AccessViolationException ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
                return false;
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Must run off the UI thread because of the sleep. When pages already exist it waits one
        /// second, then on the UI thread sets the favourite mode to SCAN and calls the scan button
        /// handler directly.
        /// </summary>
        private void ThreadInvokeAutoScan()
        {
            if (AdjustScanner.ListFileData.ListData.Count > 0)
            {
                Thread.Sleep(1000);
            }

            this.Dispatcher.BeginInvoke(new ThreadStart(() =>
             {
                 this.defaultScanCtrl.m_ScanData.AutoScanFavorite = AUTO_SCAN_MODE.SCAN;
                 TELRORIX.Common.LogCtrl.WritelogDebug(LogMessage.FAVORITE_SCAN_THREAD);
                 this.btnScan_Click(this.btnScan, new RoutedEventArgs());
             }));
        }

        /// <summary>
        /// Returns true when the current page's image differs from its temp copy, compared with !=.
        /// A missing image or an exception gives false.
        /// </summary>
        private bool CompareImage()
        {
            try
            {
                if (AdjustScanner.ListFileData.Current.ImageFile == null)
                {
                    return false;
                }

                return AdjustScanner.ListFileData.Current.ImageFile != AdjustScanner.ListFileData.Current.TempImageFile;
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Switches the crop, rotate, resize, first and save-option panels between the enabled and
        /// disabled templates.
        /// </summary>
        private void SetTemplateExpander(bool isEnable)
        {
            try
            {
                this.expanderCrop.Template = isEnable == false ? this.DisableExpand : this.EnabelExpand;
                this.expanderRotate.Template = isEnable == false ? this.DisableExpand : this.EnabelExpand;
                this.expanderResize.Template = isEnable == false ? this.DisableExpand : this.EnabelExpand;
                this.expanFirst.Template = isEnable == false ? this.DisableExpand : this.EnabelExpand;
                this.expanderSaveOption.Template = isEnable == false ? this.DisableExpand : this.EnabelExpand;
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }
        }
    }
}
