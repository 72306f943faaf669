/*
 * Lets the user name a scan favorite and save it either locally or through the CYMEREL sync, with
 * the save itself running on a worker thread. Construction loads localized text, shows the storage
 * choice only to logged-in users, and fills the name box with sorted suggestions and either a
 * given or a generated name. Each edit revalidates the name against m_ListScanFavortite, the
 * favorites of the chosen target, which is rebuilt whenever that target changes. Save checks the
 * local limit, locks the form and starts a thread running SaveAsCustom. That method raises
 * EventSaveFavotiteComplete with a SAVE_CUSTOM_SCAN_ERROR, and the handler returns to the
 * dispatcher to either close the window or unlock it and show a message.
 */
using RENTAVEX.Controller.MyAction;
using RENTAVEX.Entity;
using TELRORIX;
using TELRORIX.Common;
using TELRORIX.Entity;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RENTAVEX.Common;
using ListBox = System.Windows.Controls.ListBox;
using MessageBox = System.Windows.MessageBox;
using System.Windows.Media;
using TextBox = System.Windows.Controls.TextBox;

namespace RENTAVEX.View
{
    /// <summary>
    /// Interaction logic for SaveCustomScan.xaml
    /// </summary>
    public partial class SaveCustomScan : MetroWindow, IDash7
    {
        #region Local variable
        /// <summary>
        ///     Thread to save the favorite setting
        /// </summary>
        Thread m_threadBrowse;
        /// <summary>
        /// Reassigned on every accepted Save, together with m_threadBrowse, to a lambda that
        /// carries the target chosen at that moment.
        /// </summary>
        ThreadStart m_threadStart;
        /// <summary>
        /// Supplies widthWin, which every message box shown here is sized by.
        /// </summary>
        MainInfo m_Infor = MainInfo.CreateInstance();
        /// <summary>
        /// Name passed to the constructor; empty means a default name is generated, and a non-empty
        /// value lets btnSave_Click save under that same name even when the local limit is reached.
        /// </summary>
        private string SettingName = string.Empty;
        public delegate void ShowOrHideOverLayUi(bool showorhide);
        /// <summary>
        /// Static, so subscribers hear it from any instance; raised with true after a failed save
        /// or a refused name.
        /// </summary>
        public static event ShowOrHideOverLayUi EventShowOrHideOverLayUi = null;
        /// <summary>
        /// Raised on the save thread from SaveAsCustom's finally block, with the result enum boxed
        /// as the sender; the constructor subscribes OnSaveFavotiteComplete.
        /// </summary>
        public event EventHandler EventSaveFavotiteComplete;
        /// <summary>
        /// Its StatusLogin flag decides whether the save location can be chosen and which list is
        /// loaded at start.
        /// </summary>
        readonly AppSettings m_appSettings = AppSettings.CreateInstance();
        /// <summary>
        /// Favorites of the current target, used for suggestions, duplicate-name warnings, default
        /// naming and the limit check; GetListName sorts it in place, so it is always filled from
        /// ToList copies.
        /// </summary>
        List<ScanFavortiteItem> m_ListScanFavortite;
        /// <summary>
        /// Item that gets saved; btnSave_Click overwrites its name with the typed text and may
        /// change its ServiceSaveFile before the save starts.
        /// </summary>
        ScanFavortiteItem m_ScanFavortiteItem;
        

        #endregion

        #region Local funtion

