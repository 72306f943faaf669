/*
 * Handles the DefaultScan page's work after a save and while the editing panels change. It resets
 * scan data, picks which editing tag (settings, crop, enhance, resize, rotate, save option) is
 * active from the expanders' state, and hands that tag to ScanUtils, sometimes on a worker thread.
 * It also shows save and favorite errors, picks the next file name, and starts the vCard upload.
 * Most state is shared through the static AdjustScanner.ListFileData list and ScanUtils, plus
 * m_threadMain. btnBack waits on m_threadMain, so a worker stored there must end before the page
 * can be left.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Diagnostics;
using System.Windows.Media;
using System.Windows.Input;
using System.Threading;
using System.Windows.Controls;
using System.Text.RegularExpressions;
using System.ComponentModel.Composition.Hosting;

using RENTAVEX.Entity;
using RENTAVEX.Common;
using RENTAVEX.Controller;
using RENTAVEX.Controller.MyAction;
using TELRORIX.Common;
using RENTAVEX.View;
using DLDPHIF;
using TELRORIX.Entity;
using MahApps.Metro.Controls;
using TELRORIX;

namespace RENTAVEX.View
{
    public partial class DefaultScan : Page, IDash7
    {
        /// <summary>
        /// Refreshes the page after a save. The data reset and preview reselection run only when
        /// the controller reports that its data files were deleted and renamed.
        /// ApplyPagesizeCropAffterSave and SelectedItemCombobox(SETTINGS) run in either case. Any
        /// exception is logged and swallowed.
        /// </summary>
        private void DisplayDefaultScanAfterSave()
        {
            try
            {
                // The tag is never changed in this method, so the combobox is always reselected
                // for SETTINGS.
                SCANTAG tag = SCANTAG.SETTINGS;
                if (defaultScanCtrl.DeleteAndRenameDataFiles())
                {
                    ScanUtils.ClearData();
                    ScanUtils.Reset();
                    // The saved-marker file lives in the scan temp folder.
                    // ScanUtils_SaveTempImageCompleted deletes it when Revert is enabled.
                    string path = AdjustScanner.m_Path + Utility.GetFolderTemp(Constant.FOLDER_TEMP_SCAN) + Constant.DATA_TEMP_FILE_SAVED;
                    if (!File.Exists(path))
                    {
                        // File.Create returns an open stream. Disposing it at once leaves an empty
                        // file without holding a handle on it.
                        File.Create(path).Dispose();
                    }
                    // An Index of -1 means nothing is current. The preview selection is cleared
                    // first, so assigning 0 is always a real change, even if item 0 was selected
                    // before. With an empty list the selection stays at -1.
                    if (AdjustScanner.ListFileData.Index == -1)
                    {
                        lstPreviewImage.SelectedIndex = -1;
                        int index = AdjustScanner.ListFileData.ListData.Count > 0 ? 0 : -1;
                        lstPreviewImage.SelectedIndex = index;
                    }
                    else
                    {
                        // Copies the page's black-and-white flag onto the current image so it
                        // survives the reload.
                        AdjustScanner.ListFileData.Current.EnhanceIsBlackAndWhite = m_EnhanceIsBlackAndWhite;
                        // When black-and-white is on while Enhance is open, Enhance is disabled
                        // and the first expander is opened instead of reloading images. Opening it
                        // can raise its own handlers.
                        if (m_EnhanceIsBlackAndWhite && expanderEnhance.IsExpanded)
                        {
                            expanderEnhance.Template = this.DisableExpand;
                            expanFirst.IsExpanded = true;
                        }
                        else
                        {
                            LoadAllImage();
                        }
                    }
                    scrSetting.Opacity = 1;
                    ButtonGroup.IsEnabled = true;
                    if (expanderCrop.IsExpanded)
                    {
                        // With crop open, the page-size combo falls back to its last entry.
                        cboPagesSize.SelectedIndex = cboPagesSize.Items.Count - 1;
                    }
                }
                ApplyPagesizeCropAffterSave();
                SelectedItemCombobox(tag);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Maps a save status to a localized header and body. When a body is chosen, ShowMessage is
        /// sized by m_Infor.widthWin. Otherwise errorMessage itself is shown through
        /// ShowMessageWithContent at the page's ActualWidth.
        /// </summary>
        private void ShowMessageSaveImageError(SAVE_SCAN_STATUS error, string errorMessage = "")
        {
            string content = string.Empty;
            string header = string.Empty;

            switch (error)
            {
                case SAVE_SCAN_STATUS.FULL_DISK_SPACE:
                    content = MessageID.MSG_INSUFFICIENT_DISK_SPACE_CONTENT;
                    header = MessageID.MSG_INSUFFICIENT_DISK_SPACE_TITLE;
                    break;
                case SAVE_SCAN_STATUS.FOLDER_EXIST:
                    content = string.Empty;
                    header = MessageID.MSG_TITLE_ERROR_FOLDER_ACCESS;
                    // errorMessage is reformatted into the localized folder-access template.
                    // Content stays empty, so that formatted text becomes the shown body.
                    errorMessage = string.Format(LocalizeHelper.Content(MessageID.MSG_ERROR_ACCESS_FOLDER), errorMessage);
                    break;
                case SAVE_SCAN_STATUS.NOT_ENOUGH_SPACE:
                    content = MessageID.MSG_NOT_ENOUGH_SPACE;
                    header = MessageID.MSG_TIT_NOT_ENOUGH_SPACE;
                    break;
                case SAVE_SCAN_STATUS.PERMISSION:
                    content = MessageID.MSG_NOT_HAVE_PERMISSION_SAVE;
                    header = MessageID.MSG_HEADER_NOT_HAVE_PERMISSION_SAVE;
                    break;
                case SAVE_SCAN_STATUS.UPLOAD_ERROR:
                    content = MessageID.MSG_UPLOAD_DOCHUB_ERROR;
                    header = MessageID.MSG_TIT_UPLOAD_DOCHUB_ERROR;
                    break;
                case SAVE_SCAN_STATUS.NETWORK_ERROR:
                    content = MessageID.MSG_NETWORK_ERROR_UPDATE;
                    header = MessageID.MSG_TITLE_ERROR_NETWORK;
                    break;
                case SAVE_SCAN_STATUS.SAVE_SCAN_ERROR:
                case SAVE_SCAN_STATUS.OTHER:
                    content = MessageID.MSG_OTHER_ERROR;
                    header = MessageID.MSG_TIT_WIA_ERROR_OTHER;
                    break;
                case SAVE_SCAN_STATUS.OUT_OF_MEMORY:
                    content = MessageID.MSG_OUT_OF_MEMORY;
                    header = MessageID.MSG_TIT_WIA_OUT_OF_MEMORY;
                    break;
                case SAVE_SCAN_STATUS.LOCALOCR_UPLOAD_ERROR:
                    // Both local OCR cases fall back to the generic error when no message came
                    // with them. Otherwise the caller's message is shown under a specific header.
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        content = MessageID.MSG_OTHER_ERROR;
                        header = MessageID.MSG_TIT_WIA_ERROR_OTHER;
                    }
                    else
                    {
                        content = string.Empty;
                        header = MessageID.MSG_TIT_UPLOAD_DOCHUB_ERROR;
                    }
                    break;
                case SAVE_SCAN_STATUS.LOCALOCR_DOWNLOAD_ERROR:
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        content = MessageID.MSG_OTHER_ERROR;
                        header = MessageID.MSG_TIT_WIA_ERROR_OTHER;
                    }
                    else
                    {
                        content = string.Empty;
                        header = MessageID.IDS_TITLE_ERROR_UNABLE_DOWNLOAD_FILE;
                    }
                    break;
                // An unlisted status leaves both strings empty, so the caller's message is shown
                // with an empty header.
                default:
                    break;
            }
            if (!string.IsNullOrEmpty(content))
            {
                MessageUtils.ShowMessage(MessageUtils.MessageType.OK, header, content, Convert.ToDouble(m_Infor.widthWin));
            }
            else
            {
                MessageUtils.ShowMessageWithContent(MessageUtils.MessageType.OK, header, errorMessage, this.ActualWidth);
            }
        }

        /// <summary>
        /// Works like ShowMessageSaveImageError for favorite-setting errors. BUSY sets only the
        /// body, so its dialog has an empty header. Any other value falls through to showing
        /// errorMessage with an empty header.
        /// </summary>
        private void ShowMessageFavoriteError(FAVORITE_ERROR error, string errorMessage = "")
        {
            string content = string.Empty;
            string header = string.Empty;

            switch (error)
            {
                case FAVORITE_ERROR.BUSY:
                    content = MessageID.MSG_SAVE_FAVORITE_SETTING_BUSY;
                    break;
                case FAVORITE_ERROR.CHANGE_DEFAULT_VALUE:
                    header = MessageID.MSG_HEADER_SAVE_FAVORITE_SETTING_CHANGE_DEFAULT_VALUE;
                    content = MessageID.MSG_SAVE_FAVORITE_SETTING_CHANGE_DEFAULT_VALUE;
                    break;	
            }
            if (!string.IsNullOrEmpty(content))
            {
                MessageUtils.ShowMessage(MessageUtils.MessageType.OK, header, content, Convert.ToDouble(m_Infor.widthWin));
            }
            else
            {
                MessageUtils.ShowMessageWithContent(MessageUtils.MessageType.OK, header, errorMessage, this.ActualWidth);
            }
        }

        /// <summary>
        /// Bumps the file name so a repeat save gets a new one. The TextChanged handler is
        /// detached, so these edits of the text don't run txtFileName_TextChanged. It is reattached
        /// after the try/catch, so an exception doesn't leave it off.
        /// </summary>
        private void ReNameFileWhenSave()
        {
            txtFileName.TextChanged -= new TextChangedEventHandler(txtFileName_TextChanged);
            try
            {
                string savefilename = txtFileName.Text.Trim();

                if (string.IsNullOrEmpty(savefilename))
                {
                    // An empty or whitespace-only name is replaced by the scan prefix plus a
                    // timestamp.
                    txtFileName.Text = Constant.VALUE_SCAN + DateTime.Now.ToString("yyyyMMddhhmmss");
                }
                else
                {
                    string valueRename = string.Empty;
                    if (savefilename.Contains("("))
                    {
                        // Takes the text from the last "(" to the end. For "Report(3)" that is
                        // "(3)"; for "Report" it stays empty.
                        valueRename = savefilename.Substring(savefilename.LastIndexOf("("));
                    }

                    // Kiem tra chuoi
                    Regex regexCheckStringRename = new Regex("^(\\()\\d+(\\))$");
                    // Only a tail of digits in parentheses counts as a counter. "Report" and
                    // "A(b)" fail the match and become "Report(2)" and "A(b)(2)". "Doc(3)x" also
                    // fails, since its tail is "(3)x".
                    if (!regexCheckStringRename.IsMatch(valueRename))
                    {
                        txtFileName.Text = savefilename + "(2)";
                    }
                    else
                    {
                        // "Report(3)" keeps "Report(" and appends 3+1, giving "Report(4)". A
                        // counter too large for Int32 makes Convert throw. The catch logs it and
                        // leaves the text unchanged.
                        txtFileName.Text = savefilename.Substring(0, savefilename.LastIndexOf("(") + 1) + (Convert.ToInt32(valueRename.Replace("(", "").Replace(")", "")) + 1) + ")";
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            txtFileName.TextChanged += new TextChangedEventHandler(txtFileName_TextChanged);
        }

        /// <summary>
        /// Starts the vCard upload on a worker thread and returns true once the thread has started,
        /// not when the upload is done. The result arrives through VcardScan_UploadImageComplete.
        /// False means setup threw before the thread began.
        /// </summary>
        private bool UploadVcard()
        {
            try
            {
                string To = txtSubject.Text;
                string FileNameVcard = Constant.VALUE_SCAN + System.DateTime.Now.ToString("yyyyMMddhhmmss") + ".vcf";

                Languages language = (Languages)this.cboOCRLANGU.SelectedItem;
                // No selected OCR language is treated like the auto choice. Auto is then replaced
                // by the entry that MAPPING_LANGUAGES gives for the app's language setting.
                string __Language = language != null ? language.Name : Constant.OCR_LANGUAGE_AUTO;
                if (__Language == Constant.OCR_LANGUAGE_AUTO)
                {
                    __Language = Constant.MAPPING_LANGUAGES[ClouldContext.Current.Settings.Languages];
                }

                VcardScan Vcard = new VcardScan(To, FileNameVcard, __Language);
                // Removing the handler before adding it keeps exactly one subscription on this
                // instance.
                Vcard.UploadImagecomplete -= new VcardScan.UploadImageComplete(VcardScan_UploadImageComplete);
                Vcard.UploadImagecomplete += new VcardScan.UploadImageComplete(VcardScan_UploadImageComplete);

                SetFeatureStatusScan(Constant.DEFAULT_SCAN_STATUS_UPLOADING);
                // The file name is read here on the UI thread, because the worker thread may not
                // touch WPF controls.
                string name = txtFileName.Text.Trim();

                ThreadStart ts = new ThreadStart(() => { Vcard.SaveImage(true, name); });
                // Kept in m_threadMain so btnBack_MouseLeftButtonDown can flag and wait for this
                // upload before leaving the page.
                m_threadMain = new Thread(ts);
                m_threadMain.Name = "UploadVcard";
                m_threadMain.Start();
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Returns whatever Utility.MultiLanguage reports for this page.
        /// </summary>
        public bool Initialize()
        {
            return Utility.MultiLanguage(this);
        }

        /// <summary>
        /// Leaves the page. It first stops or waits for the stored worker, then saves settings or
        /// stops the scan, unhooks static events, and navigates. Navigation happens only while
        /// DefaultScan is still the main window's content. Exceptions are logged and swallowed.
        /// </summary>
        private void btnBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                imageHeader.PathImageFile = String.Empty;
                // A worker that has not finished gets the stop flag, also while it sleeps or is
                // blocked, and is waited for below.
                if (m_threadMain != null && m_threadMain.IsAlive)
                {
                    defaultScanCtrl.m_ScanData.m_IsStopThread = true;
                }
                else
                {
                    // The flag is cleared when no worker is running. A true value left from
                    // earlier therefore can't force the list to be cleared below.
                    defaultScanCtrl.m_ScanData.m_IsStopThread = false;
                }
                // This loop blocks the UI thread until the worker has finished. Any work the
                // worker marshals back to this dispatcher synchronously cannot run while the loop
                // spins.
                while (m_threadMain != null && m_threadMain.IsAlive)
                {
                    Thread.Sleep(100);
                }
                if (mainImage.ShowGridLines)
                {
                    // Grid lines are toggled off before leaving, so they don't stay on for the
                    // next page.
                    Button_ShowHideGridLines(sender, new RoutedEventArgs());
                }
                ReleaseConnect();
                if (Status.Equals(Constant.DEFAULT_SCAN_STATUS_SCANNING))
                {
                    // Settings are saved only when no scan is running. During a scan the
                    // controller is told to stop instead, and no settings are saved.
                    defaultScanCtrl.StopScanning();
                }
                else
                {
                    if (!SaveSetting())
                    {
                        LogCtrl.WritelogError(LogMessage.DEFAULT_SAVE_SETTING_ERROR);
                    }                  
                }
                UnRegisterEventInStaticClass();
                // The PDF password is kept in m_PassWord. ShowHideFeatureWithORC restores it when
                // the form is not loading a stored one.
                m_PassWord = txtPW_PDF_Secured.Password;

                if (SwitchPage.Current.mainWindow.main.Content.GetType().Name.Equals("DefaultScan"))
                {
                    // In browse-file mode, the image list is always cleared and control goes back
                    // to the file browser.
                    if(defaultScanCtrl.m_ScanData.Mode == DEFAULT_SCAN_MODE.BROWSE_FILE)
                    {
                        AdjustScanner.ListFileData.ListData.Clear();
                        SaveAsFileCollectionData.IsInitOCR = false;
                        LogCtrl.WritelogDebug(LogMessage.DEFAULT_SCAN_CREATE_NEW_TRUE);
                        SwitchPage.Current.ForwardBrosweFile();
                    }                   
                    else if (!CheckReCreateFormOrScan() && !defaultScanCtrl.m_ScanData.m_IsStopThread &&
                            AppSettings.CreateInstance().StatusLogin == defaultScanCtrl.m_ScanData.IsLogin &&
                            defaultScanCtrl.m_ScanData.Mode == DEFAULT_SCAN_MODE.DEFAULT)
                    {
                        LogCtrl.WritelogDebug(LogMessage.DEFAULT_SCAN_CREATE_NEW_FALSE);
                        LogCtrl.WritelogDebug(string.Format(LogMessage.DEFAULT_SCAN_SAVE_FILE, CheckExistsSaveFile(), AdjustScanner.ListFileData.ListData.Count()));
                        SwitchPage.Current.SwitchMain();
                    }
                    else
                    {
                        LogCtrl.WritelogDebug(LogMessage.DEFAULT_SCAN_CREATE_NEW_TRUE);
                        AdjustScanner.ListFileData.ListData.Clear();
                        SaveAsFileCollectionData.IsInitOCR = false;
                        SwitchPage.Current.SwitchMain();
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Runs after ScanUtils finishes saving the temp image. The work is queued with
        /// BeginInvoke, so control access happens on the page's dispatcher thread. The tag picked
        /// from the expanders is passed to ApplyPagesizeCropAffterSave's companions below. Crop and
        /// then Resize can overwrite it.
        /// </summary>
        void ScanUtils_SaveTempImageCompleted()
        {
            this.Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                try
                {
                    #region CheckTagLoadWhenSave
                    SCANTAG tag = SCANTAG.SETTINGS;
                    if (m_EnhanceIsBlackAndWhite)
                    {
                        expanderEnhance.Template = this.DisableExpand;
                    }
                    // With crop open, crop bounds are rebuilt from the current image size. At ±90
                    // degrees, width and height are swapped: a 2000x3000 image turned 90 degrees
                    // gets MaxCropWidth 3000 and MaxCropHeight 2000.
                    if (expanderCrop.IsExpanded)
                    {
                        ScanUtils.SetCrop(mainImage, false);

                        double height = AdjustScanner.ListFileData.Current.Height;
                        double width = AdjustScanner.ListFileData.Current.Width;
                        tag = SCANTAG.CROP;
                        if ((ScanUtils.CurrentImage.Angle == -90) || (ScanUtils.CurrentImage.Angle == 90))
                        {
                            ScanUtils.CropImageSize.MaxCropWidth = height;
                            ScanUtils.CropImageSize.MaxCropHeight = width;
                            // Each minimum is the constant unless that image side is smaller, in
                            // which case the whole side is used.
                            ScanUtils.CropImageSize.MinCropHeight = width < Constant.MIN_CROP_WIDTH ? width : Constant.MIN_CROP_WIDTH;
                            ScanUtils.CropImageSize.MinCropWidth = height < Constant.MIN_CROP_HEIGHT ? height : Constant.MIN_CROP_HEIGHT;
                        }
                        else
                        {
                            ScanUtils.CropImageSize.MaxCropWidth = width;
                            ScanUtils.CropImageSize.MaxCropHeight = height;
                            ScanUtils.CropImageSize.MinCropWidth = width < Constant.MIN_CROP_WIDTH ? width : Constant.MIN_CROP_WIDTH;
                            ScanUtils.CropImageSize.MinCropHeight = height < Constant.MIN_CROP_HEIGHT ? height : Constant.MIN_CROP_HEIGHT;
                        }
                        // When no crop value is set, the last page size is selected. A rotated
                        // image also gets its crop size set to the full swapped size.
                        if (!ScanUtils.GetIsCropValue())
                        {
                            cboPagesSize.SelectedIndex = cboPagesSize.Items.Count - 1;
                            if ((ScanUtils.CurrentImage.Angle == -90) || (ScanUtils.CurrentImage.Angle == 90))
                            {
                                ScanUtils.CropImageSize.CropWidth = height;
                                ScanUtils.CropImageSize.CropHeight = width;
                            }
                        }
                        panelSizeLayout.Visibility = Visibility.Collapsed;
                    }

                    if (expanderEnhance.IsExpanded)
                    {
                        panelSizeLayout.Visibility = Visibility.Collapsed;       
                        scrSetting.IsEnabled = true;
                        scrSetting.Opacity = 1;
                        // In Enhance with black-and-white on, the method returns here. Temp-file
                        // cleanup, combobox reselection, crop enabling, scan-file deletion and the
                        // delete button are all skipped.
                        if (m_EnhanceIsBlackAndWhite)
                        {
                            return;
                        }
                    }
                    else
                    {
                        // Cho phep chuyen qua page khac trong khi DefaultScan dang xu ly
                        lstPreviewImage.IsEnabled = true;

                        // Outside Enhance, the straighten slider goes back to 0 and
                        // LockAllControlInForm(true) is applied.
                        sldStraigten.Value = 0D;
                        LockAllControlInForm(true);
                    }

                    if (expanderResize.IsExpanded)
                    {
                        tag = SCANTAG.RESIZE;
                        // Resize sets its tag, but the overlay is redrawn only when
                        // ScanUtils.CheckResize allows it.
                        if (ScanUtils.CheckResize())
                        {
                            ResizeLayout();
                        }
                    }

                    if ((expanderRotate.IsExpanded) || (expanderSaveOption.IsExpanded) || (expanFirst.IsExpanded))
                    {
                        panelSizeLayout.Visibility = Visibility.Collapsed;                        
                    }
                    #endregion
                    string tempFile = AdjustScanner.m_Path + Utility.GetFolderTemp(Constant.FOLDER_TEMP_SCAN) + Constant.DATA_TEMP_FILE_SAVED;
                    // The saved-marker file made by DisplayDefaultScanAfterSave is removed only
                    // while Revert is enabled.
                    if (btnRevert.IsEnabled && File.Exists(tempFile))
                    {
                        Utility.DeleteFile(tempFile);
                    }

                    ApplyPagesizeCropAffterSave();
                    SelectedItemCombobox(tag);
                    ScanUtils.IsEnableCrop(tag);

                    // Removes the scan files matching REGEX_RULE_RBG once the post-save steps have
                    // run.
                    ScanUtils.DeleteAllFileScan(Constant.REGEX_RULE_RBG);

                    // Display Button Delete in Image
                    if (AdjustScanner.ListFileData.ListData.Count() > 0)
                    {
                        DisplayButtonDelete(Visibility.Visible);
                    }
                }
                catch (Exception ex)
                {
                    LogCtrl.WritelogError(ex);
                }
            }));
        }

        #region SwitchTagWhenChangeExpender
        /// <summary>
        /// Works out the active tag from the expanders and runs ScanUtils.SwitchTag on a new
        /// thread. Crop sets it first, then the first open of Enhance, Resize, Rotate or the first
        /// expander overrides it. Save Option overrides everything. That thread is not stored in
        /// m_threadMain, so btnBack does not wait for it.
        /// </summary>
        private void LoadAllImage()
        {
            try
            {
                SCANTAG Type = SCANTAG.SETTINGS;
                ScanUtils.SetCropData();
                if (expanderCrop.IsExpanded)
                {
                    Type = SCANTAG.CROP;
                }
                else
                {
                    // Without crop, the crop overlay is removed later through the dispatcher
                    // queue, not inline.
                    this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                    {
                        ScanUtils.RemoveCropLayout();
                    }));
                }
                if (this.expanderEnhance.IsExpanded)
                {
                    SetTemplateExpander(false);
                    Type = SCANTAG.ENHANCE;
                }
                else if (this.expanderResize.IsExpanded)
                {
                    Type = SCANTAG.RESIZE;
                }
                else if (this.expanderRotate.IsExpanded)
                {
                    // In Rotate, every other expander gets the disabled template and only Rotate
                    // keeps the enabled one.
                    expanderCrop.Template = DisableExpand;
                    expanderResize.Template = DisableExpand;
                    expanFirst.Template = DisableExpand;
                    expanderSaveOption.Template = DisableExpand;
                    expanderRotate.Template = EnabelExpand;
                    expanderEnhance.Template = DisableExpand;
                    Type = SCANTAG.ROTATE;
                }
                else if (this.expanFirst.IsExpanded)
                {
                    Type = SCANTAG.SETTINGS;
                }

                if (expanderSaveOption.IsExpanded)
                {
                    Type = SCANTAG.SAVEOPTION;
                }                            
                else
                {
                    panelSizeLayout.Visibility = Visibility.Collapsed;
                }
                // The preview list and the tag controls are locked before the worker starts.
                // ScanUtils_SaveTempImageCompleted later re-enables the preview list on
                // non-Enhance paths.
                lstPreviewImage.IsEnabled = false;  
                LockControlWhenSwithTag(false);

                // Scan and custom save are disabled and the email flag is cleared when ScanUtils
                // reports image processing, or when Enhance is starting up for the Enhance tag.
                if (ScanUtils.GetImageProcess() || (ScanUtils.GetIsEnhanceInit() && Type == SCANTAG.ENHANCE))
                {
                    btnScan.IsEnabled = false;
                    ScanUtils.m_ScanUtilsData.IsEmail = false;
                    btnSaveAsCustom.IsEnabled = false;
                }

                // Hide Button delete when Enhance or Crop or ... is running
                DisplayButtonDelete(Visibility.Collapsed);

                // Type is captured by the lambda. Its final value is the one passed to SwitchTag.
                ThreadStart ts = new ThreadStart(() => { ScanUtils.SwitchTag(Type); });
                Thread th = new Thread(ts) { Name = "DefaultScan_LoadAllImage" };
                th.Start();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Reloading on collapse is skipped while scanning, and when the first list item is a
        /// vCard. Grid lines are turned off before the reload.
        /// </summary>
        private void expander_Collapsed(object sender, RoutedEventArgs e)
        {          
            try
            {
                if (!Constant.DEFAULT_SCAN_STATUS_SCANNING.Equals(Status))
                {
                    if ((AdjustScanner.ListFileData.ListData.Count > 0) && (AdjustScanner.ListFileData.ListData[0].IsVcard))
                    {
                        return;
                    }
                    if (mainImage.ShowGridLines)
                    {
                        Button_ShowHideGridLines(sender, new RoutedEventArgs());
                    }
                    LoadAllImage();
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        #endregion

        /// <summary>
        /// Runs when the displayed image changes size. Once it has a real width, the current
        /// image's size becomes its default size, unless a save is pending. The crop is then
        /// updated for the new size.
        /// </summary>
        private void mainImage_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (this.mainImage.ActualWidth > 0)
            {
                if (!ScanUtils.m_ScanUtilsData.WaitSave)
                {
                    double W = AdjustScanner.ListFileData.Current.Width;
                    double H = AdjustScanner.ListFileData.Current.Height;
                    AdjustScanner.ListFileData.Current.DefaultWidth = W;
                    AdjustScanner.ListFileData.Current.DefaultHeight = H;
                }
                ScanUtils.ChangeCrop(expanderCrop.IsExpanded);
            }
            // The resize overlay is rebuilt only with Resize open, CheckResize true and a resize
            // entry selected. The main image is registered with ScanUtils before the layout is
            // computed.
            if (expanderResize.IsExpanded && ScanUtils.CheckResize() && cboResize.SelectedIndex != -1)
            {
                ScanUtils.SetFrameworkElement(this.mainImage);
                ResizeLayout();
            }
        }

        /// <summary>
        /// Selects the last page-size entry without running cboPagesSize_SelectionChanged. The
        /// handler is detached around the assignment. If ItemPagesSize is empty the index becomes
        /// -1, which clears the selection.
        /// </summary>
        private void ResetItemPageSize()
        {
            try
            {
                cboPagesSize.SelectionChanged -= new SelectionChangedEventHandler(cboPagesSize_SelectionChanged);
                cboPagesSize.SelectedIndex = defaultScanCtrl.m_ScanData.ItemPagesSize.Count - 1;
                cboPagesSize.SelectionChanged += new SelectionChangedEventHandler(cboPagesSize_SelectionChanged);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }           
        }

        /// <summary>
        /// Draws the resize preview over the main image. The overlay panel and the layout data
        /// start at the image's rendered size. ScanUtils.CreateLayoutResize then fills in the
        /// border size, margin, image size and source by ref, using the chosen DocumentSize and the
        /// current image's resolution. Nothing happens unless the selected item is a DocumentSize.
        /// </summary>
        private void ResizeLayout()
        {
            try
            {
                if (cboResize == null)
                {
                    return;
                }
                var selectedResize = cboResize.SelectedItem as DocumentSize;
                if (selectedResize != null)
                {                 
                    panelSizeLayout.Width = mainImage.ActualWidth;
                    panelSizeLayout.Height = mainImage.ActualHeight;

                    ResizeLayoutData resizeLayoutData = new ResizeLayoutData();
                    resizeLayoutData.BoderWitdh = mainImage.ActualWidth;
                    resizeLayoutData.BoderHeight = mainImage.ActualHeight;
                    panelSizeLayout.Visibility = Visibility.Visible;

                    ScanUtils.CreateLayoutResize(selectedResize, AdjustScanner.ListFileData.Current.Resolution, ref resizeLayoutData);
                    boderSizeLayout.Width = resizeLayoutData.BoderWitdh;
                    boderSizeLayout.Height = resizeLayoutData.BoderHeight;
                    boderSizeLayout.Margin = resizeLayoutData.BoderMargin;
                    imageResizeLayout.Width = resizeLayoutData.ImageWitdh;
                    imageResizeLayout.Height = resizeLayoutData.ImageHeight;

                    imageResizeLayout.Source = resizeLayoutData.ImageSource;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void expanderResize_Expanded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only after a finished scan with a loaded current image does opening Resize
                // preselect the first resize entry.
                if (Constant.DEFAULT_SCAN_STATUS_SCAN_COMPLETE.Equals(Status))
                {
                    if (AdjustScanner.ListFileData.Current.Img != null)
                    {
                        cboResize.SelectedItem = defaultScanCtrl.m_ScanData.ItemResize[0];
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Sets the save-option controls for the chosen file type. It starts from defaults:
        /// save-each checked, disabled and hidden, password cleared, error icon hidden. A null file
        /// type returns with those defaults.
        /// </summary>
        private void ShowHideFeatureWithORC()
        {
            try
            {
                int sizeOfList = AdjustScanner.ListFileData.ListData.Count();
                chkIsSaveEachFile.IsChecked = true;
                chkIsSaveEachFile.IsEnabled = false;
                chkIsSaveEachFile.Visibility = Visibility.Collapsed;
                txtPW_PDF_Secured.Password = string.Empty;
                img_ErrorPassword.Visibility = Visibility.Hidden;

                SaveAsFileType SaveAsTypeSelected = (SaveAsFileType)cboFileType.SelectedItem;
                if (SaveAsTypeSelected == null)
                {
                    return;
                }

                string _SaveAs = SaveAsTypeSelected.FileType;
                // The password box appears for the searchable, secured and plain PDF types. The
                // stored settings password is used while the form is loading and one exists.
                // Otherwise the password kept by btnBack is used. An empty result shows the error
                // icon.
                if (!string.IsNullOrEmpty(_SaveAs) &&
                    ((Constant.PDF_OCR_SEARCHABLE.Equals(_SaveAs)) || (Constant.PDF_OCR_SERCURED.Equals(_SaveAs)) || (Constant.PDF.Equals(_SaveAs))))
                {
                    txtPW_PDF_Secured.Visibility = Visibility.Visible;
                    lblPassWord.Visibility = Visibility.Visible;
                    if (IsLoadForm && !string.IsNullOrEmpty(defaultScanCtrl.m_ScanData.SettingsData.PDFPassword))
                    {
                        txtPW_PDF_Secured.Password = defaultScanCtrl.m_ScanData.SettingsData.PDFPassword;
                    }
                    else
                    {
                        txtPW_PDF_Secured.Password = m_PassWord;
                    }
                    if (string.IsNullOrEmpty(txtPW_PDF_Secured.Password))
                    {
                        img_ErrorPassword.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    txtPW_PDF_Secured.Visibility = Visibility.Collapsed;
                    lblPassWord.Visibility = Visibility.Collapsed;
                    // Other types need no password, so password validation is marked as passed.
                    ScanUtils.IsPassWordValidate = true;
                }

                bool isOCR = SaveAsTypeSelected.IsOCR;
                if (!isOCR)
                {
                    Gr_GroupOCR.Visibility = Visibility.Collapsed;
                    tglBlankPage.IsEnabled = false;
                    tglImageEnhance.IsEnabled = false;
                    cboLanguagesOCR.IsEnabled = false;
                    chkIsSaveEachFile.IsChecked = true;
                    // Without OCR and with several pages, only TIFF and PDF let the user choose,
                    // unchecked by default, whether to save each page separately. The checkbox is
                    // shown only when more than one item has its delete button collapsed.
                    if (sizeOfList > 1)
                    {
                        if ((Constant.TIFF.Equals(SaveAsTypeSelected.FileType)) || (Constant.PDF.Equals(SaveAsTypeSelected.FileType)))
                        {

                            chkIsSaveEachFile.IsEnabled = true;
                            chkIsSaveEachFile.IsChecked = false;
                        }
                        else
                        {
                            chkIsSaveEachFile.IsEnabled = false;
                            chkIsSaveEachFile.IsChecked = true;
                        }
                        var count = AdjustScanner.ListFileData.ListData.Where(o => o.VisibleDeleteImage == Visibility.Collapsed).Count();
                        chkIsSaveEachFile.Visibility = count > 1 ? Visibility.Visible : Visibility.Collapsed;
                    }
                    else
                    {
                        // A single page saved as TIFF or PDF is left unchecked.
                        if ((Constant.TIFF.Equals(SaveAsTypeSelected.FileType)) || (Constant.PDF.Equals(SaveAsTypeSelected.FileType)))
                        {
                            chkIsSaveEachFile.IsChecked = false;
                        }
                    }
                }
                else
                {
                    Gr_GroupOCR.Visibility = Visibility.Visible;
                    tglBlankPage.IsEnabled = true;
                    tglImageEnhance.IsEnabled = true;
                    if (AdjustScanner.ListFileData.ListData.Count > 0)
                    {
                        // With OCR, the language combo is disabled and dimmed to 0.5 when the
                        // first item is a vCard. An empty list enables it.
                        cboLanguagesOCR.IsEnabled = AdjustScanner.ListFileData.ListData[0].IsVcard ? false : true;
                        cboLanguagesOCR.Opacity = AdjustScanner.ListFileData.ListData[0].IsVcard ? 0.5 : 1;
                    }
                    else
                    {
                        cboLanguagesOCR.IsEnabled = true;
                        cboLanguagesOCR.Opacity = 1;
                    }
                    // OCR types always save each file, and the option stays hidden.
                    chkIsSaveEachFile.IsChecked = true;
                    chkIsSaveEachFile.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
    }
}
