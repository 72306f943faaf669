/*
 * Drives a page that finds the installed scanners, shows the default one, and lists the user's
 * favorite scan actions for it. The constructor hides every state panel, binds the list to the
 * controller's data and asks the controller for scanners. The controller reports progress through
 * m_myAction_AddNewFavoritecomplete, which moves the work onto the UI thread and picks the panel
 * to show, sets the default scanner and starts loading favorites on a worker thread. Clicking the
 * default scanner or a favorite connects the device and opens the scan page, reusing the current
 * form when the scanner and setting name are unchanged. SetScannerDefaultInView stores the default
 * scanner in m_DataMaster and loads that model's plugins; the plugins get this page as "Base" and
 * read scanner data back through GetObjectsFromBase.
 */
using RENTAVEX.Common;
using RENTAVEX.Controller.MyAction;
using RENTAVEX.Entity;
using DLDPHIF;
using TELRORIX;
using TELRORIX.Common;
using TELRORIX.Entity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;

namespace RENTAVEX.View
{
    /// <summary>
    /// Interaction logic for MyActions.xaml
    /// </summary>
    public partial class MyActions : Page, IDash7, IBase
    {
        #region [ Define variable ]

        #region " Variables "
        /// <summary>
        /// Holds the IsDelete variable.
        /// </summary>
        private bool IsDelete = false;
        #endregion
        /// <summary>
        /// Holds the instance of PluginManager class.
        /// </summary>
        private RENTAVEX.Common.PluginManager m_Plugin = RENTAVEX.Common.PluginManager.Instance;

        /// <summary>
        /// Holds the isInit variable
        /// </summary>
        public bool m_IsInit = true;

        /// <summary>
        /// Holds the instance of MyActionCtrl class.
        /// </summary>
        public MyActionCtrl m_myAction = new MyActionCtrl();

        /// <summary>
        /// Holds the instance of DataMasterList class.
        /// </summary>
        DataMasterList m_DataMaster = DataMasterList.CreateInstance();

        /// <summary>
        /// Holds the isBusy variable
        /// </summary>
        public bool m_IsScan;

        /// <summary>
        /// Holds the instance of MainInfo class.
        /// </summary>
        MainInfo mainInfor = MainInfo.CreateInstance();

        /// <summary>
        /// Holds the instance of SettingSBM class.
        /// </summary>
        SettingSBM FrmSBM;

        /// <summary>
        /// Holds the lstPlugin variable
        /// </summary>
        private List<IPlugin> lstPlugin = new List<IPlugin>();

        #region [ Events ]
        /// <summary>
        /// Occurs when on overlay
        /// </summary>
        public static event ShowOrHideOverLay EventShowOrHideOverlay;

        /// <summary>
        /// Occurs when default scan complete
        /// </summary>
        public event GetDefaultScanComplete DefaultScanComplete;

        /// <summary>
        /// Occurs when load favorite display error
        /// </summary>
        public event LoadFavoriteDisplayError EventLoadFavoriteDisplayError;


        #endregion

        #region [ Delegate ]
        /// <summary>
        /// Represents the delegate of overlay
        /// </summary>
        /// <param name="Show">
        /// true: display overlay, false: close overlay
        /// </param>
        #endregion
        public delegate void ShowOrHideOverLay(bool Show);

        #region [ Delegate ]
        /// <summary>
        /// Represents the delegate of scan
        /// </summary>
        /// <param name="status"> 
        /// true: display tool bar, false: hide tool bar
        /// </param>
        #endregion
        public delegate void GetDefaultScanComplete(bool status);

        #region [ Delegate ]

        /// <summary>
        /// Handlers get an empty error text when the state is SYNC_SUCESS; otherwise they get a
        /// localized message that depends on whether the failure was a delete error.
        /// </summary>
        public delegate void LoadFavoriteDisplayError(USER_PROFILES_STATE state, string error);
        #endregion


        /// <summary>
        /// Holds the appSetting variable
        /// </summary>
        TELRORIX.Entity.AppSettings m_AppSettings = TELRORIX.Entity.AppSettings.CreateInstance();

        /// <summary>
        /// Holds the isLoginState variable
        /// </summary>
        private bool m_IsLoginState = false;

        /// <summary>
        /// Holds the name variable
        /// </summary>
        String name = String.Empty;

        /// <summary>
        /// Holds the isInitialize variable
        /// </summary>
        private bool isInitialize;

        /// <summary>
        ///  Specifies the plugin path
        /// </summary>
        [Import()]
        private IPlugin Plugin { get; set; }

        #endregion [ Define variable ]



        /// <summary>
        /// Initializes a new instance of the Page.
        /// </summary>
        public MyActions()
        {
            // Must run first, because every later line reads named controls that it creates.
            InitializeComponent();

            // If localization fails the constructor stops here. isInitialize stays false, so
            // Refresh does nothing, no controller or Loaded handler is attached and no scanner
            // lookup starts.
            if (!Initialize())
            {
                LogCtrl.WritelogError(LogMessage.SET_LANGUAGE_FAIL);
                return;
            }

            // Refresh checks this flag, so it only acts on a page that finished construction.
            isInitialize = true;
            m_IsScan = false;

            // Subscribed before GetScanner at the end of the constructor, so the scanner lookup
            // results reach this page.
            m_myAction.AddNewFavoritecomplete += new RENTAVEX.Controller.MyAction.MyActionCtrl.AddNewFavoriteComplete(m_myAction_AddNewFavoritecomplete);
            Loaded += new RoutedEventHandler(OnLoaded);

            // All state panels start collapsed; the controller callbacks later reveal whichever
            // one applies.
            stkDefaultScan.Visibility = Visibility.Collapsed;
            stkNotScaner.Visibility = Visibility.Collapsed;
            IDS_ACTIONCHANGE.Visibility = Visibility.Collapsed;
            scrFavoriteSetting.Visibility = Visibility.Collapsed;
            scrNoAction.Visibility = Visibility.Collapsed;
            grdError.Visibility = Visibility.Collapsed;
            // The handler and the favorites list both read the same m_Data object, so the list
            // reflects what the controller loads into it.
            Lst_MyAction.DataContext = m_myAction.m_Data;
            m_myAction.GetScanner();
        }

