/*
 * Sets up a WPF page for default and favorite scanning: the constructor localizes labels, builds a
 * DefaultScanCtrl from the passed scan data and attaches handlers to that controller, to the
 * page's own controls and to the static ScanUtils and SaveAsFileCollectionData instances. Static
 * state shared across page instances (ScanUtils data, AdjustScanner.ListFileData,
 * SaveAsFileCollectionData) is cleared on each construction, so a new page starts without earlier
 * scan results. Handlers on the static instances are removed before being added, which keeps a
 * single subscription when the same page registers again. Every method here catches and logs
 * exceptions instead of throwing.
 */
using RENTAVEX.Controller;
using RENTAVEX.Controller.MyAction;
using RENTAVEX.Entity;
using DLDPHIF;
using TELRORIX;
using TELRORIX.Common;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using Point = System.Windows.Point;

namespace RENTAVEX.View
{
    /// <summary>
    /// Interaction logic for DefaultScan.xaml
    /// </summary>
    public partial class DefaultScan : Page, IDash7
    {
        /// <summary>
        /// Obtained through CreateInstance at field initialization, before the constructor body
        /// runs.
        /// </summary>
        private DataMasterList dataMaster = DataMasterList.CreateInstance();
        /// <summary>
        /// Created in the constructor from the scan data; all controller handlers are attached to
        /// this instance.
        /// </summary>
        RENTAVEX.Controller.MyAction.DefaultScanCtrl defaultScanCtrl;
        const double favoriteBrightnessBase = 1000;
        const double favoriteContrastBase = 1000;

        public static event ShowOverlay ShowOrHIdeOverlayUI;

        public event AddNewFavoriteComplete AddNewFavoritecomplete;

        public static event LogOut EventLogOut;

        public event EventCheckProxy EventCheckProxyCompleted;

        public static event EventLoadDocumentHub LoginCompleted;

        public static event ReloadHeightContent EventReloadHeightContent;

        bool m_RGBValueChange = false;

        ControlTemplate DisableExpand;
        ControlTemplate EnabelExpand;

        bool m_EnhanceIsBlackAndWhite = false;
        bool m_CheckSegment = false;
        /// <summary>
        /// Both segment flags are also reset to false in the constructor, before the controller is
        /// created.
        /// </summary>
        bool m_HaveSegment = false;

        TELRORIX.OS_SYSTEM m_OsSystem = TELRORIX.OS_SYSTEM.Win_8;

        ImageInfo imageHeader = ImageInfo.CreateInstance();
        private String LocalPath = string.Empty;
        String Status = string.Empty;
        private Thread m_threadMain;

        MainInfo m_Infor = MainInfo.CreateInstance();

        DlgAlertSave alertSave;

        bool m_IsSaveComplete = true;

        private String m_PassWord = string.Empty;
        bool isClickRestoreDefault = false;
        bool IsLoadForm = true;
        /// <summary>
        /// A login dialog is constructed with every page, whether or not it is shown.
        /// </summary>
        DlgLogIn logIn = new DlgLogIn();

