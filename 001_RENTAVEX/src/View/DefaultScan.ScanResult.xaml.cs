/*
 * Runs the scan lifecycle of the DefaultScan page. It starts or stops a scan, reacts to the
 * controller's callbacks when settings load, a scan ends or services load, and sets the page's
 * expanders, buttons and shared ScanUtils flags to match. ScanAnother sets the status to SCANNING
 * and calls defaultScanCtrl.Scanning; the controller then reports through
 * DefaultScanCtrl_ScanCompleted, which uses the error code and the image count to choose
 * SetUpScanComplete, SetupScanVcardComplete or a no-scan reset. Callbacks queue their work on the
 * page's Dispatcher, and several steps depend on the first-in, first-out order of those
 * BeginInvoke calls. State is shared through defaultScanCtrl.m_ScanData,
 * AdjustScanner.ListFileData, ScanUtils.m_ScanUtilsData and SaveAsFileCollectionData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RENTAVEX.Controller.MyAction;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Constant = TELRORIX.Constant;
using TELRORIX.Common;
using TELRORIX;
using RENTAVEX.Common;
using RENTAVEX.Entity;
using RENTAVEX.Controller;
using IF;
using System.Windows.Threading;
using System.Windows.Markup;

namespace RENTAVEX.View
{
    public partial class DefaultScan : Page, IDash7
    {
        #region Using For test

        /// <summary>
        /// Toggles scanning. With any status but SCANNING it prepares the page and starts a scan;
        /// with SCANNING it queues a stop. The attribute lets the AccessViolationException catch
        /// below receive corrupted-state exceptions, for example from the NativeMethods calls,
        /// which .NET Framework would otherwise not pass to managed catch blocks.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        private void ScanAnother()
        {
            try
            {
                if (!Constant.DEFAULT_SCAN_STATUS_SCANNING.Equals(Status))
                {
                    // Free space is measured on the root of the drive that holds the system
                    // directory, for example "C:\" when the system directory is under C:.
                    // AvailableFreeSpace is a byte count for the current user.
                    string targetDir = System.IO.Path.GetPathRoot(System.Environment.SystemDirectory);
                    System.IO.DriveInfo info = new System.IO.DriveInfo(targetDir);
                    long freeSpace = info.AvailableFreeSpace;

                    OS_SYSTEM systemWindow = TELRORIX.Common.VersionWindow.NameOS;
                    // The OS check picks which native stop call clears any earlier scan. The
                    // disk-space check runs only on the None path: below 2,000,000 free bytes it
                    // shows the insufficient-space message and returns before any UI state
                    // changes.
                    if (systemWindow == OS_SYSTEM.None)
                    {
                        NativeMethods.StopScanning(false);
                        if (freeSpace < 2000000)
                        {
                            MessageUtils.ShowMessage(MessageUtils.MessageType.OK, TIT_MSG_SCAN.MSG_INSUFFICIENT_DISK_SPACE_TITLE.ToString(), SCANERRORCODE.IDS_CONTENT_INSUFFICIENT.ToString(), Convert.ToDouble(m_Infor.widthWin));
                            return;
                        }
                    }
                    else
                    {
                        NativeMethods.StopScanning_V2(false);
                    }

                    #region BEGIN  AdjustmentButton

                    // The revert, enable and email flags are cleared through the dispatcher queue.
                    // ResetControlWhenScanError sets all three back after a failure;
                    // SetUpScanComplete sets enable and email back.
                    this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                    {
                        ScanUtils.m_ScanUtilsData.IsRevert = false;
                        ScanUtils.m_ScanUtilsData.IsEnable = false;
                        ScanUtils.m_ScanUtilsData.IsEmail = false;
                    }));

                    #endregion ENDS

                    // Setting both combo boxes to -1 leaves no page-size or resize choice selected
                    // for the new scan.
                    cboPagesSize.SelectedIndex = -1;
                    cboResize.SelectedIndex = -1;
                    LogCtrl.WritelogDebug("DefaultScan/btnScan_Click/Call RemoveCropLayout");
                  
                    ScanUtils.RemoveCropLayout();
                    panelSizeLayout.Visibility = Visibility.Collapsed;
                    // The scan starts only when ApplyActionSettingtoObj returns true. On false the
                    // method ends with the crop layout removed and the combos cleared, but the
                    // status is not changed.
                    if (ApplyActionSettingtoObj())
                    {
                        // A favorite auto scan marked SCAN moves to SCANNING here, and
                        // SetUpScanComplete later moves SCANNING to COMPLETE. If an exception is
                        // thrown before this line, SCAN is still set, and ResetValueWhenScanError
                        // turns it into COMPLETE.
                        if (defaultScanCtrl.m_ScanData.AutoScanFavorite == AUTO_SCAN_MODE.SCAN)
                        {
                            defaultScanCtrl.m_ScanData.AutoScanFavorite = AUTO_SCAN_MODE.SCANNING;
                        }

                        // Queued to the dispatcher, so the status becomes SCANNING after this
                        // method returns. If Scanning fails at once, the NO_SCAN set below is
                        // queued after this SCANNING, so NO_SCAN is the final status.
                        this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                        {
                            ResetNoScan(true);
                            SetFeatureStatusScan(Constant.DEFAULT_SCAN_STATUS_SCANNING);
                        }));

                        // Both the preview selection and the list index go to -1 before scanning,
                        // so later code that checks for -1 picks a default item once images
                        // arrive.
                        lstPreviewImage.SelectedIndex = -1;
                        AdjustScanner.ListFileData.Index = -1;
                        AdjustScanner.ListFileData.SetDisplayScanning();
                        wp_PreviewImage.Visibility = Visibility.Collapsed;
                        wp_PreviewImage1.Visibility = Visibility.Collapsed;
                        // When Scanning returns false the scan did not start. The status is queued
                        // back to NO_SCAN and, if images from earlier scans remain, the first one
                        // is selected again.
                        if (!defaultScanCtrl.Scanning(defaultScanCtrl.m_ScanData.SettingsData))
                        {
                            this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                            {
                                SetFeatureStatusScan(Constant.DEFAULT_SCAN_STATUS_NO_SCAN);
                            }));
                            if (AdjustScanner.ListFileData.ListData.Count() > 0 && lstPreviewImage.SelectedIndex == -1)
                            {
                                lstPreviewImage.SelectedIndex = 0;
                            }
                        }
                    }
                }
                else
                {
                    // A status of SCAN_COMPLETE means there is nothing to stop, so the method
                    // returns without queuing anything.
                    if (Status.Equals(Constant.DEFAULT_SCAN_STATUS_SCAN_COMPLETE))
                    {
                        return;
                    }
                    // The scan button is disabled in the same queued step that stops the file list
                    // and the controller, so it cannot be pressed again while the stop runs.
                    this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                    {
                        btnScan.IsEnabled = false;
                        AdjustScanner.ListFileData.StopScanning();
                        defaultScanCtrl.StopScanning();
                    }));
                }
            }
            catch (AccessViolationException ex)
            {
                // Both catches run the same recovery: the UI reset is queued to the dispatcher,
                // while the value reset runs at once on the calling thread.
                LogCtrl.WritelogError(ex);
                ResetControlWhenScanError();
                ResetValueWhenScanError();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                ResetControlWhenScanError();
                ResetValueWhenScanError();
            }
        }

        /// <summary>
        /// Restores the UI after a failed scan in one queued step. It turns the revert, enable and
        /// email flags back on, sets NO_SCAN, re-enables the scan button and enables the
        /// save-option expander. The crop, enhance, resize and rotate expanders keep whatever
        /// template they already had.
        /// </summary>
        private void ResetControlWhenScanError()
        {
            #region BEGIN RESET BUTTON

            this.Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                ScanUtils.m_ScanUtilsData.IsRevert = true;
                ScanUtils.m_ScanUtilsData.IsEnable = true;
                ScanUtils.m_ScanUtilsData.IsEmail = true;
                SetFeatureStatusScan(Constant.DEFAULT_SCAN_STATUS_NO_SCAN);
                btnScan.IsEnabled = true;
                expanderSaveOption.Template = EnabelExpand;
            }));

            #endregion ENDS
        }

        /// <summary>
        /// Restores values after a failed scan. If images exist but none is selected, the first one
        /// is selected, and a favorite auto scan still marked SCAN is closed as COMPLETE. Errors
        /// are logged and not rethrown, so the caller's catch block always completes.
        /// </summary>
        private void ResetValueWhenScanError()
        {
            try
            {
                if (AdjustScanner.ListFileData.ListData.Count() > 0 && lstPreviewImage.SelectedIndex == -1)
                {
                    lstPreviewImage.SelectedIndex = 0;
                }
                if (defaultScanCtrl.m_ScanData.AutoScanFavorite == AUTO_SCAN_MODE.SCAN)
                {
                    defaultScanCtrl.m_ScanData.AutoScanFavorite = AUTO_SCAN_MODE.COMPLETE;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Switches the crop, enhance, resize, rotate and save-option expanders together: true
        /// gives each one DisableExpand and false gives EnabelExpand. ScanAnother calls this with
        /// true when a scan starts, and DefaultScanCtrl_ScanCompleted calls it with true when a
        /// scan ends with no images.
        /// </summary>
        private void ResetNoScan(bool IsDisable)
        {
            try
            {
                expanderCrop.Template = IsDisable ? DisableExpand : EnabelExpand;
                expanderEnhance.Template = IsDisable ? DisableExpand : EnabelExpand;
                expanderResize.Template = IsDisable ? DisableExpand : EnabelExpand;
                expanderRotate.Template = IsDisable ? DisableExpand : EnabelExpand;
                expanderSaveOption.Template = IsDisable ? DisableExpand : EnabelExpand;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Sets the straighten slider to 0 while its ValueChanged handler is detached, so the reset
        /// does not run sldStraigten_ValueChanged. The catch reattaches the handler so it is not
        /// left detached when the failure happens between the detach and the reattach.
        /// </summary>
        private void ResetValueScanProcess()
        {
            try
            {
                #region ValueChange

                sldStraigten.ValueChanged -= sldStraigten_ValueChanged;
                sldStraigten.Value = 0;
                sldStraigten.ValueChanged += sldStraigten_ValueChanged;

                #endregion EndsValueChange
            }
            catch (Exception ex)
            {
                sldStraigten.ValueChanged += sldStraigten_ValueChanged;
                LogCtrl.WritelogError(ex);
            }
        }
        #endregion

        #region NoUsing For test

        /// <summary>
        /// Puts the page into the scan-complete state once scanned images exist: status, enabled
        /// flags, file names, features, favorite-mode state, the enhance expander and a checked
        /// save service.
        /// </summary>
        private void SetUpScanComplete()
        {
            // IsVcardAdd is true when the selected item shows its delete image; in that case the
            // SetTemplateExpander call and the enhance-template choice below are both skipped.
            // Index > -1 is tested first, so Current is read only when an item is selected.
            bool IsVcardAdd = false;
            try
            {
                if (AdjustScanner.ListFileData.Index > -1 && AdjustScanner.ListFileData.Current.VisibleDeleteImage == Visibility.Visible)
                {
                    IsVcardAdd = true;
                }
                // This undoes the vCard layout left by SetupScanVcardComplete: the subject group
                // is hidden, the vCard group is shown, the file-type combo is rebound and
                // refreshed, and SetFileType is applied. The flag is cleared so the undo runs only
                // once until the vCard layout is set again.
                if (SaveAsFileCollectionData.IsLoadVcard)
                {
                    Grp_SUBJECT.Visibility = Visibility.Collapsed;
                    SaveAsFileCollectionData.IsLoadVcard = false;
                    grVcard.Visibility = Visibility.Visible;
                    cboFileType.ItemsSource = SaveAsFileCollectionData.ListData;
                    cboFileType.Items.Refresh();
                    SetFileType();
                }
                ScanUtils.m_ScanUtilsData.IsEnable = true;
                ScanUtils.m_ScanUtilsData.IsEmail = true;
                m_IsSaveComplete = false;
                SetFeatureStatusScan(Constant.DEFAULT_SCAN_STATUS_SCAN_COMPLETE);
                if (!IsVcardAdd)
                {
                    SetTemplateExpander(true);
                }

                LockControlWhenSwithTag(true);
                ReNameFileName();
                ShowHideFeatureWithORC();

                // A favorite scan that was started automatically is marked COMPLETE as soon as its
                // images arrive, and then SetIsAveEachFile runs.
                if (defaultScanCtrl.m_ScanData.Mode == DEFAULT_SCAN_MODE.FAVORITE_SCAN
                   && defaultScanCtrl.m_ScanData.AutoScanFavorite == AUTO_SCAN_MODE.SCANNING)
                {
                    defaultScanCtrl.m_ScanData.AutoScanFavorite = AUTO_SCAN_MODE.COMPLETE;
                    SetIsAveEachFile();
                }
                if (!IsVcardAdd)
                {
                    // The enhance expander is enabled only when the color setting string equals
                    // DEFAULT_SCAN_PROPER_COLOR; any other setting disables it.
                    if (defaultScanCtrl.m_ScanData.SettingsData.ColorSetting == Constant.DEFAULT_SCAN_PROPER_COLOR.ToString())
                    {
                        expanderEnhance.Template = EnabelExpand;
                    }
                    else
                    {
                        expanderEnhance.Template = DisableExpand;
                    }
                }
                // If no service is checked, the first entry of ItemServiceSource is checked, so a
                // save target is selected. This reads index 0 and so needs at least one service in
                // the list.
                if (!defaultScanCtrl.CheckServiceIsChecked())
                {
                    defaultScanCtrl.m_ScanData.ItemServiceSource[0].IsChecked = true;
                }

                cboFileType.IsEnabled = true;
            }
            catch (Exception er)
            {
                LogCtrl.WritelogError(er);
            }
        }

        /// <summary>
        /// Sets up the vCard state with the given status: SCAN_COMPLETE after a scan, or NO_SCAN
        /// when settings load with no images to add. All editing expanders are disabled and only
        /// save options stay enabled. Files are renamed only when images exist. The file-type combo
        /// is bound to the list, forced to its first entry, disabled and given fixed widths of 300
        /// and 275. IsLoadVcard is set to true so SetUpScanComplete undoes this layout later.
        /// </summary>
        private void SetupScanVcardComplete(string status)
        {
            try
            {
                m_IsSaveComplete = false;
                SetFeatureStatusScan(status);
                expanderCrop.Template = DisableExpand;
                expanderRotate.Template = DisableExpand;
                expanderResize.Template = DisableExpand;
                expanderEnhance.Template = DisableExpand;
                expanderSaveOption.Template = EnabelExpand;
                LockControlWhenSwithTag(true);
                if (AdjustScanner.ListFileData.ListData.Count > 0)
                {
                    ReNameFileName();
                }
                grVcard.Visibility = Visibility.Collapsed;
                SaveAsFileCollectionData.IsLoadVcard = true;
                cboFileType.ItemsSource = SaveAsFileCollectionData.ListData;
                cboFileType.Items.Refresh();
                cboFileType.SelectedIndex = 0;
                cboFileType.Opacity = 1;
                cboFileType.IsEnabled = false;
                cboFileType.Width = 300;
                Item_ComboBox_Width.Width = 275;
                ScanUtils.m_ScanUtilsData.IsEnable = true;
                ScanUtils.m_ScanUtilsData.IsEmail = true;
            }
            catch (Exception er)
            {
                LogCtrl.WritelogError(er);
            }
        }

        /// <summary>
        /// Controller callback that runs after scan settings load. The whole body is queued on the
        /// dispatcher, so every control is touched on the UI thread whatever thread raised the
        /// callback.
        /// </summary>
        private void defaultScanCtrl_GetScanSettingsCompleted(int errorCode)
        {
            this.Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                try
                {
                    // When the controller's stop flag is set, the file list is cleared and nothing
                    // else runs. DefaultScanCtrl_ScanCompleted opens with the same check.
                    if (defaultScanCtrl.m_ScanData.m_IsStopThread)
                    {
                        AdjustScanner.ListFileData.Clear();
                        return;
                    }
                    // Only SCAN_COMPLETE counts as success; any other code takes the
                    // scanner-not-found path in the else branch.
                    if (errorCode == (int)SCANNER_SUPPORTED.SCAN_COMPLETE)
                    {
                        LogCtrl.WritelogDebug(string.Format(LogMessage.INIT_SCAN, defaultScanCtrl.m_ScanData.Mode.ToString()));
                        //Load value with form
                        SetScanSettingToForm(false);
                        RegisterControllerEvent();
                        RegisterEventCollapsed();

                        if (defaultScanCtrl.m_ScanData.SettingsData.GetReplaceDefaultValue())
                        {
                            ShowMessageFavoriteError(FAVORITE_ERROR.CHANGE_DEFAULT_VALUE, "");
                        }


                        // CheckLoadAllImage fills allFile through ref. When it returns true, the
                        // images load on a background thread named LoadImage, kept in
                        // m_threadMain, so the UI thread is not blocked. The stop flag is checked
                        // again first because it may have been set since the start of this
                        // callback.
                        string[] allFile = new string[] { };
                        if (!defaultScanCtrl.m_ScanData.m_IsStopThread && defaultScanCtrl.CheckLoadAllImage(ref allFile))
                        {
                            // One timestamp string goes to both ListFileData.DateTimeAddImage and
                            // LoadAllImage, so the list and the loader share the same value. The
                            // pattern writes day, month, year, hour, minute and second with no
                            // separators.
                            string tempDate = DateTime.Now.ToString("ddMMyyyyhhmmss");
                            AdjustScanner.ListFileData.DateTimeAddImage = tempDate;
                            ThreadStart main = () =>
                             {
                                 defaultScanCtrl.LoadAllImage(allFile, tempDate);
                             };
                            m_threadMain = new Thread(main);
                            m_threadMain.Name = "LoadImage";
                            m_threadMain.Start();

                        }
                        else if (!defaultScanCtrl.m_ScanData.m_IsStopThread)
                        {
                            // With nothing to load, the page enters the no-scan state with the
                            // edit expanders hidden and all controls locked.
                            DisplayTagExpanderIsEditImage(System.Windows.Visibility.Collapsed);
                            LockAllControlInForm(true);
                            #region Mode favorite
                            SetFeatureStatusScan(Constant.DEFAULT_SCAN_STATUS_NO_SCAN);
                            // A favorite scan starts at once: the mode is marked SCAN, the value
                            // ScanAnother turns into SCANNING, and then the scan button's click
                            // handler is raised.
                            if (defaultScanCtrl.m_ScanData.Mode == DEFAULT_SCAN_MODE.FAVORITE_SCAN)
                            {
                                defaultScanCtrl.m_ScanData.AutoScanFavorite = AUTO_SCAN_MODE.SCAN;
                                btnScan_Click(btnScan, new RoutedEventArgs());
                            }
                            #endregion
                            // With vCard checked, the vCard layout is set with NO_SCAN; otherwise
                            // the OCR-dependent features and the save-each-file setting are
                            // applied.
                            if (chkVcard.IsChecked.Value)
                            {
                                SetupScanVcardComplete(Constant.DEFAULT_SCAN_STATUS_NO_SCAN);
                            }
                            else
                            {
                                ShowHideFeatureWithORC();
                                SetIsAveEachFile();
                            }
                            expanderSaveOption.Template = EnabelExpand;
                            btnSaveAsCustom.IsEnabled = true;

                            #region Browse mode
                            if (defaultScanCtrl.m_ScanData.Mode == DEFAULT_SCAN_MODE.BROWSE_FILE)
                            {
                                expanderSaveOption.IsExpanded = true;
                            }
                            #endregion

                            IsLoadForm = false;
                        }
                    }
                    else
                    {
                        // The failure path runs only while the main window is showing DefaultScan,
                        // checked by comparing the content's type name. It shows the
                        // cannot-find-scanner message, clears the images and static event
                        // registrations, then returns to the browse page in browse mode or to the
                        // main page otherwise.
                        if (SwitchPage.Current.mainWindow.main.Content.GetType().Name.Equals("DefaultScan"))
                        {
                            MessageUtils.ShowMessage(MessageUtils.MessageType.OK, MessageID.MSG_HEADER_CANT_FIND_SCANNER, MessageID.MSG_CANT_FIND_SCANNER, m_Infor.widthWin);
                            LockControlWhenSwithTag(false);
                            AdjustScanner.ListFileData.ListData.Clear();
                            SaveAsFileCollectionData.IsInitOCR = false;
                            UnRegisterEventInStaticClass();
                            if (defaultScanCtrl.m_ScanData.Mode == DEFAULT_SCAN_MODE.BROWSE_FILE)
                            {
                                SwitchPage.Current.ForwardBrosweFile();
                            }
                            else
                            {
                                SwitchPage.Current.SwitchMain();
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
        /// Called after a stopped scan. With no images, all scan data is cleared, the page is
        /// marked as saved, set to NO_SCAN, and the enhance expander is disabled. With images, the
        /// pages already scanned are kept and handled as a completed scan. The scan button is
        /// re-enabled in both cases.
        /// </summary>
        private void DisplayImageWhenCancelScan()
        {
            int countImage = AdjustScanner.ListFileData.ListData.Count();
            if (countImage == 0)
            {
                ScanUtils.ClearData();
                AdjustScanner.ListFileData.Clear();
                btnScan.IsEnabled = true;
                m_IsSaveComplete = true;
                SetFeatureStatusScan(Constant.DEFAULT_SCAN_STATUS_NO_SCAN);
                expanderEnhance.Template = DisableExpand;
            }
            else
            {
                btnScan.IsEnabled = true;
                SetUpScanComplete();
            }
        }

        /// <summary>
        /// End-of-scan callback, queued on the dispatcher. It updates the shared controls, then
        /// branches on errorCode: -16 takes the cannot-find-scanner path, WIA_STOP_SCANNING the
        /// cancel path, -1 the normal completion path, and any other code the error path. The
        /// attribute lets the AccessViolationException catch receive corrupted-state exceptions.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        private void DefaultScanCtrl_ScanCompleted(int errorCode)
        {
            this.Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                try
                {
                    if (defaultScanCtrl.m_ScanData.m_IsStopThread)
                    {
                        AdjustScanner.ListFileData.Clear();
                        return;
                    }
                    #region  Disable vcard

                    if (chkVcard.IsChecked == false)
                    {
                        Grp_SUBJECT.Visibility = Visibility.Collapsed;
                    }

                    #endregion ends

                    #region AD||Another

                    #region Lock crop expander

                    // For a scan-another run, an open crop expander has its crop overlay locked as
                    // visible, and revert is turned back on.
                    if (defaultScanCtrl.m_ScanData.IsScanAnother)
                    {
                        if (expanderCrop.IsExpanded)
                        {
                            LogCtrl.WritelogInfo(string.Format(LogMessage.DEFAULT_SCAN_CALL_LOCK_CROP, "DefaultScanCtrl_ScanCompleted"));
                            ScanUtils.LockCrop(Visibility.Visible);
                        }
                        ScanUtils.m_ScanUtilsData.IsRevert = true;
                    }

                    #endregion EndsLockCrop

                    int countImage = AdjustScanner.ListFileData.ListData.Count();
                    #region AD

                    // The edit expanders are shown when any image exists. The delete buttons are
                    // shown only when the first item is not a vCard, so an empty list or one
                    // starting with a vCard hides them.
                    if (countImage > 0)
                    {
                        DisplayTagExpanderIsEditImage(Visibility.Visible);
                    }
                    if (countImage > 0 && AdjustScanner.ListFileData.ListData[0].IsVcard == false)
                    {
                        DisplayButtonDelete(Visibility.Visible);
                    }
                    else
                    {
                        DisplayButtonDelete(Visibility.Collapsed);
                    }
                    #endregion EndsAD

                    #endregion ENDS

                    switch (errorCode)
                    {
                        // Code -16 is handled like the failure path in
                        // defaultScanCtrl_GetScanSettingsCompleted, except that the static events
                        // are not unregistered here.
                        case -16:
                            {
                                if (SwitchPage.Current.mainWindow.main.Content.GetType().Name.Equals("DefaultScan"))
                                {
                                    LockControlWhenSwithTag(false);
                                    MessageUtils.ShowMessage(MessageUtils.MessageType.OK, MessageID.MSG_HEADER_CANT_FIND_SCANNER, MessageID.MSG_CANT_FIND_SCANNER, m_Infor.widthWin);
                                    AdjustScanner.ListFileData.ListData.Clear();
                                    SaveAsFileCollectionData.IsInitOCR = false;
                                    if (defaultScanCtrl.m_ScanData.Mode == DEFAULT_SCAN_MODE.BROWSE_FILE)
                                    {
                                        SwitchPage.Current.ForwardBrosweFile();
                                    }
                                    else
                                    {
                                        SwitchPage.Current.SwitchMain();
                                    }
                                }
                                break;
                            }

                        // After a stop, DisplayImageWhenCancelScan chooses between the empty state
                        // and the completed state, VcardDisplay runs, and the first image is
                        // selected if none is.
                        case (int)SCANERRORCODE.WIA_STOP_SCANNING:
                            {
                                DisplayImageWhenCancelScan();
                                VcardDisplay();
                                #region ISAS - Select Default
                                if (AdjustScanner.ListFileData.ListData.Count() > 0 && lstPreviewImage.SelectedIndex == -1)
                                {
                                    lstPreviewImage.SelectedIndex = 0;
                                }
                                #endregion ENDS
                                break;
                            }
                        case -1:
                            {
                                // Code -1 with images counts as a finished scan. With no images,
                                // the expanders are disabled, the page is marked as saved and the
                                // status returns to NO_SCAN.
                                if (countImage > 0)
                                {
                                    if (chkVcard.IsChecked == true)
                                    {
                                        SetupScanVcardComplete(Constant.DEFAULT_SCAN_STATUS_SCAN_COMPLETE);
                                    }
                                    else
                                    {
                                        SetUpScanComplete();
                                        #region AD - Default select


                                        if (countImage > 0)
                                        {
                                            #region AnotherScan
                                            // For scan-another, the selection moves to the first
                                            // newly scanned image. Each file name is parsed as a
                                            // number after ".tiff" is removed, and names at or
                                            // above AnotherIndex are kept in list order. Example:
                                            // "3.tiff", "4.tiff", "5.tiff" with AnotherIndex 4
                                            // gives [4, 5], so "4.tiff" is selected. With no match
                                            // the first item is selected. A name that does not
                                            // parse makes Convert.ToInt32 throw, and the outer
                                            // catch logs it.
                                            if (defaultScanCtrl.m_ScanData.IsScanAnother)
                                            {
                                                List<int> listIndex = AdjustScanner.ListFileData.ListData.Select(o => Convert.ToInt32(o.ImageFile.Replace(".tiff", ""))).Where(o => o >= AdjustScanner.ListFileData.AnotherIndex).ToList();
                                                if (listIndex.Count > 0)
                                                {
                                                    FileScanData currItem = AdjustScanner.ListFileData.ListData.Where(o => o.ImageFile.Equals(listIndex[0] + ".tiff")).FirstOrDefault();
                                                    if (currItem != null)
                                                    {
                                                        lstPreviewImage.SelectedItem = currItem;
                                                    }
                                                    else
                                                    {
                                                        lstPreviewImage.SelectedIndex = 0;
                                                    }
                                                }
                                                else
                                                {
                                                    lstPreviewImage.SelectedIndex = 0;
                                                }
                                            }
                                            #endregion
                                        }
                                        #endregion ENDS
                                    }
                                    return;
                                }
                                else
                                {
                                    ResetNoScan(true);
                                    m_IsSaveComplete = true;
                                    SetFeatureStatusScan(Constant.DEFAULT_SCAN_STATUS_NO_SCAN);
                                }
                                break;
                            }

                        default:
                            {
                                // Any other code first sets the page state from the image count:
                                // no images gives the no-scan reset, otherwise the completed
                                // state. A message is then chosen.
                                if (countImage == 0)
                                {
                                    ResetNoScan(true);
                                    m_IsSaveComplete = true;
                                    SetFeatureStatusScan(Constant.DEFAULT_SCAN_STATUS_NO_SCAN);
                                }
                                else
                                {
                                    SetUpScanComplete();
                                }


                                // Codes not in ARR_ERRORS, and WIA_SCANNER_STOPPED, become 0.
                                // Unless the scanner status is STOPPED, a 0 becomes
                                // MSG_CANT_SCAN_NOW and a message is shown, so a listed code gets
                                // its own text and anything else gets the cannot-scan-now text.
                                // When the status is STOPPED, no message is shown.
                                if (!Constant.ARR_ERRORS.Contains(errorCode)
                                    || errorCode == (int)SCANERRORCODE.WIA_SCANNER_STOPPED)
                                {
                                    errorCode = 0;
                                }
                                if (AdjustScanner.AdjStatusScan() != Constant.DEFAULT_SCAN_STATUS_STOPPED)
                                {
                                    if (errorCode == 0)
                                    {
                                        errorCode = (int)SCANERRORCODE.MSG_CANT_SCAN_NOW;
                                    }
                                    ShowMessage((SCANERRORCODE)errorCode);
                                }

                                if (AdjustScanner.ListFileData.ListData.Count() > 0 && lstPreviewImage.SelectedIndex == -1)
                                {
                                    lstPreviewImage.SelectedIndex = 0;
                                }
                                break;
                            }
                    }
                }
                catch (AccessViolationException ex)
                {
                    LogCtrl.WritelogError(ex);
                }
                catch (Exception er)
                {
                    LogCtrl.WritelogError(er);
                }

            }));
        }

        /// <summary>
        /// Maps an error code to a title and body pair, shown at the window width. The three
        /// connection codes share the cannot-find-scanner message. MSG_CANT_SCAN_NOW and every
        /// unlisted code both use the other-error title, but their body text differs.
        /// </summary>
        private void ShowMessage(SCANERRORCODE errorCode)
        {
            switch (errorCode)
            {
                case SCANERRORCODE.MSG_WIA_ERROR_OFFLINE:
                case SCANERRORCODE.MSG_WIA_ERROR_DEVICE_COMMUNICATION:
                case SCANERRORCODE.MSG_WIA_ERROR_CONNECT:
                    MessageUtils.ShowMessage(MessageUtils.MessageType.OK, MessageID.MSG_HEADER_CANT_FIND_SCANNER, MessageID.MSG_CANT_FIND_SCANNER, Convert.ToDouble(m_Infor.widthWin));
                    break;

                case SCANERRORCODE.MSG_CANNER_BUSY:
                    MessageUtils.ShowMessage(MessageUtils.MessageType.OK, TIT_MSG_SCAN.MSG_HEADER_CANNER_BUSY.ToString(), SCANERRORCODE.MSG_CANNER_BUSY.ToString(), Convert.ToDouble(m_Infor.widthWin));
                    break;

                case SCANERRORCODE.MSG_WIA_ERROR_PAPER_EMPTY:
                    {
                        MessageUtils.ShowMessage(MessageUtils.MessageType.OK, TIT_MSG_SCAN.MSG_TIT_WIA_ERROR_PAPER_EMPTY.ToString(), SCANERRORCODE.MSG_WIA_ERROR_PAPER_EMPTY.ToString(), Convert.ToDouble(m_Infor.widthWin));
                        break;
                    }

                case SCANERRORCODE.IDS_CONTENT_INSUFFICIENT:
                    {
                        MessageUtils.ShowMessage(MessageUtils.MessageType.OK, TIT_MSG_SCAN.MSG_INSUFFICIENT_DISK_SPACE_TITLE.ToString(), SCANERRORCODE.IDS_CONTENT_INSUFFICIENT.ToString(), Convert.ToDouble(m_Infor.widthWin));
                        break;
                    }

                case SCANERRORCODE.MSG_CANT_SCAN_NOW:
                    {
                        MessageUtils.ShowMessage(MessageUtils.MessageType.OK, TIT_MSG_SCAN.MSG_TIT_WIA_ERROR_OTHER.ToString(), SCANERRORCODE.MSG_CANT_SCAN_NOW.ToString(), Convert.ToDouble(m_Infor.widthWin));
                        break;
                    }

                default:
                    {
                        MessageUtils.ShowMessage(MessageUtils.MessageType.OK, TIT_MSG_SCAN.MSG_TIT_WIA_ERROR_OTHER.ToString(), SCANERRORCODE.MSG_WIA_ERROR_OTHER.ToString(), Convert.ToDouble(m_Infor.widthWin));
                        break;
                    }
            }
        }

        /// <summary>
        /// Callback after services load. Only in browse mode does it act: it selects the browsed
        /// folder as the save target and then unchecks the matching service entry. In other modes
        /// it does nothing.
        /// </summary>
        private void DefaultScanCtrl_GetServicesComplete(string serverId)
        {
            this.Dispatcher.BeginInvoke(new ThreadStart(delegate()
            {
                try
                {
                    if (defaultScanCtrl.m_ScanData.Mode == DEFAULT_SCAN_MODE.BROWSE_FILE)
                    {
                        // When serverId equals the browse folder's key, the folder is selected.
                        // When it does not, the service under that key is unchecked.
                        if (serverId.Equals(defaultScanCtrl.m_ScanData.BrowseFolderData.Key))
                        {
                            BrowseFilePage item = defaultScanCtrl.m_ScanData.ItemServiceSource.Where(o => o.ServerID.Equals(serverId)).FirstOrDefault();
                            if (item != null)
                            {
                                string serName = string.Empty;
                                // serName removes the "CYMEREL_ROOT_CONTAINER" text from the front
                                // of the name, for example "CYMEREL_ROOT_CONTAINERDocs" gives
                                // "Docs". It is computed before the separator is appended below.
                                if (defaultScanCtrl.m_ScanData.BrowseFolderData.Name.Contains("CYMEREL_ROOT_CONTAINER"))
                                {
                                    serName = defaultScanCtrl.m_ScanData.BrowseFolderData.Name.Substring("CYMEREL_ROOT_CONTAINER".Length, (defaultScanCtrl.m_ScanData.BrowseFolderData.Name.Length - "CYMEREL_ROOT_CONTAINER".Length));
                                }
                                else
                                {
                                    serName = defaultScanCtrl.m_ScanData.BrowseFolderData.Name;
                                }
                                // Name and Path each get DEFAULT_SCAN_DOUBLE_S appended when they
                                // do not already end with it. label is read after this step, so it
                                // includes the ending.
                                if (defaultScanCtrl.m_ScanData.BrowseFolderData.Name.Substring(defaultScanCtrl.m_ScanData.BrowseFolderData.Name.Length - 1, 1) != Constant.DEFAULT_SCAN_DOUBLE_S)
                                {
                                    defaultScanCtrl.m_ScanData.BrowseFolderData.Name = defaultScanCtrl.m_ScanData.BrowseFolderData.Name + Constant.DEFAULT_SCAN_DOUBLE_S;
                                }
                                string label = defaultScanCtrl.m_ScanData.BrowseFolderData.Name;
                                string path = string.Empty;
                                if (defaultScanCtrl.m_ScanData.BrowseFolderData.Path.LastIndexOf(Constant.DEFAULT_SCAN_DOUBLE_S) != defaultScanCtrl.m_ScanData.BrowseFolderData.Path.Length - Constant.DEFAULT_SCAN_DOUBLE_S.Length)
                                {
                                    path = defaultScanCtrl.m_ScanData.BrowseFolderData.Path + Constant.DEFAULT_SCAN_DOUBLE_S;
                                }
                                else
                                {
                                    path = defaultScanCtrl.m_ScanData.BrowseFolderData.Path;
                                }
                                if (path.Contains(Constant.DEFAULT_SCAN_DOUBLE_S))
                                {
                                    // relativePath is the last named path segment. With a
                                    // backslash ending, "C:\Scans\" splits into ["C:", "Scans",
                                    // ""] and gives "Scans", while "C:\" splits into ["C:", ""]
                                    // and gives "C:".
                                    string[] arrayPath = path.Split('\\');
                                    string relativePath = arrayPath.Length == 2 ? arrayPath[0] : arrayPath[arrayPath.Length - 2];
                                    if (defaultScanCtrl.SelectionChangeItemService(serverId, label, path, relativePath, serName))
                                    {
                                        // ScanUtils.IsCheckedService is set only when
                                        // SelectionChangeItemService reports success.
                                        ScanUtils.IsCheckedService = true;
                                    }
                                }
                                #region unseleted first item
                                // The matched item is unchecked by its ServerID whether or not the
                                // selection above succeeded.
                                defaultScanCtrl.UnCheckedService(item.ServerID);
                                #endregion
                            }
                        }
                        else
                        {
                            defaultScanCtrl.UnCheckedService(defaultScanCtrl.m_ScanData.BrowseFolderData.Key);
                        }
                    }

                }
                catch (Exception ex)
                {
                    LogCtrl.WritelogError(ex);
                }
            }));
        }
        #endregion
    }
}
