/*
 * Event handlers for the scan page: they react to file-type, slider, checkbox and text changes,
 * and run the revert, save-and-email and logout actions. Button availability travels through the
 * shared ScanUtils.m_ScanUtilsData flags IsEnable, IsEmail and IsRevert, which most handlers
 * recompute from the checked service items and the scanned pages in AdjustScanner.ListFileData.
 * Slider moves only mark m_RGBValueChange, and the mouse-up and arrow-key handlers then apply the
 * change through ChangeRGB. Revert and save run on worker threads and hand UI updates back through
 * Dispatcher.BeginInvoke; logout waits for m_threadMain before it tears the page down. Checking
 * vCard snapshots the scan controls into defaultScanCtrl.m_TempSettings, and unchecking it
 * restores them from there.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using RENTAVEX.Common;
using System.Linq;
using RENTAVEX.Entity;
using RENTAVEX.Controller.MyAction;
using System.Windows.Input;
using System.Threading;
using DLDPHIF;
using System.IO;
using TELRORIX;
using TELRORIX.Common;

namespace RENTAVEX.View
{
    /// <summary>
    /// Interaction logic for DefaultScan.xaml
    /// Default standard function scan
    /// </summary>
    public partial class DefaultScan : Page, IDash7
    {
        #region Members

        #endregion

        #region Event load

        /// <summary>
        /// handle function when user select file type
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cboFileType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ShowHideFeatureWithORC();

            // Enumerable.Where never returns null, so this branch is taken exactly when no service
            // item is checked; with none checked, Save and Email are turned off.
            var checkSelectServiceItem = defaultScanCtrl.m_ScanData.ItemServiceSource.Where(m => m.IsChecked);
            if (checkSelectServiceItem == null || (checkSelectServiceItem != null && checkSelectServiceItem.ToList().Count == 0))
            {
                ScanUtils.m_ScanUtilsData.IsEmail = false;
                ScanUtils.m_ScanUtilsData.IsEnable = false;
            }
            // With a service checked and at least one scanned page, the file recorded in
            // m_StrFileSaved is deleted and Save is enabled again.
            if (checkSelectServiceItem != null && checkSelectServiceItem.ToList().Count > 0 && AdjustScanner.ListFileData.ListData.Count > 0)
            {
                ScanUtils.DeleteFileTemp(defaultScanCtrl.m_StrFileSaved);
                ScanUtils.m_ScanUtilsData.IsEnable = true;
            }

            // The "as" cast gives null when nothing is selected, and then the OCR flag and IsEmail
            // keep their values. Otherwise IsEmail is overwritten here, after the block above. For
            // example, with no service checked and a non-OCR type, IsEmail goes false and then
            // true.
            SaveAsFileType itemType = cboFileType.SelectedItem as SaveAsFileType;
            if (itemType != null)
            {
                if (itemType.IsOCR)
                {
                    ScanUtils.IsSelectFileTypeOCR = true;
                    ScanUtils.m_ScanUtilsData.IsEmail = false;
                }
                else
                {
                    ScanUtils.IsSelectFileTypeOCR = false;
                    ScanUtils.m_ScanUtilsData.IsEmail = true;
                }
            }
            // The combo box is narrower while the password label is shown (185 instead of 220).
            // The item width always stays 25 less than the combo width.
            if (lblPassWord.Visibility == Visibility.Visible)
            {
                cboFileType.Width = 185;
                Item_ComboBox_Width.Width = 160;
            }
            else
            {
                cboFileType.Width = 220;
                Item_ComboBox_Width.Width = 195;
            }
        }

        #endregion

        #region Display Image and Load Image

        /// <summary>
        /// Change grayscale, rainning, noise.
        /// </summary>
        private void ChangeRGB()
        {
            // m_RGBValueChange is a dirty flag set by sldRGB_ValueChanged. The enhancement event
            // is raised at most once per mouse-up or arrow key-up, not on every value tick of a
            // drag.
            try
            {
                if (m_RGBValueChange)
                {
                    ScanUtils.m_Enhance.EnhanceData.RaiseEventChangeValue();
                    // Clearing the flag means a later mouse-up with no slider change raises
                    // nothing.
                    m_RGBValueChange = false;
                }
            }
            catch (Exception err)
            {
                LogCtrl.WritelogError(err);
            }
        }

        /// <summary>
        /// Change GRB when mouse up
        /// </summary>
        /// <param name="sender">The given sender</param>
        /// <param name="e">Mouse button event arg</param>
        private void ChangeGRB_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            ChangeRGB();
        }

        /// <summary>
        /// Change GRB when left or right key change
        /// </summary>
        /// <param name="sender">The given sender</param>
        /// <param name="e">Key event arg</param>
        private void ChangeGRB_KeyUp(object sender, KeyEventArgs e)
        {
            // Only Left and Right apply the change. Other keys that move a slider leave the flag
            // set until the next mouse-up or arrow key-up.
            if (e.Key == Key.Right || e.Key == Key.Left)
            {
                ChangeRGB();
            }
        }

        /// <summary>
        /// Event for change value of Slider RGB
        /// </summary>
        /// <param name="sender">The given sender</param>
        /// <param name="e">Event Args</param>
        private void sldRGB_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                // For black-and-white images, slider changes are ignored entirely. The flag stays
                // unset, so ChangeRGB raises nothing.
                if (m_EnhanceIsBlackAndWhite)
                {
                    return;
                }

                // Convert.ToInt32 rounds to the nearest integer with ties to even, so 0.4 and 0.5
                // both count as zero and 1.5 counts as 2. Either way Revert becomes enabled:
                // nonzero values go through SetIsRevert(true), and all-zero values assign IsRevert
                // directly.
                if (Convert.ToInt32(sldRed.Value) != 0 ||
                                Convert.ToInt32(sldBlue.Value) != 0 ||
                                Convert.ToInt32(sldGreen.Value) != 0)
                {
                    ScanUtils.m_ScanUtilsData.SetIsRevert(true);
                    ChangeDisplaySaveButton();
                }
                else
                {
                    ScanUtils.m_ScanUtilsData.IsRevert = true;
                    ChangeDisplaySaveButton();
                }

                m_RGBValueChange = true;
            }
            catch (Exception err)
            {
                LogCtrl.WritelogError(err);
            }
        }

        /// <summary>
        /// Create the event click for button ShowHideGridLines
        /// </summary>
        /// <param name="sender">The give sender</param>
        /// <param name="e">Routed event args</param>
        private void Button_ShowHideGridLines(object sender, RoutedEventArgs e)
        {
            try
            {
                // The BD_GridLines border is toggled together with mainImage.ShowGridLines, so the
                // two always show the same state.
                if (mainImage.ShowGridLines)
                {
                    BD_GridLines.Visibility = System.Windows.Visibility.Collapsed;
                    mainImage.ShowGridLines = false;
                }
                else
                {
                    BD_GridLines.Visibility = System.Windows.Visibility.Visible;
                    mainImage.ShowGridLines = true;
                }
            }
            catch (Exception err)
            {
                LogCtrl.WritelogError(err);
            }
        }

        /// <summary>
        /// Handle event when user click button logout
        /// </summary>
        /// <param name="sender">The given sender object</param>
        /// <param name="e">Event args</param>
        private void bntLogout_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var result = RENTAVEX.Common.MessageUtils.ShowMessage(MessageUtils.MessageType.OKCancel, MessageID.IDS_HUB_HEADER, MessageID.MSG_CONFIRM_LOGOUT, this.ActualWidth, true);
                // Cancel, or any result other than OK, leaves the page untouched.
                if (result == MessageUtils.MessageResult.OK)
                {
                    // Stop scan thread when user click logout before scan.
                    defaultScanCtrl.m_ScanData.m_IsStopThread = true;
                    // Setting the stop flag alone is not enough: the loop polls every 100 ms until
                    // the save or scan thread has finished. This blocks the UI thread,
                    // so the thread must not need a synchronous dispatcher call to finish, or
                    // logout would hang.
                    while (m_threadMain != null && m_threadMain.IsAlive)
                    {
                        Thread.Sleep(100);
                    }

                    // Release socket and loop timer
                    ReleaseConnect();
                    // While scanning, the scan is stopped and settings are not saved; otherwise
                    // settings are saved. A failed save is only logged, and logout still
                    // continues.
                    if (Status.Equals(Constant.DEFAULT_SCAN_STATUS_SCANNING))
                    {
                        defaultScanCtrl.StopScanning();
                    }
                    else
                    {
                        // Save setting when user click logout
                        if (!this.SaveSetting())
                        {
                            LogCtrl.WritelogError(LogMessage.DEFAULT_SAVE_SETTING_ERROR);
                        }
                    }

                    // Unregister event.
                    UnRegisterEventInStaticClass();

                    // The scanned page list is emptied before the switch back to the main page.
                    AdjustScanner.ListFileData.Clear();

                    // Reset data of cloud.
                    ClouldContext.Reset();

                    // Switch to the main page.
                    SwitchPage.Current.SwitchMain();                    

                    // Call Original funtion
                    if (EventLogOut != null)
                    {
                        // EventLogOut runs last, after the page switch, and only when something
                        // has subscribed to it.
                        EventLogOut();
                    }
                }
            }
            catch (Exception err)
            {
                LogCtrl.WritelogError(err);
            }
        }

        /// <summary>
        /// Handle event when text change in TextBox.
        /// </summary>
        private void txtFileName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                string inputWord = txtFileName.Text;
                // When no file type is selected, the handler returns before any validation, so
                // IsFileNameEmpty and the button flags stay unchanged.
                SaveAsFileType itemType = (SaveAsFileType)cboFileType.SelectedItem;
                if (itemType == null)
                {
                    return;
                }
                // The length budget subtracts the local path and the extension from the maximum.
                // For a limit of 260, a 40-character LocalPath and the 4-character ".pdf", the
                // name may hold 216 characters.
                string extension = itemType.IsOCR ? Constant.MAPPINGTYPE[itemType.FileType] : itemType.FileType;

                int totalLength = Constant.FILENAME_MAX_CHARACTERS - (LocalPath + extension).Length;

                if (!string.IsNullOrEmpty(inputWord))
                {
                    int isErrorType = 0;
                    int indexSelectionText = txtFileName.SelectionStart;
                    ScanUtils.IsFileNameEmpty = false;
                    // On failure the validator rewrites inputWord and the caret index through ref.
                    // Writing the corrected text back raises this handler again with that text.
                    bool result = Utility.IsvalidationFileName(ref inputWord, totalLength, ref isErrorType, ref indexSelectionText);

                    if (!result)
                    {
                        txtFileName.Text = inputWord;
                        txtFileName.SelectionStart = indexSelectionText;

                        var checkSelectServiceItem = defaultScanCtrl.m_ScanData.ItemServiceSource.Where(m => m.IsChecked);
                        // A rewritten name invalidates the file saved earlier, so it is deleted
                        // and Save and Email are enabled again, but only when a service is checked
                        // and pages exist.
                        if (checkSelectServiceItem != null && checkSelectServiceItem.ToList().Count > 0 && AdjustScanner.ListFileData.ListData.Count > 0)
                        {
                            ScanUtils.DeleteFileTemp(defaultScanCtrl.m_StrFileSaved);
                            ScanUtils.m_ScanUtilsData.IsEnable = true;
                            ScanUtils.m_ScanUtilsData.IsEmail = true;
                        }

                        // rule = 2 --> when paste id end of word has enma symbol it's overmax length => show message display to user
                        if (isErrorType == 2)
                        {
                            RENTAVEX.Common.MessageUtils.ShowMessage(this, MessageUtils.MessageType.OK, MessageID.MSG_TITLE_ERROR, MessageID.MSG_WARNNING_FILE_NAME, Convert.ToDouble(m_Infor.widthWin));
                        }
                    }
                }
                else
                {
                    // An empty name disables Save and Email no matter which services are checked.
                    ScanUtils.IsFileNameEmpty = true;                
                    ScanUtils.m_ScanUtilsData.IsEnable = false;
                    ScanUtils.m_ScanUtilsData.IsEmail = false;
                }
            }
            catch (Exception err)
            {
                LogCtrl.WritelogError(err);
            }

        }

        #endregion

        #region Button handler
        /// <summary>
        /// Handler function for click event of button revert
        /// </summary>
        /// <param name="sender">item arg</param>
        /// <param name="e">Routed event arg</param>
        private void btnRevert_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Nothing happens when no preview page is selected.
                if (lstPreviewImage.SelectedIndex != -1)
                {
                    if (expanderCrop.IsEnabled)
                    {
                        LogCtrl.WritelogInfo(string.Format(LogMessage.DEFAULT_SCAN_CALL_LOCK_CROP, "btnRevert_Click"));
                        ScanUtils.LockCrop(Visibility.Collapsed);
                    }

                    panelSizeLayout.Visibility = Visibility.Collapsed;
                    // Controls and buttons are locked before the worker starts, so the user cannot
                    // act on the page while it reloads from the original image.
                    ResetValueScanProcess();
                    LockAllControlInForm(false);

                    // Disable button save, button espandEnhance, button espandCrop
                    ScanUtils.m_ScanUtilsData.SetIsEnable(false);
                    ScanUtils.m_ScanUtilsData.SetIsRevert(false);
                    ScanUtils.m_ScanUtilsData.SetIsEmail(false);

                    DisplayButtonDelete(Visibility.Collapsed);

                    // ThreadRevert does file work off the UI thread. If it throws, the catch posts
                    // a restore of controls, buttons, the delete button and the crop lock back to
                    // the UI thread. On success, ThreadRevert's own dispatcher block reloads the
                    // images and re-locks the crop.
                    Thread thread = new Thread(() =>
                    {
                        try
                        {
                            ThreadRevert();
                        }
                        catch (Exception err)
                        {
                            LogCtrl.WritelogError(err);
                            this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                            {
                                LockAllControlInForm(true);
                                ScanUtils.m_ScanUtilsData.IsRevert = true;
                                ScanUtils.m_ScanUtilsData.IsEnable = true;
                                ScanUtils.m_ScanUtilsData.IsEmail = true;
                                if (AdjustScanner.ListFileData.ListData.Count() > 0)
                                {
                                    DisplayButtonDelete(Visibility.Visible);
                                }
                                if (expanderCrop.IsEnabled)
                                {
                                    ScanUtils.LockCrop(Visibility.Visible);
                                }
                            }));
                        }
                    }) { Name = "DefaultScan_Revert" };
                    thread.Start();
                }
            }
            catch (Exception ex)
            {
                // This catch handles only failures raised before the thread starts. Exceptions
                // inside the thread are handled by the thread's own catch.
                LogCtrl.WritelogError(ex);

                // Enable all Controls.
                LockAllControlInForm(true);

                // Enable button save, button espandEnhance, button espandCrop
                ScanUtils.m_ScanUtilsData.IsRevert = true;
                ScanUtils.m_ScanUtilsData.IsEnable = true;
                ScanUtils.m_ScanUtilsData.IsEmail = true;

                if (AdjustScanner.ListFileData.ListData.Count() > 0)
                {
                    DisplayButtonDelete(Visibility.Visible);
                }

                if (expanderCrop.IsEnabled)
                {
                    LogCtrl.WritelogInfo(string.Format(LogMessage.DEFAULT_SCAN_CALL_LOCK_CROP, "btnRevert_Click - finally"));
                    ScanUtils.LockCrop(Visibility.Visible);
                }
            }
        }

        /// <summary>
        /// Handler function for button Email click
        /// </summary>
        /// <param name="sender">Item arg</param>
        /// <param name="e">Routed event arg</param>
        private void btnEmail_Click(object sender, RoutedEventArgs e)
        {
            // Add flag for debug.
            bool flag = true;
            try
            {
                // WaitSave and the crop lock are set here. The finally block undoes them only when
                // this handler itself fails; after a successful start, this handler leaves them
                // set.
                if (expanderCrop.IsEnabled)
                {
                    ScanUtils.m_ScanUtilsData.WaitSave = true;
                    LogCtrl.WritelogInfo(string.Format(LogMessage.DEFAULT_SCAN_CALL_LOCK_CROP, "btnEmail_Click"));
                    ScanUtils.LockCrop(Visibility.Collapsed);
                }

                // Get file type selected to convert (pdf/word/ppt_=> .pdf/.doc/.ppt)
                SaveAsFileType itemType = (SaveAsFileType)cboFileType.SelectedItem;
                // Get file name just import
                string fileName = txtFileName.Text.Trim();

                // Without a selected type, the file is saved as non-OCR PDF.
                if (itemType == null)
                {
                    itemType = new SaveAsFileType() { FileType = Constant.PDF, IsOCR = false };
                }

                if (string.IsNullOrEmpty(fileName))
                {
                    // "hh" is the 12-hour hour, so a press at 14:05:09 gives the time part 020509.
                    fileName = Constant.VALUE_SCAN + DateTime.Now.ToString("yyyyMMddhhmmss");
                }

                ScanUtils.m_ScanUtilsData.IsEnable = false;
                // v1.0.5 disable icon expand in action save to scan.
                // Disable button save, button espandEnhance, button espandCrop
                // v1.0.5 disable icon reset and save
                ScanUtils.m_ScanUtilsData.IsRevert = false;
                ScanUtils.m_ScanUtilsData.IsEmail = false;
                ScanUtils.m_ScanUtilsData.Visibility = Visibility.Visible;

                // Re-set Data to scan total size
                ScanUtils.SetCropData();
                // disable image preview
                lstPreviewImage.IsEnabled = false;

                // Disable/Enable all items on form
                LockControlWhenSaveOrDelete(false);

                // IsChecked is a nullable bool; only true maps to ON, and both false and null map
                // to OFF.
                defaultScanCtrl.m_ScanData.SettingsData.IsSaveEachFile = (chkIsSaveEachFile.IsChecked == true) ? Constant.ON : Constant.OFF;
                DisplayButtonDelete(Visibility.Collapsed);

                // fileName and itemType are captured by the closure as they were resolved above.
                ThreadStart o_ThreadStart = () =>
                {
                    SaveDataFromEmail(fileName, itemType);
                };
                // The thread is kept in m_threadMain so the logout handler can poll IsAlive and
                // wait for the save to finish.
                m_threadMain = new Thread(o_ThreadStart);
                m_threadMain.Name = "SaveImageFromDefaultScan";
                m_threadMain.Start();
            }
            catch (Exception ex)
            {
                LockControlWhenSaveOrDelete(true);
                // enable image preview
                lstPreviewImage.IsEnabled = true;

                //enable icon eraser i window
                
                ScanUtils.m_ScanUtilsData.IsEnable = true;
                ScanUtils.m_ScanUtilsData.IsRevert = true;
                ScanUtils.m_ScanUtilsData.IsEmail = true;

                if (AdjustScanner.ListFileData.ListData.Count() > 0)
                {
                    DisplayButtonDelete(Visibility.Visible);
                }

                ScanUtils.m_ScanUtilsData.Visibility = Visibility.Collapsed;
                LogCtrl.WritelogError(ex);
                flag = false;
            }
            finally
            {
                // flag becomes false only in the catch, so the crop is unlocked here only after a
                // failed start.
                if (expanderCrop.IsEnabled && !flag)
                {
                    LogCtrl.WritelogInfo(string.Format(LogMessage.DEFAULT_SCAN_CALL_LOCK_CROP, "btnEmail_Click - finally"));
                    ScanUtils.m_ScanUtilsData.WaitSave = false;
                    ScanUtils.LockCrop(Visibility.Visible);
                }
            }
        }

        /// <summary>
        /// Function thread revert
        /// </summary>
        private void ThreadRevert()
        {
            // The original image is the current page's ImageFile inside the temp scan folder.
            // Everything below is rebuilt from that file.
            string path = AdjustScanner.m_Path + Utility.GetFolderTemp(Constant.FOLDER_TEMP_SCAN);
            string tempimageSaveFile = AdjustScanner.ListFileData.Current.ImageFile;
            string originalImagePath = Path.Combine(path, tempimageSaveFile);

            // Grayscale is detected on the original image. The result also goes into
            // m_EnhanceIsBlackAndWhite, which sldRGB_ValueChanged reads on the UI thread to ignore
            // slider changes.
            AdjustScanner.ListFileData.Current.EnhanceIsBlackAndWhite = ScanUtils.CheckImageIsGrayScale(originalImagePath);
            //v1.0.3
            m_EnhanceIsBlackAndWhite = AdjustScanner.ListFileData.Current.EnhanceIsBlackAndWhite;

            // Both temp names are pointed back at the original file, so later edits start from the
            // unedited image.
            AdjustScanner.ListFileData.Current.TempImageFile = tempimageSaveFile;
            AdjustScanner.ListFileData.Current.TempImageSaveFile = tempimageSaveFile;
            AdjustScanner.ListFileData.SetDislayCrop(originalImagePath);
            ScanUtils.Init(path);

            // Get current width and height of image.
            double width = AdjustScanner.ListFileData.Width;
            double height = AdjustScanner.ListFileData.Height;

            AdjustScanner.ListFileData.Current.Height = height;
            AdjustScanner.ListFileData.Current.Width = width;


            ScanUtils.DeleteAllFileScanWhenRevert(Constant.REGEX_RULE_ORIGINAL);

            //Set Crop Default width and height when user click revert
            ScanUtils.CropImageSize.SetData(AdjustScanner.ListFileData.Current);

            // Controls may only be changed on the UI thread, so the reload is posted there.
            // BeginInvoke does not wait, so this method can return before the reload runs.
            this.Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                // The Enhance expander gets the disabled template for black-and-white pages and
                // the enabled one otherwise.
                if (AdjustScanner.ListFileData.Current.EnhanceIsBlackAndWhite)
                {
                    expanderEnhance.Template = DisableExpand;
                }
                else
                {
                    expanderEnhance.Template = EnabelExpand;
                }

                ScanUtils.SetImageProcessWithReloadData();
                // For issue not show revert boder
                ResetBorder();
                LoadAllImage();
                if (expanderCrop.IsEnabled)
                {
                    LogCtrl.WritelogInfo(string.Format(LogMessage.DEFAULT_SCAN_CALL_LOCK_CROP, "ThreadRevert"));
                    ScanUtils.LockCrop(Visibility.Visible);
                }
            }));
        }

        #endregion

        #region Control Event
        /// <summary>
        /// check validation email subject when input text
        /// </summary>
        private void txtSubject_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                string txtSubjectEmail = txtSubject.Text;

                if (!string.IsNullOrEmpty(txtSubjectEmail))
                {
                    int caretIndex = txtSubject.SelectionStart;
                    // Assigning Text raises this handler again; when validation changes nothing,
                    // the value stays the same and WPF raises no further event. For example, if
                    // typing "a#" leaves the caret at 2 and validation drops "#", the caret moves
                    // to Max(0, 2 - 1) = 1.
                    txtSubject.Text = Utility.IsValidationSubjectEmail(txtSubjectEmail);
                    // The caret stays where it was, moved left by the characters validation removed
                    // (they can only come from the text just typed or pasted before it).
                    txtSubject.SelectionStart = Math.Max(0, caretIndex - (txtSubjectEmail.Length - txtSubject.Text.Length));
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        #endregion

        #region Vcard


        /// <summary>
        /// Snapshots the current scan controls into m_TempSettings as strings, so
        /// RestoreSettingSwitchVcard can put them back later. It returns false, without taking a
        /// snapshot, when no color setting is selected or when an exception is caught. An empty
        /// resolution, document size or source combo falls back to a default constant.
        /// </summary>
        private bool ApplySettingSwitchVcard()
        {
            bool result = false;

            try
            {
                if (lstColorSetting.SelectedItem == null)
                {
                    return false;
                }

                if (defaultScanCtrl.m_TempSettings == null)
                {
                    defaultScanCtrl.m_TempSettings = new ScanFavortiteItem();
                }

                // Resolution (dpi)
                defaultScanCtrl.m_TempSettings.Resolution = (Resolution)cboResolution.SelectedItem != null ? ((Resolution)cboResolution.SelectedItem).ResolutionName.ToString() : Constant.Dpi_300;

                // Brightness 
                defaultScanCtrl.m_TempSettings.Brightness = Math.Round(sldBrightness.Value, 0).ToString();

                // Color Setting (B&W/COlor)

                defaultScanCtrl.m_TempSettings.ColorSetting = (ColorSetting)lstColorSetting.SelectedItem != null ? ((ColorSetting)lstColorSetting.SelectedItem).Value.ToString() : Constant.SCAN_PROPERTY_COLOR_VALUE;

                // Contrast
                defaultScanCtrl.m_TempSettings.Contrast = Math.Round(sldContrast.Value, 0).ToString();

                // Document Size (A3/A4/etc...)
                defaultScanCtrl.m_TempSettings.DocumentSize = cboDocumentSize.SelectedItem != null ? ((DocumentSize)cboDocumentSize.SelectedItem).PageSize : Constant.PAGESIZE_A4;

                // Kind of scanner (Flat bed/ADF)
                defaultScanCtrl.m_TempSettings.KindOfScanner = (SourceScan)cboSource.SelectedItem != null ? ((SourceScan)cboSource.SelectedItem).Value.ToString() : Entity.SCAN_PROPERTY.KIND.FLATBED.VALUE.ToString();

                result = true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }

            return result;
        }

        #region Vcard process

        /// <summary>
        /// Restore Setting when switch Vcard checkbox to false
        /// </summary>
        private bool RestoreSettingSwitchVcard()
        {
            bool result = false;

            try
            {
                if (defaultScanCtrl.m_TempSettings == null)
                {
                    return false;
                }
                Resolution resolution = defaultScanCtrl.m_ScanData.ItemResolutions.Where(m => m.ResolutionName.ToString().Equals(defaultScanCtrl.m_TempSettings.Resolution)).FirstOrDefault();
                if (resolution != null)
                {
                    // Resolution
                    cboResolution.SelectedItem = resolution;
                }

                // Brightness
                sldBrightness.Value = Convert.ToDouble(defaultScanCtrl.m_TempSettings.Brightness);

                // Color Setting
                ColorSetting colorSetting = defaultScanCtrl.m_ScanData.ItemColorSettings.Where(m => m.Value.ToString().Equals(defaultScanCtrl.m_TempSettings.ColorSetting)).FirstOrDefault();
                if (colorSetting != null)
                {
                    lstColorSetting.SelectedItem = colorSetting;
                }

                // Contrast
                sldContrast.Value = Convert.ToDouble(defaultScanCtrl.m_TempSettings.Contrast);

                // Document Size 
                DocumentSize documentSize = defaultScanCtrl.m_ScanData.ItemDocumentSizes.Where(m => m.PageSize.ToString().Equals(defaultScanCtrl.m_TempSettings.DocumentSize)).FirstOrDefault();
                if (documentSize != null)
                {
                    cboDocumentSize.SelectedItem = documentSize;
                }

                // Kind of Scanner
                SourceScan sourceScan = defaultScanCtrl.m_ScanData.ItemSources.Where(m => m.Value.ToString().Equals(defaultScanCtrl.m_TempSettings.KindOfScanner)).FirstOrDefault();
                if (sourceScan != null)
                {
                    cboSource.SelectedItem = sourceScan;
                }

                result = true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }

            return result;
        }

        /// <summary>
        /// Display value of Vcard card and hide file type, subject
        /// </summary>
        private bool VcardDisplay()
        {
            try
            {
                // When vCard is unavailable, nothing changes and true is still returned.
                if (SaveAsFileCollectionData.IsVcardAvaiable)
                {
                    // IsChecked.Value throws when the checkbox is in its null state. That
                    // exception is caught and makes the method return false.
                    bool result = this.chkVcard.IsChecked.Value;

                    if (result)
                    {
                        // The results of Apply and Restore are ignored. Turning vCard on also
                        // clears and disables the filter box; turning it off re-enables the box
                        // but leaves it unchecked.
                        ApplySettingSwitchVcard();
                        chkfilter.IsChecked = false;
                        chkfilter.IsEnabled = false;
                    }
                    else
                    {
                        RestoreSettingSwitchVcard();
                        chkfilter.IsEnabled = true;
                    }


                    // v1.0.0 update icon expand in pannel Save option
                    DisplayButtonScanAnorther();

                    // Change vCard property
                    defaultScanCtrl.m_ScanData.IsVcard = result;
                    // Scan
                    if (AdjustScanner.ListFileData.ListData.Count > 0)
                    {
                        // With pages already scanned, the file-type list is rebuilt only when the
                        // first page is not a vCard and the switch is now off. In every other case
                        // only the subject header is shown.
                        LockControlWithVcard(!result);
                        if (result)
                        {
                            DisplayValueWithVcard();
                        }

                        if (!AdjustScanner.ListFileData.ListData[0].IsVcard && !result)
                        {
                            // hide subject and email in header
                            Grp_SUBJECT.Visibility = Visibility.Collapsed;
                            SaveAsFileCollectionData.IsLoadVcard = false;
                            // enable control
                            cboFileType.ItemsSource = SaveAsFileCollectionData.ListData;
                            this.cboFileType.Items.Refresh();
                            cboFileType.Opacity = 1;
                            cboFileType.IsEnabled = true;
                            SetFileType();
                            ShowHideFeatureWithORC();
                            grVcard.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            //show subject and email in header
                            Grp_SUBJECT.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    { // SCAN
                        // Change opacity view 
                        SetUpVcardFunction(result);
                        LockControlWithVcard(!result);
                        // While the form is loading, only the subject header follows the switch;
                        // the file-type setup below runs only after loading.
                        if (IsLoadForm == false)
                        {
                            if (!result)
                            {
                                // hide subject and email in header
                                Grp_SUBJECT.Visibility = Visibility.Collapsed;
                                SaveAsFileCollectionData.IsLoadVcard = false;
                                // enable control
                                cboFileType.ItemsSource = SaveAsFileCollectionData.ListData;
                                this.cboFileType.Items.Refresh();
                                cboFileType.Opacity = 1;
                                cboFileType.IsEnabled = true;
                                SetFileType();
                                ShowHideFeatureWithORC();
                                grVcard.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                DisplayValueWithVcard();
                                // show subject and email in header
                                Grp_SUBJECT.Visibility = Visibility.Visible;
                                // hide Output Format, password, and filename
                                grVcard.Visibility = Visibility.Collapsed;
                                SaveAsFileCollectionData.IsLoadVcard = true;

                                // disable control (blur)
                                cboFileType.ItemsSource = SaveAsFileCollectionData.ListData;
                                this.cboFileType.Items.Refresh();
                                // In vCard mode the first file type is forced and the combo is
                                // disabled, at a wider 300/275 layout.
                                cboFileType.SelectedIndex = 0;

                                cboFileType.Opacity = 1;
                                cboFileType.IsEnabled = false;
                                // v1.0.5 re-layout combobox
                                cboFileType.Width = 300;
                                Item_ComboBox_Width.Width = 275;
                            }
                        }
                        else
                        {
                            if (!result)
                            {
                                // hide subject and email in header
                                Grp_SUBJECT.Visibility = Visibility.Collapsed;
                            }
                            else
                            {
                                //show subject and email in header
                                Grp_SUBJECT.Visibility = Visibility.Visible;
                            }
                        }
                    }

                    // v1.0.5 update icon expand in pannel Save option
                    expanderSaveOption.Template = EnabelExpand;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
            return true;
        }
        #endregion
        #endregion

        #region create common function to display button delete and save
        /// <summary>
        /// Create event for checked Vcard
        /// </summary>
        private void chkVcard_Checked(object sender, RoutedEventArgs e)
        {
            // VcardDisplay's true/false result is ignored here.
            VcardDisplay();
        }

        /// <summary>
        /// Create event for checked services event
        /// </summary>
        /// <param name="sender">The given sender</param>
        /// <param name="e">Event notice to user</param>
        private void chkService_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // The direct cast throws when the DataContext is not a BrowseFilePage, and the
                // catch logs it. A visible item is unchecked again immediately, so it can never
                // stay checked through this handler.
                if (sender != null)
                {
                    BrowseFilePage data = (BrowseFilePage)((System.Windows.Controls.CheckBox)sender).DataContext;
                    if (data.Visibility == System.Windows.Visibility.Visible)
                    {
                        data.IsChecked = false;
                        return;
                    }
                }

                // Only whether some item is checked matters here. Any checked item enables Save
                // and sets IsCheckedService, and with pages present it also deletes the previously
                // saved temp file.
                BrowseFilePage checkSelectServiceItem = defaultScanCtrl.m_ScanData.ItemServiceSource.Where(m => m.IsChecked).Select(m => m).FirstOrDefault();
                if (checkSelectServiceItem != null && AdjustScanner.ListFileData.ListData.Count > 0)
                {
                    ScanUtils.DeleteFileTemp(defaultScanCtrl.m_StrFileSaved);
                }

                if (checkSelectServiceItem == null)
                {
                    ScanUtils.IsCheckedService = false;
                    ScanUtils.m_ScanUtilsData.IsEnable = false;
                }

                if (checkSelectServiceItem != null)
                {
                    ScanUtils.IsCheckedService = true;
                    ScanUtils.m_ScanUtilsData.IsEnable = true;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Handle event when user focus to size.
        /// </summary>
        private void TextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            // IsChangeComboBoxPageSize is true only between this GotFocus and the matching
            // LostFocus below.
            defaultScanCtrl.m_ScanData.IsChangeComboBoxPageSize = true;
        }

        /// <summary>
        /// Handle event when user lose focus to size.
        /// </summary>
        private void TextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            defaultScanCtrl.m_ScanData.IsChangeComboBoxPageSize = false;
        }

        #endregion
    }
}