        /// <summary>
        /// Init New DefaultScan UI
        /// </summary>
        /// <param name="scanData"></param>
        public DefaultScan(DataDefaultScan scanData)
        {
            try
            {
                InitializeComponent();
                sldBrightness.Focusable = false;
                sldContrast.Focusable = false;
                // Visibility is read right after InitializeComponent, so it reflects the XAML
                // default: when the password label shows, the file type combo shrinks by 35 (220
                // to 185) and its item width by 30 (195 to 165).
                if (lblPassWord.Visibility == System.Windows.Visibility.Visible)
                {
                    this.cboFileType.Width = 185;
                    this.Item_ComboBox_Width.Width = 165;
                }
                else
                {
                    this.cboFileType.Width = 220;
                    this.Item_ComboBox_Width.Width = 195;
                }
                img_ErrorPassword.ToolTip = LocalizeHelper.Content(LocalizeID.IDS_SAVEOPT_ALERT_BLANK_PASS);
                txttooltips.Text = LocalizeHelper.Content(LocalizeID.IDS_SCAN_INFO_BUSSINESSCARD);
                tglBlankPage.OffLabel = LocalizeHelper.Content(LocalizeID.MSG_OCRSCAN_REMOVEBLANKPAGE_OFF);
                tglBlankPage.OnLabel = LocalizeHelper.Content(LocalizeID.MSG_OCRSCAN_REMOVEBLANKPAGE_ON);
                tglImageEnhance.OffLabel = LocalizeHelper.Content(LocalizeID.MSG_OCRSCANIMAGEENH_OFF);
                tglImageEnhance.OnLabel = LocalizeHelper.Content(LocalizeID.MSG_OCRSCANIMAGEENH_ON);

                // On failure the constructor returns early, leaving defaultScanCtrl null and no
                // handlers attached.
                if (!Initialize())
                {
                    LogCtrl.WritelogError(LogMessage.SET_LANGUAGE_FAIL);
                    return;
                }

                Combine_Intro_Line();

                m_CheckSegment = false;
                m_HaveSegment = false;
                m_PassWord = string.Empty;
                m_OsSystem = VersionWindow.NameOS;

                // Checked and Unchecked share one handler, so it has to read the current check
                // state rather than assume it.
                chkfilter.Checked += new RoutedEventHandler(chkfilter_Checked);
                chkfilter.Unchecked += new RoutedEventHandler(chkfilter_Checked);

                // The page subscribes to its own event, so raising EventCheckProxyCompleted always
                // reaches OnCheckProxyCompleted.
                this.EventCheckProxyCompleted += new EventCheckProxy(OnCheckProxyCompleted);

                // Must precede RegisterEventDefaultScanController, which dereferences this field.
                defaultScanCtrl = new RENTAVEX.Controller.MyAction.DefaultScanCtrl(scanData);

                RENTAVEX.Controller.MyAction.SaveAsFileCollectionData.IsLoadVcard = false;
                // The file type list is static and outlives pages, so it is reset here before
                // cboFileType is bound to it.
                RENTAVEX.Controller.MyAction.SaveAsFileCollectionData.Reset();

                RegisterEventDefaultScanController();
                RegisterDefaultScanEvent();
                // Leaves the resize, page size and preview list selection handlers detached; they
                // fire only once RegisterControllerEvent is called.
                UnRegisterControllerEvent();
                RegisterScanUtilEvent();

                // Clears static scan data left by a previous page so results do not carry over.
                RENTAVEX.Controller.MyAction.ScanUtils.ClearData();
                RENTAVEX.Controller.MyAction.ScanUtils.m_ScanUtilsData.Reset();
                RENTAVEX.Controller.MyAction.AdjustScanner.ListFileData.Clear();

                SetDataContext();

                // The title becomes the favorite's name only in favorite mode and only when
                // settings data exists; otherwise the XAML title stays.
                if (scanData.SettingsData != null && scanData.Mode == DEFAULT_SCAN_MODE.FAVORITE_SCAN)
                {
                    IDS_DEFAULTSCAN_TITLE.Text = scanData.SettingsData.ScanSettingName;
                }

                tbl_printername.Text = defaultScanCtrl.m_ScanData.Scanner.Name;

                // Copies the page title, including a favorite name set above, to the window-level
                // title.
                SwitchPage.Current.Title = IDS_DEFAULTSCAN_TITLE.Text.ToString();
            }
            catch (Exception ex)
            {
                // The exception is logged, not rethrown, so a failure partway leaves a partly
                // initialized page.
                LogCtrl.WritelogError(ex); ;
            }
        }

        void RegisterEventDefaultScanController()
        {
            try
            {
                // Attached with += only; since each page creates its own controller, these
                // subscriptions start fresh per page.
                defaultScanCtrl.GetScanSettingsCompleted += new Controller.MyAction.DefaultScanCtrl.ScanCompleteDelegate(defaultScanCtrl_GetScanSettingsCompleted);
                defaultScanCtrl.GetListImageCompleted += new Controller.MyAction.DefaultScanCtrl.ScanCompleteDelegate(defaultScanCtrl_LoadImagecompleted);
                defaultScanCtrl.SaveImgComplete += new Controller.MyAction.DefaultScanCtrl.SaveImageComplete(DefaultScanCtrl_SaveImgComplete);
                defaultScanCtrl.ScanCompleted += new Controller.MyAction.DefaultScanCtrl.ScanCompleteDelegate(DefaultScanCtrl_ScanCompleted);
                defaultScanCtrl.FirstScanCompleted += new Controller.MyAction.DefaultScanCtrl.ScanCompleteDelegate(defaultScanCtrl_FirstScanCompleted);
                defaultScanCtrl.GetServicesComplete += new Controller.MyAction.DefaultScanCtrl.GetServiceCompleteDelegate(DefaultScanCtrl_GetServicesComplete);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex); ;
            }
        }