        /// <summary>
        ///  Initialize Save Custom Scan Window
        /// </summary>
        /// <param name="settingName">Setting name</param>
        /// <param name="scanFavortiteItem">ScanFavortiteItem</param>
        public SaveCustomScan(string settingName, ref ScanFavortiteItem scanFavortiteItem)
        {
            // Failures are logged rather than thrown, so the caller still gets a window object.
            try
            {
                InitializeComponent();

                // When the language load fails, none of the steps below run: no key handler, no
                // completion handler and no data in the controls.
                if (!Initialize())
                {
                    LogCtrl.WritelogError(LogMessage.SET_LANGUAGE_FAIL);
                    return;
                }

                Loaded += Focus_ID;
                KeyDown += SaveCustomScan_KeyDown;
                // Subscribed before any save can start, so every SaveAsCustom call reaches the UI.
                EventSaveFavotiteComplete += OnSaveFavotiteComplete;

                btnSave.IsEnabled = false;
                m_ScanFavortiteItem = scanFavortiteItem;
                SettingName = settingName;

                // Must run after SettingName is set, because IntData uses it to fill the name box.
                DisplayControl();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// On Save Favotite Complete
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void OnSaveFavotiteComplete(object sender, EventArgs e)
        {
            try
            {
                // The cast depends on SaveAsCustom passing the SAVE_CUSTOM_SCAN_ERROR value as the
                // sender.
                var error = (SAVE_CUSTOM_SCAN_ERROR)sender;

                // This handler runs on the save thread, so the controls are only touched through
                // the dispatcher; BeginInvoke does not make the save thread wait.
                Dispatcher.BeginInvoke(new ThreadStart(
                    () =>
                    {
                        PR_ProcessBarHeader.Visibility = Visibility.Hidden;
                        GR_MINIMIZE.IsEnabled = true;
                        // Success closes the dialog with DialogResult true, so the caller knows
                        // the favorite was stored.
                        if (error == SAVE_CUSTOM_SCAN_ERROR.OK)
                        {
                            DialogResult = true;
                            Close();
                        }
                        else
                        {
                            // Unlocks the form that btnSave_Click disabled, so the user can edit
                            // the name and retry.
                            grdMain.IsEnabled = true;
                            // CREATE_FILE_FAIL gets the general save error; any other failure,
                            // such as EXCEPT_MAX_DATA from the sync, gets the limit message and a
                            // reload of the names.
                            if (error == SAVE_CUSTOM_SCAN_ERROR.CREATE_FILE_FAIL)
                            {
                                MessageUtils.ShowMessage(MessageUtils.MessageType.OK, string.Empty, MessageID.MSG_SAVE_FAVORITE_SETTING_ERROR, Convert.ToDouble(m_Infor.widthWin));
                            }
                            else
                            {
                                MessageUtils.ShowMessage(MessageUtils.MessageType.OK, MessageID.MSG_UNABLE_CREATE_FAV_HEADER, MessageID.MSG_UNABLE_CREATE_FAV_CYMEREL_CONTENT, Convert.ToDouble(m_Infor.widthWin));
                                // Reloads the list for the selected target and reruns name
                                // validation against it.
                                ReGetListName();
                            }
                            SetOverLayUI(true);
                        }
                    }));
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        ///  Display control
        /// </summary>
        private void DisplayControl()
        {
            try
            {
                // Hidden rather than Collapsed keeps the layout space reserved while the location
                // choice is unavailable.
                if (m_appSettings.StatusLogin)
                {
                    IDS_SAVE_LOCATION.Visibility = Visibility.Visible;
                    pnlSelectGroup.Visibility = Visibility.Visible;
                }
                else
                {
                    IDS_SAVE_LOCATION.Visibility = Visibility.Hidden;
                    pnlSelectGroup.Visibility = Visibility.Hidden;
                }

                // Data is loaded after the visibility is set, because IntData reads the same login
                // flag to pick which list to load.
                IntData();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Init data
        /// </summary>
        private void IntData()
        {
            try
            {
                // Starts empty; in the logged-in branch it is not filled here, and only
                // ReGetListName (via SelectGroup_Checked) loads it.
                m_ListScanFavortite = new List<ScanFavortiteItem>();

                if (m_appSettings.StatusLogin)
                {
                    // When IsMaxSettings(true) reports the limit, This PC is preselected;
                    // otherwise the network option is.
                    if (ListScanFavorite.Instance.IsMaxSettings(true))
                    {
                        IDS_THIS_PC.IsChecked = true;
                    }
                    else
                    {
                        IDS_NETWORK.IsChecked = true;
                    }
                }
                else
                {
                    // Without a login only local favorites exist; ToList takes a copy so the sort
                    // in GetListName does not reorder the shared list.
                    m_ListScanFavortite = ListScanFavorite.Instance.ListScanFavortite.ToList();
                    GetListName();
                }

                // A new favorite gets a generated name such as the default base name or that name
                // with a number; an existing one keeps its name.
                if (string.IsNullOrEmpty(SettingName))
                {
                    txtFileNameSetting.Text = BuildNameDefault();
                }
                else
                {
                    txtFileNameSetting.Text = SettingName;
                }

            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Get List ScanFavortiteItem again 
        /// </summary>
        private void ReGetListName()
        {
            try
            {
                // IsChecked is a nullable bool, so Value throws when it has no value; that
                // exception is caught and logged below.
                if (IDS_THIS_PC.IsChecked.Value)
                {
                    m_ListScanFavortite = ListScanFavorite.Instance.ListScanFavortite.ToList();
                }
                else
                {
                    m_ListScanFavortite = ListScanFavorite.Instance.ListScanFavortiteCYMEREL.ToList();
                }

                GetListName();

                // Calls the change handler directly so the duplicate warning and Save state
                // reflect the list just loaded.
                txtFileNameSetting_TextChanged(txtFileNameSetting, null);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Get List Name and set to Autocomplete
        /// </summary>
        private void GetListName()
        {
            try
            {
                // Null check only; an empty list simply yields no suggestions.
                if (m_ListScanFavortite != null)
                {
                    // The control is cleared before the entries are re-added, so each reload
                    // starts from the current list alone.
                    txtFileNameSetting.Clear();
                    Comparison<ScanFavortiteItem> comp = (p1, p2) => { return BRATEVEXUtility.Compare(p1.ScanSettingName, p2.ScanSettingName); };
                    // The names are sorted before being added, so the suggestions appear in the
                    // order BRATEVEXUtility.Compare gives.
                    m_ListScanFavortite.Sort(comp);
                    foreach (ScanFavortiteItem item in m_ListScanFavortite)
                    {
                        // Each suggestion carries only the name, with no extra data.
                        txtFileNameSetting.AddItem(new AutoCompleteEntry(item.ScanSettingName, null));
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        /// <summary>
        /// Build Default name 
        /// </summary>
        /// <returns>name default final</returns>
        private string BuildNameDefault()
        {
            string strName = string.Empty;
            try
            {
                // With no favorite named exactly the base name, that name is returned as is.
                var scanFavortiteList = m_ListScanFavortite.Where(m => m.ScanSettingName.Equals(Constant.FAVORITE_NAME_DEFAULT));
                if (scanFavortiteList != null && scanFavortiteList.Count() == 0)
                {
                    return Constant.FAVORITE_NAME_DEFAULT;
                }
                else
                {
                    // Counts every name containing the base name, including the base name itself;
                    // with k such names the loop tries the base name followed by 1 up to k+2.
                    var listName = m_ListScanFavortite.Where(m => m.ScanSettingName.Contains(Constant.FAVORITE_NAME_DEFAULT));
                    if (listName != null)
                    {
                        // At most k−1 of those k+2 candidates can already exist, so a free one is
                        // always found; for example, with the base name and the base name plus "
                        // 1" taken, i=1 returns the base name plus " 2".
                        for (int i = 0; i <= listName.Count() + 1; i++)
                        {
                            int count = i + 1;
                            strName = Constant.FAVORITE_NAME_DEFAULT + Constant.CHARACTER_SPACE + count;
                            var lstname = m_ListScanFavortite.Where(m => m.ScanSettingName.Equals(strName));
                            if (lstname == null || lstname.Count() <= 0)
                            {
                                if (lstname.Count() == 0)
                                {
                                    return strName;
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                // An exception yields an empty name, which leaves Save disabled once the text is
                // validated.
                return string.Empty;
            }
            return strName;
        }
        #endregion
        #region Save as function
        /// <summary>
        /// method Save as custom
        /// </summary>
        /// <param name="isCYMEREL">check is CYMEREL file</param>
        public void SaveAsCustom(Boolean isCYMEREL)
        {
            // Defaults to CREATE_FILE_FAIL, so an exception or a false local save both report that
            // value.
            SAVE_CUSTOM_SCAN_ERROR isOk = SAVE_CUSTOM_SCAN_ERROR.CREATE_FILE_FAIL;
            try
            {
                if (isCYMEREL)
                {
                    isOk = SaveAsCustomCYMEREL();
                }
                else
                {
                    // The local save only returns true or false, so it is mapped onto OK or the
                    // default failure.
                    if (SaveAsCustomLocal())
                    {
                        isOk = SAVE_CUSTOM_SCAN_ERROR.OK;
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            finally
            {
                // In finally, so the completion handler runs even after an exception and the form
                // is always unlocked or closed; it is raised on this worker thread.
                if (EventSaveFavotiteComplete != null)
                {
                    EventSaveFavotiteComplete(isOk, null);
                }
            }
        }
        /// <summary>
        /// Save as CYMEREL 
        /// </summary>
        /// <returns>result of the save</returns>
        public SAVE_CUSTOM_SCAN_ERROR SaveAsCustomCYMEREL()
        {
            SAVE_CUSTOM_SCAN_ERROR result = SAVE_CUSTOM_SCAN_ERROR.CREATE_FILE_FAIL;
            try
            {
                // The item is handed over through the shared instance before SynUserProfile runs,
                // so this order must be kept.
                CYMERELFavoriteSettingsUtils.Instance.ScanFavortiteItemSynData = m_ScanFavortiteItem;
                USER_PROFILES_STATE state = CYMERELFavoriteSettingsUtils.Instance.SynUserProfile(false);
                // SYNC_SUCESS maps to OK, SYNC_MAXDATA to EXCEPT_MAX_DATA, and any other state to
                // CREATE_FILE_FAIL.
                if (state == USER_PROFILES_STATE.SYNC_SUCESS)
                {
                    result = SAVE_CUSTOM_SCAN_ERROR.OK;
                }
                else if (state == USER_PROFILES_STATE.SYNC_MAXDATA)
                {
                    result = SAVE_CUSTOM_SCAN_ERROR.EXCEPT_MAX_DATA;
                }
                else
                {
                    result = SAVE_CUSTOM_SCAN_ERROR.CREATE_FILE_FAIL;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            return result;
        }
        /// <summary>
        /// Save as Local
        /// </summary>
        /// <returns>true if save success</returns>
        public bool SaveAsCustomLocal()
        {
            bool result = false;
            try
            {
                // A name already in the local list means updating that entry; otherwise a new XML
                // file is created.
                var scanFavortiteList = ListScanFavorite.Instance.ListScanFavortite.Where(m => m.ScanSettingName.Equals(m_ScanFavortiteItem.ScanSettingName)).Select(m => m);
                if (scanFavortiteList != null && scanFavortiteList.Count() > 0)
                {
                    // Each match triggers SaveSettingFavorite, which updates the first entry with
                    // that name; the result of the last call is returned.
                    foreach (ScanFavortiteItem item in scanFavortiteList)
                    {
                        result = SaveSettingFavorite(m_ScanFavortiteItem);
                    }
                }
                else
                {
                    // A null item leaves the result false.
                    if (m_ScanFavortiteItem != null)
                    {
                        result = ListScanFavorite.Instance.CreateXMLFile(m_ScanFavortiteItem);
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            return result;
        }
        /// <summary>
        /// Save Setting Favorite
        /// </summary>
        /// <param name="setting">set to Setting</param>
        /// <returns>True if save success</returns>
        public bool SaveSettingFavorite(ScanFavortiteItem setting)
        {
            Boolean result = false;

            try
            {
                // Finds the stored entry by name; when there is none, nothing is written and false
                // is returned.
                var item = ListScanFavorite.Instance.ListScanFavortite.Where(m => m.ScanSettingName.Equals(setting.ScanSettingName)).Select(m => m).FirstOrDefault();

                if (item != null)
                {
                    // Copies each setting onto the stored object, so holders of that object see
                    // the new values without a reload.
                    item.Brightness = setting.Brightness;
                    item.ColorSetting = setting.ColorSetting;
                    item.Contrast = setting.Contrast;
                    item.DocumentSize = setting.DocumentSize;
                    item.FileType = setting.FileType;
                    item.FileTypeOCR = setting.FileTypeOCR;
                    item.ImageEnhancement = setting.ImageEnhancement;
                    item.BlankPageRemovable = setting.BlankPageRemovable;
                    item.OCRLanguage = setting.OCRLanguage;
                    item.IsSaveEachFile = setting.IsSaveEachFile;
                    item.PDFPassword = setting.PDFPassword;
                    item.KindOfScanner = setting.KindOfScanner;
                    item.Resolution = setting.Resolution;
                    item.ScanSettingName = setting.ScanSettingName;
                    item.ServiceSaveFile = setting.ServiceSaveFile;
                    // Written to disk only after every field has been copied.
                    item.SaveXMLFile();
                    result = true;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
            return result;
        }
        #endregion

        #region Event button Save Cancel
        /// <summary>
        /// method that capture key down
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void SaveCustomScan_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // While the progress bar shows that a save is running, keys are marked handled and
                // ignored, so Enter cannot start a second save and Escape cannot cancel mid-save.
                if (PR_ProcessBarHeader.Visibility != Visibility.Visible)
                {
                    // Enter goes through the same checks as clicking Save.
                    if (e.IsDown && e.Key.Equals(Key.Return))
                    {
                        btnSave_Click(sender, new RoutedEventArgs());
                    }

                    // && binds tighter than ||, so this matches either Escape or Alt+F4, which WPF
                    // reports as Key.System with SystemKey F4.
                    if (e.IsDown && e.Key.Equals(Key.Escape) || e.Key == Key.System && e.SystemKey == Key.F4)
                    {
                        btnCancel_Click(sender, new RoutedEventArgs());
                    }
                }
                else
                {
                    e.Handled = true;
                }

            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Enable button Save when the window is loaded
        /// </summary>
        /// <param name="sender">Object click</param>
        /// <param name="e">Parameters of event</param>
        private void Focus_ID(object sender, RoutedEventArgs e)
        {
            btnSave.IsEnabled = true;
        }

        /// <summary>
        /// Event handler proccess when click button Save
        /// </summary>
        /// <param name="sender">Object click</param>
        /// <param name="e">Parameters of event</param>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Ends true only when a local save is refused: the limit is reached and the typed name
            // matches no existing favorite.
            bool isExsitName = false;
            try
            {
                // The network option selects the CYMEREL path, which skips the local limit check
                // below.
                Boolean isCYMEREL = IDS_NETWORK.IsChecked.Value;
                var fileName = txtFileNameSetting.Text;
                if (!isCYMEREL)
                {
                    if (!string.IsNullOrEmpty(SettingName))
                    {
                        // Keeping the original name overwrites an existing favorite and is always
                        // allowed; a new name is refused at the limit unless it matches an
                        // existing entry. For example, at the limit with SettingName "A", typing
                        // "A" saves, while typing an unused "B" is refused.
                        if (!SettingName.Equals(fileName) && ListScanFavorite.Instance.IsMaxSettings(isCYMEREL))
                        {
                            var lst = m_ListScanFavortite.Where(o => o.ScanSettingName.Equals(fileName)).ToList();
                            if (lst.Count == 0)
                            {
                                isExsitName = true;
                            }
                        }
                    }
                    else
                    {
                        if (ListScanFavorite.Instance.IsMaxSettings(isCYMEREL))
                        {
                            var lst = m_ListScanFavortite.Where(o => o.ScanSettingName.Equals(fileName)).ToList();
                            if (lst.Count == 0)
                            {
                                isExsitName = true;
                            }
                        }
                    }
                }
                if (!isExsitName)
                {
                    // An empty name disables Save and moves the focus back to the name box.
                    btnSave.IsEnabled = !string.IsNullOrEmpty(fileName);
                    if (!string.IsNullOrEmpty(fileName) && btnSave.IsEnabled)
                    {
                        // The typed name is written into the item before the thread starts,
                        // because the save and the lookups in SaveAsCustomLocal use it.
                        m_ScanFavortiteItem.ScanSettingName = fileName;
                        grdMain.IsEnabled = false;


                        // The visible progress bar is also what makes SaveCustomScan_KeyDown
                        // swallow keys.
                        PR_ProcessBarHeader.Visibility = Visibility.Visible;
                        GR_MINIMIZE.IsEnabled = false;


                        // Only the vCard OCR type has its save location replaced with the default
                        // taken from the vCard settings root.
                        if (m_ScanFavortiteItem.FileTypeOCR.Equals(Constant.VCARD_MEDIA_TYPE))
                        {
                            m_ScanFavortiteItem.ServiceSaveFile = CYMERELFavoriteSettingsUtils.GetDefaultSaveTo(Constant.CYMEREL_FAVORITE_SETTINGS_ROOT_VCARD);
                        }

                        // isCYMEREL is captured now, so a later change of the radio buttons cannot
                        // affect a save already in progress.
                        m_threadStart = () => SaveAsCustom(isCYMEREL);
                        // The sync or file write runs off the UI thread; its result returns
                        // through EventSaveFavotiteComplete. As a foreground thread by default, it
                        // keeps the process alive until the save ends.
                        m_threadBrowse = new Thread(m_threadStart);
                        m_threadBrowse.Name = "RefreshDataInPage";
                        m_threadBrowse.Start();

                    }
                    else
                    {
                        if (txtFileNameSetting.Visibility == Visibility.Visible)
                        {
                            txtFileNameSetting.Focus();
                        }
                    }

                }
                else
                {
                    // The message depends on the target; Save is re-enabled so the user can pick
                    // another name.
                    var message = isCYMEREL ? MessageID.MSG_UNABLE_CREATE_FAV_CYMEREL_CONTENT : MessageID.MSG_UNABLE_CREATE_FAV_CONTENT;
                    MessageUtils.ShowMessage(MessageUtils.MessageType.OK, MessageID.MSG_UNABLE_CREATE_FAV_HEADER, message, Convert.ToDouble(m_Infor.widthWin));
                    btnSave.IsEnabled = true;
                    SetOverLayUI(true);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        ///  SetOverLayUI
        /// </summary>
        /// <param name="bvalue">show or hide</param>
        private void SetOverLayUI(bool bvalue)
        {
            // The null check covers the case where no listener is subscribed.
            if (EventShowOrHideOverLayUi != null)
            {
                EventShowOrHideOverLayUi(bvalue);
            }
        }

        /// <summary>
        /// Process when click button Cancel
        /// </summary>
        /// <param name="sender">Object click</param>
        /// <param name="e">Parameters of event</param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // DialogResult false tells the caller nothing was saved.
                DialogResult = false;
                Close();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }


        /// <summary>
        /// Event handle text TextChanged
        /// </summary>
        /// <param name="name">Object click</param>
        private void BuildSourceWithNameChange(string name)
        {
            try
            {
                // Warnings are rebuilt from scratch on every call.
                tblMessageWarning.Text = string.Empty;
                string strWarnning = string.Empty;

                if (!string.IsNullOrEmpty(name))
                {
                    int check = 0;
                    int maxLenghtLimit = 64;
                    int index = -1;
                    // The validator may rewrite name through its ref parameter and sets check and
                    // index; 64 is passed as the length limit.
                    bool isInvalidationName = Utility.IsvalidationFileName(ref name, maxLenghtLimit, ref check, ref index);
                    if (string.IsNullOrEmpty(name))
                    {
                        strWarnning += LocalizeHelper.Content(MessageID.MSG_WARNING_EMPTY_FAVORITE_NAME);
                    }
                    // The duplicate, cursor and other checks run and the text is shown only when
                    // the validator returns false.
                    if (!isInvalidationName)
                    {
                        // A name that already exists in the current target's list adds the
                        // duplicate warning.
                        var lst = m_ListScanFavortite.Where(m => m.ScanSettingName.Equals(name)).ToList();
                        if (lst != null && lst.Count > 0)
                        {
                            strWarnning += Constant.BREAK_LINE + LocalizeHelper.Content(MessageID.MSG_ERRORS_SAME_CUSTOM_NAME);
                        }

                        //update cursor
                        var textPro = VisualTreeHelper.GetChild(txtFileNameSetting, 1) as TextBox; ;
                        // An index other than -1 means the validator changed the name; the
                        // adjusted text is written back and the caret is placed at that index.
                        if (index != -1)
                        {
                            txtFileNameSetting.Text = name;
                            // The caret is set on the inner TextBox, taken as visual child 1 of
                            // the autocomplete control.
                            textPro.SelectionStart = index;
                        }
                        // A check value of 2 adds the name warning.
                        if (check == 2)
                        {
                            strWarnning += Constant.BREAK_LINE + LocalizeHelper.Content(MessageID.MSG_WARNNING_NAME);
                        }

                        if (!string.IsNullOrEmpty(strWarnning))
                        {
                            // Each warning after the first is prefixed with BREAK_LINE; this loop
                            // strips leading breaks, so a lone duplicate warning shows without a
                            // blank first line.
                            int indexOfBr = strWarnning.IndexOf(Constant.BREAK_LINE);
                            while (indexOfBr == 0 && strWarnning.Substring(0, Constant.BREAK_LINE.Length).Equals(Constant.BREAK_LINE))
                            {
                                strWarnning = strWarnning.Substring(Constant.BREAK_LINE.Length, strWarnning.Length - Constant.BREAK_LINE.Length);
                            }
                        }

                        tblMessageWarning.Text = strWarnning;
                    }
                }
                else
                {
                    // An empty name shows only the empty-name warning, without calling the
                    // validator.
                    tblMessageWarning.Text = LocalizeHelper.Content(MessageID.MSG_WARNING_EMPTY_FAVORITE_NAME);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Event text change
        /// </summary>
        /// <param name="sender">Object control </param>
        /// <param name="e">Parameters of event</param>
        private void txtFileNameSetting_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            try
            {
                string name = txtFileNameSetting.Text;
                // A name of only whitespace disables Save, but the untrimmed text is still
                // validated.
                btnSave.IsEnabled = name.Trim() != string.Empty;
                BuildSourceWithNameChange(name);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        /// <summary>
        /// Selet group
        /// </summary>
        /// <param name="sender">Object control </param>
        /// <param name="e">Parameters of event</param>
        private void SelectGroup_Checked(object sender, RoutedEventArgs e)
        {
            // Changing the target reloads the matching list and revalidates the typed name against
            // it.
            ReGetListName();
        }

        private void txtFileNameSetting_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                string name = txtFileNameSetting.Text;
                // Empty text is left alone on focus loss; otherwise Save is re-enabled to match
                // the trimmed name.
                if (!string.IsNullOrEmpty(name))
                {
                    btnSave.IsEnabled = name.Trim() != string.Empty;
                    if (string.IsNullOrEmpty(name) && txtFileNameSetting.Visibility == Visibility.Visible)
                    {
                        txtFileNameSetting.Text = name;
                        txtFileNameSetting.Focus();
                    }
                    else
                    {
                        txtFileNameSetting.Text = name;
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        #endregion

        #region Multi language

        /// <summary>
        /// Init language
        /// </summary>
        /// <returns>True: if init success</returns>
        public bool Initialize()
        {
            // Applies the localized strings to this window; the constructor stops early if this
            // returns false.
            return Utility.MultiLanguage(this);
        }

        #endregion
    }
}
