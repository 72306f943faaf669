/*
 * Supports the edit-and-scan part of the scan page: it binds the page's controls to shared scan
 * state, reacts to clicks on the rotate, enhance, crop and resize thumbnails, and starts or stops
 * a scan. SetDataContext binds controls to the controller's m_ScanData, to static ScanUtils images
 * and sizes, and to AdjustScanner.ListFileData, so the edit handlers and the scan flow change the
 * same objects the UI shows. A thumbnail click highlights its border and passes the clicked
 * image's ScanImageData to ScanUtils.SwitchContent. Choosing an "Original" thumbnail calls
 * ScanUtils.Reset and clears the straighten slider and size selections. btnScan_Click routes to
 * Scan, which starts or stops a scan depending on Status and queues UI flag changes on the
 * Dispatcher.
 */
using RENTAVEX.Common;
using RENTAVEX.Controller.MyAction;
using RENTAVEX.Entity;
using DLDPHIF;
using TELRORIX;
using TELRORIX.Common;
using MahApps.Metro.Controls;
using System;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Serialization;
using Control = System.Windows.Controls.Control;
using Image = System.Windows.Controls.Image;

namespace RENTAVEX.View
{
    /// <summary>
    /// <para>Create   :10/7/2014 4:57:13 PM</para>
    /// <para>Function : IF CONTROL.</para>
    /// </summary>
    public partial class DefaultScan : Page, IDash7
    {
        #region Event For Expander Collaps - Expanded

        /// <summary>
        /// <para> Function   :  RegisterEventCollapsed </para>
        /// </summary>
        private void RegisterEventCollapsed()
        {
            // Routes the Expanded event of all six expanders to expander_Collapsed, so the one
            // handler runs whichever section is opened.
            try
            {
                // Each handler is removed before it is added so that calling this method more than
                // once leaves exactly one subscription per expander. Removing a handler that was
                // never attached does nothing in .NET, so the first call is also fine.
                expanFirst.Expanded -= new System.Windows.RoutedEventHandler(this.expander_Collapsed);
                expanderCrop.Expanded -= new System.Windows.RoutedEventHandler(this.expander_Collapsed);
                expanderEnhance.Expanded -= new System.Windows.RoutedEventHandler(this.expander_Collapsed);
                expanderResize.Expanded -= new System.Windows.RoutedEventHandler(this.expander_Collapsed);
                expanderRotate.Expanded -= new System.Windows.RoutedEventHandler(this.expander_Collapsed);
                expanderSaveOption.Expanded -= new System.Windows.RoutedEventHandler(this.expander_Collapsed);

                expanFirst.Expanded += new System.Windows.RoutedEventHandler(this.expander_Collapsed);
                expanderCrop.Expanded += new System.Windows.RoutedEventHandler(this.expander_Collapsed);
                expanderEnhance.Expanded += new System.Windows.RoutedEventHandler(this.expander_Collapsed);
                expanderResize.Expanded += new System.Windows.RoutedEventHandler(this.expander_Collapsed);
                expanderRotate.Expanded += new System.Windows.RoutedEventHandler(this.expander_Collapsed);
                expanderSaveOption.Expanded += new System.Windows.RoutedEventHandler(this.expander_Collapsed);
            }
            catch (Exception ex)
            {
                // A failure is only logged, so some expanders may be left without the handler.
                LogCtrl.WritelogError(ex);
            }
        }

        #endregion
        #region Validate Input Numberic