        void UnRegisterEventInStaticClass()
        {
            try
            {
                // Removing with a new delegate works because delegate equality compares target and
                // method, so this detaches this page's handler from the static instance.
                RENTAVEX.Controller.MyAction.SaveAsFileCollectionData.Instance.OnCreateOCRComplete -= new Controller.MyAction.SaveAsFileCollectionData.CompleteDelegate(Instance_OnCreateOCRComplete);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex); ;
            }
        }

        void RegisterEventInStaticClass()
        {
            try
            {
                // The static instance holds a reference to this page through the handler until it
                // is removed again.
                RENTAVEX.Controller.MyAction.SaveAsFileCollectionData.Instance.OnCreateOCRComplete += new Controller.MyAction.SaveAsFileCollectionData.CompleteDelegate(Instance_OnCreateOCRComplete);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex); ;
            }
        }

        void RegisterDefaultScanEvent()
        {
            try
            {
                this.Loaded += new RoutedEventHandler(EventFormLoaded);
                // Both crop text boxes share the same focus handlers.
                cropWith.GotFocus += new RoutedEventHandler(TextBoxGotFocus);
                cropHeight.GotFocus += new RoutedEventHandler(TextBoxGotFocus);
                cropWith.LostFocus += new RoutedEventHandler(TextBoxLostFocus);
                cropHeight.LostFocus += new RoutedEventHandler(TextBoxLostFocus);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex); ;
            }
        }

        void UnRegisterControllerEvent()
        {
            try
            {
                // Removing a handler that was never attached does nothing, so this is harmless on
                // a fresh page.
                cboResize.SelectionChanged -= new SelectionChangedEventHandler(cboResize_SelectionChanged);
                cboPagesSize.SelectionChanged -= new SelectionChangedEventHandler(cboPagesSize_SelectionChanged);

                lstPreviewImage.SelectionChanged -= new SelectionChangedEventHandler(lstPreviewImage_SelectionChanged);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex); ;
            }
        }

        void RegisterControllerEvent()
        {
            try
            {
                // Calling this twice without UnRegisterControllerEvent in between would attach
                // each handler twice.
                cboResize.SelectionChanged += new SelectionChangedEventHandler(cboResize_SelectionChanged);
                cboPagesSize.SelectionChanged += new SelectionChangedEventHandler(cboPagesSize_SelectionChanged);

                lstPreviewImage.SelectionChanged += new SelectionChangedEventHandler(lstPreviewImage_SelectionChanged);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex); ;
            }
        }

        void RegisterScanUtilEvent()
        {
            try
            {
                // Removing first and then adding keeps exactly one subscription per handler from
                // this page, even if this method runs more than once.
                RENTAVEX.Controller.MyAction.ScanUtils.Instance.EnhanceCompleted -= new ScanUtils.CompleteDelegate(ScanUtils_EnhanceCompleted);
                RENTAVEX.Controller.MyAction.ScanUtils.Instance.RotateCompleted -= new ScanUtils.CompleteDelegate(ScanUtils_RotateCompleted);
                RENTAVEX.Controller.MyAction.ScanUtils.Instance.SaveTempImageCompleted -= new ScanUtils.CompleteDelegate(ScanUtils_SaveTempImageCompleted);
                
                RENTAVEX.Controller.MyAction.ScanUtils.Instance.EnhanceCompleted += new ScanUtils.CompleteDelegate(ScanUtils_EnhanceCompleted);
                RENTAVEX.Controller.MyAction.ScanUtils.Instance.RotateCompleted += new ScanUtils.CompleteDelegate(ScanUtils_RotateCompleted);
                RENTAVEX.Controller.MyAction.ScanUtils.Instance.SaveTempImageCompleted += new ScanUtils.CompleteDelegate(ScanUtils_SaveTempImageCompleted);
               
                RENTAVEX.Controller.MyAction.SaveAsFileCollectionData.Instance.OnCreateOCRComplete -= new Controller.MyAction.SaveAsFileCollectionData.CompleteDelegate(Instance_OnCreateOCRComplete);

                // cboFileType is bound to the static list while this page's OCR handler is
                // detached, and the handler is attached only afterwards.
                cboFileType.ItemsSource = RENTAVEX.Controller.MyAction.SaveAsFileCollectionData.ListData;

                RENTAVEX.Controller.MyAction.SaveAsFileCollectionData.Instance.OnCreateOCRComplete += new Controller.MyAction.SaveAsFileCollectionData.CompleteDelegate(Instance_OnCreateOCRComplete);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex); ;
            }
        }
    }
}
