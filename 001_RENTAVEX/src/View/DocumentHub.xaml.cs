/*
 * Shows a page that lists cloud document services and offers ways into a browse-file screen. On
 * its first load the page binds the list control to m_DocumentHubService and starts a worker
 * thread that fills that list from ClouldContext.Current.Services. Each item is added on the UI
 * thread and is followed by EventRedisplayListService, whose handler refreshes the list control.
 * On later loads the list is reloaded only when the recorded login state differs and the user is
 * now logged in. The note texts come from one localized string split on '|', and clicking the
 * second note opens a configured link.
 */
using RENTAVEX.Common;
using RENTAVEX.Entity;
using TELRORIX;
using TELRORIX.Common;
using TELRORIX.Entity;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace RENTAVEX.View
{
    public partial class DocumentHub : Page, IDash7
    {
        /// <summary>
        /// Set by the first Loaded event so that binding, the first load and the auto-switch to
        /// browse-file run once, even if Loaded fires again.
        /// </summary>
        private bool m_IsInit = false;
        /// <summary>
        /// Login status recorded at the last load. It is updated only when a change to logged-in
        /// triggers a reload.
        /// </summary>
        private bool m_IsLoginState = false;
        private readonly AppSettings m_appSettings = AppSettings.CreateInstance();
        /// <summary>
        /// Raised by the worker thread after each item is added. The handler queues its work on the
        /// dispatcher, so it is safe to raise off the UI thread.
        /// </summary>
        public event EventHandler EventRedisplayListService;
        AppSettings m_AppSettings = AppSettings.CreateInstance();
        /// <summary>
        /// The list control's ItemsSource. The loader thread changes it only through
        /// Dispatcher.Invoke, so every change runs on the UI thread.
        /// </summary>
        public List<DocumentHubService> m_DocumentHubService = new List<DocumentHubService>();
        /// <summary>
        /// Overwritten by each ThreadLoadService call. Earlier threads are not stopped or joined.
        /// </summary>
        private Thread m_threadMain;
        public DocumentHub()
        {
            this.InitializeComponent();
            CombineText();
            this.EventRedisplayListService += OnRedisplayListService;
            this.Loaded += DocumentHub_Loaded;
            // Subscribes to a static event on Login.
            Login.onHiddenListCloud += SkipLogInDDH;
            bool resultInit = this.Initialize();
            if (!resultInit)
                LogCtrl.WritelogError(LogMessage.SET_LANGUAGE_FAIL);

        }

        #region [Redisplay]
        private void OnRedisplayListService(object sender, EventArgs e)
        {
            // Queued asynchronously. The list control does not track changes to a plain List, so
            // Items.Refresh is needed to show each add or clear.
            this.Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                try
                {
                    if (m_appSettings.StatusLogin)
                    {
                        this.Bd_listCloud.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    if (!m_AppSettings.StatusLogin)
                    {
                        // When the user is logged out, whatever the loader added is cleared again
                        // before the refresh.
                        m_DocumentHubService.Clear();
                    }
                    this.lst_Service.Items.Refresh();
                }
                catch (Exception ex)
                {
                    LogCtrl.WritelogError(ex);
                }
            }));
        }
        #endregion

        #region [SwitchPage]
        public void ThreadLoadService()
        {
            try
            {
                // Runs the load on a new background thread so that image downloads do not block
                // the UI. Each call starts a separate thread.
                m_threadMain = new Thread(() =>
                {
                    GetListService();
                });
                m_threadMain.Name = "GetListService";
                m_threadMain.Start();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        /// <summary>
        /// Load service
        /// </summary>
        /// 
        private void GetListService()
        {
            try
            {
                // Xóa item
                this.Dispatcher.Invoke(new Action(() => m_DocumentHubService.Clear()));
                // Returns without adding anything if there is no service container or no service
                // array. The list has already been cleared at this point.
                if (ClouldContext.Current.Services != null)
                {
                    if (ClouldContext.Current.Services.services == null)
                        return;

                    foreach (var item in ClouldContext.Current.Services.services)
                    {
                        // Stays an empty BitmapImage when the item has no attributes. Otherwise
                        // the first attribute's value is used as the image URL.
                        BitmapImage icon = new BitmapImage();
                        //Add document hub service
                        if (item.attributes.Count() > 0)
                        {
                            icon = Utility.GetImageFromUrl(item.attributes[0].value);
                        }

                        if (icon.CanFreeze)
                        {
                            // A frozen Freezable can be used from threads other than the one that
                            // created it, so the icon made on this worker thread can be shown by
                            // the UI.
                            icon.Freeze();
                        }

                        DocumentHubService documentHubService = new DocumentHubService()
                        {
                            Icon = icon,
                            Name = item.name
                        };
                        // Invoke blocks the worker until the add has run on the UI thread, so the
                        // item is in the list before the redisplay event fires.
                        this.Dispatcher.Invoke(new Action(() => m_DocumentHubService.Add(documentHubService)));

                        if (EventRedisplayListService != null)
                        {
                            EventRedisplayListService(null, null);
                        }

                        // When the user is logged out, the loop stops after the first item.
                        if (!AppSettings.CreateInstance().StatusLogin)
                            break;
                    }
                }
            }
            catch (ThreadAbortException tex)
            {
                LogCtrl.WritelogError(tex);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Initialize
        /// </summary>
        /// <returns></returns>
        public bool Initialize()
        {
            return Utility.MultiLanguage(this);
        }

        /// <summary>
        /// LockPage
        /// </summary>
        public void LockPage(bool isEnabled)
        {
            this.Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                this.IsEnabled = isEnabled;
                // A disabled page is shown at half opacity as a visual cue.
                this.Opacity = isEnabled ? 1 : 0.5;
            }));
        }
        #endregion

        #region [Layout]
        private void DocumentHub_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!m_IsInit)
                {
                    m_IsInit = true;
                    m_IsLoginState = m_AppSettings.StatusLogin;
                    lst_Service.ItemsSource = m_DocumentHubService;
                    ThreadLoadService();
                    
                    // Tu dong trang thai click login chuyen screen di to brown file
                    if (m_AppSettings.AutoLogin || !string.IsNullOrEmpty(Utility.StatusLoginSBM))
                    {
                        if (!string.IsNullOrEmpty(Utility.BrowseFileId))
                        {
                            LogCtrl.WritelogInfo(string.Format(LogMessage.AUTO_SWITCH_BROSWEFILE, Utility.BrowseFileId));
                            SwitchPage.Current.SwitchBrowseFile(true, Utility.BrowseFileId);
                        }
                    }
                    
                    
                }
                else
                {
                    // For example, if the user was logged out at first load and logged in before
                    // the page returned, this reloads the list once and records true.
                    if (m_IsLoginState != m_AppSettings.StatusLogin)
                    {
                        if (m_AppSettings.StatusLogin)
                        {
                            m_IsLoginState = m_AppSettings.StatusLogin;
                            ThreadLoadService();
                        }

                    }

                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        #endregion

        /// <summary>
        /// Open BrowseFile win
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btBrowFiles_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Passes an empty id, so no particular file is preselected.
            SwitchPage.Current.SwitchBrowseFile(m_appSettings.StatusLogin, "");
        }

        /// <summary>
        /// combine Text
        /// </summary>
        private void CombineText()
        {
            try
            {
                string strContent = LocalizeHelper.Content("IDS_NOTE_DDH1");
                if (!string.IsNullOrEmpty(strContent))
                {
                    // For example, "A|B|C" fills all three notes. "A|B" leaves IDS_NOTE3 as it
                    // was, and a text with no '|' changes nothing.
                    string[] strArry = strContent.Split('|');
                    if (strArry.Count() >= 2)
                    {
                        IDS_NOTE1.Text = strArry[0];
                        IDS_NOTE2.Text = strArry[1];
                        if (strArry.Count() > 2)
                            IDS_NOTE3.Text = strArry[2];
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Goto webpage when click link
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IDS_NOTE2_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                string strCYMEREL_Link = m_appSettings.CYMEREL_Link;
                // Opens the configured link with the system's default handler. Errors such as an
                // empty or invalid link are logged.
                Process.Start(strCYMEREL_Link);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void SkipLogInDDH()
        {
            // Sets visibility directly rather than through the dispatcher.
            this.Bd_listCloud.Visibility = System.Windows.Visibility.Collapsed;
        }

    }

    /// <summary>
    /// One row of the service list, holding the frozen icon and the service name built by
    /// GetListService.
    /// </summary>
    public class DocumentHubService
    {

        //
        // アイコン出力
        //
        public BitmapImage Icon { get; set; }

        //
        // サービス名
        //
        public string Name { get; set; }

    }

}