        /// <summary>
        /// Reloads when on loaded
        /// </summary>
        /// <param name="sender"> Send arguments </param>
        /// <param name="e"> Event arguments</param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // When m_IsInit is false, this load only records the current login state and sets the
            // flag. No reload happens on that pass.
            if (!this.m_IsInit)
            {

                this.m_IsInit = true;
                this.m_IsLoginState = m_AppSettings.StatusLogin;
                return;
            }

            // Reloads only on a change from logged out to logged in. Example: m_IsLoginState false
            // and StatusLogin true triggers ReLoadFavorite; the reverse change does nothing.
            if (this.m_IsLoginState != m_AppSettings.StatusLogin && m_AppSettings.StatusLogin)
            {
                this.ReLoadFavorite();
            }
        }

        /// <summary>
        /// Adds when add new favorite complete
        /// </summary>
        /// <param name="code"> Value of code</param>
        /// <param name="state"> Value of code</param>
        void m_myAction_AddNewFavoritecomplete(int code, USER_PROFILES_STATE state)
        {
            // The controller may call this from worker threads, such as the favorites loader
            // started by LoadFavoritesFile. All control updates are therefore queued to the
            // dispatcher with BeginInvoke and run later on the UI thread.
            this.Dispatcher.BeginInvoke(new ThreadStart(
                () =>
                {
                    try
                    {
                        switch (code)
                        {
                            case (int)MYACTION_MODE.ADD_NEW_FAVOURITE_ITEM:
                                // The favorites list is revealed as soon as at least one item
                                // exists, replacing the empty-state panel.
                                if (m_myAction.m_Data.ItemFavorites.Count > 0)
                                {
                                    scrFavoriteSetting.Visibility = Visibility.Visible;
                                    scrNoAction.Visibility = Visibility.Collapsed;
                                }
                                break;
                            case (int)MYACTION_MODE.ADD_NEW_FAVORITE_ITEM_COMPLETE:
                                // Ends the busy state that LoadFavoritesFile, ReLoadFavorite or a
                                // delete started, hiding the ring and re-enabling the list.
                                this.DisplayControlLoadFavorite(false);
                                string error = String.Empty;
                                // error stays empty on SYNC_SUCESS; any other state picks one of
                                // two localized messages.
                                if (state != USER_PROFILES_STATE.SYNC_SUCESS)
                                {
                                    if (state == USER_PROFILES_STATE.SYNC_DELETE_ERROR)
                                    {
                                        error = LocalizeHelper.Content(LocalizeID.IDS_FAILD_DELETE_LOAD_FAVOR);
                                    }
                                    else
                                    {
                                        error = LocalizeHelper.Content(LocalizeID.IDS_FAILD_LOAD_FAVOR);
                                    }
                                }

                                // Raised on success as well, with the empty error text, so
                                // listeners learn the final state every time.
                                if (this.EventLoadFavoriteDisplayError != null)
                                {
                                    this.EventLoadFavoriteDisplayError(state, error);
                                }

                                if (m_myAction.m_Data.ItemFavorites.Count == 0)
                                {
                                    // Cleared first so that repeated completions do not append the
                                    // message twice.
                                    this.tblNoAction.Inlines.Clear();

                                    scrFavoriteSetting.Visibility = Visibility.Collapsed;
                                    scrNoAction.Visibility = Visibility.Visible;

                                    // The localized text is split on '|'. Even pieces are plain
                                    // and odd pieces are bold: "A|B|C" gives A plain, B bold, C
                                    // plain. Text without '|' yields one piece, and the block is
                                    // left empty.
                                    String[] arrayString = LocalizeHelper.Content(Constant.MYACTION_NO_ITEM_FAVORITE).Split('|');

                                    if (arrayString.Count() > 1)
                                    {
                                        Run run;
                                        Run runBold;
                                        for (int i = 0; i < arrayString.Count(); i++)
                                        {
                                            if (i % 2 == 0)
                                            {
                                                run = new Run();
                                                run.Text = Convert.ToString(arrayString[i]);
                                                this.tblNoAction.Inlines.Add(run);
                                            }
                                            else
                                            {
                                                runBold = new Run();
                                                runBold.FontWeight = FontWeights.Bold;
                                                runBold.Text = Convert.ToString(arrayString[i]);
                                                this.tblNoAction.Inlines.Add(runBold);
                                            }
                                        }
                                    }
                                }
                                break;
                            case (int)MYACTION_MODE.CREATE_NEW_SCANCATION:

                                // The no-scanner and empty panels are hidden only when the scan
                                // list actually has entries.
                                if (m_myAction.m_Data.m_ScanList.Count > 0)
                                {
                                    this.stkNotScaner.Visibility = Visibility.Collapsed;
                                    scrNoAction.Visibility = Visibility.Collapsed;
                                    this.m_IsScan = true;
                                }
                                break;
                            case (int)MYACTION_MODE.GET_SCANNER_COMPLETE:

                                // Marked complete before branching, so the flag is set whether or
                                // not any scanner was found.
                                m_myAction.m_Data.IsLoadScannerComplete = true;

                                // No scannner
                                if (m_myAction.m_Data.m_ScanList.Count == 0)
                                {
                                    // With no scanners, the not-installed message is the only
                                    // panel left visible, and scanning is flagged as unavailable.
                                    this.m_IsScan = false;
                                    this.stkNotScaner.Visibility = Visibility.Visible;
                                    scrNoAction.Visibility = Visibility.Collapsed;
                                    this.IDS_ACTIONCHANGE.Visibility = Visibility.Collapsed;
                                    scrFavoriteSetting.Visibility = Visibility.Collapsed;
                                    this.tblMesageNotScaner.Text = LocalizeHelper.Content(Constant.MYACTION_NO_SCANNER_INSTALL);
                                    // Cleared so that the plugin requests reading m_DefaultScanner
                                    // see no scanner. Those requests need a default scanner to be
                                    // set.
                                    m_DataMaster.m_DefaultScanner = null;
                                }
                                else
                                {
                                    // A single scanner leaves nothing to switch to, so the change
                                    // link stays hidden.
                                    if (m_myAction.m_Data.m_ScanList.Count == 1)
                                    {
                                        this.IDS_ACTIONCHANGE.Visibility = Visibility.Collapsed;
                                    }
                                    // Default scanner
                                    if (m_myAction.GetScannerDefault() == true)
                                    {
                                        // Shows the scanner, stores it as
                                        // m_DataMaster.m_DefaultScanner and loads its plugins. The
                                        // store must happen before the plugin support checks,
                                        // which read its Id.
                                        this.SetScannerDefaultInView(m_myAction.m_Data.CurrentSccanner);

                                        //If user log-in, MyAction will load favorites file after login is done.
                                        if (Login.m_WaitLogin == false)
                                        {
                                            // LoadFavoritesFile itself also returns early if
                                            // favorites are busy or no current scanner is set.
                                            this.LoadFavoritesFile();
                                        }
                                    }

                                    // Set whenever scanners exist, even if GetScannerDefault found
                                    // no default.
                                    this.m_IsScan = true;

                                    m_myAction.ChangeIconScanner();
                                }

                                // Listeners receive the m_IsScan value computed above: false with
                                // no scanners, true otherwise.
                                if (this.DefaultScanComplete != null)
                                {
                                    this.DefaultScanComplete(this.m_IsScan);
                                }
                                break;
                            case 5:
                                this.imgIcon.Source = m_myAction.m_Data.CurrentSccanner.Icon;
                                break;
                            default:
                                break;
                        }
                    }
                    catch (Exception exc)
                    {
                        // If any case throws, DefaultScanComplete is still raised with whatever
                        // m_IsScan holds at that moment, and the exception is logged.
                        if (this.DefaultScanComplete != null)
                        {
                            this.DefaultScanComplete(this.m_IsScan);
                        }
                        LogCtrl.WritelogError(exc);
                    }
                }), null);
        }