        /// <summary>
        /// Text-input filter for the numeric boxes: setting e.Handled to true rejects the typed
        /// text. For example, "7" has no match and is accepted, while "a", "-" or "." match the
        /// pattern and are dropped; empty text never matches.
        /// </summary>
        private void NumberValidationTextBox(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            try
            {
                Regex regex = new Regex("[^0-9]+"); //regex that matches disallowed text   
                e.Handled = regex.IsMatch(e.Text);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        #endregion


        /// <summary>
        /// <para> Function   :  SetDataContext</para>
        /// </summary>
        private void SetDataContext()
        {
            try
            {
                // The expander panel is bound to the controller itself, while most individual
                // controls below are bound to its m_ScanData or to static ScanUtils and
                // AdjustScanner objects.
                this.stp_Expander.DataContext = this.defaultScanCtrl;
                // The subject is set on m_ScanData before Img_info_subject is bound to it, so the
                // first binding pass already sees the localized value.
                defaultScanCtrl.m_ScanData.Wtm_subject = LocalizeHelper.Content(LocalizeID.IDS_WM_BUSSINESS_CARD);
                this.Img_info_subject.DataContext = defaultScanCtrl.m_ScanData;

                #region Disable Expfinder Expand
                // FindResource throws when a key is missing, which the catch below logs. The "as"
                // cast gives null if a resource exists but is not a ControlTemplate.
                this.DisableExpand = Application.Current.FindResource("DisableStretchyExpander") as ControlTemplate;
                this.EnabelExpand = Application.Current.FindResource("StretchyExpanderTemp") as ControlTemplate;
                #endregion
                // Save, revert, email and the header progress bar share one
                // ScanUtils.m_ScanUtilsData object, so the flag changes made in Scan and the crop
                // handlers reach all of these controls together.
                this.btnSave.DataContext = ScanUtils.m_ScanUtilsData;
                this.PR_ProcessBarHeader.DataContext = ScanUtils.m_ScanUtilsData;
                this.imgScanned.DataContext = ScanUtils.DisplayImage;

                this.imageResizeOriginal.DataContext = ScanUtils.OriginalImage;
                // The preview list and the scanning progress share AdjustScanner.ListFileData,
                // which Scan fills or clears depending on the scanner kind.
                this.lstPreviewImage.DataContext = AdjustScanner.ListFileData;
                this.processScanning.DataContext = AdjustScanner.ListFileData;

                this.btnRevert.DataContext = ScanUtils.m_ScanUtilsData;
                this.btnEmail.DataContext = ScanUtils.m_ScanUtilsData;
                // The section helpers run in this order, and SetSettingsDataContext runs last. It
                // has no catch of its own, so its exceptions land in this method's catch after the
                // other sections are already bound.
                this.SetEnhanceDataContext();
                this.SetRotateDataContext();
                this.SetCropDataContext();
                this.SetResizeDataContext();
                this.SetSettingsDataContext();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// <para> Function   :  SetSettingsDataContext</para>
        /// </summary>
        private void SetSettingsDataContext()
        {
            // Binds every settings combo box, list and slider to the same m_ScanData instance, so
            // a change made in one is seen by all of them and by the scan settings read later.
            this.cboResize.DataContext = defaultScanCtrl.m_ScanData;
            this.cboDocumentSize.DataContext = defaultScanCtrl.m_ScanData;
            this.cboLanguagesOCR.DataContext = defaultScanCtrl.m_ScanData;
            this.cboOCRLANGU.DataContext = defaultScanCtrl.m_ScanData;

            this.lstColorSetting.DataContext = defaultScanCtrl.m_ScanData;
            this.cboSource.DataContext = defaultScanCtrl.m_ScanData;
            this.cboResolution.DataContext = defaultScanCtrl.m_ScanData;
            this.lstSelectSaveOpt.DataContext = defaultScanCtrl.m_ScanData;
            this.cboPagesSize.DataContext = defaultScanCtrl.m_ScanData;

            this.sldBrightness.DataContext = defaultScanCtrl.m_ScanData;
            this.sldContrast.DataContext = defaultScanCtrl.m_ScanData;

            
        }

        /// <summary>
        /// <para> Function   :  SetCropDataContext</para>
        /// </summary>
        private void SetCropDataContext()
        {
            try
            {
                // Crop width and height show ScanUtils.CropImageSize, which SetCropToDefault
                // changes when a page size is picked.
                this.cropWith.DataContext = ScanUtils.CropImageSize;
                this.cropHeight.DataContext = ScanUtils.CropImageSize;

                this.imageCropOriginal.DataContext = ScanUtils.OriginalImage;
            }
            catch (Exception ex)
            {

                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// <para> Function   :  SetRotateDataContext</para>
        /// </summary>
        private void SetRotateDataContext()
        {
            try
            {
                // The rotate size labels read their width and height from ListFileData, not from
                // the rotated thumbnails.
                this.sizeRotateWidth.DataContext = AdjustScanner.ListFileData;
                this.sizeRotateHeight.DataContext = AdjustScanner.ListFileData;

                this.imageRotateOriginal.DataContext = ScanUtils.OriginalImage;

                // Each rotate thumbnail gets its own ScanUtils image object. btnSwitch_Rotate
                // later casts that DataContext back to ScanImageData.
                this.imageRotateLeft.DataContext = ScanUtils.GetLeftRotate;

                this.imagRotateRight.DataContext = ScanUtils.GetRightRotate;

                this.imagRotateHorizontal.DataContext = ScanUtils.GetPhoriRotate;

                this.imagRotateVertical.DataContext = ScanUtils.GetVerRotate;

            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// <para> Function   :  SetResizeDataContext</para>
        /// </summary>
        private void SetResizeDataContext()
        {
            try
            {
                // Resize width and height come from the current file data, the same source
                // SelectedItemCombobox reads for its size lookup.
                this.resizeWidth.DataContext = AdjustScanner.ListFileData;

                this.resizeHeight.DataContext = AdjustScanner.ListFileData;

            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// <para> Function   :  SelectedItemCombobox</para>
        /// </summary>
        private void SelectedItemCombobox(SCANTAG type)
        {
            // Only RESIZE and CROP do anything; other tags fall through without effect.
            try
            {
                if (type == SCANTAG.RESIZE || type == SCANTAG.CROP)
                {
                    double width = AdjustScanner.ListFileData.Width;
                    double heigth = AdjustScanner.ListFileData.Height;
                    if (defaultScanCtrl != null)
                    {
                        // The current file's resolution is turned into an int for the page-size
                        // lookup, which matches the image's height and width at that resolution to
                        // a DocumentSize.
                        int _resolution = Convert.ToInt32(AdjustScanner.ListFileData.Current.Resolution);
                        DocumentSize _tmpDocument = defaultScanCtrl.GetPageSizeName(type, heigth, width, Convert.ToInt32(_resolution));
                        // The matched size is written only when the combo already has a selection,
                        // so an empty combo stays empty. RESIZE updates cboResize and CROP updates
                        // cboPagesSize.
                        if (cboResize.SelectedItem != null && type == SCANTAG.RESIZE)
                        {
                            cboResize.SelectedItem = _tmpDocument;
                        }
                        if (cboPagesSize.SelectedItem != null && type == SCANTAG.CROP)
                        {
                            cboPagesSize.SelectedItem = _tmpDocument;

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
        /// <para> Function   :  SetEnhanceDataContext</para>
        /// </summary>
        private void SetEnhanceDataContext()
        {
            try
            {
                // The red, green and blue sliders all share ScanUtils.m_Enhance.EnhanceData, whose
                // IsEnable flag btnSwitch_Enhance toggles for the black-and-white choice.
                this.sldBlue.DataContext = ScanUtils.m_Enhance.EnhanceData;

                this.sldRed.DataContext = ScanUtils.m_Enhance.EnhanceData;

                this.sldGreen.DataContext = ScanUtils.m_Enhance.EnhanceData;

                this.imageEnhanceOriginal.DataContext = ScanUtils.OriginalImage;

                // Each enhance thumbnail is bound to its own ScanUtils image object, which
                // btnSwitch_Enhance passes to SwitchContent.
                this.imageEnhanceBlackWhite.DataContext = ScanUtils.GetBlackWhiteImage;

                this.imageEnhanceNormal.DataContext = ScanUtils.GetNormalImage;

                this.imageEnhanceSepia.DataContext = ScanUtils.GetSepiaImage;

                this.imageEnhanceShapen.DataContext = ScanUtils.GetShapenImage;

                this.imageEnhanceTint.DataContext = ScanUtils.GetTintImage;

                this.imageEnhanceSaturation.DataContext = ScanUtils.GetSaturationImage;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Applies a chosen page size as the crop area. It returns early when the m_ScanData flag
        /// IsChangeComboBoxPageSize is set.
        /// </summary>
        private void cboPagesSize_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                if (this.cboPagesSize == null || defaultScanCtrl.m_ScanData.IsChangeComboBoxPageSize)
                {
                    return;
                }
                // It acts only when an item is selected and the crop section is open. Setting
                // SelectedIndex to -1, as Scan does, therefore passes through here without effect.
                if (cboPagesSize.SelectedIndex != -1 && expanderCrop.IsExpanded)
                {
                    DocumentSize _documentSize = cboPagesSize.SelectedItem as DocumentSize;

                    if (_documentSize != null)
                    {
                        double width = AdjustScanner.ListFileData.Width;
                        double heigth = AdjustScanner.ListFileData.Height;
                        int _resolution = Convert.ToInt32(AdjustScanner.ListFileData.Current.Resolution);
                        // Finds the page size that matches the current image at its resolution, so
                        // the chosen size can be compared with it.
                        DocumentSize _tmpDocument = defaultScanCtrl.GetPageSizeName(SCANTAG.CROP, heigth, width, _resolution);

                        // Crop counts as changed only when both height and width differ from the
                        // matched size and neither equals 1. For example, picking the size that
                        // already matches the image leaves m_CropOrResizeChange false.
                        if (_documentSize.Height != _tmpDocument.Height && _documentSize.Width != _tmpDocument.Width && _documentSize.Height != 1 && _documentSize.Width != 1)
                        {

                            // Marking IsRevert on m_ScanUtilsData affects the revert button, which
                            // is bound to the same object.
                            ScanUtils.m_ScanUtilsData.IsRevert = true;
                            ScanUtils.m_CropOrResizeChange = true;
                        }
                        else
                        {
                            ScanUtils.m_CropOrResizeChange = false;
                        }

                        // The crop area is reset to the chosen size whether or not it counted as a
                        // change.
                        ScanUtils.SetCropToDefault(_documentSize, Convert.ToDouble(_resolution));
                    }


                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        /// <summary>
        /// Clears the thickness of all rotate and enhance borders at once; their brushes are left
        /// as they are.
        /// </summary>
        private void ResetBorder()
        {
            try
            {
                bd_RotateLf.BorderThickness = new Thickness(0);
                bd_RotateRig.BorderThickness = new Thickness(0);
                bd_RotateHor.BorderThickness = new Thickness(0);
                bd_RotateVer.BorderThickness = new Thickness(0);
                borderEnhanceSepia.BorderThickness = new Thickness(0);
                borderEnhanceBlackWhite.BorderThickness = new Thickness(0);
                borderEnhanceNormal.BorderThickness = new Thickness(0);
                borderEnhanceSaturation.BorderThickness = new Thickness(0);
                borderEnhanceTint.BorderThickness = new Thickness(0);
                borderEnhanceShapen.BorderThickness = new Thickness(0);

            }
            catch (Exception ex)
            {

                LogCtrl.WritelogError(ex);
            }

        }

        /// <summary>
        /// Highlights the border around a clicked thumbnail and clears the other borders in the
        /// same group. It expects Image → StackPanel → Border → StackPanel → group, where the group
        /// is a StackPanel for rotate or a Grid for enhance; any other shape throws on a cast and
        /// is only logged.
        /// </summary>
        private void HightlightSelectedItem(Image Image)
        {
            try
            {
                Border _border = (Border)((StackPanel)Image.Parent).Parent;
                DependencyObject _grid = ((StackPanel)_border.Parent).Parent;
                // An unnamed border gets no highlight, because the clearing loops below tell
                // borders apart by Name.
                if (_border.Name != string.Empty)
                {
                    // The colour string is turned into a Brush with BrushConverter, so the same
                    // highlight colour is used on every call.
                    BrushConverter _convert = new BrushConverter();
                    Brush HighlightBorderBrush = (Brush)_convert.ConvertFrom("#0087CC");

                    _border.BorderBrush = HighlightBorderBrush;
                    _border.BorderThickness = new Thickness(2.0);
                }

                // The type of the group decides which container is swept: a StackPanel parent
                // means the rotate list, a Grid parent means the enhance grid.
                if (_grid is StackPanel)
                {
                    foreach (object item in stp_borderRotate.Children)
                    {
                        if (item is StackPanel)
                        {
                            StackPanel _stPanel = (StackPanel)item;
                            if (_stPanel != null && _stPanel.Children.Count > 0 && _stPanel.Children[0] is Border)
                            {
                                Border _borderGrid = (Border)_stPanel.Children[0];
                                if (_borderGrid != null)
                                {
                                    // Borders with the same Name as the selected one are skipped,
                                    // so the border just highlighted keeps its highlight.
                                    if (_borderGrid.Name != _border.Name)
                                    {
                                        _borderGrid.BorderThickness = new Thickness(0);
                                        _borderGrid.BorderBrush = Brushes.Transparent;

                                    }
                                }
                            }
                        }
                    }
                }
                else if (_grid is Grid)
                {
                    foreach (object item in GridItemEnhance.Children)
                    {
                        if (item is StackPanel)
                        {
                            StackPanel _stPanel = (StackPanel)item;
                            if (_stPanel != null && _stPanel.Children.Count > 0 && _stPanel.Children[0] is Border)
                            {
                                Border _borderGrid = (Border)_stPanel.Children[0];
                                if (_borderGrid != null)
                                {
                                    if (_borderGrid.Name != _border.Name)
                                    {
                                        _borderGrid.BorderThickness = new Thickness(0);
                                        _borderGrid.BorderBrush = Brushes.Transparent;

                                    }
                                }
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
        /// Rotate thumbnail click: highlights it, then either resets to the original image or marks
        /// rotation as changed, and finally shows the clicked image.
        /// </summary>
        private void btnSwitch_Rotate(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                Image _iamge = (Image)sender;
                HightlightSelectedItem(_iamge);
                // Names containing "Original" reset all edits and clear the resize selection; any
                // other thumbnail is treated as a rotation.
                if (_iamge.Name.Contains("Original"))
                {
                    ScanUtils.Reset();
                    this.cboResize.SelectedIndex = -1;
                }
                else
                {
                    ScanUtils.ChangeRotate(true);
                }
                // Crop is marked unchanged on every rotate click, whichever thumbnail was picked.
                ScanUtils.ChangeCrop(false);
                // The thumbnail's DataContext must be a ScanImageData, as set in
                // SetRotateDataContext; otherwise the cast throws and the error is logged.
                ScanUtils.SwitchContent(SCANTAG.ROTATE, (ScanImageData)_iamge.DataContext);

                // The straighten slider returns to 0 after every rotate choice.
                this.sldStraigten.Value = 0;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        /// <summary>
        /// Clears every rotate highlight when the section opens. It casts each child of
        /// stp_borderRotate to a StackPanel whose first child is a Border, with no type checks, so
        /// that layout is a precondition.
        /// </summary>
        private void expanderRotate_Expanded(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {

                foreach (object item in stp_borderRotate.Children)
                {
                    StackPanel _stPanel = (StackPanel)item;
                    Border _borderGrid = (Border)_stPanel.Children[0];
                    _borderGrid.BorderThickness = new Thickness(0);
                    _borderGrid.BorderBrush = Brushes.Transparent;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        /// <summary>
        /// Enhance thumbnail click: highlights it, records whether black-and-white was chosen, and
        /// either resets or marks enhancement as changed before showing the image.
        /// </summary>
        private void btnSwitch_Enhance(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                Image _iamge = (Image)sender;
                HightlightSelectedItem(_iamge);
                // Only the image whose name equals the black-and-white constant turns IsEnable off
                // on the data shared by the colour sliders; every other choice turns it back on.
                if (_iamge.Name.Equals(TELRORIX.Constant.IMAGE_NAME_BLACKWHITE))
                {
                    this.m_EnhanceIsBlackAndWhite = true;
                    ScanUtils.m_Enhance.EnhanceData.IsEnable = false;
                }
                else
                {
                    this.m_EnhanceIsBlackAndWhite = false;
                    ScanUtils.m_Enhance.EnhanceData.IsEnable = true;
                }
                // The "Original" thumbnail also clears the straighten slider and the resize
                // selection, because Reset drops all edits.
                if (_iamge.Name.Contains("Original"))
                {
                    ScanUtils.Reset();
                    this.sldStraigten.Value = 0;
                    this.cboResize.SelectedIndex = -1;
                }
                else
                {
                    ScanUtils.ChangeEnhance(true);
                }
                ScanUtils.SwitchContent(SCANTAG.ENHANCE, (ScanImageData)_iamge.DataContext);
                // Colour values are reset after SwitchContent, so each newly chosen enhance image
                // starts from default slider values.
                ScanUtils.m_Enhance.EnhanceData.ResetColor();
            }
            catch (Exception ex)
            {

                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Clears every enhance highlight when the section opens. Unlike the rotate version,
        /// children that are not a StackPanel with a Border first are skipped rather than cast.
        /// </summary>
        private void expanderEnhance_Expanded(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                foreach (object item in GridItemEnhance.Children)
                {
                    if (item is StackPanel)
                    {
                        StackPanel _stPanel = (StackPanel)item;
                        if (_stPanel != null && _stPanel.Children.Count > 0 && _stPanel.Children[0] is Border)
                        {
                            Border _borderGrid = (Border)_stPanel.Children[0];
                            if (_borderGrid != null)
                            {
                                _borderGrid.BorderThickness = new Thickness(0);
                                _borderGrid.BorderBrush = Brushes.Transparent;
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
        /// Crop thumbnail click: the clicked image is shown first, and only the "Original"
        /// thumbnail then resets the edits and the crop state.
        /// </summary>
        private void btnSwitch_Crop(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                Image _iamge = (Image)sender;
                ScanUtils.SwitchContent(SCANTAG.CROP, (ScanImageData)_iamge.DataContext);
                if (_iamge.Name.Contains("Original"))
                {
                    ScanUtils.Reset();
                    // Crop is turned off on mainImage after Reset, so no crop layout stays over
                    // the original.
                    ScanUtils.SetCrop(mainImage, false);
                    this.sldStraigten.Value = 0;
                    this.cboResize.SelectedIndex = -1;
                    // Selecting the last page size raises cboPagesSize_SelectionChanged, which
                    // reapplies a crop for that size when the crop section is open.
                    // m_CropOrResizeChange is cleared on the next line, after that handler has
                    // run, so the handler cannot leave it set to true.
                    this.cboPagesSize.SelectedIndex = cboPagesSize.Items.Count - 1;
                    ScanUtils.m_CropOrResizeChange = false;
                    // Revert is enabled even though the crop is marked unchanged.
                    ScanUtils.m_ScanUtilsData.IsRevert = true;

                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        /// <summary>
        /// Resize thumbnail click: the clicked image is shown first, and only "Original" resets and
        /// hides the size layout panel.
        /// </summary>
        private void btnSwitch_Resize(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                Image _iamge = (Image)sender;
                ScanUtils.SwitchContent(SCANTAG.RESIZE, (ScanImageData)_iamge.DataContext);
                if (_iamge.Name.Contains("Original"))
                {
                    ScanUtils.Reset();
                    this.panelSizeLayout.Visibility = Visibility.Collapsed;
                    this.sldStraigten.Value = 0;
                    // Unlike the rotate and enhance resets, which clear cboResize to -1, this
                    // selects its first entry.
                    this.cboResize.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        /// <summary>
        /// <para> Function   :  btnScan_Click</para>
        /// </summary>
        private void btnScan_Click(object sender, System.Windows.RoutedEventArgs e)
        {

            // The click and the current mode are logged before the try, so this line runs even
            // when the scan fails.
            LogCtrl.WritelogDebug(string.Format(LogMessage.SCAN_CLICK, this.defaultScanCtrl.m_ScanData.Mode.ToString()));
            try
            {
                // The header image path and the PDF password are captured before routing, so both
                // Scan and ScanAnother see this click's values.
                imageHeader.PathImageFile = string.Empty;
                m_PassWord = this.txtPW_PDF_Secured.Password;
                // Scan runs both in the SCAN auto-favorite mode and in the default case.
                // ScanAnother runs only when the mode is not SCAN and IsScanAnother is set.
                if (defaultScanCtrl.m_ScanData.AutoScanFavorite == AUTO_SCAN_MODE.SCAN)
                {
                    Scan();
                }
                else if (defaultScanCtrl.m_ScanData.IsScanAnother)
                {
                    ScanAnother();
                }
                else
                {
                  
                    Scan();

                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

        }


        /// <summary>
        /// <para> Function   :  Scan</para>
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        private void Scan()
        {
            // Either starts a scan or, when Status is already the scanning status, stops it. The
            // HandleProcessCorruptedStateExceptions attribute lets the AccessViolationException
            // catch below receive that exception on the .NET Framework, where it would otherwise
            // bypass catch blocks.
            try
            {
                if (!TELRORIX.Constant.DEFAULT_SCAN_STATUS_SCANNING.Equals(Status))
                {
                    // When CheckReCreateFormOrScan returns false, the user is asked to save or
                    // discard first. Save stores the images and returns without scanning; any
                    // other answer falls through and scans.
                    if (!CheckReCreateFormOrScan())
                    {

                        
                        MessageUtils.MessageResult _result = MessageUtils.ShowMessage(MessageUtils.MessageType.SaveDiscard,
                            MessageID.MSG_TIT_NOT_SAVE_IMAGE, MessageID.MSG_SCANNER_IMG_NOT_SAVE,
                            Convert.ToDouble(m_Infor.widthWin));

                        if (_result.Equals(MessageUtils.MessageResult.Save))
                        {
                            //Default Save Local.
                            if (!AdjustScanner.ListFileData.ListData[0].IsVcard
                                && defaultScanCtrl.GetListServiceSelected().Count <= 0)

                            {
                                BrowseFilePage _savetoLocal = defaultScanCtrl.m_ScanData.ItemServiceSource[0];
                                _savetoLocal.IsChecked = true;
                                string _folderPathLocalSystem = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                                string _defaultPath = System.IO.Path.Combine(_folderPathLocalSystem, TELRORIX.Constant.DEFAULT_FOLDER);
                                string _defaultBrowse = string.Empty;
                                // If the path ends with the DEFAULT_SCAN_DOUBLE_S constant, the
                                // display path drops the last character; the stored PathName keeps
                                // the full path.
                                if (_defaultPath.LastIndexOf(TELRORIX.Constant.DEFAULT_SCAN_DOUBLE_S) == (_defaultPath.Length - TELRORIX.Constant.DEFAULT_SCAN_DOUBLE_S.Length))
                                {
                                    _defaultBrowse = _defaultPath.Substring(0, _defaultPath.Length - 1);
                                }
                                else
                                {
                                    _defaultBrowse = _defaultPath;
                                }
                                _savetoLocal.PathName = _defaultPath;
                                _savetoLocal.DisplayPath = _defaultBrowse;
                                this.LocalPath = _defaultPath;
                            }
                            // Save(true) is followed by return, so choosing Save never starts a
                            // new scan on this click.
                            Save(true);
                            return;
                        }
                    }
                    
                    // Free space is read from the drive that holds the system directory;
                    // AvailableFreeSpace is in bytes and counts the current user's quota.
                    string winRoot = System.IO.Path.GetPathRoot(Environment.SystemDirectory);
                    DriveInfo myDrive = new DriveInfo(winRoot);
                    Int64 availableSpace = myDrive.AvailableFreeSpace;
                    TELRORIX.OS_SYSTEM currentOsSystem = TELRORIX.Common.VersionWindow.NameOS;

                    // Only on WIN8_1 is the disk checked: with fewer than 2,000,000 bytes free it
                    // shows the insufficient-space message and stops. Other systems call
                    // StopScanning_V2 and skip the check.
                    if (currentOsSystem == TELRORIX.OS_SYSTEM.WIN8_1)
                    {
                        NativeMethods.StopScanning(false);

                        if (availableSpace < 2000000L)
                        {
                            MessageUtils.ShowMessage(MessageUtils.MessageType.OK, TIT_MSG_SCAN.MSG_INSUFFICIENT_DISK_SPACE_TITLE.ToString(),
                              SCANERRORCODE.IDS_CONTENT_INSUFFICIENT.ToString(), Convert.ToDouble(m_Infor.widthWin));
                            return;
                        }
                    }
                    else
                    {
                        NativeMethods.StopScanning_V2(false);
                    }
                    // Revert, save and email are disabled through the shared m_ScanUtilsData,
                    // queued on the Dispatcher rather than set directly.
                    this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                    {
                        ScanUtils.m_ScanUtilsData.IsRevert = false;
                        ScanUtils.m_ScanUtilsData.IsEnable = false;
                        ScanUtils.m_ScanUtilsData.IsEmail = false;

                       
                    }));

                    

                  
                    // Old images are removed and both size combos are cleared before the new scan.
                    // Setting cboPagesSize to -1 makes its SelectionChanged handler return at
                    // once.
                    this.defaultScanCtrl.IsDeleteImgScanedBefore();
                    this.cboPagesSize.SelectedIndex = -1;
                    this.cboResize.SelectedIndex = -1;
                    LogCtrl.WritelogDebug(LogMessage.DEFAULT_SCAN_REMOVE_CROP_LAYOUT);
                    ScanUtils.RemoveCropLayout();

                    this.panelSizeLayout.Visibility = Visibility.Collapsed;
                    // Nothing is scanned when ApplyActionSettingtoObj returns false; the cleanup
                    // above has already happened by then.
                    if (ApplyActionSettingtoObj())
                    {
                        if (defaultScanCtrl.m_ScanData.AutoScanFavorite == AUTO_SCAN_MODE.SCAN)
                        {
                            // Moving SCAN to SCANNING here means the catch blocks below find SCAN
                            // and set COMPLETE only when the error happened before this line.
                            defaultScanCtrl.m_ScanData.AutoScanFavorite = AUTO_SCAN_MODE.SCANNING;
                        }
                        int _kindOfScanner = Convert.ToInt32(defaultScanCtrl.m_ScanData.SettingsData.KindOfScanner);
                        // Feeder scanners and the seg filter keep the existing list and call
                        // ScanFeed. A flatbed without the seg filter clears the list, so only the
                        // new page is listed. A flatbed with the seg filter takes the feed path
                        // only.
                        if (_kindOfScanner == SCAN_PROPERTY.KIND.FEEDER_ONE_PAGE.VALUE
                            || _kindOfScanner == SCAN_PROPERTY.KIND.FEEDER_TWO_PAGE.VALUE
                            || defaultScanCtrl.m_ScanData.IsSegFilter)
                        {
                            AdjustScanner.ListFileData.ScanFeed();
                        }
                        if (Convert.ToInt32(defaultScanCtrl.m_ScanData.SettingsData.KindOfScanner) == SCAN_PROPERTY.KIND.FLATBED.VALUE
                            && !defaultScanCtrl.m_ScanData.IsSegFilter)
                        {
                            AdjustScanner.ListFileData.Clear();
                        }

                        // These queued calls run after this method returns, which means after the
                        // Scanning call; the NO_SCAN below is queued after them.
                        this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                        {
                            this.ResetNoScan(true);
                            this.SetFeatureStatusScan(TELRORIX.Constant.DEFAULT_SCAN_STATUS_SCANNING);
                        }));
                        // Both preview panels and the edit expanders are hidden while scanning.
                        this.wp_PreviewImage.Visibility = Visibility.Collapsed;
                        this.wp_PreviewImage1.Visibility = Visibility.Collapsed;
                        DisplayTagExpanderIsEditImage(Visibility.Collapsed);

                        // When Scanning returns false, the status is queued to NO_SCAN so the page
                        // leaves the scanning state.
                        if (!defaultScanCtrl.Scanning(defaultScanCtrl.m_ScanData.SettingsData))
                        {
                            this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                            {
                                this.SetFeatureStatusScan(TELRORIX.Constant.DEFAULT_SCAN_STATUS_NO_SCAN);
                            }));
                        }
                    }
                }
                else
                {
                    if(this.Status.Equals(TELRORIX.Constant.DEFAULT_SCAN_STATUS_SCAN_COMPLETE))
                    {
                        return;
                    }
                    // In this branch the button works as stop: it is disabled, and both the file
                    // list and the controller are told to stop, all queued on the Dispatcher.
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
                // Access violations from the scanner calls and all other exceptions get the same
                // handling: log, reset the controls, and close out a pending SCAN auto-favorite as
                // COMPLETE.
                LogCtrl.WritelogError(ex);
                ResetControlWhenScanError();
                if (defaultScanCtrl.m_ScanData.AutoScanFavorite == AUTO_SCAN_MODE.SCAN)
                {
                    defaultScanCtrl.m_ScanData.AutoScanFavorite = AUTO_SCAN_MODE.COMPLETE;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                ResetControlWhenScanError();
                if (defaultScanCtrl.m_ScanData.AutoScanFavorite == AUTO_SCAN_MODE.SCAN)
                {
                    defaultScanCtrl.m_ScanData.AutoScanFavorite = AUTO_SCAN_MODE.COMPLETE;
                }
            }
        }
    }
}
