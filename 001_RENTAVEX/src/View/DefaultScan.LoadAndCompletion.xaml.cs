/*
 * Handles the scan page's load, its reset and file-name controls, and the completion callbacks
 * raised by the scanning controller and its helpers. Most callbacks can arrive off the UI thread,
 * so they post their work through Dispatcher.BeginInvoke before touching controls. They share
 * AdjustScanner.ListFileData.ListData (the scanned files, read by position with index 0 deciding
 * vCard handling) and defaultScanCtrl.m_ScanData (mode, IsAutoScan, m_IsStopThread). Save and
 * upload completions close alertSave, unlock the form and, when IsAutoScan is still set, clear it
 * and call btnScan_Click to start the next scan. m_threadMain holds whichever background thread
 * was started most recently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using RENTAVEX.Common;
using RENTAVEX.Controller.MyAction;
using RENTAVEX.Entity;
using TELRORIX;
using TELRORIX.Common;
using IF;
using System.Windows.Input;
using System.Threading;
using System.Web.Script.Serialization;
using System.Windows.Threading;
using System.Windows.Media.Effects;
using System.Windows.Interop;



namespace RENTAVEX.View
{
    public partial class DefaultScan : Page, IDash7
    {
        /// <summary>
        /// Branches on whether scanned files are still held: an empty list sets up the page from
        /// scratch and loads settings in the background, while a non-empty list only rewires events
        /// and restores the crop overlay. The password step at the end runs in both cases.
        /// </summary>
        private void EventFormLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                ReleaseConnect();
                // Zero files means no earlier scan survives, so login display, controller events
                // and form locking are all reset here.
                if (AdjustScanner.ListFileData.ListData.Count == 0)
                {
                    // Logged out disables the user expander and shows the login caption; logged in
                    // shows the logout label and the cloud user name.
                    if (!DataDefaultScan.GetIsLogin())
                    {
                        LogInExpander.IsEnabled = false;
                        txtUser.Text = LocalizeHelper.Content(LocalizeID.IDS_LOGINCAPTION);
                        }
                    else
                    {
                        LogInExpander.IsEnabled = true;
                        IDS_USERINFO_LOGOUT.Content = LocalizeHelper.Content(LocalizeID.IDS_USERINFO_LOGOUT);
                        txtUser.Text = ClouldContext.Current.UserName;
                    }

                    UnRegisterControllerEvent();
                    expanFirst.IsExpanded = true;
                    LockAllControlInForm(false);
                    // Settings load off the UI thread; m_threadMain is overwritten later by the
                    // auto-scan thread in defaultScanCtrl_LoadImagecompleted, so it keeps only the
                    // latest reference.
                    m_threadMain = new Thread(delegate()
                    {
                        defaultScanCtrl.LoadScanSettingsData();
                    });
                    m_threadMain.Name = "InitDefaultSettings";
                    m_threadMain.Start();
                }
                else
                {
                    // Scanned files exist, so events are re-registered on the static scan classes,
                    // and crop is turned on again if its expander was left open.
                    RegisterEventInStaticClass();
                    if (expanderCrop.IsExpanded)
                    {
                        ScanUtils.SetCrop(mainImage, true);
                    }
                }
                // A stored password is copied into the secured-PDF box; an empty or null one
                // leaves the box as is and shows the error image.
                if (!string.IsNullOrEmpty(m_PassWord))
                {
                    txtPW_PDF_Secured.Password = m_PassWord;
                }
                else
                {
                    img_ErrorPassword.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex) { LogCtrl.WritelogError(ex); }
        }

        /// <summary>
        /// Copies the filter checkbox into the scan data; a null IsChecked makes the bool cast
        /// throw, which is logged and leaves IsSegFilter unchanged.
        /// </summary>
        private void chkfilter_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                defaultScanCtrl.m_ScanData.IsSegFilter = (bool)chkfilter.IsChecked;

                // Turning the filter on clears the vCard checkbox, so the two cannot stay checked
                // together from this handler.
                if (defaultScanCtrl.m_ScanData.IsSegFilter)
                {
                    chkVcard.IsChecked = false;
                }
            }
            catch (Exception ex) { LogCtrl.WritelogError(ex); }
        }

        /// <summary>
        /// Restores settings to their defaults, then resets every service entry and redraws the
        /// form from the reset data. isClickRestoreDefault is raised here and not cleared in this
        /// method.
        /// </summary>
        private void tblResetDefault_MouseDow(object sender, MouseButtonEventArgs e)
        {
            try
            {
                isClickRestoreDefault = true;
                // Default mode with loaded settings rebuilds the defaults and maps favorites onto
                // them; any other mode, or null SettingsData, uses the favorite defaults.
                if (defaultScanCtrl.m_ScanData.Mode.Equals(DEFAULT_SCAN_MODE.DEFAULT_SCAN) && defaultScanCtrl.m_ScanData.SettingsData != null)
                {
                    defaultScanCtrl.SetUpSettingDefault();
                    defaultScanCtrl.MapItemFavoriteToDefault();
                }
                else
                {
                    defaultScanCtrl.SetupSettingFavoriteDefault();
                }
                chkVcard.IsChecked = false;
                // CurrentID and PathName get the root id joined with DEFAULT_SCAN_DOUBLE_S, while
                // ParentID and FolderCurrentId get the bare root id.
                string rootContainer = "CYMEREL_ROOT_CONTAINER" + Constant.DEFAULT_SCAN_DOUBLE_S;
                // Every service is unchecked; only CSB services other than the email-me server
                // also get their folder reset to the root.
                foreach (BrowseFilePage item in defaultScanCtrl.m_ScanData.ItemServiceSource)
                {
                    item.IsChecked = false;

                    if (item.BrowseFileType == BROWSEFILETYPE.CSBSERVICE && !item.ServerName.Equals(Constant.SERVER_NAME_EMAIL_ME))
                    {
                        item.DisplayPath = Constant.DEFAULT_SCAN_DOUBLE_S;
                        item.ShowPath = Constant.DEFAULT_SCAN_DOUBLE_S;
                        item.ParentID = "CYMEREL_ROOT_CONTAINER";
                        item.FolderCurrentId = "CYMEREL_ROOT_CONTAINER";
                        item.CurrentID = rootContainer;
                        item.PathName = rootContainer;
                    }
                }
                // Runs last so the form shows the values set by the reset calls and the loop
                // above.
                SetScanSettingToForm(true);
            }
            catch (Exception ex) { LogCtrl.WritelogError(ex); }
        }

        /// <summary>
        /// On leaving the name box the text turns grey and is trimmed: "  scan1 " becomes "scan1".
        /// </summary>
        private void txtFileName_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                txtFileName.Foreground = (Brush)new BrushConverter().ConvertFrom("#FFAAAAAA");
                String fileName = txtFileName.Text.Trim();
                if (!String.IsNullOrEmpty(fileName))
                {
                    txtFileName.Text = fileName;
                }
                else
                {
                    // An empty or blank name is regenerated only when scanned files exist; with no
                    // files the untrimmed text is left as typed.
                    if (AdjustScanner.ListFileData.ListData.Count > 0)
                    {
                        ReNameFileName();
                    }
                }
            }
            catch (Exception ex) { LogCtrl.WritelogError(ex); }
        }

        /// <summary>
        /// Handles the end of a vCard image upload on the UI thread; code 0 takes the upload-error
        /// path and any other code takes the success path.
        /// </summary>
        private void VcardScan_UploadImageComplete(int code)
        {
            this.Dispatcher.BeginInvoke((System.Threading.ThreadStart)(() =>
            {
                try
                
                {
                    if (alertSave != null)
                    {
                        // Closing the save alert also hides the overlay through ShowOrHIdeOverlayUI; alertSave is
                        // nulled so a later completion does not close it twice.
                        alertSave.Close();
                        alertSave = null;
                        if (ShowOrHIdeOverlayUI != null)
                        {
                            ShowOrHIdeOverlayUI(false);
                            LogCtrl.WritelogInfo("Hide Overlay when upload Vcard image complete");
                        }
                    }
                    // Nothing below runs unless the first held file is a vCard.
                    if (AdjustScanner.ListFileData.ListData[0].IsVcard)
                    {
                        if (code == 0)
                        {
                            // Failure keeps the scanned image, shows UPLOAD_ERROR with an empty
                            // message, re-enables scan and save, and cancels auto scan so no
                            // follow-up scan starts.
                            LockControlWhenSaveOrDelete(true);
                            ScanUtils.m_ScanUtilsData.Visibility = Visibility.Collapsed;
                            SAVE_SCAN_STATUS type = SAVE_SCAN_STATUS.UPLOAD_ERROR;
                            ShowMessageSaveImageError(type, "");
                            ScanUtils.m_ScanUtilsData.SetIsEnable(true);
                            btnScan.IsEnabled = true;
                            btnSaveAsCustom.IsEnabled = true;
                            defaultScanCtrl.m_ScanData.IsAutoScan = false;
                        }
                        else
                        {
                            // Success clears helper data, deletes earlier images and empties the
                            // file list before resetting the page to its no-scan state.
                            ScanUtils.ClearData();
                            defaultScanCtrl.IsDeleteImgScanedBefore();
                            AdjustScanner.ListFileData.Clear();
                            ResetNoScan(true);
                            SetFeatureStatusScan(Constant.DEFAULT_SCAN_STATUS_NO_SCAN);
                            LockControlWhenSaveOrDelete(true);
                            DisplayTagExpanderIsEditImage(Visibility.Collapsed);
                            ScanUtils.m_ScanUtilsData.Visibility = Visibility.Collapsed;
                            borderPreviewImage.Visibility = Visibility.Hidden;
                            // Reapplies the vCard checkbox state with null event args to set the
                            // vCard-related controls for the emptied page.
                            chkVcard_Checked(chkVcard, null);
                            // IsAutoScan is cleared before btnScan_Click so this completion starts
                            // at most one new scan.
                            if (defaultScanCtrl.m_ScanData.IsAutoScan)
                            {
                                defaultScanCtrl.m_ScanData.IsAutoScan = false;
                                btnScan_Click(btnScan, new RoutedEventArgs());
                            }
                        }
                    }
                }
                catch (Exception ex) { LogCtrl.WritelogError(ex); }
            }));
        }

        /// <summary>
        /// Updates the page on the UI thread once scanned images are loaded, choosing among three
        /// layouts: normal images, a vCard, or no images.
        /// </summary>
        void defaultScanCtrl_LoadImagecompleted(int error)
        {
            this.Dispatcher.BeginInvoke((ThreadStart)(() =>
            {
                try
                {
                    // When a stop was requested the list is discarded and the method returns
                    // early, skipping every update below, IsLoadForm included.
                    if (defaultScanCtrl.m_ScanData.m_IsStopThread)
                    {
                        AdjustScanner.ListFileData.Clear();
                        return;
                    }
                    DisplayButtonScanAnorther();
                    DisplayButtonEmail();

                    // A null or empty list falls to the no-scan branch at the end.
                    if (AdjustScanner.ListFileData.ListData != null && AdjustScanner.ListFileData.ListData.Count > 0)
                    {
                        DisplayTagExpanderIsEditImage(Visibility.Visible);
                        if (!AdjustScanner.ListFileData.ListData[0].IsVcard)
                        {
                            // Normal images: mark complete, disable save-as, unlock the form and
                            // enable the template expander.
                            SetFeatureStatusScan(Constant.DEFAULT_SCAN_STATUS_SCAN_COMPLETE);

                            btnSaveAsCustom.IsEnabled = false;
                            LockAllControlInForm(true);
                            SetTemplateExpander(true);
                            //Select first image 
                            if (lstPreviewImage.SelectedIndex == -1)
                                lstPreviewImage.SelectedIndex = 0;
                            else
                            lstPreviewImage_SelectionChanged(lstPreviewImage, null);
                            // Runs after the preview selection above, which either moves
                            // SelectedIndex from -1 to 0 (WPF then raises SelectionChanged) or
                            // calls the handler directly because the index would not change.
                            ReNameFileName();
                            ShowHideFeatureWithORC();
                            SetIsAveEachFile();
                            // When no service is checked, the one with ServerID "0" is checked if
                            // present; otherwise ScanUtils is told a service is already checked.
                            if (!defaultScanCtrl.CheckServiceIsChecked())
                            {
                                BrowseFilePage item = defaultScanCtrl.m_ScanData.ItemServiceSource.Where(o => o.ServerID.Equals("0")).FirstOrDefault();
                                if (item != null)
                                {
                                    item.IsChecked = true;
                                }
                            }
                            else
                            {
                                ScanUtils.IsCheckedService = true;
                            }
                            cboFileType.IsEnabled = true;
                            ScanUtils.m_ScanUtilsData.IsEnable = true;
                        }
                        else
                        {
                            // vCard: the business-card panel is shown, the first image selected
                            // and the file-type choice disabled.
                            LockAllControlInForm(true);
                            ST_BussinessCard.Visibility = Visibility.Visible;
                            tlbVcard.Visibility = Visibility.Visible;
                            lstPreviewImage.SelectedIndex = 0;
                            SetupScanVcardComplete(Constant.DEFAULT_SCAN_STATUS_SCAN_COMPLETE);
                            cboFileType.IsEnabled = false;
                            ScanUtils.m_ScanUtilsData.SetIsEnable(true);
                        }
                    }
                    else
                    {
                        // No images: editing tags are hidden and the status returns to no scan.
                        DisplayTagExpanderIsEditImage(Visibility.Collapsed);
                        LockAllControlInForm(true);
                        SetFeatureStatusScan(Constant.DEFAULT_SCAN_STATUS_NO_SCAN);
                    }
                    // Favorite mode starts the auto-scan sequence on a new background thread;
                    // browse-file mode only opens the save options.
                    if (defaultScanCtrl.m_ScanData.Mode == DEFAULT_SCAN_MODE.FAVORITE_SCAN)
                    {
                        LogCtrl.WritelogDebug(LogMessage.FAVORITE_SCAN);
                        m_threadMain = new Thread(delegate()
                        {
                            ThreadInvokeAutoScan();
                        });
                        m_threadMain.Name = "SleepThreadInvokeAutoScan";
                        m_threadMain.Start();
                    }
                    else if (defaultScanCtrl.m_ScanData.Mode == DEFAULT_SCAN_MODE.BROWSE_FILE)
                    {
                        expanderSaveOption.IsExpanded = true;
                    }
                    // Cleared only when this handler finishes; Instance_OnCreateOCRComplete reads
                    // it to tell load-time calls from later ones.
                    IsLoadForm = false;
                }
                catch (Exception ex) { LogCtrl.WritelogError(ex); }
            }));
        }

        /// <summary>
        /// The try covers only posting the delegate; its body runs later on the UI thread outside
        /// this try.
        /// </summary>
        void ScanUtils_EnhanceCompleted()
        {
            try
            {
                this.Dispatcher.BeginInvoke((ThreadStart)delegate()
                {
                                // Enhance stays disabled while the first image was flagged
                                // black-and-white by defaultScanCtrl_FirstScanCompleted; the
                                // straighten slider returns to 0 after every enhance.
                                ScanUtils.m_Enhance.EnhanceData.IsEnable = !m_EnhanceIsBlackAndWhite;
                                lstPreviewImage.IsEnabled = true;
                                SetTemplateExpander(true);
                                LockControlWhenSaveOrDelete(true);
                                btnScan.IsEnabled = true;
                                ScanUtils.m_ScanUtilsData.IsEmail = true;
                                btnSaveAsCustom.IsEnabled = true;
                                sldStraigten.Value = 0;
                });
            }
            catch (Exception ex) { LogCtrl.WritelogError(ex); }
        }

        /// <summary>
        /// Like the enhance completion, re-enables preview and templates; the enhance expander gets
        /// its disabled template for black-and-white images.
        /// </summary>
        void ScanUtils_RotateCompleted()
        {
            try
            {
                
                this.Dispatcher.BeginInvoke((ThreadStart)delegate()
                {
                            lstPreviewImage.IsEnabled = true;
                            SetTemplateExpander(true);
                            expanderEnhance.Template = m_EnhanceIsBlackAndWhite ? DisableExpand : EnabelExpand;
                            LockControlWhenSaveOrDelete(true);

                });
            }
            catch (Exception ex) { LogCtrl.WritelogError(ex); }
        }

        /// <summary>
        /// Only errorCode -1 triggers updates here; any other code posts a delegate that does
        /// nothing.
        /// </summary>
        void defaultScanCtrl_FirstScanCompleted(int errorCode)
        {
            try
            {
                this.Dispatcher.BeginInvoke((ThreadStart)delegate()
                {
                    if (errorCode == -1)
                    {
                        int count = AdjustScanner.ListFileData.ListData.Count();
                        // m_EnhanceIsBlackAndWhite comes from the first file, unless it is a
                        // vCard; the enhance and rotate completions read this value.
                        if ((count > 0) && (!AdjustScanner.ListFileData.ListData[0].IsVcard))
                            m_EnhanceIsBlackAndWhite = AdjustScanner.ListFileData.ListData[0].EnhanceIsBlackAndWhite;
                        if (count > 0)
                            DisplayTagExpanderIsEditImage(Visibility.Visible);
                        lstPreviewImage.SelectedIndex = 0;
                    }
                                
                });
            }
            catch (Exception ex) { LogCtrl.WritelogError(ex); }
        }

        /// <summary>
        /// Finishes a save on the UI thread: a normal save drops the saved files from the list, an
        /// email save sends them and cleans up, and a failure shows a message. Common re-enabling,
        /// crop lock and auto scan follow.
        /// </summary>
        private void DefaultScanCtrl_SaveImgComplete(Entity.SaveImageData saveImageData)
        {
            this.Dispatcher.BeginInvoke((ThreadStart)(() =>
            {
                try
                {
                    // WaitSave is cleared first, so it is reset even when a stop was requested.
                    ScanUtils.m_ScanUtilsData.WaitSave = false;
                    // This return leaves the whole delegate, so the crop lock and auto-scan steps
                    // after the catch are skipped too.
                    if (defaultScanCtrl.m_ScanData.m_IsStopThread)
                    {
                        AdjustScanner.ListFileData.Clear();
                        return;
                    }
                    if (alertSave != null)
                    {
                        alertSave.Close();
                        alertSave = null;
                    }
                    LogCtrl.WritelogInfo("SAVE_SCAN_STATUS: " + saveImageData.Status);
                    // The delete button is shown whenever files are still held, before the status
                    // is checked.
                    if (AdjustScanner.ListFileData.ListData.Count() > 0)
                    {
                        DisplayButtonDelete(Visibility.Visible);
                    }

                    // Any status other than OK shows its error, re-enables the helper controls and
                    // cancels auto scan.
                    if (saveImageData.Status != SAVE_SCAN_STATUS.OK)
                    {
                        ShowMessageSaveImageError(saveImageData.Status, saveImageData.ErrorMessage);
                        ScanUtils.m_ScanUtilsData.IsEnable = true;
                        ScanUtils.m_ScanUtilsData.IsRevert = true;
                        ScanUtils.m_ScanUtilsData.IsEmail = true;
                        LockControlWhenSaveOrDelete(true);
                        lstPreviewImage.IsEnabled = true;
                        defaultScanCtrl.m_ScanData.IsAutoScan = false;
                    }
                    else
                    {
                        LogCtrl.WritelogInfo("saveImageData.IsSaveNormal: " + saveImageData.IsSaveNormal);
                        if (saveImageData.IsSaveNormal)
                        {
                            // Files whose delete marker is visible count as saved. For each one
                            // its temp save file is deleted, and its image file too when the names
                            // differ: "a_t.jpg" and "a.jpg" delete both, equal names delete one.
                            List<FileScanData> listSaved = AdjustScanner.ListFileData.ListData.Where(o => o.VisibleDeleteImage == Visibility.Visible).ToList();
                            string pathTemp = AdjustScanner.m_Path + Utility.GetFolderTemp(Constant.FOLDER_TEMP_SCAN);
                            foreach (FileScanData item in listSaved)
                            {
                                ScanUtils.DeleteFileTemp(pathTemp + item.TempImageSaveFile);
                                if (!item.TempImageSaveFile.Equals(item.ImageFile))
                                {
                                    ScanUtils.DeleteFileTemp(pathTemp + item.ImageFile);
                                }
                            }
                            // Remove runs after the temp files are gone; the display reset and
                            // renaming then work on the shorter list.
                            AdjustScanner.ListFileData.Remove(pathTemp, listSaved);
                            DisplayDefaultScanAfterSave();
                            ReNameFileWhenSave();
                            ResetBorder();
                        }
                        else
                        {
                            LogCtrl.WritelogInfo("attach to email ");
                            // The email path attaches the prepared files and passes the main
                            // window handle as owner of the send dialog.
                            EmailUtils email = new EmailUtils();
                            WindowInteropHelper window = new WindowInteropHelper(SwitchPage.Current.mainWindow);
                            IntPtr hParent = window != null ? window.Handle : IntPtr.Zero;
                            email.AddAttachment(saveImageData.ListDataSendMail);
                            LogCtrl.WritelogInfo("attach to email ok");

                            int errorSendMail = email.SendMail(string.Empty, string.Empty, hParent);
                            LogCtrl.WritelogInfo("errorSendMail:" + errorSendMail);
                           
                            // Results above 1 map to messages: 2 means the file could not be
                            // attached (text depends on Windows 7), 5 means too large, other
                            // values give the generic error. Negatives show the generic error; 0
                            // and 1 show nothing.
                            if (errorSendMail > 1)
                            {
                                string msgHeader = string.Empty;
                                string msgContent = string.Empty;
                                switch (errorSendMail)
                                {
                                    case 2: msgHeader = MessageID.MSG_HEADER_EMAIL_CANNOT_ATTACK_FILE;
                                        if (VersionWindow.NameOS.Equals(OS_SYSTEM.WINDOWS_7))
                                        {
                                            msgContent = MessageID.MSG_CONTENT_EMAIL_TOO_LARGE_OR_NOEMAIL;
                                        }
                                        else
                                        {
                                            msgContent = MessageID.MSG_CONTENT_EMAIL_BROWSEFILE_TOO_LARGE;
                                        }
                                        break;
                                    case 5: msgHeader = MessageID.MSG_TITLE_EMAIL_TOO_LARGE;
                                        msgContent = MessageID.MSG_CONTENT_EMAIL_TOO_LARGE; break;
                                    default:
                                        msgHeader = MessageID.MSG_TITLE_EMAIL_ERROR;
                                        msgContent = MessageID.MSG_CONTENT_EMAIL_ERROR; break;
                                }
                                LogCtrl.WritelogInfo(string.Format(LogMessage.DEFAULT_SCAN_CALL_SEND_MAIL, errorSendMail));
                                MessageUtils.ShowMessage(this, MessageUtils.MessageType.OK, msgHeader, msgContent, m_Infor.widthWin);
                            }
                            else if (errorSendMail < 0)
                            {
                                MessageUtils.ShowMessage(this, MessageUtils.MessageType.OK, MessageID.MSG_TITLE_EMAIL_ERROR, MessageID.MSG_CONTENT_EMAIL_ERROR, m_Infor.widthWin);
                            }

                            // Attachment files, keyed by path, and the all-users email temp folder
                            // are removed whatever the send result.
                            foreach (KeyValuePair<string, string> item in saveImageData.ListDataSendMail)
                            {
                                ScanUtils.DeleteFileTemp(item.Key);
                            }
                            string pathTempAllUser = Utility.GetAllUserPath(Utility.GetFolderTemp(Constant.FOLDER_TEMP_EMAIL));
                            Utility.DeleteFolder(pathTempAllUser);

                            ScanUtils.m_ScanUtilsData.IsEnable = true;
                            ScanUtils.m_ScanUtilsData.IsRevert = true;
                            ScanUtils.m_ScanUtilsData.IsEmail = true;
                            LockControlWhenSaveOrDelete(true);
                            lstPreviewImage.IsEnabled = true;
                            // Auto scan is cancelled on the email path, so only a normal save can
                            // chain a new scan below.
                            defaultScanCtrl.m_ScanData.IsAutoScan = false;
                        }
                    }
                    // Reached after success and failure alike: back navigation returns, the save
                    // is marked complete and the header image path is cleared.
                    btnBack.IsEnabled = true;
                    btnBack.Opacity = 1;
                    m_IsSaveComplete = true;
                    ScanUtils.m_ScanUtilsData.Visibility = Visibility.Collapsed;
                    imageHeader.PathImageFile = string.Empty;
                }
                catch (Exception ex)
                {
                    // An exception still unlocks the controls and preview list so the page is not
                    // left disabled.
                    LockControlWhenSaveOrDelete(true);
                    lstPreviewImage.IsEnabled = true;
                    LogCtrl.WritelogError(ex);
                }
                // Runs even after an exception above, but not after the stop-thread return.
                if (expanderCrop.IsEnabled)
                {
                    LogCtrl.WritelogInfo(string.Format(LogMessage.DEFAULT_SCAN_CALL_LOCK_CROP, "DefaultScanCtrl_SaveImgComplete"));
                    ScanUtils.LockCrop(Visibility.Visible);
                }
                // Only a normal save with OK status reaches here with IsAutoScan still set,
                // because the failure and email paths clear it.
                if (defaultScanCtrl.m_ScanData.IsAutoScan && saveImageData.Status == SAVE_SCAN_STATUS.OK)
                {
                    defaultScanCtrl.m_ScanData.IsAutoScan = false;
                    btnScan_Click(btnScan, new RoutedEventArgs());
                }
            }));
        }
        /// <summary>
        /// Runs on the UI thread when OCR setup ends: rebinds the file-type list, then after load
        /// shows the vCard controls, or during load picks the file type and may set 300 DPI vCard
        /// resolution.
        /// </summary>
        private void Instance_OnCreateOCRComplete()
        {
            this.Dispatcher.BeginInvoke((ThreadStart)(() =>
            {
                try
                {
                    List<SaveAsFileType> listAll = SaveAsFileCollectionData.GetListData();
                    cboFileType.ItemsSource = listAll;
                    // Items.Refresh makes the combo redraw entries from the new list.
                    cboFileType.Items.Refresh();

                    // IsLoadForm false means the page load finished, so only the business-card
                    // controls are enabled.
                    if (!IsLoadForm)
                    {
                        ST_BussinessCard.Visibility = Visibility.Visible;
                        tlbVcard.Visibility = Visibility.Visible;
                        chkVcard.IsEnabled = true;
                    }
                    else
                    {
                        // Logged in, the saved OCR type is preferred, matched on both FileType and
                        // IsOCR; then the plain FileType; else the first entry. Logged out skips
                        // the OCR type.
                        if (TELRORIX.Entity.AppSettings.CreateInstance().StatusLogin)
                        {
                            if (!string.IsNullOrEmpty(defaultScanCtrl.m_ScanData.SettingsData.FileTypeOCR))
                            {
                                SaveAsFileType itemSource = listAll
                                                       .Where(m => m.FileType == defaultScanCtrl.m_ScanData.SettingsData.FileTypeOCR && m.IsOCR).FirstOrDefault();
                                SetSelectedItemFiletype(itemSource);
                            }
                            else if (!string.IsNullOrEmpty(defaultScanCtrl.m_ScanData.SettingsData.FileType))
                            {
                                SaveAsFileType itemSource = listAll
                                                       .Where(m => m.FileType == defaultScanCtrl.m_ScanData.SettingsData.FileType).FirstOrDefault();
                                SetSelectedItemFiletype(itemSource);
                            }
                            else
                            {
                                cboFileType.SelectedIndex = 0;
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(defaultScanCtrl.m_ScanData.SettingsData.FileType))
                            {
                                SaveAsFileType itemSource = listAll
                                                    .Where(m => m.FileType == defaultScanCtrl.m_ScanData.SettingsData.FileType).FirstOrDefault();
                                SetSelectedItemFiletype(itemSource);
                            }
                            else
                            {
                                cboFileType.SelectedIndex = 0;
                            }
                        }

                        // With the business-card panel hidden, the resolution named by the 300 DPI
                        // constant is passed to SetVcardFeature; no match leaves resolution
                        // untouched.
                        if (ST_BussinessCard.Visibility == Visibility.Collapsed)
                        {
                            Resolution itemResolution = defaultScanCtrl.m_ScanData.ItemResolutions.Where(m => 
                                m.ResolutionName == Convert.ToInt32(SCAN_PROPERTY.RESOLUTION.DPI_300.NAME))
                                .Select(m=>m).FirstOrDefault();
                            if (itemResolution != null)
                            {
                                SetVcardFeature(itemResolution);
                            }
                        }

                    }

                }
                catch (Exception ex)
                {
                    LogCtrl.WritelogError(ex);
                }
            }));
        }
        /// <summary>
        /// Selects the matched file type; a null match, as when the saved type is missing from the
        /// list, falls back to the first entry.
        /// </summary>
        private void SetSelectedItemFiletype(SaveAsFileType itemSource)
        {
            try
            {
                if (itemSource != null && cboFileType != null)
                {
                    cboFileType.SelectedItem = itemSource;
                }
                else
                {
                    cboFileType.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

        }
    }
}
