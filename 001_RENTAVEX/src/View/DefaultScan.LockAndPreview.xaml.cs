/*
 * Event handlers and helpers for the DefaultScan page. They keep the crop boxes, the page-size
 * combo and the preview delete toggle in step with the scanned pages held in
 * AdjustScanner.ListFileData. Settings changes (checkboxes, PDF password, save-each-file) discard
 * the temporary saved file through ScanUtils.DeleteFileTemp and raise
 * ScanUtils.m_ScanUtilsData.IsEnable so the output is produced again. The lock helpers enable or
 * dim control groups while work is running. The login click opens a dialog and hands confirmed,
 * locally valid credentials to a separate STA thread. The handlers share
 * defaultScanCtrl.m_ScanData and ScanUtils.m_ScanUtilsData, and each logs its own exceptions
 * through LogCtrl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using RENTAVEX.Common;
using RENTAVEX.Controller.MyAction;
using RENTAVEX.Entity;
using DLDPHIF;
using TELRORIX;
using TELRORIX.Common;
using IF;

using System.Windows.Markup;
namespace RENTAVEX.View
{
    public partial class DefaultScan : Page, IDash7
    {
        #region Private Methods

        /// <summary>
        /// Runs on every text change in the two crop boxes. An emptied box is refilled from its
        /// CropImageSize DataContext, or with "0" when there is none. Then, if page-size syncing is
        /// on, the combo is pointed at the page size whose scaled dimensions equal the typed
        /// values.
        /// </summary>
        private void CropValueChange(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (sender is TextBox)
                {
                    TextBox txt = (TextBox)sender;
                    if (string.IsNullOrEmpty(txt.Text))
                    {
                        CropImageSize cropSize = txt.DataContext as CropImageSize;
                        // Writing Text below would raise TextChanged again and re-enter this
                        // handler, so it is detached for the write and reattached after it.
                        txt.TextChanged -= this.CropValueChange;
                        if (cropSize != null)
                        {
                            if (txt.Name.Equals("cropWith"))
                            {
                                txt.Text = cropSize.CropWidth.ToString();
                            }
                            else
                            {
                                txt.Text = cropSize.CropHeight.ToString();
                            }
                        }
                        else
                        {
                            txt.Text = "0";
                        }

                        txt.TextChanged += this.CropValueChange;
                    }

                    if (defaultScanCtrl.m_ScanData.IsChangeComboBoxPageSize)
                    {
                        bool isSelected = false;
                        double w = 0;
                        double h = 0;

                        // For a landscape page (Width >= Height), w is read from the height box
                        // and h from the width box, so the comparison runs against the
                        // portrait-oriented page-size table.
                        if (AdjustScanner.ListFileData.Current.Width >= AdjustScanner.ListFileData.Current.Height)
                        {
                            double.TryParse(this.cropHeight.Text.Trim(), out w);
                            double.TryParse(this.cropWith.Text.Trim(), out h);
                        }
                        else
                        {
                            double.TryParse(this.cropWith.Text.Trim(), out w);
                            double.TryParse(this.cropHeight.Text.Trim(), out h);
                        }

                        var dpi = AdjustScanner.ListFileData.Current.Resolution;

                        foreach (var item in defaultScanCtrl.m_ScanData.ItemPagesSize)
                        {
                            // Each page size is scaled by the scan resolution and cast to int
                            // before the exact comparison. For example, an item of Width 8 and
                            // Height 11 at resolution 300 gives 2400 and 3300, and it matches only
                            // when w is 2400 and h is 3300.
                            var itemHeight = (item.Height * Convert.ToInt32(dpi));
                            var itemWidth = (item.Width * Convert.ToInt32(dpi));
                            if ((int)itemHeight == h && (int)itemWidth == w)
                            {
                                this.cboPagesSize.SelectedItem = item;
                                isSelected = true;
                                break;
                            }
                        }

                        // When no size matches, the last entry of ItemPagesSize is selected. With
                        // an empty list this index is -1, which clears the selection.
                        if (!isSelected)
                        {
                            this.cboPagesSize.SelectedIndex = defaultScanCtrl.m_ScanData.ItemPagesSize.Count - 1;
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
        /// Discards the temporary saved file and re-enables saving. This happens only when at least
        /// one service source is checked and at least one page has been scanned.
        /// </summary>
        private void chkIsSaveEachFile_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                var itemListCheck = defaultScanCtrl.m_ScanData.ItemServiceSource.Where(m => m.IsChecked);

                if (itemListCheck != null && itemListCheck.ToList().Count > 0 && AdjustScanner.ListFileData.ListData.Count > 0)
                {
                    ScanUtils.DeleteFileTemp(defaultScanCtrl.m_StrFileSaved);
                    ScanUtils.m_ScanUtilsData.IsEnable = true;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Enables or disables the button group, settings scroller and expander while a save or
        /// delete runs. It also drives the IsEmail flag, and the settings panel is dimmed to half
        /// opacity while locked.
        /// </summary>
        private void LockControlWhenSaveOrDelete(bool isEnable)
        {
            try
            {
                this.ButtonGroup.IsEnabled = isEnable;
                ScanUtils.m_ScanUtilsData.IsEmail = isEnable;
                scrSetting.IsEnabled = isEnable;
                scrSetting.Opacity = isEnable ? 1 : 0.5;
                this.stp_Expander.IsEnabled = isEnable;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Locks or unlocks the scan button and the settings area. The save-as button is touched
        /// only when the first page is not a vCard, so otherwise it keeps its current state.
        /// </summary>
        private void LockAllControlInForm(bool isEnable)
        {
            btnScan.IsEnabled = isEnable;
            if (AdjustScanner.ListFileData.ListData.Count > 0 && !AdjustScanner.ListFileData.ListData[0].IsVcard)
            {
                btnSaveAsCustom.IsEnabled = isEnable;
            }
            LockControlWhenSwithTag(isEnable);
            // The dimming and overlay visibility are changed only while the enhance expander is
            // collapsed.
            if (!expanderEnhance.IsExpanded)
            {
                if (!isEnable)
                {
                    stp_Expander.Opacity = 0.5;
                    ScanUtils.m_ScanUtilsData.Visibility = Visibility.Visible;
                }
                else
                {
                    stp_Expander.Opacity = 1;
                    ScanUtils.m_ScanUtilsData.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Shared by LockAllControlInForm. It toggles only the settings scroller and expander,
        /// leaving the buttons alone.
        /// </summary>
        private void LockControlWhenSwithTag(bool isEnable)
        {
            try
            {
                scrSetting.IsEnabled = isEnable;
                this.stp_Expander.IsEnabled = isEnable;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Closes the login expander when the mouse goes down anywhere outside it. The check uses
        /// the visual tree, so clicks on the expander's own children keep it open.
        /// </summary>
        private void Page_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source != null && this.LogInExpander != null)
                {
                    var item = e.Source as Visual;
                    if (!item.IsDescendantOf(this.LogInExpander))
                    {
                        this.LogInExpander.IsExpanded = false;
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Common reaction to any output setting changing: the previously saved temporary file no
        /// longer matches, so it is deleted and saving is re-enabled. This happens only when pages
        /// exist, and the handler arguments are not used, which is why it can be called with nulls.
        /// </summary>
        private void IsCheckedChangeValue(object sender, RoutedEventArgs e)
        {
            try
            {
                if (AdjustScanner.ListFileData.ListData.Count > 0)
                {
                    ScanUtils.DeleteFileTemp(defaultScanCtrl.m_StrFileSaved);
                    ScanUtils.m_ScanUtilsData.IsEnable = true;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Accepts only ASCII passwords. Any other input puts the box back to m_PassWord. An
        /// accepted value is copied into the scan data, marked as validated, and invalidates the
        /// saved file like any other setting change.
        /// </summary>
        private void txtPW_PDF_Secured_PasswordChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!Utility.IsASCII(txtPW_PDF_Secured.Password))
                {
                    this.txtPW_PDF_Secured.Password = this.m_PassWord;
                }
                else
                {
                    defaultScanCtrl.m_ScanData.PassWord = this.txtPW_PDF_Secured.Password;
                    ScanUtils.IsPassWordValidate = true;
                    this.IsCheckedChangeValue(null, null);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Fills two groups of three intro labels from two localized strings split on '|'.
        /// </summary>
        private void Combine_Intro_Line()
        {
            try
            {
                string intro_1 = LocalizeHelper.Content(Constant.IDS_TEXT_PRV1);
                string intro_2 = LocalizeHelper.Content(Constant.IDS_TEXT_PRV2);
                string[] intro_1Ar = intro_1.Split('|');
                string[] intro_2Ar = intro_2.Split('|');
                // Split always yields at least one element, so this check passes. Indexes 0 to 2
                // are then read, which means each string needs at least three segments; with
                // fewer, the exception goes to the catch and the labels not yet set keep their
                // previous text.
                if (intro_1Ar.Count() > 0)
                {
                    IDS_DEFAULTSCAN_TEXT_PREV1.Text = intro_1Ar[0].ToString();
                    IDS_DEFAULTSCAN_TEXT_PREV1_1.Text = intro_1Ar[1].ToString();
                    IDS_DEFAULTSCAN_TEXT_PREV1_2.Text = intro_1Ar[2].ToString();
                }

                if (intro_2Ar.Count() > 0)
                {
                    IDS_DEFAULTSCAN_TEXT_PREV2.Text = intro_2Ar[0].ToString();
                    IDS_DEFAULTSCAN_TEXT_PREV2_1.Text = intro_2Ar[1].ToString();
                    IDS_DEFAULTSCAN_TEXT_PREV2_2.Text = intro_2Ar[2].ToString();
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Once the embedded page has loaded, runs a script through execScript that sets the body's
        /// overflow to hidden so the page shows no scrollbars.
        /// </summary>
        private void WebBrowser_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            try
            {
                String script = "document.body.style.overflow ='hidden'";
                WebBrowser webBrowser = (WebBrowser)sender;
                
                webBrowser.InvokeScript("execScript", new Object[] { script, "JavaScript" });
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Flips the page's VisibleDeleteImage flag and updates the visuals to match. Visible shows
        /// both preview overlay panels with the revert icon; Collapsed hides them and shows the
        /// delete icon.
        /// </summary>
        private void ReDisplayButtonDeleteInPreviewImageWhenClick(FileScanData scanData)
        {
            if (scanData.VisibleDeleteImage == Visibility.Visible)
            {
                Img_button.Source = new BitmapImage(new Uri(@"/RENTAVEX;component/Image/ico_scn_delete.png", UriKind.Relative));
                wp_PreviewImage.Visibility = Visibility.Collapsed;
                wp_PreviewImage1.Visibility = Visibility.Collapsed;

                scanData.VisibleDeleteImage = Visibility.Collapsed;
            }
            else
            {
                Img_button.Source = new BitmapImage(new Uri(@"/RENTAVEX;component/Image/ico_scn_revert.png", UriKind.Relative));
                wp_PreviewImage.Visibility = Visibility.Visible;
                wp_PreviewImage1.Visibility = Visibility.Visible;

                scanData.VisibleDeleteImage = Visibility.Visible;
            }
        }

        /// <summary>
        /// Applies the same visuals as the click version from the page's current flag, without
        /// changing the flag. This suits re-showing a page that becomes current.
        /// </summary>
        private void ReDisplayButtonDeleteInPreviewImageWhenSelected(FileScanData scanData)
        {
            if (scanData.VisibleDeleteImage == Visibility.Collapsed)
            {
                Img_button.Source = new BitmapImage(new Uri(@"/RENTAVEX;component/Image/ico_scn_delete.png", UriKind.Relative));
                wp_PreviewImage.Visibility = Visibility.Collapsed;
                wp_PreviewImage1.Visibility = Visibility.Collapsed;
            }
            else
            {
                Img_button.Source = new BitmapImage(new Uri(@"/RENTAVEX;component/Image/ico_scn_revert.png", UriKind.Relative));
                wp_PreviewImage.Visibility = Visibility.Visible;
                wp_PreviewImage1.Visibility = Visibility.Visible;
            }           
        }

        /// <summary>
        /// Toggles deletion of the current page, then reacts to the new state. The flag must be
        /// flipped first because the check below reads the value after the toggle.
        /// </summary>
        private void btn_deletePrv_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
                this.ReDisplayButtonDeleteInPreviewImageWhenClick(AdjustScanner.ListFileData.Current);

                if (AdjustScanner.ListFileData.Current.VisibleDeleteImage == Visibility.Visible)
                {
                    // The current page's black-and-white enhance setting is kept before the crop
                    // layout and preview data are reset, but only while the enhance expander is
                    // open.
                    if (expanderEnhance.IsExpanded)
                    {
                        m_EnhanceIsBlackAndWhite = AdjustScanner.ListFileData.Current.EnhanceIsBlackAndWhite;
                    }
                    ScanUtils.RemoveCropLayout();
                    ScanUtils.ResetPreviewImageData();
                }
                
                this.CheckSetExpandTemplate();
                // Counts the pages whose flag is Collapsed. The save-each-file option is offered
                // only for a non-OCR file type and more than one such page; for example, with
                // three pages and one toggled to Visible the count is 2 and the checkbox is shown.
                int counts = AdjustScanner.ListFileData.ListData.Where(o => o.VisibleDeleteImage == Visibility.Collapsed).Count();
                var saveFileTypeCurrent = cboFileType.SelectedItem as SaveAsFileType;
                if (saveFileTypeCurrent != null && !saveFileTypeCurrent.IsOCR && counts > 1)
                {
                    chkIsSaveEachFile.Visibility = Visibility.Visible;
                }
                else
                {
                    chkIsSaveEachFile.Visibility = Visibility.Collapsed;
                }
                // Any delete or revert changes the output, so saving, revert and email are all
                // re-enabled.
                ScanUtils.m_ScanUtilsData.IsEnable = true;
                ScanUtils.m_ScanUtilsData.IsRevert = true;
                ScanUtils.m_ScanUtilsData.IsEmail = true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void spl_user_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Nothing happens, not even the overlay, unless CheckEnableClickLogin allows the
            // click.
            if (CheckEnableClickLogin())
            {
                // ShowOrHIdeOverlayUI(true) is signalled before the dialog opens. Every path that does not start
                // the sign-in thread signals ShowOrHIdeOverlayUI(false) below.
                if (ShowOrHIdeOverlayUI != null)
                {
                    ShowOrHIdeOverlayUI(true);
                }

                logIn = new DlgLogIn();
                bool? dialogResult = logIn.ShowDialog();
                // Only a confirmed dialog proceeds; cancel or close falls through to ShowOrHIdeOverlayUI(false).
                if (dialogResult.GetValueOrDefault() && dialogResult.HasValue)
                {
                    // The credentials are checked locally before any thread starts. On failure a
                    // message is shown and the code falls through to hide the overlay.
                    if (!Utility.ValidateEmailAndPassword(logIn.m_Email, logIn.m_Password))
                    {
                        MessageUtils.ShowMessage(MessageUtils.MessageType.OK, string.Empty,
                        LocalizeID.IDS_LOGIN_EMAIL_PASSWORD_INCORRECT, m_Infor.widthWin);
                    }
                    else
                    {
                        // The busy overlay is shown, the save and delete controls are locked, and
                        // revert is turned off before the sign-in thread starts, so the user
                        // cannot act on the page while it runs.
                        ScanUtils.m_ScanUtilsData.Visibility = Visibility.Visible;
                        this.LockControlWhenSaveOrDelete(false);
                        ScanUtils.m_ScanUtilsData.SetIsRevert(false);

                        // The sign-in runs on its own STA thread so the UI stays responsive. The
                        // early return leaves ShowOrHIdeOverlayUI unreset; that is left to the thread's work.
                        m_threadMain = new Thread(new ThreadStart(() => CheckBypassProxy(logIn.m_Email, logIn.m_Password, logIn.m_KeepLogin)));
                        m_threadMain.Name = "DefaultScan/ThreadCheckBypassProxy";
                        m_threadMain.SetApartmentState(ApartmentState.STA);
                        m_threadMain.Start();
                        return;
                    }
                }

                if (ShowOrHIdeOverlayUI != null)
                {
                    ShowOrHIdeOverlayUI(false);
                }
            }
        }

        /// <summary>
        /// Scrolls the settings panel by the raw wheel delta: a delta of 120 moves the offset up
        /// 120 units, and a negative delta moves it down.
        /// </summary>
        private void scrSetting_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            scrSetting.ScrollToVerticalOffset(scrSetting.VerticalOffset - e.Delta);
        }
        #endregion
    }
}
