/*
 * Copies saved scan settings from defaultScanCtrl.m_ScanData into the page's controls, and handles
 * a few control events that change the image, the paper source and the scan buttons.
 * SetScanSettingToForm is the entry point: it runs the individual setters in a fixed order,
 * restores the save destinations through SetServiceSaveFile, then fills the password, toggles and
 * OCR languages, and finally sets LocalPath and Utility.emailSubjectUtil.
 * cboSource_SelectionChanged refreshes the scan button through DisplayButtonScanAnorther, reloads
 * the document-size list for the chosen source and picks a size by fallback. SetVcardFeature
 * resets the business card controls and enables them again only when the user is logged in and the
 * conditions are met. Every method except SetIsAveEachFile logs and swallows its exceptions, so a
 * failure part-way leaves the form partly updated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TELRORIX;
using TELRORIX.Entity;
using RENTAVEX.Entity;
using RENTAVEX.Controller.MyAction;
using TELRORIX.Common;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using MahApps.Metro.Controls;
using System.IO;
using RENTAVEX.Common;

namespace RENTAVEX.View
{
    /// <summary>
    /// Interaction logic for DefaultScan.xaml
    /// </summary>
    public partial class DefaultScan : Page
    {
        /// <summary>  
        /// Set save service
        /// </summary>    
        private void SetServiceSaveFile()
        {
            // An exception here is logged and swallowed, so services handled before the failure
            // stay selected and the rest are skipped.
            try
            {
                // In BROWSE_FILE mode only the local entry (ServerID "0") is considered, and the
                // saved ServiceSaveFile list is ignored entirely.
                if (defaultScanCtrl.m_ScanData.Mode == DEFAULT_SCAN_MODE.BROWSE_FILE)
                {
                    // Only select a child folder when user select "Browse File" button on Main screen
                    List<BrowseFilePage> setting = defaultScanCtrl.m_ScanData.ItemServiceSource.Where(o => o.ServerID.Equals("0")).ToList();
                    // The local entry is selected only when BrowseFolderData.Key equals its ID
                    // "0", so folder data for any other key leaves the services unchanged.
                    if (setting.Count > 0 && setting[0].ServerID.Equals(defaultScanCtrl.m_ScanData.BrowseFolderData.Key))
                    {
                        // Only the browse path is passed; path ID, folder ID and view path are
                        // empty. The result reports whether the selection was applied.
                        bool isSelect = defaultScanCtrl.SelectionChangeItemService("0", defaultScanCtrl.m_ScanData.BrowseFolderData.Path, string.Empty, string.Empty, string.Empty);
                        if (isSelect == true)
                        {
                            // UnCheckedService is called with the same ID only after the selection
                            // succeeded.
                            defaultScanCtrl.UnCheckedService(setting[0].ServerID);
                        }
                    }
                }
                else
                {
                    // Each saved service is matched against ItemServiceSource; a saved item with
                    // no matching source entry is skipped without a log.
                    foreach (ItemService itemSetting in defaultScanCtrl.m_ScanData.SettingsData.ServiceSaveFile)
                    {
                        // Get service from ID
                        BrowseFilePage p = defaultScanCtrl.m_ScanData.ItemServiceSource.Where(m => m.ServerID.Equals(itemSetting.ServiceId)).Select(m => m).FirstOrDefault();
                        // The lookup by ID runs first; a saved item whose ID matches no source
                        // entry can still be found by its display name.
                        if (p == null)
                        {
                            p = defaultScanCtrl.m_ScanData.ItemServiceSource.Where(m => m.ServerName.Equals(itemSetting.Name)).Select(m => m).FirstOrDefault();
                        }

                        if (p != null)
                        {
                            // The email link service is checked directly and shows the current
                            // user name instead of a folder path.
                            if (p.ServerID.Equals(AppSettings.CreateInstance().ScanEmailLink))
                            {
                                p.IsChecked = true;
                                p.ShowPath = ClouldContext.Current.UserName;
                            }
                            else if (!p.ServerID.Equals(Constant.VALUE_ZERO))
                            {
                                int lastStringIndex = itemSetting.PathId.LastIndexOf(Constant.DEFAULT_SCAN_DOUBLE_S);
                                if (itemSetting.PathId.Length >= lastStringIndex && lastStringIndex < itemSetting.PathId.Length)
                                {
                                    string[] arrTemp = itemSetting.PathId.Split('\\');
                                    // The folder ID is the last backslash-separated segment, or
                                    // the one before it when the path ends with a backslash:
                                    // "a\b\c\" splits to ["a","b","c",""] and gives "c". An empty
                                    // PathId splits to one empty element, so index Length - 2 is
                                    // -1 and the exception ends the loop in the catch.
                                    string folderID = string.IsNullOrEmpty(arrTemp[arrTemp.Length - 1]) ? arrTemp[arrTemp.Length - 2] : arrTemp[arrTemp.Length - 1];
                                    // The view path is PathName with the root container marker
                                    // removed.
                                    string pathView = itemSetting.PathName.Replace("CYMEREL_ROOT_CONTAINER", string.Empty);
                                    // The return value is ignored here, unlike the local-service
                                    // branch below.
                                    defaultScanCtrl.SelectionChangeItemService(p.ServerID, itemSetting.PathName, itemSetting.PathId, folderID, pathView);
                                }
                            }
                            else if (defaultScanCtrl.SelectionChangeItemService(p.ServerID, itemSetting.PathName, string.Empty, string.Empty, string.Empty))
                            {
                                // For the local "0" service a successful selection runs the check
                                // box handler directly, with null for both sender and event args.
                                this.chkService_Checked(null, null);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }


        /// <summary>  
        /// Set IsAddEachFile
        /// </summary>    
        private void SetIsAveEachFile()
        {
            // A null or empty value leaves the check box as it is; any value other than
            // Constant.OFF checks it.
            if (!string.IsNullOrEmpty(defaultScanCtrl.m_ScanData.SettingsData.IsSaveEachFile))
            {
                // The comparison is case-sensitive, so "off" in lower case would still check the
                // box if it differs from Constant.OFF.
                this.chkIsSaveEachFile.IsChecked = defaultScanCtrl.m_ScanData.SettingsData.IsSaveEachFile.Equals(Constant.OFF) ? false : true;
            }
        }

        /// <summary>  
        /// Set scan settings to form
        /// </summary>  
        private void SetScanSettingToForm(bool isResetDefault)
        {
            try
            {
                // In favorite mode the scan data is adjusted first, so every setter below reads
                // the adjusted values.
                if (defaultScanCtrl.m_ScanData.Mode == DEFAULT_SCAN_MODE.FAVORITE_SCAN)
                {
                    AdjustFavoriteParamLoad(defaultScanCtrl.m_ScanData);
                }

                // The setters run in this order, and the save services are restored after the file
                // type. LocalPath and the email subject below read the same service data, so they
                // come last.
                this.SetColorSetting();
                this.SetKindOfScan();
                this.SetDocumentSize();
                this.SetResolution();
                this.SetBrightnessAndContrast();
                this.SetFileType();
                SetServiceSaveFile();
                SetIsAveEachFile();
                // This uses the isClickRestoreDefault field, not the parameter. It clears the
                // password once and resets the flag, so the next load restores the saved password
                // again.
                if (isClickRestoreDefault)
                {
                    this.txtPW_PDF_Secured.Password = string.Empty;
                    isClickRestoreDefault = false;
                }
                else
                {
                    this.txtPW_PDF_Secured.Password = defaultScanCtrl.m_ScanData.SettingsData.PDFPassword;
                }

                // Set blank page
                if (!string.IsNullOrEmpty(defaultScanCtrl.m_ScanData.SettingsData.BlankPageRemovable))
                {
                    // Only Constant.ON checks the toggle; an empty value leaves it unchanged.
                    this.tglBlankPage.IsChecked = defaultScanCtrl.m_ScanData.SettingsData.BlankPageRemovable.Equals(Constant.ON) ? true : false;
                    LogCtrl.WritelogInfo(LogMessage.DEFAULT_SCAN_BLANK_PAGE + this.tglBlankPage.IsChecked);
                }

                // Set image enhancement
                if (!string.IsNullOrEmpty(defaultScanCtrl.m_ScanData.SettingsData.ImageEnhancement))
                {
                    this.tglImageEnhance.IsChecked = defaultScanCtrl.m_ScanData.SettingsData.ImageEnhancement.Equals(Constant.ON) ? true : false;
                }
                else if (this.tglImageEnhance.IsEnabled)
                {
                    this.tglImageEnhance.IsChecked = false;
                }
                LogCtrl.WritelogInfo(LogMessage.DEFAULT_SCAN_IMAGE_ENHANCE + this.tglImageEnhance.IsChecked);

                // The same reset flag decides whether OCR languages come from the defaults or from
                // the saved setting.
                this.OCRLanguages(isResetDefault);

                // The filter check box is cleared only on reset; otherwise it keeps its current
                // state.
                if (isResetDefault)
                {
                    chkfilter.IsChecked = false;
                }

                // Setting auto name
                BrowseFilePage browseFile = defaultScanCtrl.m_ScanData.ItemServiceSource.Where(m => m.ServerID.Equals(Constant.VALUE_ZERO)).FirstOrDefault();
                // LocalPath is the PathName of the local "0" service after SetServiceSaveFile ran,
                // or empty when no such entry exists.
                LocalPath = browseFile != null ? browseFile.PathName : string.Empty;

                // Setting email subject
                ItemService emailService = defaultScanCtrl.m_ScanData.SettingsData.ServiceSaveFile.Where(m => m.ServiceId.Equals(AppSettings.CreateInstance().ScanEmailLink)).FirstOrDefault();
                // The email subject comes from the saved email service entry, not from
                // ItemServiceSource, and is empty when none was saved.
                Utility.emailSubjectUtil = emailService != null ? emailService.Subject : string.Empty;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>  
        /// Check user login or logout
        /// Select OCRLanguage language
        /// </summary>  
        private void OCRLanguages(bool isResetDefault)
        {
            try
            {
                LogCtrl.WritelogInfo("DefaultScan.xaml.cs/isResetDefault Check reset default");

                // On a normal load there are two candidates: the language named by
                // Utility.GetOCRLanguage() and the saved one. Either is null when no item name
                // matches, and a null selection clears the combo.
                if (!isResetDefault)
                {
                    LogCtrl.WritelogInfo("DefaultScan.xaml.cs/isResetDefault Set vcard is checked to form Start");

                    Entity.Languages defaultLanguage = defaultScanCtrl.m_ScanData.ItemLanguages.Where(m => m.Name.Equals(Utility.GetOCRLanguage())).FirstOrDefault();
                    Entity.Languages getOCRLanguage = defaultScanCtrl.m_ScanData.ItemLanguages.Where(m => m.Name.Equals(defaultScanCtrl.m_ScanData.SettingsData.OCRLanguage)).FirstOrDefault();

                    LogCtrl.WritelogInfo("DefaultScan.xaml.cs/isResetDefault Check user login or not");

                    string fileTypeOCR = defaultScanCtrl.m_ScanData.SettingsData.FileTypeOCR;
                    // cboOCRLANGU takes the saved language only when the user is logged in and the
                    // saved file type contains "vcard" ignoring case. For example "VCARD"
                    // lowercases to a match; otherwise it takes the default language.
                    if (AppSettings.CreateInstance().StatusLogin && ( !string.IsNullOrEmpty(fileTypeOCR) && fileTypeOCR.ToLower().Contains("vcard")))
                    {
                        this.cboOCRLANGU.SelectedItem = getOCRLanguage;
                    }
                    else
                    {
                        this.cboOCRLANGU.SelectedItem = defaultLanguage;
                    }

                    LogCtrl.WritelogInfo("DefaultScan.xaml.cs/isResetDefault Set OCR languages");

                    // cboLanguagesOCR uses the opposite rule on the vcard box. The saved language
                    // is used when a language is saved and chkVcard is not checked, with null
                    // counting as not checked. In every other case the default language is used.
                    if (!string.IsNullOrEmpty(defaultScanCtrl.m_ScanData.SettingsData.OCRLanguage))
                    {
                        if (chkVcard.IsChecked != true)
                        {
                            this.cboLanguagesOCR.SelectedItem = getOCRLanguage;

                        }
                        else
                        {
                            this.cboLanguagesOCR.SelectedItem = defaultLanguage;
                        }
                    }
                    else
                    {
                        this.cboLanguagesOCR.SelectedItem = defaultLanguage;
                    }

                    LogCtrl.WritelogInfo("DefaultScan.xaml.cs/isResetDefault Set vcard is checked to form End");
                }
                else
                {
                    LogCtrl.WritelogInfo("DefaultScan.xaml.cs/isResetDefault Set vcard is not checked to form Start");

                    // On reset both combos get the language named in SettingsData.OCRLanguage, or
                    // no selection when that name matches no item.
                    Entity.Languages getOCRLanguage = defaultScanCtrl.m_ScanData.ItemLanguages.Where(m => m.Name.Equals(defaultScanCtrl.m_ScanData.SettingsData.OCRLanguage)).FirstOrDefault();

                    this.cboOCRLANGU.SelectedItem = getOCRLanguage;
                    this.cboLanguagesOCR.SelectedItem = getOCRLanguage;

                    LogCtrl.WritelogInfo("DefaultScan.xaml.cs/isResetDefault Set vcard is not checked to form End");
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>  
        /// sldStraigten_ValueChanged
        /// </summary>   
        private void sldStraigten_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                // With the image mirrored on either axis the slider value is subtracted. For
                // example, angle 90 and slider 5 give 95 normally, or 85 when ScaleX is -1.
                if (ScanUtils.CurrentImage.ScaleX == -1 || ScanUtils.CurrentImage.ScaleY == -1)
                {
                    ScanUtils.DisplayImage.Angle = ScanUtils.CurrentImage.Angle - sldStraigten.Value;
                }
                else
                {
                    ScanUtils.DisplayImage.Angle = ScanUtils.CurrentImage.Angle + sldStraigten.Value;
                }

                // Convert.ToInt32 rounds to the nearest integer, with halves going to even, so an
                // angle of 0.4 or 0.5 counts as zero. Rotation stays on for a nonzero angle or for
                // a mirrored image, and is turned off only for an unmirrored image at about 0.
                if (Convert.ToInt32(ScanUtils.DisplayImage.Angle) != 0)
                {
                    ScanUtils.ChangeRotate(true);
                }
                else if (ScanUtils.CurrentImage.ScaleX == -1 || ScanUtils.CurrentImage.ScaleY == -1)
                {
                    ScanUtils.ChangeRotate(true);
                }
                else
                {
                    ScanUtils.ChangeRotate(false);
                }

                // IsRevert is set on every slider change, even one that returns to zero, before
                // the save button is refreshed.
                ScanUtils.m_ScanUtilsData.IsRevert = true;
                ChangeDisplaySaveButton();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>  
        /// Event select Source change
        /// </summary>   
        private void cboSource_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                object cboDocumentSource = cboSource.SelectedItem;
                // A null selection, such as while the list is being cleared, is ignored.
                if (cboDocumentSource != null)
                {
                    this.DisplayButtonScanAnorther();
                    string paperSource = ((SourceScan)cboDocumentSource).Source;

                    // Get Previous document size
                    DocumentSize previousDocumentsize = (DocumentSize)cboDocumentSize.SelectedItem;

                    string strDocumentName = previousDocumentsize != null ? previousDocumentsize.PageSize : defaultScanCtrl.m_ScanData.SettingsData.DocumentSize;
                    Func<DocumentSize, bool> predicateSearch = m => { return m.PageSize.Equals(strDocumentName); };
                    if (SCAN_PROPERTY.KIND.FLATBED.NAME.Equals(paperSource))
                    {
                        defaultScanCtrl.m_ScanData.ReloadDocumentSize(false);

                        // Find document name that already exists
                        DocumentSize getPreviousItem = defaultScanCtrl.m_ScanData.ItemDocumentSizesOfFlatbed.Where(predicateSearch).FirstOrDefault();

                        // Find document default in setting
                        DocumentSize getDefautItemSetting = defaultScanCtrl.m_ScanData.ItemDocumentSizesOfFlatbed.Where(m => m.PageSize.Equals(defaultScanCtrl.m_ScanData.SettingsData.DocumentSize)).FirstOrDefault();

                        // Find document A4 in list
                        DocumentSize getDefautA4 = defaultScanCtrl.m_ScanData.ItemDocumentSizesOfFlatbed.Where(m => Constant.PAGESIZE_A4.Equals(m.PageSize)).FirstOrDefault();
                        // The fallback order is the previous size, then the saved size, then A4,
                        // then the first item of ItemDocumentSizes, which is the general list and
                        // not the flatbed one. For example, a previous "Letter" missing from the
                        // flatbed list with a saved "A4" present selects the saved A4 item.
                        cboDocumentSize.SelectedItem = getPreviousItem != null ? getPreviousItem : getDefautItemSetting != null ? getDefautItemSetting :
                                                       getDefautA4 != null ? getDefautA4 : defaultScanCtrl.m_ScanData.ItemDocumentSizes[0];


                        // The segmentation filter check runs at most once per page instance and
                        // never on Windows 11; its result stays cached in m_HaveSegment.
                        if ((!m_CheckSegment) && (m_OsSystem != OS_SYSTEM.OS_WIN11))
                        {
                            m_HaveSegment = defaultScanCtrl.CheckSegmentationFillter();
                            m_CheckSegment = true;
                        }

                        if (m_HaveSegment && (m_OsSystem != OS_SYSTEM.OS_WIN11))
                        {
                            // The filter panel is shown only for flatbed, and collapsed for either
                            // feeder mode; a source matching neither name leaves it as it is.
                            stp_fillter.Visibility = Visibility.Visible;
                        }
                    }
                    if (SCAN_PROPERTY.KIND.FEEDER_ONE_PAGE.NAME.Equals(paperSource) || SCAN_PROPERTY.KIND.FEEDER_TWO_PAGE.NAME.Equals(paperSource))
                    {
                        // The feeder list is reloaded with true and uses the same fallback chain
                        // as flatbed.
                        defaultScanCtrl.m_ScanData.ReloadDocumentSize(true);

                        // Find document name that already exists
                        DocumentSize getPreviousItem = defaultScanCtrl.m_ScanData.ItemDocumentSizesOfFeeder.Where(predicateSearch).FirstOrDefault();

                        // Find document default in setting
                        DocumentSize getDefautItemSetting = defaultScanCtrl.m_ScanData.ItemDocumentSizesOfFeeder.Where(m => m.PageSize.Equals(defaultScanCtrl.m_ScanData.SettingsData.DocumentSize)).FirstOrDefault();

                        // Find document A4 in list
                        DocumentSize getDefautA4 = defaultScanCtrl.m_ScanData.ItemDocumentSizesOfFeeder.Where(m => Constant.PAGESIZE_A4.Equals(m.PageSize)).FirstOrDefault();
                        cboDocumentSize.SelectedItem = getPreviousItem != null ? getPreviousItem : getDefautItemSetting != null ? getDefautItemSetting :
                                                       getDefautA4 != null ? getDefautA4 : defaultScanCtrl.m_ScanData.ItemDocumentSizes[0];

                        stp_fillter.Visibility = Visibility.Collapsed;
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>  
        /// Display multiple buton scan
        /// </summary> 
        private void DisplayButtonScanAnorther()
        {
            try
            {
                // Both button labels get the same prefix.
                string sign = "_";
                object cboDocumentSource = cboSource.SelectedItem;
                if (cboDocumentSource != null)
                {
                    string paperSource = ((SourceScan)cboDocumentSource).Source;
                    
                    // "Scan another page" needs four things: flatbed, the vcard box explicitly
                    // unchecked, at least one scanned file, and a first file that is not a vcard.
                    // A null IsChecked fails the == false test, so it falls to the normal label.
                    // IsScanAnother always mirrors the label that was chosen.
                    if (SCAN_PROPERTY.KIND.FLATBED.NAME.Equals(paperSource) && chkVcard.IsChecked == false && AdjustScanner.ListFileData.ListData.Count() > 0 && !AdjustScanner.ListFileData.ListData[0].IsVcard)
                    {                        
                        btnScan.Content = sign + LocalizeHelper.Content(LocalizeID.IDS_SCAN_ANOTHER_PAGE).Trim();
                        defaultScanCtrl.m_ScanData.IsScanAnother = true;
                    }
                    else
                    {                        
                        btnScan.Content = sign + LocalizeHelper.Content(LocalizeID.IDS_DEFAUSCAN_BTNSCAN).Trim();
                        defaultScanCtrl.m_ScanData.IsScanAnother = false;
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>  
        /// Display multiple buton Email
        /// </summary> 
        private void DisplayButtonEmail()
        {
            try
            {                
                // Only the first scanned file decides; the email button is hidden when the list is
                // empty or the first file is a vcard.
                if (AdjustScanner.ListFileData.ListData.Count() > 0 && !AdjustScanner.ListFileData.ListData[0].IsVcard)
                {
                    btnEmail.Visibility = Visibility.Visible;
                }
                else
                {
                    btnEmail.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>  
        /// Set visibility show vcard
        /// </summary>
        private void SetVcardFeature(Resolution item300dpi)
        {
            try
            {
                // The controls are reset to disabled, hidden and unchecked first, so a logged-out
                // user returns early with the business card option hidden.
                this.chkVcard.IsEnabled = false;
                this.ST_BussinessCard.Visibility = Visibility.Collapsed;
                this.chkVcard.IsChecked = false;

                if (!AppSettings.CreateInstance().StatusLogin)
                {
                    return;
                }

                // Get soure scan flatbed
                SourceScan settings = (SourceScan)cboSource.SelectedItem;

                // Select OCR language default
                this.cboOCRLANGU.SelectedIndex = 0;

                // Where returns a sequence rather than null, so the A4 check passes even when no
                // A4 item exists. Enabling then depends on item300dpi and
                // SaveAsFileCollectionData.IsVcardAvaiable.
                if (settings != null && settings.Value == SCAN_PROPERTY.KIND.FLATBED.VALUE)
                {
                    // Get document A4 flatbed
                    var itemA4Flatbed = defaultScanCtrl.m_ScanData.ItemDocumentSizesOfFlatbed.Where(m => m.PageSize.Equals(Constant.PAGESIZE_A4));
                    if (itemA4Flatbed != null && item300dpi != null && SaveAsFileCollectionData.IsVcardAvaiable)
                    {
                        this.chkVcard.IsEnabled = true;
                        this.ST_BussinessCard.Visibility = Visibility.Visible;
                        // The box is checked only when the saved FileTypeOCR exactly equals
                        // Constant.VCARD_MEDIA_TYPE. This is case-sensitive, unlike the
                        // case-insensitive "vcard" check in OCRLanguages.
                        this.chkVcard.IsChecked = (string.IsNullOrEmpty(defaultScanCtrl.m_ScanData.SettingsData.FileTypeOCR) || !defaultScanCtrl.m_ScanData.SettingsData.FileTypeOCR.Equals(Constant.VCARD_MEDIA_TYPE)) ? false : true;
                    }
                    else
                    {
                        this.chkVcard.IsEnabled = false;
                    }
                }
                else if (settings != null && settings.Value != SCAN_PROPERTY.KIND.FLATBED.VALUE)
                {
                    // Get document A4 feeder
                    var itemA4 = defaultScanCtrl.m_ScanData.ItemDocumentSizesOfFeeder.Where(m => m.PageSize.Equals(Constant.PAGESIZE_A4));
                    if (itemA4 != null && item300dpi != null && SaveAsFileCollectionData.IsVcardAvaiable)
                    {
                        this.chkVcard.IsEnabled = true;
                        this.ST_BussinessCard.Visibility = Visibility.Visible;
                        this.chkVcard.IsChecked = (string.IsNullOrEmpty(defaultScanCtrl.m_ScanData.SettingsData.FileTypeOCR) || !defaultScanCtrl.m_ScanData.SettingsData.FileTypeOCR.Equals(Constant.VCARD_MEDIA_TYPE)) ? false : true;
                    }
                    else
                    {
                        this.chkVcard.IsEnabled = false;
                    }
                }

                // tlbVcard follows ST_BussinessCard. The logged-out early return skips this line,
                // leaving tlbVcard at its previous visibility.
                this.tlbVcard.Visibility = this.ST_BussinessCard.Visibility;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }            
        }
    }
}