        #region [ Use For JAG Interface ]

        #region [ MultiLanguage ]
        /// <summary>
        /// Initialize language
        /// </summary>
        /// <returns>
        /// true if language is suitable, false if failed
        /// </returns>
        #endregion
        public bool Initialize()
        {
            // The constructor aborts its setup when this returns false.
            return Utility.MultiLanguage(this);
        }
        #endregion

        #region [ Use For PVLC550LSB Except JAG ]

        /// <summary>
        /// Sets the ovelay for UI
        /// </summary>
        /// <param name="value"> Value of overlay</param>
        private void SetOverLayUI(bool value)
        {
            // EventShowOrHideOverlay is static, so every MyActions instance signals the same
            // subscribers. It is null when nobody has subscribed.
            if (EventShowOrHideOverlay != null)
            {
                EventShowOrHideOverlay(value);
            }
        }

        /// <summary>
        /// Loads the favorites file
        /// </summary>
        private void LoadFavoritesFile()
        {
            try
            {
                // Skips loading while the favorites utility is busy or no scanner is selected. In
                // that case the busy ring is never shown.
                if (CYMERELFavoriteSettingsUtils.Instance.IsBusy || m_myAction.m_Data.CurrentSccanner == null)
                {
                    return;
                }

                // Shown before the thread starts. It is hidden again in the
                // ADD_NEW_FAVORITE_ITEM_COMPLETE case of the controller callback.
                DisplayControlLoadFavorite(true);

                ThreadStart thread = new ThreadStart(
                    () =>
                    {
                        this.m_myAction.LoadItemsFavoriteAc();
                    });
                // LoadItemsFavoriteAc runs off the UI thread; its results come back through
                // m_myAction_AddNewFavoritecomplete.
                new Thread(thread) { Name = "Load favorites" }.Start();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Displays the controll load favorite
        /// </summary>
        /// <param name="isLoad"> Value of isload </param>
        private void DisplayControlLoadFavorite(bool isLoad)
        {
            try
            {

                // Passing true shows the ring and disables the list at half opacity; passing false
                // reverses both.
                this.prgRingAct.Visibility = isLoad ? Visibility.Visible : Visibility.Collapsed;
                scrFavoriteSetting.IsEnabled = isLoad ? false : true;
                scrFavoriteSetting.Opacity = isLoad ? 0.5 : 1;

                // Hide error of wia
                if (isLoad)
                {
                    // The error panel is only hidden when loading starts; finishing does not show
                    // it again.
                    grdError.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Locks the ListFavorite
        /// </summary>
        public void LockListFavorite()
        {
            // When nobody is logged in, OCR favorites are disabled, dimmed to "0.5" and given a
            // login-required tooltip. After login they are restored. Non-OCR favorites are never
            // touched.
            if (!TELRORIX.Entity.AppSettings.CreateInstance().StatusLogin)
            {
                // ToList takes a snapshot first, and ForEach then runs over that copy.
                this.m_myAction.m_Data.ItemFavorites.Where(o => o.IsOCR).ToList().ForEach(o =>
                {
                    o.IsEnable = false;
                    o.csc_Opacity = "0.5";
                    o.csc_ToolTip = LocalizeHelper.Content(LocalizeID.MSG_LOGIN_REQUIRED_CONTENT);
                });
            }
            else
            {
                this.m_myAction.m_Data.ItemFavorites.Where(o => o.IsOCR).ToList().ForEach(o =>
                {
                    o.IsEnable = true;
                    o.csc_Opacity = "1";
                    o.csc_ToolTip = null;
                });
            }


        }
        #endregion

        #region [ Use For PVLC550LSB ]
        

        #region [ Refresh ]
        /// <summary>
        /// Refreshes the data.
        /// </summary>
        #endregion
        public void Refresh()
        {
            // Does nothing if the constructor returned early after a localization failure.
            if (this.isInitialize == true)
            {
                // Clears both scanner and action data, so the following GetScanner starts from
                // empty lists.
                m_myAction.m_Data.Clear(MYACTION_MODE.SCANNER_CHANGE);
                m_myAction.m_Data.Clear(MYACTION_MODE.ACTION_CHANGE);
                this.m_IsScan = false;
                this.stkDefaultScan.Visibility = Visibility.Collapsed;
                this.stkNotScaner.Visibility = Visibility.Collapsed;
                this.IDS_ACTIONCHANGE.Visibility = Visibility.Collapsed;
                this.scrFavoriteSetting.Visibility = Visibility.Collapsed;
                this.scrNoAction.Visibility = Visibility.Collapsed;
                grdError.Visibility = Visibility.Collapsed;
                m_myAction.m_Data.IsLoadIconSCanner = false;
                // Restarts the same flow as the constructor, which ends in the
                // GET_SCANNER_COMPLETE case of the callback.
                m_myAction.GetScanner();
            }
        }

        #region [ LockPage ]
        /// <summary>
        /// Locks the page.
        /// </summary>
        /// <param name="isEnabled"> To check current mode</param>
        #endregion
        public void LockPage(bool isEnabled)
        {
            // Disabling also dims the whole page to half opacity.
            this.IsEnabled = isEnabled;
            this.Opacity = isEnabled ? 1 : 0.5;
        }
        #endregion [ Use For PVLC550LSB ]

        #region [ Use For FAX authentication ]
        /// <summary>
        /// Reloads the favorites.
        /// </summary>
        #endregion
        public void ReLoadFavorite()
        {
            // Same guard as LoadFavoritesFile: nothing happens while busy or without a current
            // scanner.
            if (CYMERELFavoriteSettingsUtils.Instance.IsBusy || m_myAction.m_Data.CurrentSccanner == null)
            {
                return;
            }

            // Recorded only after the guard passes. If the guard returns, the old state remains,
            // so a later OnLoaded can trigger the reload again.
            this.m_IsLoginState = m_AppSettings.StatusLogin;

            this.DisplayControlLoadFavorite(true);
            ThreadStart thread = new ThreadStart(
                    () =>
                    {
                        this.m_myAction.LoadItemsFavoriteAc();
                    });
            // The favorites load runs on a worker thread; completion arrives through the
            // controller callback.
            new Thread(thread) { Name = "GetImage" }.Start();

        }

        #region [ Events ]

        #region [ DisplayChildWindow ]
        /// <summary>
        /// Events of control
        /// </summary>
        /// <param name="sender"> Send arguments</param>
        /// <param name="e"> Event arguments </param>
        #endregion
        private void tblChange_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only the list is null-checked here. CurrentSccanner is dereferenced next and
                // must be set.
                if (m_myAction.m_Data.m_ScanList != null)
                {
                    PrinterOrScannerSel sel = new PrinterOrScannerSel(TIT_SETTING.IDS_CHANSCN_TITLE.ToString());

                    // The dialog only opens when the current scanner has both an Id and a Name.
                    if (!String.IsNullOrEmpty(m_myAction.m_Data.CurrentSccanner.Id) && !String.IsNullOrEmpty(m_myAction.m_Data.CurrentSccanner.Name))
                    {
                        // The current scanner is left out of the choices. Example: scanners A, B
                        // and C with B current gives a dialog listing A and C.
                        sel.ScannerList = m_myAction.m_Data.m_ScanList.Where(m => m.Id != m_myAction.m_Data.CurrentSccanner.Id).ToList();

                        var default_scan_log = String.Concat(m_myAction.m_Data.CurrentSccanner.Id, Constant.BREAK_LINE);
                        var list_scanner_log = String.Concat("                                         INFOR: list scanner:", m_myAction.m_Data.m_ScanList.Count, Constant.BREAK_LINE);
                        var list_shower_scanner_log = String.Concat("                                         INFOR: list scanner show:", sel.ScannerList.Count);
                        var log = String.Format("Default scanner: {0}{1}{2}", default_scan_log, list_scanner_log, list_shower_scanner_log);

                        LogCtrl.WritelogInfo(log);
                        // The overlay covers the page while the modal dialog is open. ShowDialog
                        // blocks until the dialog closes.
                        SetOverLayUI(true);
                        sel.Owner = SwitchPage.Current.mainWindow;
                        sel.ShowInTaskbar = false;
                        sel.ShowDialog();
                        SetOverLayUI(false);

                        // DialogResult is nullable; only an explicit true applies the selection.
                        if (sel.DialogResult != null && (bool)(sel.DialogResult))
                        {
                            m_myAction.m_Data.CurrentSccanner = null;
                            Scanner newScan = sel.scanerDefaultSelected;
                            m_myAction.m_Data.CurrentSccanner = newScan;

                            // The new choice is saved through the controller first, then shown.
                            // SetScannerDefaultInView also reloads plugins for the new model.
                            m_myAction.SetScannerDefault(m_myAction.m_Data.CurrentSccanner);

                            // set icon and text for scanner
                            SetScannerDefaultInView(m_myAction.m_Data.CurrentSccanner);
                        }
                    }
                }
            }
            catch (InvalidOperationException ex)
            {
                LogCtrl.WritelogError(ex);
                SetOverLayUI(false);
            }
        }

        #region [ SetScannerDefaultInView ]
        /// <summary>
        /// Sets the default scanner inview.
        /// </summary>
        /// <param name="scanner"> Send scanner default value</param>
        #endregion
        private void SetScannerDefaultInView(Scanner scanner)
        {
            try
            {
                // A null scanner only clears the shared default scanner; the view is left
                // unchanged.
                if (scanner != null)
                {
                    this.stkDefaultScan.Visibility = Visibility.Visible;
                    tblPrinterName.Text = scanner.Name;
                    name = scanner.Name;
                    imgIcon.Source = scanner.Icon;

                    // Shared state that GetObjectsFromBase and CreateRequestIsSupport read on
                    // behalf of plugins.
                    m_DataMaster.m_DefaultScanner = scanner;

                    // The change link appears only when there is another scanner to pick.
                    if (m_myAction.m_Data.m_ScanList.Count > 1)
                    {
                        this.IDS_ACTIONCHANGE.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        this.IDS_ACTIONCHANGE.Visibility = Visibility.Collapsed;
                    }

                    // Replaces the field with this model's plugins; CallSBMForm later registers
                    // from this list.
                    lstPlugin = this.LoadPlugin(scanner.SysOName);
                    // The settings icon shows if at least one loaded plugin reports support for
                    // the current device Id.
                    this.IDS_MYACTION_SCAN_SETTING.Visibility = CheckPlugInSupport(lstPlugin) ? Visibility.Visible : Visibility.Collapsed;
                }
                else
                {
                    m_DataMaster.m_DefaultScanner = null;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        #region [ btnDelete_MouseDown ]
        /// <summary>
        /// Events of delete
        /// </summary>
        /// <param name="sender"> Send arguments </param>
        /// <param name="e"> Event arguments</param>
        #endregion
        public void btnDelete_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // This flag is read and cleared by stpFavoriteItem_MouseDown, which then treats the
            // click as a delete instead of a scan.
            this.IsDelete = true;
        }

        #region [ stkDefaultScan_MouseLeftButtonDown ]
        /// <summary>
        /// Mouse left click events
        /// </summary>
        /// <param name="sender"> Send arguments </param>
        /// <param name="e"> Event arguments </param>
        #endregion
        private void stkDefaultScan_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The worker thread only queues work back to the dispatcher. The connect and page
                // switch below therefore run on the UI thread.
                ThreadStart thread = new ThreadStart(
                    () =>
                    {
                        try
                        {
                            this.Dispatcher.BeginInvoke(new ThreadStart(
                               () =>
                               {
                                   if (m_myAction.m_Data.CurrentSccanner == null)
                                   {
                                       return;
                                   }

                                   // In this code path SCANERRORCODE.WIA is the value that allows
                                   // scanning; every other result is shown as an error.
                                   SCANERRORCODE error = m_myAction.ConnectDevice(m_myAction.m_Data.CurrentSccanner.DeviceInfor);
                                   if (error != SCANERRORCODE.WIA)
                                   {
                                       this.ShowErrorCode((int)error);
                                   }
                                   else
                                   {
                                       if (error == SCANERRORCODE.WIA)
                                       {
                                           // A new scan form is built when the scanner Id differs
                                           // from the current scan's Id, when the setting name
                                           // differs, or when no file data is listed. Otherwise
                                           // the existing scan form is reopened.
                                           if (!m_myAction.m_Data.CurrentSccanner.Id.Equals(DataDefaultScan.CurrentScanID())
                                               || !DefaultScanSetting.Instance.ScanSettingName.Equals(DataDefaultScan.CurrentScanName())
                                               || RENTAVEX.Controller.MyAction.AdjustScanner.ListFileData.ListData.Count == 0)
                                           {
                                               LogCtrl.WritelogDebug(LogMessage.DEFAULT_SCAN_CREATE_NEW_FORM);

                                               DataDefaultScan model = new DataDefaultScan();
                                               model.Scanner = m_myAction.m_Data.CurrentSccanner;
                                               model.Mode = DEFAULT_SCAN_MODE.DEFAULT_SCAN;
                                               model.IsLogin = TELRORIX.Entity.AppSettings.CreateInstance().StatusLogin;
                                               // The default scan takes its settings from
                                               // MapItemFavoriteToDefault, and the login state is
                                               // captured when the model is built.
                                               model.SettingsData = m_myAction.MapItemFavoriteToDefault();

                                               SwitchPage.Current.SwitchDefaultScanner(model);
                                           }
                                           else
                                           {
                                               SwitchPage.Current.ForwardDefaultScan();
                                           }
                                       }
                                   }
                               }), null);
                        }
                        catch (Exception ex)
                        {
                            LogCtrl.WritelogError(ex);
                        }
                    });
                // Named so the worker thread can be identified by name in debugging tools.
                new Thread(thread) { Name = "threadDisplayDefaultScan" }.Start();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        #region [ Display_stpFavoriteItem_MouseDown ]
        /// <summary>
        /// Favoriete scanning event
        /// </summary>
        /// <param name="sender"> Send arguments </param>
        /// <param name="e"> Event arguments</param>
        #endregion
        private void stpFavoriteItem_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // In delete mode the click removes the selected favorite instead of scanning with
                // it.
                if (this.IsDelete)
                {
                    #region Delete Favorite

                    // The favorite comes from the list's SelectedItem, not from the sender.
                    var item = (ScanFavoriteAction)Lst_MyAction.SelectedItem;

                    if (item != null)
                    {
                        // ShowMsgDelete
                        var text_msg_delete = String.Format(LocalizeHelper.Content(MessageID.IDS_CONFIRM_DELETE_FAVORITE), item.DisplayName);

                        // Answering No clears the flag and leaves the favorite in place.
                        var msg_result_delete = MessageUtils.ShowMessageWithContent(MessageUtils.MessageType.YesNo, String.Empty, text_msg_delete, mainInfor.widthWin);
                        if (msg_result_delete == MessageUtils.MessageResult.No)
                        {
                            this.IsDelete = false;
                            return;
                        }
                    }

                    // With no selected item, nothing is deleted, but the flag is still cleared
                    // below.
                    if (item != null)
                    {
                        // The busy ring stays until DisplayControlLoadFavorite(false) runs, which
                        // this page does in the ADD_NEW_FAVORITE_ITEM_COMPLETE case.
                        DisplayControlLoadFavorite(true);
                        m_myAction.DeleteItemInListAction(item);
                    }

                    this.IsDelete = false;
                    #endregion
                }
                else
                {
                    // Scan path: connects and opens the scan page with the selected favorite's
                    // settings.
                    ThreadStart thread = new ThreadStart(
                        () =>
                        {
                            try
                            {
                                this.Dispatcher.BeginInvoke(new ThreadStart(
                                    () =>
                                    {
                                        if (m_myAction.m_Data.CurrentSccanner == null)
                                        {
                                            return;
                                        }

                                        // The selection is read when the queued action runs on the
                                        // UI thread.
                                        var currentSelectItem = (ScanFavoriteAction)Lst_MyAction.SelectedItem;

                                        if (currentSelectItem != null)
                                        {
                                            SCANERRORCODE error = m_myAction.ConnectDevice(m_myAction.m_Data.CurrentSccanner.DeviceInfor);
                                            if (error != SCANERRORCODE.WIA)
                                            {
                                                this.ShowErrorCode((int)error);
                                            }
                                            else
                                            {
                                                if (error == SCANERRORCODE.WIA)
                                                {
                                                    RENTAVEX.Common.ScanFavortiteItem curItem = currentSelectItem.ScanFavortiteData;
                                                    // Unlike the default scan, this compares the
                                                    // favorite's own ScanSettingName with the current
                                                    // scan's name before deciding whether to reuse the
                                                    // form.
                                                    if (!m_myAction.m_Data.CurrentSccanner.Id.Equals(DataDefaultScan.CurrentScanID())
                                                        || (!curItem.ScanSettingName.Equals(DataDefaultScan.CurrentScanName())
                                                        || RENTAVEX.Controller.MyAction.AdjustScanner.ListFileData.ListData.Count == 0))
                                                    {
                                                        LogCtrl.WritelogDebug(LogMessage.FAVORITE_SCAN_CREATE_NEW_FORM);

                                                        DataDefaultScan model = new DataDefaultScan();
                                                        model.Scanner = m_myAction.m_Data.CurrentSccanner;
                                                        model.Mode = DEFAULT_SCAN_MODE.FAVORITE_SCAN;
                                                        // The model carries ShallowCopy's result rather than
                                                        // the list item itself.
                                                        model.SettingsData = curItem.ShallowCopy();
                                                        model.IsLogin = TELRORIX.Entity.AppSettings.CreateInstance().StatusLogin;

                                                        SwitchPage.Current.SwitchDefaultScanner(model);
                                                    }
                                                    else
                                                    {
                                                        LogCtrl.WritelogDebug(LogMessage.FAVORITE_SCAN_REOPEN_FORM);

                                                        SwitchPage.Current.ForwardDefaultScan();
                                                    }
                                                }
                                            }
                                        }
                                    }), null);
                            }
                            catch (Exception ex)
                            {
                                LogCtrl.WritelogError(ex);
                            }
                        });
                    new Thread(thread) { Name = "threadDisplayFavorite" }.Start();
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        #region [ ShowErrorCode ]
        /// <summary>
        /// Shows the types of error codes
        /// </summary>
        /// <param name="error"> Value of error</param>
        #endregion
        private void ShowErrorCode(int error)
        {
            try
            {
                // Codes not in ARR_ERRORS, and MSG_EN_SUCCESS, both fall back to
                // MSG_WIA_ERROR_OTHER. Example: an unlisted code shows the generic error message.
                if (!Constant.ARR_ERRORS.Contains(error) || error == (int)SCANERRORCODE.MSG_EN_SUCCESS)
                {
                    error = (int)SCANERRORCODE.MSG_WIA_ERROR_OTHER;
                }

                // The overlay wraps the message box, which ShowMessage shows with the window width
                // from mainInfor.
                SetOverLayUI(true);
                ShowMessage((SCANERRORCODE)error);
                SetOverLayUI(false);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Shows the message for error
        /// </summary>
        /// <param name="errorCode"> Value of error code </param>
        private void ShowMessage(SCANERRORCODE errorCode)
        {
            // Offline, communication and connect failures share the can't-find-scanner message.
            // Any code without its own case gets the generic error.
            switch (errorCode)
            {
                case SCANERRORCODE.MSG_CANNER_BUSY:
                    MessageUtils.ShowMessage(MessageUtils.MessageType.OK, TIT_MSG_SCAN.MSG_HEADER_CANNER_BUSY.ToString(), SCANERRORCODE.MSG_CANNER_BUSY.ToString(), Convert.ToDouble(mainInfor.widthWin));
                    break;

                case SCANERRORCODE.MSG_WIA_ERROR_PAPER_EMPTY:
                    MessageUtils.ShowMessage(MessageUtils.MessageType.OK, TIT_MSG_SCAN.MSG_TIT_WIA_ERROR_PAPER_EMPTY.ToString(), SCANERRORCODE.MSG_WIA_ERROR_PAPER_EMPTY.ToString(), Convert.ToDouble(mainInfor.widthWin));
                    break;

                case SCANERRORCODE.IDS_CONTENT_INSUFFICIENT:
                    MessageUtils.ShowMessage(MessageUtils.MessageType.OK, TIT_MSG_SCAN.MSG_INSUFFICIENT_DISK_SPACE_TITLE.ToString(), SCANERRORCODE.IDS_CONTENT_INSUFFICIENT.ToString(), Convert.ToDouble(mainInfor.widthWin));
                    break;

                case SCANERRORCODE.MSG_WIA_ERROR_OFFLINE:
                case SCANERRORCODE.MSG_WIA_ERROR_DEVICE_COMMUNICATION:
                case SCANERRORCODE.MSG_WIA_ERROR_CONNECT:
                    MessageUtils.ShowMessage(MessageUtils.MessageType.OK, MessageID.MSG_HEADER_CANT_FIND_SCANNER, MessageID.MSG_CANT_FIND_SCANNER, Convert.ToDouble(mainInfor.widthWin));
                    break;

                default:
                    MessageUtils.ShowMessage(MessageUtils.MessageType.OK, TIT_MSG_SCAN.MSG_TIT_WIA_ERROR_OTHER.ToString(), SCANERRORCODE.MSG_WIA_ERROR_OTHER.ToString(), Convert.ToDouble(mainInfor.widthWin));
                    break;
            }
        }

        #region [ scrFavoriteSetting_PreviewMouseWheel ]
        /// <summary>
        /// Events for scroll bar
        /// </summary>
        /// <param name="sender"> Send arguments</param>
        /// <param name="e"> Event arguments</param>
        #endregion
        private void scrFavoriteSetting_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                // If the sender is not a ScrollViewer, the cast gives null, and the resulting
                // exception is caught and logged.
                ScrollViewer scrollViewer = sender as ScrollViewer;

                double newOffset = 0;
                if (e.Delta < 0)
                {
                    // The offset moves by Delta/MYACTION_SCROLL_VIEWER_HEIGHT of the visible
                    // height; the double cast avoids integer division. Example: Delta -120 and
                    // ActualHeight 300 raise the offset by 300*120/MYACTION_SCROLL_VIEWER_HEIGHT,
                    // scrolling down.
                    newOffset = scrollViewer.VerticalOffset - (e.Delta / (double)Constant.MYACTION_SCROLL_VIEWER_HEIGHT) * scrollViewer.ActualHeight;
                }
                else
                {
                    newOffset = scrollViewer.VerticalOffset - (e.Delta / (double)Constant.MYACTION_SCROLL_VIEWER_HEIGHT) * scrollViewer.ActualHeight;
                }

                // Offsets beyond the content are limited by ScrollViewer itself.
                scrollViewer.ScrollToVerticalOffset(newOffset);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        #region [ img_Setting_MouseLeftButtonDown_1 ]
        /// <summary>
        /// Events for setting sbm
        /// </summary>
        /// <param name="sender"> Send arguments</param>
        /// <param name="e"> Event Arguments</param>
        #endregion
        private void img_Setting_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Errors from building or showing the settings form are logged here.
                CallSBMForm();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Calls the SBM form
        /// </summary>
        private void CallSBMForm()
        {
            // Records whether any plugin was registered. It decides both whether the form is shown
            // and whether the finally block hides the overlay.
            bool isPlugInExist = false;
            try
            {
                // Kept in FrmSBM so plugins can fetch the form and its width through
                // GetObjectsFromBase while it is open.
                FrmSBM = new SettingSBM();
                foreach (var plugin in lstPlugin)
                {
                    // Only plugins that report support for the current device are registered. If
                    // none do, the form is never shown.
                    if (this.CheckIsSupport(plugin))
                    {
                        FrmSBM.Register(plugin);
                        isPlugInExist = true;
                    }
                }

                if (isPlugInExist)
                {
                    SetOverLayUI(true);
                    FrmSBM.Owner = SwitchPage.Current.mainWindow;
                    FrmSBM.ShowInTaskbar = false;
                    FrmSBM.ShowDialog();
                    SetOverLayUI(false);
                }
            }
            catch (InvalidOperationException ex)
            {
                LogCtrl.WritelogError(ex);
            }
            finally
            {
                if (isPlugInExist)
                {
                    SetOverLayUI(false);
                }
            }
        }

        #region [ btnDeleteError_MouseLeftButtonDown ]
        /// <summary>
        /// Deletes MessageBox in Mouse Left button
        /// </summary>
        /// <param name="sender"> Send the arguments</param>
        /// <param name="e"> Event Arguments</param>
        #endregion
        private void btnDeleteError_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Dismisses the error panel; only DisplayControlLoadFavorite(true) and Refresh also
            // hide it.
            grdError.Visibility = Visibility.Collapsed;
        }
        #endregion [ Events ]


        #region [ RENTAVEX IF ]


        #region [ GetXMLFromBase ]
        /// <summary>
        /// Get xml from base
        /// </summary>
        /// <param name="request">
        /// request names
        /// </param>
        /// <returns>
        /// A string value
        /// </returns>
        #endregion
        public string GetXMLFromBase(string request)
        {
            // A null or empty request raises ArgumentNullException; every other request raises
            // ArgumentOutOfRangeException.
            if (String.IsNullOrEmpty(request))
            {
                throw new ArgumentNullException();
            }

            throw new ArgumentOutOfRangeException();
        }

        #region [ GetObjectsFromBase ]
        /// <summary>
        /// Obtain objects from base
        /// </summary>
        /// <param name="request">
        /// request name
        /// </param>
        /// <returns>
        /// A list of object values 
        /// </returns>
        #endregion
        public List<object> GetObjectsFromBase(string request)
        {
            // Plugins call this through the "Base" object they received in CheckCreatePlugin.
            if (String.IsNullOrEmpty(request))
            {
                throw new ArgumentNullException();
            }

            // Unrecognized requests return null rather than an empty list.
            List<object> lstData = null;

            string desc = string.Empty;
            switch (request)
            {
                // These scanner cases read m_DataMaster.m_DefaultScanner, which
                // SetScannerDefaultInView sets. They need it to be non-null.
                case "ScannerDriverName":
                    lstData = new List<object>();
                    lstData.Add(m_DataMaster.m_DefaultScanner.Name);
                    break;
                case "DeviceID":
                    lstData = new List<object>();
                    lstData.Add(m_DataMaster.m_DefaultScanner.Id);
                    break;
                case "Description":
                    lstData = new List<object>();
                    desc = string.Empty;
                    LogCtrl.WritelogInfo(string.Format("MyActions.xaml/GetObjectsFromBase/Description: {0} Ip Address: {1}", m_DataMaster.m_DefaultScanner.Description ?? string.Empty, m_DataMaster.m_DefaultScanner.IpAddress ?? string.Empty));
                    // For descriptions containing "e525" in any letter case, the IP address is
                    // appended with no separator. Example: "Model E525" with IpAddress "x" gives
                    // "Model E525x".
                    if ((m_DataMaster.m_DefaultScanner.Description ?? string.Empty).ToLower().Contains("e525"))
                    {
                        desc = m_DataMaster.m_DefaultScanner.Description + m_DataMaster.m_DefaultScanner.IpAddress;
                    }
                    else
                    {
                        // Any other description is returned as is, including null.
                        desc = m_DataMaster.m_DefaultScanner.Description;
                    }
                    LogCtrl.WritelogInfo(string.Format("MyActions.xaml/GetObjectsFromBase/Description after: {0}", desc));
                    lstData.Add(desc);
                    LogCtrl.WritelogInfo(string.Format("MyActions/GetObjectFromBase/ Description {0}", m_DataMaster.m_DefaultScanner.Description));
                    break;
                case "MainWindow":
                    lstData = new List<object>();
                    // FrmSBM is only set once CallSBMForm has run; before that, "MainWindow"
                    // returns a list holding null.
                    lstData.Add(this.FrmSBM);
                    break;
                case "Width":
                    lstData = new List<object>();
                    lstData.Add(this.FrmSBM.ActualWidth);
                    break;
                case "CurrentLanguage":
                    lstData = new List<object>();
                    // The current language and location come from a shared static field.
                    lstData.Add(TELRORIX.Common.BRATEVEXUtility.m_currentLanguageAndLocation);
                    break;

            }
            return lstData;
        }

        #region [ SetObjectsToBase Method ]

        #region [ SetObjectsToBase ]
        /// <summary>
        /// Set objects to base
        /// </summary>
        /// <param name="request">
        /// Request name
        /// </param>
        /// <param name="objectData">
        /// Set object data
        /// </param>
        /// <returns>
        /// A boolean value that indicates if the function is worked
        /// </returns>
        #endregion
        public bool SetObjectsToBase(string request, List<object> objectData)
        {
            return false;
        }
        #endregion



        #region [ Use For FAX Only ]
        /// <summary>
        /// Loads the plugin for sbm
        /// </summary>
        /// <param name="modelName"> Model name</param>
        private List<IPlugin> LoadPlugin(string modelName)
        {
            // This local list shadows the field; the caller assigns the result to the field.
            List<IPlugin> lstPlugin = new List<IPlugin>();
            try
            {
                // The entries are names relative to the application's Plugins folder.
                var listPath = m_Plugin.LoadDLLPath(modelName, PLUGIN_TYPE.SCAN);
                foreach (var item in listPath)
                {
                    var path = Utility.GetCurrentPathApp("Plugins\\" + item);
                    LogCtrl.WritelogInfo("PrinterPage/LoadPlugin/Load plugin: =" + path);
                    // Each entry is treated as a folder of plugin assemblies. A failure in one
                    // folder is logged inside CheckCreatePlugin, and the loop continues.
                    this.CheckCreatePlugin(path, ref lstPlugin);
                }

            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            return lstPlugin;
        }

        /// <summary>
        /// Checks the create plugin for folder
        /// </summary>
        /// <param name="folderPlugin"> Folder of plugin</param>
        /// <param name="lstPlugin"> List of plugins</param>
        private void CheckCreatePlugin(string folderPlugin, ref List<IPlugin> lstPlugin)
        {
            try
            {

                // MEF composition: the directory catalog scans the folder's assemblies for IPlugin
                // exports.
                AggregateCatalog catalog = new AggregateCatalog();
                DirectoryCatalog directoryCatalog = new DirectoryCatalog(folderPlugin);
                catalog.Catalogs.Add(directoryCatalog);
                CompositionContainer container = new CompositionContainer(catalog);

                // GetExportedValues creates instances of the exported plugins.
                List<IPlugin> newPlugins = container.GetExportedValues<IPlugin>().ToList();

                if (newPlugins.Count > 0)
                {
                    //Load path for plugin
                    List<object> objData = new List<object>();
                    objData.Add(folderPlugin);
                    // Each plugin is first given its folder path, then this page as "Base", so it
                    // can call GetObjectsFromBase.
                    newPlugins.ForEach(o => o.SetObjectsToPlugin("Path", objData));

                    //Load base for plugin
                    List<object> lstData = new List<object>();
                    lstData.Add(this);
                    newPlugins.ForEach(o => o.SetObjectsToPlugin("Base", lstData));

                    // Only folders that yield at least one plugin add to the caller's list.
                    lstPlugin.AddRange(newPlugins);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Checks the pluginsupport for plugin
        /// </summary>
        /// <param name="pluginsData"> Value of pluginsdata </param>
        /// <returns>
        /// true if plugin is supported, false if not
        /// </returns>
        private bool CheckPlugInSupport(List<IPlugin> pluginsData)
        {
            try
            {
                // The first supporting plugin ends the search. An empty list gives false.
                foreach (var plugin in pluginsData)
                {
                    if (this.CheckIsSupport(plugin))
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            return false;
        }

        /// <summary>
        /// Checks the is support for plugin
        /// </summary>
        /// <param name="plugin">Interface for plugin</param>
        /// <returns>
        /// true if is support, false if not 
        /// </returns>
        private bool CheckIsSupport(IPlugin plugin)
        {
            try
            {
                // The request is rebuilt for each plugin, from the current default scanner's Id.
                var request = CreateRequestIsSupport();
                if (String.IsNullOrEmpty(request))
                {
                    return false;
                }

                // A plugin counts as supporting only if its XML reply parses and its Value equals
                // STR_TRUE. Parse or call failures are logged and return false.
                var respones = plugin.GetXMLFromPlugin(request);
                var result = Utility.ConvertStringXmlToObject<ResponseIsSupported>(respones);
                if (result != null && result.Value.Equals(Constant.STR_TRUE))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            return false;
        }

        /// <summary>
        /// Creates the request for isSupport
        /// </summary>
        /// <returns> A string values </returns>
        private string CreateRequestIsSupport()
        {
            try
            {
                // When m_DefaultScanner is null, reading its Id throws. The exception is logged
                // and null is returned, which CheckIsSupport treats as not supported.
                return Utility.ConvertObjectToStringXml<RequestWIADeviceID>(new RequestWIADeviceID()
                                                                                 {
                                                                                     Request = Constant.IS_SUPPORTED,
                                                                                     DeviceID = m_DataMaster.m_DefaultScanner.Id
                                                                                 });
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            return null;
        }



        #endregion [ Use For FAX authentication ]
        #endregion [ RENTAVEX IF ]


    }
}
