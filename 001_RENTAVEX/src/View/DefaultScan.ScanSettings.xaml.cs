/*
 * Moves scan settings between the page's controls and defaultScanCtrl.m_ScanData.SettingsData, in
 * both directions. ApplyActionSettingtoObj reads the controls into the settings object before an
 * action runs. The Set* methods push stored settings back into the controls, and each falls back
 * to a default entry when the stored value has no match. SetFeatureStatusScan switches enabled
 * state, styles and visibility for each scan status string. AdjustParam rescales brightness and
 * contrast between the favorite-scan scale and the device's range, once on load and once on save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RENTAVEX.Common;
using RENTAVEX.Controller;
using RENTAVEX.Controller.MyAction;
using RENTAVEX.Entity;
using TELRORIX;
using TELRORIX.Common;
using TELRORIX.Entity;

namespace RENTAVEX.View
{
    /// <summary>
    /// Interaction logic for DefaultScan.xaml
    /// </summary>
    public partial class DefaultScan : Page, IDash7
    {
        /// <summary>
        /// Copies every settings control into SettingsData and rebuilds the list of services to
        /// save to. Returns false only when an exception is caught, and any fields assigned before
        /// the failure keep their new values.
        /// </summary>
        private bool ApplyActionSettingtoObj()
        {
            bool retVal = false;

            try
            {
                // In auto-scan favorite mode the stored favorite settings are used as they stand,
                // so nothing is copied from the controls and the result is true.
                if (defaultScanCtrl.m_ScanData.AutoScanFavorite == AUTO_SCAN_MODE.SCAN)
                {
                    return true;
                }

                LogCtrl.WritelogDebug(string.Format(LogMessage.ACTION_SETTING, lstColorSetting.SelectedItem==null?"Null" : lstColorSetting.SelectedItem.ToString()));

                defaultScanCtrl.m_ScanData.SettingsData.Resolution = cboResolution.SelectedItem == null ? Constant.Dpi_300 : ((Resolution)cboResolution.SelectedItem).ResolutionName.ToString();
                // Math.Round with no mode uses banker's rounding, so a slider value of 2.5 is
                // stored as "2" and 3.5 as "4".
                defaultScanCtrl.m_ScanData.SettingsData.Brightness = Math.Round(sldBrightness.Value, 0).ToString();
                defaultScanCtrl.m_ScanData.SettingsData.ColorSetting = lstColorSetting.SelectedItem == null ? Constant.SCAN_PROPERTY_COLOR_VALUE : ((ColorSetting)lstColorSetting.SelectedItem).Value.ToString();
                defaultScanCtrl.m_ScanData.SettingsData.Contrast = Math.Round(sldContrast.Value, 0).ToString();
                defaultScanCtrl.m_ScanData.SettingsData.DocumentSize = cboDocumentSize.SelectedItem != null ?
                    ((DocumentSize)cboDocumentSize.SelectedItem).PageSize : Constant.PAGESIZE_A4;
                // The numeric page size is derived from the string just assigned, so these two
                // lines must stay in this order.
                defaultScanCtrl.m_ScanData.IDocumentSize = Utility.ConvertPageSizeToInt(defaultScanCtrl.m_ScanData.SettingsData.DocumentSize);
                defaultScanCtrl.m_ScanData.SettingsData.KindOfScanner = cboSource.SelectedItem == null ? SCAN_PROPERTY.KIND.FLATBED.VALUE.ToString() : ((SourceScan)cboSource.SelectedItem).Value.ToString();
                defaultScanCtrl.m_ScanData.SettingsData.IsSaveEachFile = chkIsSaveEachFile.IsChecked == true ? Constant.ON : Constant.OFF;
                defaultScanCtrl.m_ScanData.SettingsData.PDFPassword = txtPW_PDF_Secured.Password;
                defaultScanCtrl.m_ScanData.SettingsData.BlankPageRemovable = tglBlankPage.IsChecked == false ? Constant.OFF : Constant.ON;
                defaultScanCtrl.m_ScanData.SettingsData.ImageEnhancement = tglImageEnhance.IsChecked == true ? Constant.ON : Constant.OFF;

                // A hard cast: an item of another type throws InvalidCastException, and the catch
                // turns that into a false result.
                var OCRLanguage = (Languages)cboLanguagesOCR.SelectedItem;

                if (OCRLanguage != null)
                {
                    defaultScanCtrl.m_ScanData.SettingsData.OCRLanguage = !string.IsNullOrEmpty(OCRLanguage.Name) ? OCRLanguage.Name : Constant.AUTO;
                }
                else
                {
                    defaultScanCtrl.m_ScanData.SettingsData.OCRLanguage = Constant.AUTO;
                }


                // A checked vCard box overrides the file-type combo. It sets the OCR output to
                // vCard, clears the plain file type and takes the OCR language from cboOCRLANGU
                // rather than cboLanguagesOCR.
                if (chkVcard != null)
                {
                    // IsChecked.Value throws when the checkbox is indeterminate (null), and the
                    // catch then turns this into a false result.
                    if (chkVcard.IsChecked.Value)
                    {
                        defaultScanCtrl.m_ScanData.SettingsData.FileTypeOCR = Constant.VCARD_MEDIA_TYPE;
                        defaultScanCtrl.m_ScanData.SettingsData.FileType = string.Empty;
                        defaultScanCtrl.m_ScanData.SettingsData.OCRLanguage = cboOCRLANGU.SelectedItem != null ? ((Languages)cboOCRLANGU.SelectedItem).Name : Constant.AUTO;
                    }
                    else
                    {
                        //SaveAsFileType
                        var objcbofile = (SaveAsFileType)cboFileType.SelectedItem;

                        // With no file type selected, FileType and FileTypeOCR keep whatever
                        // values they already had.
                        if (objcbofile != null)
                        {
                            if (objcbofile.IsOCR)
                            {
                                // A vCard entry picked from the file-type combo itself is saved as
                                // a plain PDF. Only the checkbox path above produces vCard output.
                                if (objcbofile.FileType.Equals(Constant.VCARD_MEDIA_TYPE))
                                {
                                    defaultScanCtrl.m_ScanData.SettingsData.FileTypeOCR = string.Empty;
                                    defaultScanCtrl.m_ScanData.SettingsData.FileType = Constant.PDF;
                                }
                                else
                                {
                                    // OCR types go into FileTypeOCR and non-OCR types into
                                    // FileType. The other field is always cleared, so at most one
                                    // of the two ends up set on this path.
                                    defaultScanCtrl.m_ScanData.SettingsData.FileTypeOCR = objcbofile != null ? objcbofile.FileType : Constant.PDF;
                                    defaultScanCtrl.m_ScanData.SettingsData.FileType = string.Empty;
                                }

                            }
                            else
                            {
                                defaultScanCtrl.m_ScanData.SettingsData.FileType = objcbofile != null ? objcbofile.FileType : Constant.PDF;
                                defaultScanCtrl.m_ScanData.SettingsData.FileTypeOCR = string.Empty;
                            }
                        }
                    }
                }
                else
                {
                    // Same file-type mapping as the unchecked-vCard branch, used when the vCard
                    // checkbox does not exist.
                    var objcbofile = (SaveAsFileType)cboFileType.SelectedItem;

                    if (objcbofile != null)
                    {
                        if (objcbofile.IsOCR)
                        {
                            if (objcbofile.FileType.Equals(Constant.VCARD_MEDIA_TYPE))
                            {
                                defaultScanCtrl.m_ScanData.SettingsData.FileTypeOCR = string.Empty;
                                defaultScanCtrl.m_ScanData.SettingsData.FileType = Constant.PDF;
                            }
                            else
                            {
                                defaultScanCtrl.m_ScanData.SettingsData.FileTypeOCR = objcbofile != null ? objcbofile.FileType : Constant.PDF;
                                defaultScanCtrl.m_ScanData.SettingsData.FileType = string.Empty;
                            }

                        }
                        else
                        {
                            defaultScanCtrl.m_ScanData.SettingsData.FileType = objcbofile != null ? objcbofile.FileType : Constant.PDF;
                            defaultScanCtrl.m_ScanData.SettingsData.FileTypeOCR = string.Empty;
                        }
                    }
                }
                // The service list is cleared first, so repeated calls replace it rather than
                // append duplicates.
                defaultScanCtrl.m_ScanData.SettingsData.ServiceSaveFile.Clear();

                // Only services the user ticked are copied across. The email subject is filled in
                // only for the service whose ServerID matches the app's ScanEmailLink.
                foreach (var item in defaultScanCtrl.m_ScanData.ItemServiceSource.Where(m => m.IsChecked.Equals(true)))
                {
                    defaultScanCtrl.m_ScanData.SettingsData.ServiceSaveFile.Add(new ItemService
                    {
                        PathName = item.PathName,
                        Name = item.ServerName,
                        ServiceId = item.ServerID,
                        PathId = item.CurrentID,
                        Subject = item.ServerID.Equals(AppSettings.CreateInstance().ScanEmailLink) ? Utility.emailSubjectUtil : string.Empty
                    });

                }

                retVal = true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }


            return retVal;
        }

        /// <summary>
        /// Applies the UI state for one scan status. The status is matched against enum member
        /// names through nameof, so an unrecognised string changes nothing and leaves Status as it
        /// was.
        /// </summary>
        private void SetFeatureStatusScan(string status)
        {
            try
            {
                // TryFindResource returns null when the key is missing, and assigning a null Style
                // reverts the button to its default look.
                var btnPrimaryStyle = TryFindResource("BROWSEFILESBUTTON") as Style;
                var btnScanningLabel = TryFindResource("REVERTBUTTON") as Style;
                var symbolButton = "_";
                switch (status)
                {
                    // Idle state. The settings panel and Save As are re-enabled, and the
                    // scan-another, revert, enable and email flags in ScanUtils are all reset.
                    case nameof(SCAN_STATUS.NO_SCAN):
                        scrSetting.Opacity = 1;
                        btnScan.Content = symbolButton + LocalizeHelper.Content(LocalizeID.IDS_DEFAUSCAN_BTNSCAN).Trim();
                        // The scan and save buttons trade these two styles: idle and scanning give
                        // btnScan the "REVERTBUTTON" style, and completion reverses the pair.
                        btnScan.Style = btnScanningLabel;
                        btnScan.IsEnabled = true;
                        btnSave.Style = btnPrimaryStyle;
                        defaultScanCtrl.m_ScanData.IsScanAnother = false;
                        ScanUtils.m_ScanUtilsData.IsRevert = false;
                        ScanUtils.m_ScanUtilsData.IsEnable = false;
                        ScanUtils.m_ScanUtilsData.IsEmail = false;
                        btnSaveAsCustom.IsEnabled = true;
                        expanderSaveOption.Template = EnabelExpand;
                        prbScanning.Visibility = Visibility.Hidden;
                        lstPreviewImage.IsEnabled = true;
                        scrSetting.IsEnabled = true;
                        Status = status;
                        stp_INTROD.Visibility = Visibility.Visible;
                        break;
                    case nameof(SCAN_STATUS.SCANNING):
                        // Clears the shared ScanUtils data before a new scan starts.
                        ScanUtils.ClearData();

                        // The preview border stays visible only when the user is adding pages to a
                        // scan that already has captured pages. Setting SelectedIndex to -1 clears
                        // the selected preview.
                        if (defaultScanCtrl.m_ScanData.IsScanAnother && AdjustScanner.ListFileData.ListData.Count > 0)
                        {
                            borderPreviewImage.Visibility = Visibility.Visible;
                            lstPreviewImage.SelectedIndex = -1;
                        }
                        else
                        {
                            borderPreviewImage.Visibility = Visibility.Hidden;
                        }

                        btnScan.Content = symbolButton + LocalizeHelper.Content("IDS_DEFAUSCAN_BTNCANCELSCAN").Trim();
                        btnScan.Style = btnScanningLabel;
                        btnSave.Style = btnPrimaryStyle;
                        DisplayButtonEmail();
                        lstPreviewImage.IsEnabled = true;
                        // While scanning, the settings panel is dimmed and disabled so the
                        // settings in use cannot change mid-scan.
                        scrSetting.Opacity = 0.3;
                        stp_INTROD.Visibility = Visibility.Hidden;
                        btnSaveAsCustom.IsEnabled = false;
                        ScanUtils.m_ScanUtilsData.IsEmail = false;
                        prbScanning.Visibility = Visibility.Visible;
                        scrSetting.IsEnabled = false;
                        ScanUtils.m_ScanUtilsData.IsEnable = false;
                        Status = status;

                        expanFirst.IsExpanded = true;
                        break;
                    case nameof(SCAN_STATUS.SCAN_COMPLETE):

                        scrSetting.Opacity = 1;
                        stp_INTROD.Visibility = Visibility.Hidden;
                        DisplayButtonScanAnorther();
                        DisplayButtonEmail();
                        prbScanning.Visibility = Visibility.Hidden;
                        lstPreviewImage.IsEnabled = true;

                        btnSaveAsCustom.IsEnabled = true;
                        btnScan.IsEnabled = true;
                        btnScan.Style = btnPrimaryStyle;
                        btnSave.Style = btnScanningLabel;
                        // Email is enabled only after a scan completes. Every other status sets
                        // this flag to false.
                        ScanUtils.m_ScanUtilsData.IsEmail = true;
                        scrSetting.IsEnabled = true;

                        Status = status;

                        break;
                    // During upload the scan and Save As buttons are disabled and the progress bar
                    // is hidden, but the scan button's text is left unchanged.
                    case nameof(SCAN_STATUS.UPLOADING):

                        scrSetting.Opacity = 0.3;
                        stp_INTROD.Visibility = Visibility.Hidden;
                        btnSaveAsCustom.IsEnabled = false;
                        expanFirst.IsExpanded = true;

                        btnScan.IsEnabled = false;
                        btnSaveAsCustom.IsEnabled = false;
                        prbScanning.Visibility = Visibility.Hidden;
                        scrSetting.IsEnabled = false;
                        ScanUtils.m_ScanUtilsData.IsEnable = false;
                        ScanUtils.m_ScanUtilsData.IsEmail = false;
                        Status = status;

                        break;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Selects the scan source from the stored KindOfScanner. If no source matches, it tries
        /// flatbed and then the source with the lowest Value. Nothing happens when the stored value
        /// is empty.
        /// </summary>
        private void SetKindOfScan()
        {
            try
            {
                if (!string.IsNullOrEmpty(defaultScanCtrl.m_ScanData.SettingsData.KindOfScanner))
                {
                    // KindOfScanner is parsed inside the predicate, so a non-numeric value throws
                    // on the first comparison. The catch then logs it and leaves the selection
                    // unchanged. An empty ItemSources never evaluates the parse.
                    var defaultScan = defaultScanCtrl.m_ScanData.ItemSources
                        .Where(m => m.Value == Convert.ToInt32(defaultScanCtrl.m_ScanData.SettingsData.KindOfScanner))
                        .FirstOrDefault();

                    var defaulfForWeb = defaultScanCtrl.m_ScanData.ItemSources.Where(m => m.Value == SCAN_PROPERTY.KIND.FLATBED.VALUE).FirstOrDefault();
                    var defaultByOrderAsc = defaultScanCtrl.m_ScanData.ItemSources.OrderBy(m => m.Value).FirstOrDefault();
                    cboSource.SelectedItem = defaultScan != null ? defaultScan : (defaulfForWeb != null? defaulfForWeb : defaultByOrderAsc);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Selects the color mode in this order: the stored value, then the
        /// DEFAULT_SCAN_PROPER_COLOR entry, then the entry with the lowest Id. The list stays
        /// unselected only when ItemColorSettings is empty.
        /// </summary>
        private void SetColorSetting()
        {
            try
            {
                LogCtrl.WritelogDebug(LogMessage.COLOR_SETTING);
                if (defaultScanCtrl.m_ScanData.ItemColorSettings != null)
                {
                    // A null ColorSetting throws here before any selection is made, and the catch
                    // leaves lstColorSetting unchanged.
                    Int32 colorValue = Convert.ToInt32(defaultScanCtrl.m_ScanData.SettingsData.ColorSetting.ToString());

                    var defaultColor = defaultScanCtrl.m_ScanData.ItemColorSettings
                       .Where(m => m.Value == Constant.DEFAULT_SCAN_PROPER_COLOR)
                       .FirstOrDefault();

                    var oldColor = defaultScanCtrl.m_ScanData.ItemColorSettings
                       .Where(m => m.Value == colorValue)
                       .FirstOrDefault();

                    var idMinColorItem = defaultScanCtrl.m_ScanData.ItemColorSettings.OrderBy(m => m.Id).FirstOrDefault();

                    lstColorSetting.SelectedItem = oldColor != null ? oldColor : (defaultColor !=null?defaultColor : idMinColorItem);

                    LogCtrl.WritelogDebug(string.Format(LogMessage.SET_COLOR_SETTING, lstColorSetting.SelectedItem == null ? "null" : "not null"));
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        /// <summary>
        /// Selects the page size from the list that matches the current source, because feeder and
        /// flatbed sources offer separate size lists. This method has no try/catch, so exceptions
        /// reach the caller.
        /// </summary>
        private void SetDocumentSize()
        {
            if (!string.IsNullOrEmpty(defaultScanCtrl.m_ScanData.SettingsData.DocumentSize))
            {
                DocumentSize defaultScan = null;
                // KindOfScanner is compared as a string, so this method depends on it being
                // written with the same ToString format that ApplyActionSettingtoObj uses.
                if ((defaultScanCtrl.m_ScanData.SettingsData.KindOfScanner == SCAN_PROPERTY.KIND.FEEDER_ONE_PAGE.VALUE.ToString())
                    ||
                   (defaultScanCtrl.m_ScanData.SettingsData.KindOfScanner == SCAN_PROPERTY.KIND.FEEDER_TWO_PAGE.VALUE.ToString()))
                {
                    defaultScan = defaultScanCtrl.m_ScanData.ItemDocumentSizesOfFeeder
                                  .Where(m => m.PageSize == defaultScanCtrl.m_ScanData.SettingsData.DocumentSize)
                                  .FirstOrDefault();
                }
                else
                {
                    defaultScan = defaultScanCtrl.m_ScanData.ItemDocumentSizesOfFlatbed
                      .Where(m => m.PageSize == defaultScanCtrl.m_ScanData.SettingsData.DocumentSize)
                      .FirstOrDefault();
                }
                // source for Web
                var defaultForWeb = defaultScanCtrl.m_ScanData.ItemDocumentSizesOfFeeder
                                    .Where(m => Constant.PAGESIZE_A4.Equals(m.PageSize)).FirstOrDefault();

                cboDocumentSize.SelectedItem = defaultScan != null ? defaultScan : defaultForWeb;
            }
        }

        /// <summary>
        /// Selects the resolution in this order: the stored name, then the entry named DPI_300,
        /// then the entry with the lowest Id. Nothing is selected when the list is null or empty.
        /// </summary>
        private void SetResolution()
        {
            try
            {
                if ((defaultScanCtrl.m_ScanData.ItemResolutions != null) && (defaultScanCtrl.m_ScanData.ItemResolutions.Count > 0))
                {
                    var defaultScan = defaultScanCtrl.m_ScanData.ItemResolutions
                        .Where(m => m.ResolutionName.ToString().Equals(defaultScanCtrl.m_ScanData.SettingsData.Resolution))
                        .FirstOrDefault();
                    var defaultAs300dpi = defaultScanCtrl.m_ScanData.ItemResolutions
                        .OrderBy(m => m.Id).FirstOrDefault();
                    var defaultResSource = defaultScanCtrl.m_ScanData.ItemResolutions
                        .Where(m => m.ResolutionName.ToString()
                        .Equals(SCAN_PROPERTY.RESOLUTION.DPI_300.NAME)).FirstOrDefault();
                    // The business-card panel is checked before the selection is assigned, and
                    // SetVcardFeature is called with the DPI_300 entry, which may be null.
                    if (ST_BussinessCard.Visibility == Visibility.Collapsed)
                    {
                        SetVcardFeature(defaultResSource);
                    }
                    cboResolution.SelectedItem = defaultScan != null ? defaultScan : defaultResSource != null ? defaultResSource : defaultAs300dpi;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Adjust Contrast and Brightness Value for load action
        /// </summary>
        /// <param name="target">Target Value</param>
        /// <param name="min">Min Value</param>
        /// <param name="max">Max Value</param>
        /// <param name="_base">Base Value</param>
        /// <returns></returns>
        private double AdjustParam(double target, double min, double max, double _base)
        {
            // The rate is the smaller bound magnitude divided by _base, so _base must be non-zero
            // for a finite result. For example, with a range of -1000..1000 and a base of 100, the
            // rate is 10.
            double rate = Math.Abs(Math.Min(Math.Abs(max), Math.Abs(min)) / _base);
            // The scaled value is clamped to [min, max]. Continuing the example, 50 becomes 500,
            // and 150 would give 1500, which is clamped to 1000.
            return Math.Min(max, Math.Max(min, target * rate));
        }

        /// <summary>
        /// Adjust Contrast and Brightness Value
        /// </summary>
        /// <param name="scanData"></param>
        private void AdjustFavoriteParamLoad(DataDefaultScan scanData)
        {
            if (defaultScanCtrl.m_ScanData.Mode == DEFAULT_SCAN_MODE.FAVORITE_SCAN)
            {
                try
                {
                    if (!String.IsNullOrEmpty(scanData.SettingsData.Brightness))
                    {
                        double Br = Convert.ToDouble(scanData.SettingsData.Brightness);
                        double dRate = AdjustParam(Br, scanData.MinBrightness, scanData.MaxBrightness, favoriteBrightnessBase);

                        // Convert.ToInt32 on a double rounds to the nearest even integer, so 12.5
                        // becomes "12".
                        scanData.SettingsData.Brightness = Convert.ToInt32(dRate).ToString();
                    }
                    if (!String.IsNullOrEmpty(scanData.SettingsData.Contrast))
                    {
                        double Ct = Convert.ToDouble(scanData.SettingsData.Contrast);
                        double dRate = AdjustParam(Ct, scanData.MinContrast, scanData.MaxContrast, favoriteContrastBase);

                        scanData.SettingsData.Contrast = Convert.ToInt32(dRate).ToString();
                    }
                }
                catch (Exception ex)
                {
                    LogCtrl.WritelogError(ex);
                }
            }
        }

        /// <summary>
        /// Adjust Contrast and Brightness Value
        /// </summary>
        /// <param name="scanData"></param>
        private void AdjustFavoriteParamSave(ScanFavortiteItem scanData)
        {
            try
            {
                if (!String.IsNullOrEmpty(scanData.Brightness))
                {
                    double Br = Convert.ToDouble(scanData.Brightness);
                    // The device's smaller bound magnitude becomes the divisor. With a device
                    // range of -1000..1000 and a favorite base of 100, the rate is 100/1000, so
                    // 500 is saved as 50, which load maps back to 500.
                    double _base = Math.Min(Math.Abs(defaultScanCtrl.m_ScanData.MaxBrightness), Math.Abs(defaultScanCtrl.m_ScanData.MinBrightness));
                    // The result is clamped to [-base, +base], so favorites are always stored
                    // within the favorite scale whatever the device range is.
                    double dRate = AdjustParam(Br, -favoriteBrightnessBase, favoriteBrightnessBase, _base);
                    scanData.Brightness = Convert.ToInt32(dRate).ToString();
                }
                if (!String.IsNullOrEmpty(scanData.Contrast))
                {
                    double Ct = Convert.ToDouble(scanData.Contrast);
                    double _base = Math.Min(Math.Abs(defaultScanCtrl.m_ScanData.MaxContrast), Math.Abs(defaultScanCtrl.m_ScanData.MinContrast));
                    double dRate = AdjustParam(Ct, -favoriteContrastBase, favoriteContrastBase, _base);
                    scanData.Contrast = Convert.ToInt32(dRate).ToString();
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Moves the stored brightness and contrast onto the sliders. A value outside the device's
        /// inclusive Min..Max, or an empty one, is replaced by the constant default.
        /// </summary>
        private void SetBrightnessAndContrast()
        {
            try
            {
                if (!String.IsNullOrEmpty(defaultScanCtrl.m_ScanData.SettingsData.Brightness))
                {
                    // A non-numeric value throws here, and the catch skips the rest of the method.
                    // A bad brightness therefore also leaves the contrast slider untouched.
                    var Br = Convert.ToDouble(defaultScanCtrl.m_ScanData.SettingsData.Brightness);
                    if ((Br >= defaultScanCtrl.m_ScanData.MinBrightness) && (Br <= defaultScanCtrl.m_ScanData.MaxBrightness))
                    {
                        sldBrightness.Value = Convert.ToDouble(defaultScanCtrl.m_ScanData.SettingsData.Brightness);
                    }
                    else
                    {
                        sldBrightness.Value = (double)Constant.DEFAULT_SCAN_PROPER_BRIGHTNESS;
                    }
                }
                else
                {
                    sldBrightness.Value = (double)Constant.DEFAULT_SCAN_PROPER_BRIGHTNESS;
                }

                if (!string.IsNullOrEmpty(defaultScanCtrl.m_ScanData.SettingsData.Contrast))
                {
                    var cont = Convert.ToDouble(defaultScanCtrl.m_ScanData.SettingsData.Contrast);
                    if ((cont >= defaultScanCtrl.m_ScanData.MinContrast) && (cont <= defaultScanCtrl.m_ScanData.MaxContrast))
                    {
                        sldContrast.Value = Convert.ToDouble(defaultScanCtrl.m_ScanData.SettingsData.Contrast);
                    }
                    else
                    {
                        sldContrast.Value = (double)Constant.DEFAULT_SCAN_PROPER_CONTRAST;
                    }
                }
                else
                {
                    sldContrast.Value = (double)Constant.DEFAULT_SCAN_PROPER_CONTRAST;
                }

            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Selects the save-as file type in the combo. For a logged-in user, a stored OCR type
        /// takes priority over the plain type. When neither is set, the first entry is selected.
        /// </summary>
        private void SetFileType()
        {
            try
            {
                List<SaveAsFileType> saveAsFileTypes = SaveAsFileCollectionData.GetListData();

                if (defaultScanCtrl.m_ScanData.IsLogin)
                {
                    if (!string.IsNullOrEmpty(defaultScanCtrl.m_ScanData.SettingsData.FileTypeOCR))
                    {
                        string fileOCRType = defaultScanCtrl.m_ScanData.SettingsData.FileTypeOCR;

                        // The secured OCR PDF is shown as the searchable OCR entry, so both stored
                        // values select the same combo item.
                        if (fileOCRType.Equals(Constant.PDF_OCR_SERCURED))
                        {
                            fileOCRType = Constant.PDF_OCR_SEARCHABLE;
                        }

                        // The match must also be an OCR entry. With no match,
                        // SetSelectedItemFiletype receives null.
                        var result1 = saveAsFileTypes.Where(m => (m.FileType == fileOCRType) && m.IsOCR).FirstOrDefault();

                        SetSelectedItemFiletype(result1);
                    }
                    else if (!string.IsNullOrEmpty(defaultScanCtrl.m_ScanData.SettingsData.FileType))
                    {
                        var result = saveAsFileTypes.Where(m => (m.FileType == defaultScanCtrl.m_ScanData.SettingsData.FileType)).FirstOrDefault();

                        SetSelectedItemFiletype(result);
                    }
                    else
                    {
                        // Index 0 is the fallback for an empty setting. It depends on the combo
                        // already holding items.
                        cboFileType.SelectedIndex = 0;
                    }
                }
                else
                {
                    // When not logged in, FileTypeOCR is ignored and only the plain file type is
                    // matched.
                    if (!string.IsNullOrEmpty(defaultScanCtrl.m_ScanData.SettingsData.FileType))
                    {
                        var result = saveAsFileTypes.Where(m => (m.FileType == defaultScanCtrl.m_ScanData.SettingsData.FileType)).FirstOrDefault();
                        SetSelectedItemFiletype(result);
                    }
                    else
                    {
                        cboFileType.SelectedIndex = 0;
                    }
                }

            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
    }
}
