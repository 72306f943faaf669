/*
 * Sets up the scan page's setting controls for vCard mode or normal mode, saves the current
 * settings as a favorite through a dialog, and handles changes to the resize combo and the preview
 * list. SetUpVcardFunction calls SetupWithVcard, which picks A4 and 300 dpi (or the first sorted
 * entry of each), selects them and locks the controls, or SetupNoVcard, which unlocks them again.
 * btnSaveAsCustom_Click builds a ScanFavortiteItem with CreateItemFavorite and passes it to
 * SaveCustomScan. If the dialog is accepted, ReloadDisplayWhenSaveFavorite switches the page into
 * favorite mode. Picking a preview image writes AdjustScanner.ListFileData.Index before SetCrop
 * and the later reads of Current. The IsRevert, IsEnable and IsEmail flags in
 * ScanUtils.m_ScanUtilsData are shared state that most paths here set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using RENTAVEX.Entity;
using DLDPHIF;
using System.Windows.Threading;
using RENTAVEX.Controller;
using TELRORIX;
using RENTAVEX.Controller.MyAction;
using TELRORIX.Common;
using RENTAVEX.Common;
using RENTAVEX.Model;
using TELRORIX.Entity;

namespace RENTAVEX.View
{
    /// <summary>
    /// Interaction logic for DefaultScan.xaml
    /// </summary>
    public partial class DefaultScan : Page, IDash7
    {
        /// <summary>
        /// Selects the default page size and resolution for the selected source and resets color,
        /// source, brightness and contrast, leaving the enabled state of the controls alone. It
        /// returns at once when no source is selected, and it changes nothing when the source name
        /// contains neither "flat" nor "feed", because docSize then stays null.
        /// </summary>
        private void DisplayValueWithVcard()
        {
            SourceScan itemSource = (SourceScan)cboSource.SelectedItem;
            if (itemSource == null)
            {
                return;
            }
            DocumentSize docSize = null;
            // Predicate shared by both source branches, matching only the A4 entry.
            Func<DocumentSize, bool> f = m => (m.PageSize.Equals(Constant.PAGESIZE_A4));
            if (itemSource != null && itemSource.Source.ToLower().Contains("flat"))
            {
                docSize = defaultScanCtrl.m_ScanData.ItemDocumentSizesOfFlatbed.Where(f).FirstOrDefault();
                if (docSize == null)
                {
                    // Without an A4 entry, the first size sorted by PageSize is taken; First
                    // throws InvalidOperationException if the flatbed list is empty.
                    docSize = docSize = (from m in defaultScanCtrl.m_ScanData.ItemDocumentSizesOfFlatbed orderby m.PageSize select m).First();
                }
            }

            // Checked after the flatbed branch, so a source name containing both "flat" and "feed"
            // ends up with a feeder size.
            if (itemSource != null && itemSource.Source.ToLower().Contains("feed"))
            {
                docSize = defaultScanCtrl.m_ScanData.ItemDocumentSizesOfFeeder.Where(f).FirstOrDefault();
                if (docSize == null)
                {
                    docSize = docSize = (from m in defaultScanCtrl.m_ScanData.ItemDocumentSizesOfFeeder orderby m.PageSize select m).First();
                }
            }

            // The match is on the resolution's name as a string; if there is no 300 dpi entry, the
            // first by ResolutionName is used, and an empty list makes First throw.
            Resolution itemResolution = defaultScanCtrl.m_ScanData.ItemResolutions.Where(m => (SCAN_PROPERTY.RESOLUTION.DPI_300.NAME.Equals(m.ResolutionName.ToString()))).FirstOrDefault();
            if (itemResolution == null)
            {
                itemResolution = (from m in defaultScanCtrl.m_ScanData.ItemResolutions orderby m.ResolutionName select m).First();
            }

            if (docSize != null && itemResolution != null)
            {
                cboDocumentSize.SelectedItem = docSize;
                cboResolution.SelectedItem = itemResolution;
                lstColorSetting.SelectedIndex = 0;
                // The source is reset to its first entry only after the page size was taken from
                // the previously selected source's list.
                cboSource.SelectedIndex = 0;
                sldBrightness.Value = 0;
                sldContrast.Value = 0;
            }
          
        }

        /// <summary>
        /// Applies the same size and resolution choice as DisplayValueWithVcard, then disables each
        /// setting control and dims it to opacity 0.5. It also clears the three ScanUtils flags and
        /// shows the subject group. Nothing happens when no source is selected or no page size is
        /// found.
        /// </summary>
        private void SetupWithVcard()
        {
            SourceScan itemSource = (SourceScan)cboSource.SelectedItem;
            if (itemSource == null)
            {
                return;
            }
            DocumentSize docSize = null;
            Func<DocumentSize, bool> f = m => (m.PageSize.Equals(Constant.PAGESIZE_A4));
            if (itemSource != null && itemSource.Source.ToLower().Contains("flat"))
            {
                docSize = defaultScanCtrl.m_ScanData.ItemDocumentSizesOfFlatbed.Where(f).FirstOrDefault();
                if (docSize == null)
                {
                    docSize = docSize = (from m in defaultScanCtrl.m_ScanData.ItemDocumentSizesOfFlatbed orderby m.PageSize select m).First();
                }
            }

            if (itemSource != null && itemSource.Source.ToLower().Contains("feed"))
            {
                docSize = defaultScanCtrl.m_ScanData.ItemDocumentSizesOfFeeder.Where(f).FirstOrDefault();
                if (docSize == null)
                {
                    docSize = docSize = (from m in defaultScanCtrl.m_ScanData.ItemDocumentSizesOfFeeder orderby m.PageSize select m).First();
                }
            }

            Resolution itemResolution = defaultScanCtrl.m_ScanData.ItemResolutions.Where(m => (SCAN_PROPERTY.RESOLUTION.DPI_300.NAME.Equals(m.ResolutionName.ToString()))).FirstOrDefault();
            if (itemResolution == null)
            {
                itemResolution = (from m in defaultScanCtrl.m_ScanData.ItemResolutions orderby m.ResolutionName select m).First();
            }

            if (docSize != null && itemResolution != null)
            {
                cboDocumentSize.SelectedItem = docSize;

                cboDocumentSize.IsEnabled = false;
                cboDocumentSize.Opacity = 0.5;

                cboResolution.SelectedItem = itemResolution;

                cboResolution.IsEnabled = false;
                cboResolution.Opacity = 0.5;

                lstColorSetting.IsEnabled = false;
                lstColorSetting.Opacity = 0.5;

                lstColorSetting.SelectedIndex = 0;
                cboSource.SelectedIndex = 0;

                cboSource.IsEnabled = false;
                cboSource.Opacity = 0.5;

                sldBrightness.Value = 0;
                sldContrast.Value = 0;

                sldBrightness.IsEnabled = false;
                sldBrightness.Opacity = 0.5;

                sldContrast.Opacity = 0.5;
                sldContrast.IsEnabled = false;

                ScanUtils.m_ScanUtilsData.IsRevert = false;
                ScanUtils.m_ScanUtilsData.IsEnable = false;
                ScanUtils.m_ScanUtilsData.IsEmail = false;
                Grp_SUBJECT.Visibility = Visibility.Visible;

                // Only the first scanned item decides: if it is a vCard the file type is locked
                // and dimmed, otherwise it stays selectable.
                if (AdjustScanner.ListFileData.ListData.Count > 0)
                {
                    cboFileType.IsEnabled = !AdjustScanner.ListFileData.ListData[0].IsVcard;
                    cboFileType.Opacity = AdjustScanner.ListFileData.ListData[0].IsVcard ? .5 : 1;
                }
                else
                {
                    // Before anything is scanned, the file type can only be chosen when there are
                    // at least two entries; with zero or one it is disabled but left at full
                    // opacity.
                    if (cboFileType.Items.Count <= 1)
                    {
                        cboFileType.IsEnabled = false;
                        cboFileType.Opacity = 1;
                    }
                    else
                    {
                        cboFileType.IsEnabled = true;
                        cboFileType.Opacity = 1;
                    }
                }

                ResetNoScan(true);
                // IsEmail and IsEnable are set again after ResetNoScan, so both are false when
                // this method returns.
                ScanUtils.m_ScanUtilsData.IsEmail = false;
                ScanUtils.m_ScanUtilsData.IsEnable = false;
            }           
        }

        /// <summary>
        /// Passing true enables the six setting controls at full opacity; passing false disables
        /// them and dims them to 0.5. Unlike the two setup methods, it leaves the file type, the
        /// subject group and the ScanUtils flags untouched.
        /// </summary>
        private void LockControlWithVcard(bool IsLock)
        {
            cboDocumentSize.IsEnabled = IsLock;
            cboDocumentSize.Opacity = IsLock ? 1 : 0.5;

            cboResolution.IsEnabled = IsLock;
            cboResolution.Opacity = IsLock ? 1 : 0.5;

            lstColorSetting.IsEnabled = IsLock;
            lstColorSetting.Opacity = IsLock ? 1 : 0.5;

            cboSource.IsEnabled = IsLock;
            cboSource.Opacity = IsLock ? 1 : 0.5;


            sldContrast.Opacity = IsLock ? 1 : 0.5;
            sldContrast.IsEnabled = IsLock;

            sldBrightness.Opacity = IsLock ? 1 : 0.5;
            sldBrightness.IsEnabled = IsLock;
        }

        /// <summary>
        /// Undoes SetupWithVcard: the setting controls are enabled, the subject group is hidden and
        /// the three ScanUtils flags are set to true. Extra steps run only once scanned data exists
        /// or a browse folder is set.
        /// </summary>
        private void SetupNoVcard()
        {
            cboDocumentSize.IsEnabled = true;
            cboDocumentSize.Opacity = 1;

            cboResolution.IsEnabled = true;
            cboResolution.Opacity = 1;

            lstColorSetting.IsEnabled = true;
            lstColorSetting.Opacity = 1;

            cboSource.IsEnabled = true;
            cboSource.Opacity = 1;

            sldContrast.Opacity = 1;
            sldContrast.IsEnabled = true;

            sldBrightness.Opacity = 1;
            sldBrightness.IsEnabled = true;

            Grp_SUBJECT.Visibility = Visibility.Collapsed;
            // The Count check comes first so that an empty list never reaches ListData[0]; the
            // file type stays locked while the first item is a vCard.
            cboFileType.IsEnabled = !(AdjustScanner.ListFileData.ListData.Count > 0 && AdjustScanner.ListFileData.ListData[0].IsVcard);
            cboFileType.Opacity = (AdjustScanner.ListFileData.ListData.Count > 0 && AdjustScanner.ListFileData.ListData[0].IsVcard) ? .5 : 1;

            ScanUtils.m_ScanUtilsData.IsRevert = true;
            ScanUtils.m_ScanUtilsData.IsEnable = true;
            ScanUtils.m_ScanUtilsData.IsEmail = true;

            if (AdjustScanner.ListFileData.ListData.Count > 0)
            {
                ResetNoScan(false);

                btnSaveAsCustom.IsEnabled = true;

                // The stored Index is used as is and has to point inside ListData.
                int index = AdjustScanner.ListFileData.Index;
                // A black-and-white current image keeps the enhance expander disabled even after
                // vCard mode is left.
                if (AdjustScanner.ListFileData.ListData[index].EnhanceIsBlackAndWhite == true)
                {                    
                    expanderEnhance.Template = DisableExpand;
                }
            }

            if (defaultScanCtrl.m_ScanData.BrowseFolderData != null)
            {                
                expanderSaveOption.Template = EnabelExpand;
            }
        }

        /// <summary>
        /// Routes the vCard checkbox state to one of the two setup methods. Any exception, for
        /// example from First on an empty size or resolution list, is logged and swallowed, which
        /// can leave the controls partly updated.
        /// </summary>
        private void SetUpVcardFunction(bool IsCheck)
        {
            try
            {
                if (IsCheck)
                {
                    SetupWithVcard();
                }
                else
                {
                    SetupNoVcard();
                }

            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        #region Save button commands

        /// <summary>
        /// Shows the overlay, builds settings from the controls and opens the save dialog. The
        /// nested try lets the inner catch log an error while the outer finally still hides the
        /// overlay on every path, including the busy case.
        /// </summary>
        private void btnSaveAsCustom_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                try
                {
                    if (ShowOrHIdeOverlayUI != null)
                    {
                        ShowOrHIdeOverlayUI(true);
                        LogCtrl.WritelogInfo("Show Overlay when click btn SaveAsCustom");
                    }

                    // While the favorite settings store reports IsBusy, no dialog opens and only
                    // the BUSY error message is shown.
                    if (!CYMERELFavoriteSettingsUtils.Instance.IsBusy)
                    {
                        ScanFavortiteItem settings = CreateItemFavorite(string.Empty);
                        // In favorite mode the dialog is pre-filled with the current favorite's
                        // name; otherwise it starts empty.
                        string strTitle = defaultScanCtrl.m_ScanData.Mode == DEFAULT_SCAN_MODE.FAVORITE_SCAN
                            ? defaultScanCtrl.m_ScanData.SettingsData.ScanSettingName
                            : string.Empty;

                        // settings is passed by ref, so the dialog's constructor can replace the
                        // instance that is later handed to ReloadDisplayWhenSaveFavorite.
                        var saveCustomScan = new SaveCustomScan(strTitle, ref settings)
                        {
                            Owner = SwitchPage.Current.mainWindow,
                            ShowInTaskbar = false
                        };

                        saveCustomScan.ShowDialog();
                        
                        // DialogResult is a nullable bool; both false and null (the dialog was
                        // closed without a result) skip the reload and the completion event.
                        if (saveCustomScan.DialogResult == true)
                        {
                            ReloadDisplayWhenSaveFavorite(settings);
                            if (AddNewFavoritecomplete != null)
                            {
                                AddNewFavoritecomplete();
                            }
                        }
                    }
                    else
                    {
                        ShowMessageFavoriteError(FAVORITE_ERROR.BUSY, "");
                    }
                }
                catch (System.Exception ex)
                {
                    LogCtrl.WritelogError(ex);
                }
            }
            finally
            {
                if (ShowOrHIdeOverlayUI != null)
                {
                    ShowOrHIdeOverlayUI(false);
                    LogCtrl.WritelogInfo("Hide Overlay when click btn SaveAsCustom");
                }
            }
        }

        /// <summary>
        /// Stores the saved item as the page's SettingsData and switches the mode to FAVORITE_SCAN,
        /// so the next save-as-custom pre-fills this name. It then copies the name into the page
        /// heading and the window title.
        /// </summary>
        private void ReloadDisplayWhenSaveFavorite(ScanFavortiteItem favortiteItem)
        {
            DataDefaultScan m_ScanData = defaultScanCtrl.m_ScanData;
            m_ScanData.SettingsData = favortiteItem;
            m_ScanData.Mode = DEFAULT_SCAN_MODE.FAVORITE_SCAN;
            this.IDS_DEFAULTSCAN_TITLE.Text = m_ScanData.SettingsData.ScanSettingName;
            SwitchPage.Current.Title = this.IDS_DEFAULTSCAN_TITLE.Text.ToString();
        }

        /// <summary>
        /// Copies every scan option from the controls into a new ScanFavortiteItem, using fixed
        /// defaults wherever nothing is selected. When an exception is logged, the partly filled
        /// item is still returned. The vCard branches also write into the page's own SettingsData.
        /// </summary>
        private ScanFavortiteItem CreateItemFavorite(string settingFileName)
        {
            ScanFavortiteItem settings = new ScanFavortiteItem();

            try
            {
                settings.ScanSettingName = settingFileName;

                settings.Resolution = (cboResolution.SelectedItem == null
                    ? Constant.Dpi_300
                    : ((Resolution) cboResolution.SelectedItem).ResolutionName.ToString());
                // Rounded to a whole number with Math.Round's default to-even rule: 12.6 gives
                // "13", 12.5 gives "12".
                settings.Brightness = Math.Round(sldBrightness.Value, 0).ToString();
                settings.ColorSetting = (lstColorSetting.SelectedItem == null
                    ? Constant.SCAN_PROPERTY_COLOR_VALUE
                    : ((ColorSetting) lstColorSetting.SelectedItem).Value.ToString());
                settings.Contrast = Math.Round(sldContrast.Value, 0).ToString();

                SaveAsFileType fileType = (SaveAsFileType) cboFileType.SelectedItem;
                // An OCR file type goes into FileTypeOCR and a plain one into FileType; in either
                // case the other field is cleared, so only one of the two is set.
                if (fileType != null && fileType.IsOCR)
                {
                    settings.FileTypeOCR = fileType != null ? fileType.FileType : Constant.PDF;
                    settings.FileType = string.Empty;
                }
                else
                {
                    settings.FileType = fileType != null ? fileType.FileType : Constant.PDF;
                    settings.FileTypeOCR = string.Empty;
                }

                // A checked vCard box overrides the file type with the vCard media type. If the
                // box is unchecked but the vCard type is selected in the combo, PDF is stored
                // instead.
                if (null != chkVcard && (bool) chkVcard.IsChecked)
                {
                    settings.FileTypeOCR = Constant.VCARD_MEDIA_TYPE;
                    settings.FileType = string.Empty;
                }
                else
                {
                    if (fileType != null && fileType.FileType.Equals(Constant.VCARD_MEDIA_TYPE))
                    {
                        settings.FileTypeOCR = string.Empty;
                        settings.FileType = Constant.PDF;
                    }
                }

                // OCR language, blank page removal and enhancement are read from the controls only
                // when logged in. Otherwise they are fixed to AUTO, OFF and ON.
                if (defaultScanCtrl.m_ScanData.IsLogin)
                {
                    Languages lang = (Languages)cboLanguagesOCR.SelectedItem;
                    if(lang != null)
                    {
                        settings.OCRLanguage = (!string.IsNullOrEmpty(lang.Name)) ? lang.Name : Constant.AUTO;
                    }
                    else
                    {
                        settings.OCRLanguage = Constant.AUTO;
                    }
               
                    if (null != chkVcard && (bool)chkVcard.IsChecked)
                    {
                        // In vCard mode the language comes from cboOCRLANGU instead of
                        // cboLanguagesOCR, replacing the value chosen just above.
                        settings.OCRLanguage = cboOCRLANGU.SelectedItem != null ? ((Languages) cboOCRLANGU.SelectedItem).Name : Constant.AUTO;
                    }

                    // Traced: checked gives ON, unchecked gives OFF, and an indeterminate (null)
                    // toggle also gives ON.
                    settings.BlankPageRemovable = !tglBlankPage.IsChecked.GetValueOrDefault(false) && tglBlankPage.IsChecked != null ? Constant.OFF : Constant.ON;
                    // ON only when the toggle is true; unchecked or indeterminate both give OFF.
                    settings.ImageEnhancement = tglImageEnhance.IsChecked.GetValueOrDefault(false) && tglImageEnhance.IsChecked != null ? Constant.ON : Constant.OFF;
                }
                else
                {
                    settings.OCRLanguage = Constant.AUTO;
                    settings.BlankPageRemovable = Constant.OFF;
                    settings.ImageEnhancement = Constant.ON;
                }

                // The vCard choice is also written into the page's current SettingsData, not only
                // into the returned item.
                if (null != chkVcard && (bool)chkVcard.IsChecked)
                {
                    this.defaultScanCtrl.m_ScanData.SettingsData.FileTypeOCR = Constant.VCARD_MEDIA_TYPE;
                    this.defaultScanCtrl.m_ScanData.SettingsData.FileType = string.Empty;
                    this.defaultScanCtrl.m_ScanData.SettingsData.OCRLanguage = this.cboOCRLANGU.SelectedItem != null ? ((Languages)cboOCRLANGU.SelectedItem).Name : Constant.AUTO;
                }            

                
                settings.DocumentSize = cboDocumentSize.SelectedItem != null ? ((DocumentSize)cboDocumentSize.SelectedItem).PageSize : Constant.PAGESIZE_A4;
                settings.KindOfScanner = ((SourceScan) cboSource.SelectedItem == null
                    ? SCAN_PROPERTY.KIND.FLATBED.VALUE.ToString()
                    : ((SourceScan) cboSource.SelectedItem).Value.ToString());
                // ON only when the checkbox is explicitly checked.
                settings.IsSaveEachFile = chkIsSaveEachFile.IsChecked.GetValueOrDefault(false) &&
                                          (chkIsSaveEachFile.IsChecked != null)
                    ? Constant.ON
                    : Constant.OFF;
                settings.PDFPassword = txtPW_PDF_Secured.Password;

                // Each checked service source becomes one save target; only the one whose ServerID
                // equals the app's ScanEmailLink gets the email subject.
                List<BrowseFilePage> ItemsHasCheck = defaultScanCtrl.m_ScanData.ItemServiceSource
                    .Where(m => (m.IsChecked.Equals(true)))
                    .ToList();

                foreach (var item in ItemsHasCheck)
                {
                    settings.ServiceSaveFile.Add(new ItemService()
                    {
                        PathName = item.PathName,
                        Name = item.ServerName,
                        ServiceId = item.ServerID,
                        PathId = item.CurrentID,
                        Subject = item.ServerID.Equals(AppSettings.CreateInstance().ScanEmailLink) ? RENTAVEX.Common.Utility.emailSubjectUtil : string.Empty
                    });
                }
                
                // Applied last, after every field has been filled from the controls.
                this.AdjustFavoriteParamSave(settings);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            return settings;
        }
        #endregion

        /// <summary>
        /// Applies a chosen resize page size to the current image and decides whether the result
        /// counts as a change. Choosing ORIGINAL, or having no selection, takes the revert path:
        /// the size layout is hidden, resizing is turned off and the save button display is
        /// refreshed. Errors are logged and swallowed.
        /// </summary>
        private void cboResize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Returns while the combo field is still unassigned.
                if (null == cboResize)
                {
                    return;
                }
                DocumentSize docSize = (DocumentSize)cboResize.SelectedItem;
                if (docSize != null && docSize.PageSize != Constant.ORIGINAL)
                {
                    // When CheckSaveOrRevert accepts the size, the method takes the same steps as
                    // the revert path and returns before any layout or crop work.
                    if (CheckSaveOrRevert(docSize))
                    {
                        //Not Changged
                        panelSizeLayout.Visibility = Visibility.Collapsed;
                        ScanUtils.SetIsResizeValue(false);
                        ScanUtils.m_ScanUtilsData.IsRevert = true;
                        ChangeDisplaySaveButton();

                        return;
                    }
                    // The main image is registered with ScanUtils before ResizeLayout and the page
                    // size crop run, since both act on the displayed image.
                    ScanUtils.SetFrameworkElement(mainImage);
                    ResizeLayout();
                    ApplyPagesizeCropAffterSave();

                    double width_editted = AdjustScanner.ListFileData.Width;
                    double height_editted = AdjustScanner.ListFileData.Height;
                    int res_editted = Convert.ToInt32(AdjustScanner.ListFileData.Current.Resolution);
                    // Finds the page size that matches the edited image's width, height and
                    // resolution, so the result can be compared with the chosen size.
                    DocumentSize current_docSize = defaultScanCtrl.GetPageSizeName(SCANTAG.CROP, height_editted, width_editted, Convert.ToInt32(res_editted));

                    // Saving, reverting and email are enabled when the width or the height
                    // differs from the size detected for the edited image.
                    if (docSize.Height != current_docSize.Height || docSize.Width != current_docSize.Width)
                    {
                        //Changged
                        ScanUtils.m_ScanUtilsData.IsRevert = true;
                        ScanUtils.m_ScanUtilsData.IsEnable = true;
                        ScanUtils.m_ScanUtilsData.IsEmail = true;
                    }
                    else
                    {
                        //Not Changged
                        ChangeDisplaySaveButton();
                    }
                }
                else
                {
                    //REVERT
                    panelSizeLayout.Visibility = Visibility.Collapsed;
                    ScanUtils.SetIsResizeValue(false);
                    ScanUtils.m_ScanUtilsData.IsRevert = true;
                    ChangeDisplaySaveButton();                    
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Shows the preview border when an image is selected and picks one of two preview paths.
        /// With no selection (index -1), only the delete button is hidden. The branch reads
        /// ListData[0], so the list must not be empty.
        /// </summary>
        private void lstPreviewImage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (null == lstPreviewImage)
                {
                    return;
                }

                if (lstPreviewImage.SelectedIndex != -1)
                {
                    if (borderPreviewImage.Visibility != Visibility.Visible)
                    {
                        borderPreviewImage.Visibility = Visibility.Visible;
                    }
                    // For a non-vCard scan whose status is scan complete, PreviewImageWhenScan
                    // runs and stores the edits of the image being left; every other case uses the
                    // lighter PreviewImageWhenScanCompleted.
                    if (!AdjustScanner.ListFileData.ListData[0].IsVcard
                        && Status.Equals(Constant.DEFAULT_SCAN_STATUS_SCAN_COMPLETE))
                    {
                        PreviewImageWhenScan();
                    }
                    else
                    {
                        PreviewImageWhenScanCompleted();
                    }
                }
                else
                {
                    DisplayButtonDelete(Visibility.Collapsed);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Sets the crop bounds from the current image. The minimum is the constant, or the image
        /// size when that is smaller, so the minimum never exceeds the maximum: an image narrower
        /// than MIN_CROP_WIDTH gets its own width as both the minimum and the maximum.
        /// </summary>
        private void SetCrop()
        {
            double Width = AdjustScanner.ListFileData.Current.Width;
            double Height = AdjustScanner.ListFileData.Current.Height;

            ScanUtils.CropImageSize.MaxCropWidth = Width;
            ScanUtils.CropImageSize.MaxCropHeight = Height;

            ScanUtils.CropImageSize.MinCropWidth = Width < Constant.MIN_CROP_WIDTH ? Width : Constant.MIN_CROP_WIDTH;
            ScanUtils.CropImageSize.MinCropHeight = Height < Constant.MIN_CROP_HEIGHT ? Height : Constant.MIN_CROP_HEIGHT;
        }

        /// <summary>
        /// Switches to the selected image without saving the previous one. It clears ScanUtils and
        /// moves Index, then sets the crop bounds, the delete button and the border, and finally
        /// reinitialises ScanUtils on the temp scan folder.
        /// </summary>
        private void PreviewImageWhenScanCompleted()
        {
            panelSizeLayout.Visibility = Visibility.Collapsed;
            ScanUtils.ClearData();
            // Index is written before SetCrop and the reads of Current below.
            AdjustScanner.ListFileData.Index = lstPreviewImage.SelectedIndex;                      
            SetCrop();
            // Runs only while a non-vCard scan is still in progress; the enhance lock is decided
            // by the first item's black-and-white flag, not the current one's.
            if (!AdjustScanner.ListFileData.ListData[0].IsVcard && Status.Equals(Constant.DEFAULT_SCAN_STATUS_SCANNING))
            {
                if (AdjustScanner.ListFileData.ListData[0].EnhanceIsBlackAndWhite == true)
                {
                    expanderEnhance.Template = DisableExpand;
                    if (expanderEnhance.IsExpanded)
                    {
                        // An open enhance expander is swapped for expanFirst once its template is
                        // disabled.
                        expanFirst.IsExpanded = true;
                    }
                }
                else
                {
                    expanderEnhance.Template = EnabelExpand;
                }

                m_EnhanceIsBlackAndWhite = AdjustScanner.ListFileData.Current.EnhanceIsBlackAndWhite;
            }
            ReDisplayButtonDeleteInPreviewImageWhenSelected(AdjustScanner.ListFileData.Current);
            ResetBorder();

            ScanUtils.Init(AdjustScanner.m_Path + RENTAVEX.Common.Utility.GetFolderTemp(Constant.FOLDER_TEMP_SCAN));
        }

        /// <summary>
        /// Switches images while keeping the edits of the image being left. It clears the ScanUtils
        /// flags, then stores the crop data, a temp image and the black-and-white flag for the old
        /// index. Only then does it move Index to the new selection and reload the crop bounds, the
        /// expander templates and all images.
        /// </summary>
        private void PreviewImageWhenScan()
        {        
            ScanUtils.m_ScanUtilsData.SetIsRevert(false);
            ScanUtils.m_ScanUtilsData.SetIsEnable(false);
            ScanUtils.m_ScanUtilsData.SetIsEmail(false);

            string tmpPathFolder = AdjustScanner.m_Path + RENTAVEX.Common.Utility.GetFolderTemp(Constant.FOLDER_TEMP_SCAN);

            //B1 Save old value to ListData
            ScanUtils.SetCropData();
            ScanUtils.SaveTempImage();
            
            // Written before Index changes, so the flag goes to the image being left rather than
            // the newly selected one.
            AdjustScanner.ListFileData.Current.EnhanceIsBlackAndWhite = m_EnhanceIsBlackAndWhite;

            ResetValueScanProcess();

            panelSizeLayout.Visibility = Visibility.Collapsed;
            ScanUtils.ClearData();
            AdjustScanner.ListFileData.Index = lstPreviewImage.SelectedIndex;
          
            SetCrop();

            string path = tmpPathFolder + AdjustScanner.ListFileData.Current.TempImageFile;
            if (btnRevert.IsEnabled)
            {
                // The crop display is restored from the new image's temp file only while Revert is
                // enabled.
                AdjustScanner.ListFileData.SetDislayCrop(path);
            }

            // Reloaded from the new image before CheckSetExpandTemplate, which reads this field.
            m_EnhanceIsBlackAndWhite = AdjustScanner.ListFileData.Current.EnhanceIsBlackAndWhite;

            CheckSetExpandTemplate();

            ReDisplayButtonDeleteInPreviewImageWhenSelected(AdjustScanner.ListFileData.Current);
            ResetBorder();

            ScanUtils.Init(AdjustScanner.m_Path + RENTAVEX.Common.Utility.GetFolderTemp(Constant.FOLDER_TEMP_SCAN));

            LoadAllImage();
        }

        /// <summary>
        /// When the current image shows its delete button, the crop, rotate, resize and enhance
        /// expanders are all disabled, and expanFirst opens unless the save options expander is
        /// already open. Otherwise the first three are enabled, and enhance stays disabled while
        /// m_EnhanceIsBlackAndWhite is true.
        /// </summary>
        private void CheckSetExpandTemplate()
        {
            if (AdjustScanner.ListFileData.Current.VisibleDeleteImage == Visibility.Visible)
            {
                expanderCrop.Template = DisableExpand;
                expanderRotate.Template = DisableExpand;
                expanderResize.Template = DisableExpand;
                expanderEnhance.Template = DisableExpand;
                if (!expanderSaveOption.IsExpanded)
                {
                    expanFirst.IsExpanded = true;
                }
            }
            else
            {
                expanderCrop.Template = EnabelExpand;
                expanderRotate.Template = EnabelExpand;
                expanderResize.Template = EnabelExpand;
                if (m_EnhanceIsBlackAndWhite == true)
                {
                    expanderEnhance.Template = DisableExpand;
                    if (expanderEnhance.IsExpanded)
                    {
                        expanFirst.IsExpanded = true;
                    }
                }
                else
                {
                    expanderEnhance.Template = EnabelExpand;
                }
            }
        }

    }
}
