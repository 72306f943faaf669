/*
 * Shows one browse-file source, either a local folder or a CSBSERVICE cloud service, in a WPF
 * ListView. The list appears as a grid with sortable, localized columns in TITLE mode and as icons
 * otherwise. The constructor picks the view, localizes the headers and then calls InitControl,
 * which builds a BrowseFilePageCtrl and binds the page to that controller's
 * m_HistoryBrowseFileItem. Long actions (loading, copy, upload, mail, sort, re-show and image
 * loading) run on new threads kept in m_threadBrowse. The controller reports back through three
 * completion events, whose handlers marshal onto the Dispatcher to show errors, rebuild the
 * breadcrumb path and start image loading. Cross-page state such as Mode, IsSearch, ShowMessage,
 * NameError, the displayed service and the progress bar lives in the DataBrowseFile.Instance
 * singleton.
 */
namespace RENTAVEX.View
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.AccessControl;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Interop;
    using RENTAVEX;
    using RENTAVEX.Common;
    using RENTAVEX.Controller.BrowseFile;
    using RENTAVEX.Entity;
    using TELRORIX;
    using TELRORIX.Common;
    using System.IO;
    using System.Windows.Threading;
    using IF;
    using System.Drawing.Imaging;
    using System.Net.NetworkInformation;
    using System.Windows.Forms;
    using System.ComponentModel;  
    using BROWSEFILETYPE = RENTAVEX.BROWSEFILETYPE;

    public partial class BrowseFileListItem: Page, IDash7
    {
        /// <summary>
        /// Static, so every page shares one MainInfo. Its widthWin drives the breadcrumb truncation
        /// limit (widthWin - 570), the path border width and the icon view width.
        /// </summary>
        private static MainInfo m_Infor = MainInfo.CreateInstance();

        /// <summary>
        /// The delegate complete
        /// </summary>
        /// <param name="column">the column</param>
        public delegate void EventCompleteDelegate(GridViewColumnHeader column);

        /// <summary>
        /// The complete event
        /// </summary>
        public event EventCompleteDelegate SortComplete;  
        
        /// <summary>
        /// The delegate complete
        /// </summary>
        /// <param name="show">true/false</param>
        public delegate void ShowOverlay(bool show);

        /// <summary>
        /// The complete event
        /// </summary>
        public static event ShowOverlay EventShowOrHideOverlay;

        /// <summary>
        /// Created by InitControl and replaced each time InitControl runs again, as
        /// ThreadReShowPage does for local pages. Nearly every member dereferences it, so they
        /// expect the constructor to have reached InitControl.
        /// </summary>
        private BrowseFilePageCtrl m_BrowseFilePageCtrl;

        /// <summary>
        /// Descriptor of the source shown here. Its BrowseFileType picks local or cloud behaviour,
        /// and its ServerName is compared with DataBrowseFile.Instance.DisplayService to decide
        /// whether this page owns the shared progress bar.
        /// </summary>
        private BrowseFilePage m_BrowseFilePage;

        /// <summary>
        /// Holds the most recently started worker thread. Each new action overwrites the field
        /// without waiting for the previous thread.
        /// </summary>
        private Thread m_threadBrowse;

        /// <summary>
        /// Delegate for the next worker thread. It is reassigned before each new Thread is created,
        /// so it always matches m_threadBrowse when the thread starts.
        /// </summary>
        private ThreadStart m_threadStart;

        /// <summary>
        /// Assigned only for CSBSERVICE pages, from the constructor's ref argument.
        /// Columns_CollectionChanged passes it by ref to the sibling pages it creates.
        /// </summary>
        private FolderBrowserDialog m_FolderBrowserDialog;

        /// <summary>
        /// Cooperative stop flag for GetImage, which checks it before each item. Navigation,
        /// search, refresh and scan set it false, and it is set true just before an image thread
        /// starts.
        /// </summary>
        public bool IsLoadImage;
        
        /// <summary>
        /// Holds the constructor's initData, is set true by refresh and re-show, and is cleared
        /// when a load completes.
        /// </summary>
        public bool IsInitData;

        /// <summary>
        /// Set true when ReShowPage starts a reload and set false by OnLoadDocumentComplete just
        /// before images load.
        /// </summary>
        public bool IsDoubleClick;

        /// <summary>
        /// Set by ItemOutOfWidth when the trailing breadcrumb reaches the width limit, and read by
        /// SplitSubDirectory. ComputeAutoTooltip clears it after the first item it rebuilds, so
        /// only that one segment can be shortened with "...".
        /// </summary>
        private bool IsDotInsert = false;

        /// <summary>
        /// When true, LockMenuItemListData first switches DisplayItemNameMenuContext.Instance to
        /// the stored menu context whose ServerName matches the one it is given.
        /// </summary>
        public bool m_IsReLoadData = false;

        /// <summary>
        /// Only its IsEnableStatus is read here, to enable the local upload button.
        /// </summary>
        private DataMasterList dataMaster = DataMasterList.CreateInstance();

        /// <summary>
        /// Builds the page in a fixed order: view and item style, header localization, cloud-only
        /// settings, page descriptor, then controller. If Setlanguage or Initialize returns false,
        /// the constructor returns before InitControl and leaves m_BrowseFilePageCtrl null. Any
        /// exception is logged and not rethrown, so the caller always gets an instance.
        /// </summary>
        public BrowseFileListItem (ref System.Windows.Forms.FolderBrowserDialog folder, BrowseFilePage browseFile, bool initData = true)
        {
            try
            {
                this.InitializeComponent();
                this.listDataPreview.ContextMenuOpening += new ContextMenuEventHandler(listDataPreview_ContextMenuOpening);
                // Provisional limit for the path border. In icon mode ReloadWidth overrides it
                // just below with widthWin - 130.
                BD_Path.MaxWidth = m_Infor.widthWin - 450;
                if (DataBrowseFile.Instance.Mode == BROWSEFILEEMODE.TITLE)
                {
                    // The same "gridView" resource is looked up again by Setlanguage,
                    // SetGirdViewEvent and ReOderColumns, so header text and column events apply
                    // to the grid shown here.
                    GridView myGridView = this.FindResource("gridView") as GridView;
                    if (browseFile.BrowseFileType != BROWSEFILETYPE.CSBSERVICE)
                    {
                        // Local pages and CSBSERVICE pages use separate item container styles,
                        // chosen once here and again in ReloadDisplayContent.
                        listDataPreview.ItemContainerStyle = listDataPreview.FindResource("Local_ListMode_CustomMetroListViewItem") as Style;
                    }
                    else
                    {
                        listDataPreview.ItemContainerStyle = listDataPreview.FindResource("CYMEREL_ListMode_CustomMetroListViewItem") as Style;
                    }
                    // Two alternation slots give rows an AlternationIndex of 0 or 1 for the item
                    // style to alternate on. Icon mode sets the count to 0.
                    listDataPreview.AlternationCount = 2;
                    this.listDataPreview.View = myGridView;
                    // Grid mode is marked by a null list Style, which CreateSizeColumn checks
                    // before it touches grid columns.
                    listDataPreview.Style = null;
                }
                else
                {
                    this.listDataPreview.View = this.FindResource("iconView") as ViewBase;
                    listDataPreview.Style = FindResource("LSTPlainView") as Style;
                    // Icon mode hides the horizontal scrollbar. ReloadWidth then sizes the icon
                    // view from the window width.
                    ScrollViewer.SetHorizontalScrollBarVisibility(listDataPreview, ScrollBarVisibility.Hidden);
                    if (browseFile.BrowseFileType != BROWSEFILETYPE.CSBSERVICE)
                    {
                        listDataPreview.ItemContainerStyle = listDataPreview.FindResource("Local_IconMode_CustomMetroListViewItem") as Style;
                    }
                    else
                    {
                        listDataPreview.ItemContainerStyle = listDataPreview.FindResource("CYMEREL_IconMode_CustomMetroListViewItem") as Style;
                    }
                    listDataPreview.AlternationCount = 0;
                    ReloadWidth();
                }

                // Returns false when the grid has no columns or the lookup throws. Construction
                // then stops without a controller.
                if (!Setlanguage())
                {
                    LogCtrl.WritelogError(LogMessage.SET_LANGUAGE_FAIL);
                    return;
                }

                if (!Initialize())
                {
                    // A false result from Initialize also stops construction before InitControl.
                    LogCtrl.WritelogError(LogMessage.SET_LANGUAGE_FAIL);
                    return;
                }

                // Cloud pages keep the dialog reference and hide the arrow button, which opens a
                // local folder picker elsewhere in this class.
                if (browseFile.BrowseFileType == BROWSEFILETYPE.CSBSERVICE)
                {
                    m_FolderBrowserDialog = folder;
                    btnArrowDown.Visibility = Visibility.Collapsed;
                }

                // Must be set before InitControl, because the controller is built from
                // m_BrowseFilePage.
                this.m_BrowseFilePage = browseFile;
                ChangeMenuContextStyle();
                IsInitData = initData;
                this.InitControl(initData);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(LogMessage.BROWSE_FILE_EXCEP_MESSAGE + ex.Message);
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <returns>Return value.</returns>
        public bool Initialize()
        {
            // Whatever Utility.MultiLanguage returns decides whether the constructor goes on to
            // create the controller.
            return Utility.MultiLanguage(this);
        }
        
        /// <summary>
        /// Creates the folder path in CYMEREL server.
        /// </summary>
        /// <param name="browseFile">The browseFile.<see cref="BrowseFilePageCtrl"/>.</param>
        private void CreateFolderPathInCYMERELServer(BrowseFilePage browseFile)
        {
            // Builds the cloud breadcrumb from the navigation history rather than from a path
            // string. Every history entry becomes a clickable Run tagged with its FolderCurrentId,
            // and plain " > " Runs separate them.
            try
            {
                this.txtFolder.Inlines.Clear();
                string toolipValue = string.Empty;

                // Example: a history of Root, A, B produces Runs "Root", " > ", "A", " > ", "B",
                // and the hidden text "Root > A > B".
                List<BrowseFilePage> lstHis = m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.ListHistory;

                for (int count = 0; count <= lstHis.Count() - 1; count++)
                {
                    Run runItem = new Run();
                    if (count == 0)
                    {
                        // The first entry gets no leading separator. Its text is added to the
                        // hidden text only when the Run was built.
                        bool valResult = CreateRunSelectPath(lstHis[count].FolderCurrentId, lstHis[count].ServerName, out runItem);

                        if (valResult)
                        {
                            this.txtFolder.Inlines.Add(runItem);
                            toolipValue += lstHis[count].ServerName;
                        }
                    }
                    else
                    {
                        // Separator Runs are created directly, so they get no MouseDown handler
                        // and no hover style.
                        runItem.Text = " > ";
                        this.txtFolder.Inlines.Add(runItem);
                        toolipValue += runItem.Text;
                        // The out argument replaces runItem with a new Run. The separator already
                        // added to the Inlines is not affected.
                        bool valResult = CreateRunSelectPath(lstHis[count].FolderCurrentId, lstHis[count].ServerName, out runItem);

                        if (valResult)
                        {
                            this.txtFolder.Inlines.Add(runItem);
                            toolipValue += runItem.Text;
                        }
                    }
                }

                // HiddenTextBlock keeps the full path text. ComputeAutoTooltip uses it as the
                // tooltip when the visible path is shortened.
                this.HiddenTextBlock.Text = toolipValue;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Creates the folder path in local.
        /// </summary>
        /// <param name="browseFile">he browseFile.<see cref="BrowseFilePage"/>.</param>
        private void CreateFolderPathInLocal(BrowseFilePage browseFile)
        {
            try
            {
                // Publishes the shown local path through the shared singleton before the
                // breadcrumb is built.
                DataBrowseFile.Instance.CurrentLocalPath = browseFile.ServerID;
                // Splits on backslashes and drops empty parts. "C:\Users\Docs" gives C:, Users,
                // Docs, and "\\srv\share\dir" gives srv, share, dir.
                List<string> namePath = browseFile.ServerID.Split('\\').ToList();
                namePath = namePath.Where(o => !string.IsNullOrEmpty(o)).ToList();
                string tmpPath = string.Empty;

                this.txtFolder.Inlines.Clear();
                if (namePath.Count() > 0)
                {
                    for (int count = 0; count <= namePath.Count() - 1; count++)
                    {
                        Run runItem = new Run();
                        if (count == 0)
                        {
                            // A first part with a colon is a drive, so "C:" becomes "C:\". Any
                            // other first part is treated as a UNC server, so "srv" becomes
                            // "\\srv\".
                            if (namePath[count].Contains(":"))
                            {
                                tmpPath = namePath[count] + "\\";
                            }
                            else
                            {
                                tmpPath = "\\\\" + namePath[count] + "\\";
                            }
                            bool valResult = CreateRunSelectPath(tmpPath, namePath[count], out runItem);
                            if (valResult)
                            {
                                this.txtFolder.Inlines.Add(runItem);
                            }
                        }
                        else
                        {
                            runItem.Text = " > ";
                            this.txtFolder.Inlines.Add(runItem);

                            // Middle parts extend the accumulated path with a trailing backslash.
                            // The last part uses ServerID exactly. "C:\Users\Docs" therefore
                            // yields tags "C:\", "C:\Users\", "C:\Users\Docs".
                            if (count < (namePath.Count() - 1))
                            {
                                tmpPath = tmpPath + namePath[count] + "\\";
                            }
                            else
                            {
                                tmpPath = browseFile.ServerID;
                            }
                            bool valResult = CreateRunSelectPath(tmpPath, namePath[count], out runItem);

                            if (valResult)
                            {
                                this.txtFolder.Inlines.Add(runItem);
                            }
                        }
                    }
                }
                // Holds ServerID when the path has several parts, the root with a trailing
                // backslash for a single part, and an empty string when nothing was split out.
                this.HiddenTextBlock.Text = tmpPath;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Creates the run select path.
        /// </summary>
        /// <param name="tag">The tag.<see cref="object"/>.</param>
        /// <param name="text">The text.<see cref="string"/>.</param>
        /// <param name="run">The run.<see cref="Run"/>.</param>
        /// <returns>Return value.</returns>
        private bool CreateRunSelectPath(object tag, string text, out Run run)
        {
            // Assigned before the try, so the out Run exists even when the method returns false.
            run = new Run();
            try
            {
                // Text that trims to ">" gets no click handler or hover style. This keeps the " >
                // " separators that ComputeAutoTooltip passes back through here inert.
                if (text.Trim() != ">")
                {
                    run.MouseDown += new MouseButtonEventHandler(this.EventMouseDownSelectedFolder);
                    run.Style = this.TryFindResource("PathHover") as Style;
                }
                // The Tag is the navigation target, a folder id or a path.
                // EventMouseDownSelectedFolder reads it with ToString and passes it to GetFolder.
                run.Tag = tag;
                run.Text = text;

            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Flags the controller's current copy object as cancelled. When no copy object exists,
        /// nothing happens.
        /// </summary>
        public void CancelCopy()
        {
            if (m_BrowseFilePageCtrl.m_CopyFile != null)
            {
                m_BrowseFilePageCtrl.m_CopyFile.IsCancelled = 1 ;
            }
        }

        public BROWSEFILETYPE GetBrowseFileType()
        {
            return m_BrowseFilePage.BrowseFileType;
        }

        public string GetServerID()
        {
            return m_BrowseFilePage.ServerID;
        }

        /// <summary>
        /// Sets the shared RequestCancel flag. GetImage stops at its next item, and
        /// OnLoadDocumentComplete and ReloadPropertyDataBrowseFile check the flag; ThreadReShowPage
        /// clears it again.
        /// </summary>
        public void SetRequestCancelThread()
        {
            m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.RequestCancel = true;
        }

        /// <summary>
        /// Rebuilds the visible breadcrumb txtFolderPath from the full hidden one, txtFolder,
        /// starting at the inline index ItemOutOfWidth returns. A start past 0 adds a "... &gt; "
        /// prefix and a tooltip with the whole path; a start of 0 shows everything and clears the
        /// tooltip.
        /// </summary>
        private void ComputeAutoTooltip(TextBlock textBlock)
        {
            try
            {
                Run run = new Run();
                Run runDote = new Run();
                // A single Run is created for the dots. It is added at most once per call, because
                // i equals value only on the first pass.
                runDote.Text = "... > ";
                List<Inline> inlines = textBlock.Inlines.ToList();
                txtFolderPath.Inlines.Clear();

                // ItemOutOfWidth also sets IsDotInsert, which controls whether SplitSubDirectory
                // shortens the first rebuilt segment.
                int value = ItemOutOfWidth(textBlock);

                for (int i = value; i < inlines.Count(); i++)
                {
                    if (i != 0 && i == value)
                    {
                        string toolTip = HiddenTextBlock.Text;

                        if (toolTip.Contains("\\"))
                        {
                            // Drops a trailing backslash from the hidden path. When the last
                            // backslash is the final character, as in "D:\", the text becomes
                            // "D:".
                            if ((toolTip.Substring(0, toolTip.LastIndexOf("\\")).Length + 1) == toolTip.Length)
                            {
                                HiddenTextBlock.Text = toolTip.Substring(0, toolTip.LastIndexOf("\\"));
                            }

                        }
                        else
                        {
                            // Cloud paths contain no backslashes and are kept as built, using " >
                            // " separators.
                            HiddenTextBlock.Text = toolTip;
                        }

                        // Backslashes become '>', so "C:\Users\Docs" appears as the tooltip
                        // "C:>Users>Docs".
                        ToolTipService.SetToolTip(txtFolderPath, HiddenTextBlock.Text.Replace('\\', '>'));
                        txtFolderPath.Inlines.Add(runDote);
                    }
                    // A start index of 0 means the path is shown in full, so any earlier tooltip
                    // is removed.
                    if(i == 0)
                    {
                        ToolTipService.SetToolTip(txtFolderPath, null);
                    }

                    // Every inline in txtFolder is a Run, because both path builders add only
                    // Runs. Copying the Tag keeps each rebuilt segment clickable.
                    Run runItem = (Run)inlines[i];
                    bool valResult = CreateRunSelectPath(runItem.Tag, SplitSubDirectory(runItem.Text), out run);
                    if (valResult)
                    {
                        txtFolderPath.Inlines.Add(run);
                    }
                    // Cleared after the first rebuilt item, so later segments are never shortened.
                    IsDotInsert = false;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            return;
        }

        /// <summary>
        /// When IsDotInsert is set, keeps only the tail of str that reaches the width limit and
        /// prefixes it with "...". For example, a split index of 7 returns "..." followed by the
        /// characters from index 7 on. A split index of 0 means the limit was never reached, and
        /// str is returned unchanged.
        /// </summary>
        private string SplitSubDirectory(string str)
        {
            if (!IsDotInsert)
            {
                return str;
            }
            string result = "...";
            string tmp = string.Empty;
            int value = GetIndexSplit(str);
            if (value != 0)
            {
                for (int i = value; i < str.Count(); i++)
                {
                    tmp += str[i];
                }
            }
            else
            {
                return str;
            }
            return result + tmp;
        }

        /// <summary>
        /// Walks str from its last character towards index 1, measuring the growing tail each time,
        /// and returns the first index at which the tail is at least widthWin - 570 wide. With
        /// widthWin 1000 the limit is 430. Index 0 is never returned from the loop, so 0 means the
        /// string never reached the limit.
        /// </summary>
        private int GetIndexSplit(string str)
        {
            double width = m_Infor.widthWin - 570;
            string tmp = string.Empty;

            for (int i = str.Count() - 1; i > 0 ; i--)
            {
                // The tail is built in reverse character order. Only its total width is measured,
                // and the order does not change that sum for simple text.
                tmp += str[i];

                if (CheckWidthSymb(tmp) >= width)
                {
                  return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// Chooses where the visible breadcrumb starts by measuring inlines from the end towards
        /// index 1. If the last inline alone reaches widthWin - 570, its own index is returned. If
        /// an earlier inline makes the total reach the limit, i + 2 skips that inline and the one
        /// after it. Both cases set IsDotInsert.
        /// </summary>
        private int ItemOutOfWidth(TextBlock textBlock)
        {
            int indexForEach = 0;

            try
            {
                Run run = new Run();
                List<Inline> inlines = textBlock.Inlines.ToList();
                TextBlock tboxTmp = new TextBlock();

                for (int i = inlines.Count() - 1; i > 0; i--)
                {
                    // Counts inlines measured so far. At five, the path is cut to start at that
                    // inline even when it fits.
                    indexForEach += 1;
                    Run runItem = (Run)inlines[i];
                    bool valResult = CreateRunSelectPath(runItem.Tag, runItem.Text, out run);
                    // Adding a string appends a Run, so tboxTmp.Text is the joined text of every
                    // inline taken so far.
                    tboxTmp.Inlines.Add(runItem.Text);

                    if (i == (inlines.Count() - 1) && CheckWidthSymb(tboxTmp.Text) >= (m_Infor.widthWin - 570))
                    {
                        IsDotInsert = true;
                        return i;
                    }
                    else if (CheckWidthSymb(tboxTmp.Text) >= (m_Infor.widthWin - 570))
                    {
                        IsDotInsert = true;
                        return i + 2;
                    }

                    // Example: seven inlines (four names and three separators) that fit return 2,
                    // which shows name1 > name2 > name3 after "... > ". Five or fewer inlines
                    // never reach this count, so the loop ends and 0 shows the full path.
                    if (indexForEach >= 5)
                    {
                        return i;
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return 0;
            }
        }

        /// <summary>
        /// Measures text in a new TextBlock under infinite constraints, so DesiredSize.Width is the
        /// unwrapped width in device-independent units. Because that TextBlock is outside the
        /// visual tree, it uses default font settings. A null or empty string measures 0.
        /// </summary>
        private static double CheckWidthSymb(string str)
        {
            if (!string.IsNullOrEmpty(str))
            {
                TextBlock textBlock = new TextBlock();
                textBlock.Text = str;
                textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

                return textBlock.DesiredSize.Width;
            }
            return 0;
        }

        /// <summary>
        /// Called after each completed load. In search mode it hides the breadcrumb and arrow and
        /// stops there. Otherwise it rebuilds the full path for the page type and then the
        /// shortened visible path.
        /// </summary>
        private void DisplayContentInFolder(BrowseFilePage browseFile)
        {
            try
            {
                if (DataBrowseFile.Instance.IsSearch)
                {
                    LogCtrl.WritelogDebug(string.Format(LogMessage.BROWSE_FILE_VISIBILITY_CONTENT_IN_FOLDER, Visibility.Collapsed.ToString()));
                    txtFolderPath.Visibility = Visibility.Collapsed;
                    btnArrowDown.Visibility = Visibility.Collapsed;
                    return;
                }
                else
                {
                    LogCtrl.WritelogDebug(string.Format(LogMessage.BROWSE_FILE_VISIBILITY_CONTENT_IN_FOLDER, Visibility.Visible.ToString()));
                    txtFolderPath.Visibility = Visibility.Visible;
                    // The arrow button opens a local folder picker, so only local pages show it.
                    if (browseFile.BrowseFileType == BROWSEFILETYPE.LOCALSERVICE)
                    {
                        btnArrowDown.Visibility = Visibility.Visible;
                    }
                }

                if (browseFile.BrowseFileType == BROWSEFILETYPE.LOCALSERVICE)
                {
                    this.CreateFolderPathInLocal(browseFile);
                }
                else
                {
                    this.CreateFolderPathInCYMERELServer(browseFile);
                }
                // Must run after the path builders, because it reads the Inlines they just put
                // into txtFolder.
                this.ComputeAutoTooltip(txtFolder);
                LogCtrl.WritelogDebug(LogMessage.BROWSE_FILE_DISPLAY_CONTENT_IN_FOLDER + this.txtFolder.Text);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Handler for clicks on breadcrumb segments. It clears the Utility folder, cloud path and
        /// login status fields, then navigates to the segment's Tag. Segments with an empty Tag are
        /// ignored.
        /// </summary>
        private void EventMouseDownSelectedFolder(object sender, MouseButtonEventArgs e)
        {
            Utility.FolderName = string.Empty;
            Utility.PathCloud = string.Empty;
            Utility.StatusLoginSBM = string.Empty;
            Run runItem = sender as Run;
            if (runItem != null)
            {
                DataBrowseFile.Instance.ShowMessage = true;
                string command = runItem.Tag.ToString();
                if (!string.IsNullOrEmpty(command))
                {
                    // Stops the current image thread at its next item before the new folder loads.
                    this.IsLoadImage = false;
                    this.GetFolder(command);
                }
            }
        }

        /// <summary>
        /// Opens a list item. A container is entered through the controller's DoubleClickGirdItems.
        /// A local file is opened with its shell association (DEFAULT) or sent to CallEmail on a
        /// worker thread for any other type. A cloud file is handed to SwitchPage as a one-item
        /// download with a destination chosen by type.
        /// </summary>
        public void SwitchDownload(Child child, DOWNLOADTYPE downloadType, string name = "")
        {
            List<Child> listChild;
            string filePath;
            BrowseFileDownloadData browseFileDataDownload;

            if (child.type == Constant.BROWSE_FILE_CONTAINER)
            {
                // The name overload of DoubleClickGirdItems passes a separate display name, and
                // NameError takes that name instead of the item's own.
                if (string.IsNullOrEmpty(name))
                {
                    DataBrowseFile.Instance.ShowMessage = true;
                    DataBrowseFile.Instance.NameError = child.name;
                    if (this.m_BrowseFilePageCtrl.DoubleClickGirdItems(child))
                    {
                        // The path controls stay disabled while navigation is under way.
                        // OnLoadDocumentComplete enables them again.
                        btnArrowDown.IsEnabled = false;
                        txtFolderPath.IsEnabled = false;
                    }
                    return;
                }
                else
                {
                    DataBrowseFile.Instance.ShowMessage = true;
                    DataBrowseFile.Instance.NameError = name;
                    if (this.m_BrowseFilePageCtrl.DoubleClickGirdItems(child, name))
                    {
                        btnArrowDown.IsEnabled = false;
                        txtFolderPath.IsEnabled = false;
                    }
                    return;
                }
            }
            else
            {
                if (m_BrowseFilePage.BrowseFileType == BROWSEFILETYPE.LOCALSERVICE)
                {
                    DataBrowseFile.Instance.NameError = child.name;
                    // Without read access, FILE_ERROR reports the file named in NameError.
                    if (Utility.CheckAccessControlType(child.service, FileSystemRights.Read))
                    {
                        if (downloadType == DOWNLOADTYPE.DEFAULT)
                        {
                            // Starts the file through the shell, which opens it with its
                            // associated program.
                            System.Diagnostics.Process.Start(child.service);
                        }
                        else
                        {
                            // Controls stay locked until a completion handler here calls
                            // LockControl(true).
                            DataBrowseFile.Instance.LockControl(false);

                            m_threadStart = () => this.m_BrowseFilePageCtrl.CallEmail(child);

                            this.m_threadBrowse = new Thread(this.m_threadStart);
                            this.m_threadBrowse.Name = "BrowseFile_CallSendMail";
                            this.m_threadBrowse.Start();
                        }
                    }
                    else
                    {
                        this.ShowMessageError(BROWSEFILEERROR.FILE_ERROR);
                    }
                }
                else
                {
                    listChild = new List<Child>();
                    listChild.Add(child);
                    filePath = string.Empty;

                    if (downloadType == DOWNLOADTYPE.DEFAULT)
                    {
                        // DEFAULT downloads go to a temp folder under the per-user local
                        // application data folder.
                        filePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\" + Utility.GetFolderTemp(Constant.DEFAULT_DOCHUB_DOC);
                    }
                    else if(downloadType == DOWNLOADTYPE.DOWNLOAD)
                    {
                        // DOWNLOAD saves under the user profile folder, in
                        // Constant.DEFAULT_DOWNLOAD.
                        filePath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), Constant.DEFAULT_DOWNLOAD);
                    }
                    else
                    {
                        // Every other type, print and e-mail among them, uses an all-users temp
                        // folder, created here when missing. OnExcuteEmailComplete deletes this
                        // same folder after mailing when told to.
                        filePath = Utility.GetAllUserPath(Utility.GetFolderTemp(Constant.FOLDER_TEMP_EMAIL));
                        if (!Directory.Exists(filePath))
                        {
                            Directory.CreateDirectory(filePath);
                        }
                    }

                    browseFileDataDownload = new BrowseFileDownloadData()
                    {
                        Data = listChild,
                        Type = downloadType,
                        Path = filePath
                    };

                    SwitchPage.Current.SwitchDownload(browseFileDataDownload);
                }
            }
        }

        /// <summary>
        /// Uploads the selected local file to cloud services chosen in a dialog. Only local pages
        /// react, and nothing happens without a selection.
        /// </summary>
        public void EventUpload()
        {
            try
            {
                if (this.m_BrowseFilePage.BrowseFileType == BROWSEFILETYPE.LOCALSERVICE)
                {
                    Child dataSelect = this.listDataPreview.SelectedItem as Child;
                    if (dataSelect == null)
                    {
                        return;
                    }

                    if (Utility.CheckAccessControlType(dataSelect.service, FileSystemRights.Read))
                    {
                        List<BrowseFilePage> listDataServer = new List<BrowseFilePage>();

                        // Offers only CSBSERVICE pages whose Visibility is not Visible.
                        // OnLoadDocumentComplete collapses a page's descriptor after a successful
                        // load.
                        foreach (var item in DataBrowseFile.Instance.ListBrowseFilePages.Where(o => o.BrowseFileType == BROWSEFILETYPE.CSBSERVICE && o.Visibility != Visibility.Visible).ToList())
                        {
                            listDataServer.Add(item.Clone());
                        }
                        this.OpenDialogSelectFolderInService(listDataServer, dataSelect);
                    }
                    else
                    {
                        DataBrowseFile.Instance.NameError = dataSelect.name;
                        this.ShowMessageError(BROWSEFILEERROR.FILE_ERROR);
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Shows the cloud-folder dialog and starts the upload thread for the services the user
        /// ticked. Without a network it only shows a message and returns before the overlay is
        /// raised.
        /// </summary>
        private void OpenDialogSelectFolderInService(List<BrowseFilePage> listDataServer, Child dataSelect)
        {
            try
            {
                if(!NetworkInterface.GetIsNetworkAvailable())
                {
                    RENTAVEX.Common.MessageUtils.ShowMessage(RENTAVEX.Common.MessageUtils.MessageType.OK, MessageID.MSG_TITLE_ERROR_NETWORK, MessageID.MSG_NETWORK_ERROR_UPDATE, Convert.ToDouble(m_Infor.widthWin));
                    return;
                }

                if (EventShowOrHideOverlay != null)
                {
                    EventShowOrHideOverlay(true);
                }

                // Only local pages with a selected item go on to the dialog.
                if (dataSelect == null || m_BrowseFilePage.BrowseFileType != BROWSEFILETYPE.LOCALSERVICE)
                {
                    return;
                }

                DlgSelectFolderCloud frm = new DlgSelectFolderCloud(listDataServer);
                // Owned by the main window, so ShowDialog is modal to it and the dialog stays off
                // the taskbar.
                frm.Owner = SwitchPage.Current.mainWindow;
                frm.ShowInTaskbar = false;
                frm.ShowDialog();

                if (frm.DialogResult.Equals(true))
                {
                    // Keeps only ticked services whose ServerID is not Constant.VALUE_ZERO. The
                    // upload starts only when at least one is left.
                    List<BrowseFilePage> listService = frm.m_DlgSelectFolderCloudCtrl.ListServiceUpload.Where(m => !m.ServerID.Equals(Constant.VALUE_ZERO) && m.IsChecked).ToList();

                    if (listService.Count() > 0)
                    {
                        DataBrowseFile.Instance.LockControl(false);

                        m_threadStart = () => m_BrowseFilePageCtrl.UploadAllFile(dataSelect.service, listService, dataSelect.name, dataSelect.extension);

                        this.m_threadBrowse = new Thread(this.m_threadStart);
                        this.m_threadBrowse.Name = "BrowseFile_UploadAllFile";
                        this.m_threadBrowse.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            // Runs after the try block, so both a normal finish and a caught exception hide the
            // overlay.
            if (EventShowOrHideOverlay != null)
            {
                EventShowOrHideOverlay(false);
            }
        }

        /// <summary>
        /// Copies the selected local file into a folder the user picks. It checks read access on
        /// the source and write access on the target before the copy thread starts.
        /// </summary>
        public void EventCopy()
        {
            string folderPath;
            string[] strDir;
            string folderName;
            FileSystemRights fileSystemRights;

            try
            {
                Child dataSelect = this.listDataPreview.SelectedItem as Child;
                if (dataSelect == null || m_BrowseFilePage.BrowseFileType != BROWSEFILETYPE.LOCALSERVICE)
                {
                    return;
                }

                if (!Utility.CheckAccessControlType(dataSelect.service, FileSystemRights.Read))
                {
                    DataBrowseFile.Instance.NameError = dataSelect.name;
                    this.ShowMessageError(BROWSEFILEERROR.FILE_ERROR);
                    return;
                }

                this.CallShowOverLayUI(true);
                var folderBrowser = new FolderBrowserDialog();
                // The picker opens at the folder currently shown.
                folderBrowser.SelectedPath = m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.Current.ServerID;
                if (folderBrowser.ShowDialog() == DialogResult.OK)
                {
                    var folder = folderBrowser.SelectedPath;
                    if (!string.IsNullOrEmpty(folder))
                    {
                        this.IsLoadImage = false;
                        folderPath = folderBrowser.SelectedPath;
                        strDir = folderPath.Split('\\');
                        // The last path part names the target in error messages. "D:\" splits into
                        // "D:" and an empty part, so the whole path is used instead.
                        folderName = strDir[strDir.Length - 1];
                        DataBrowseFile.Instance.NameError = string.IsNullOrEmpty(folderName) ? folderPath : folderName;
                        fileSystemRights = FileSystemRights.Write;
                        if (Utility.CheckAccessControlType(new DirectoryInfo(folderPath), fileSystemRights))
                        {
                            DataBrowseFile.Instance.LockControl(false);

                            m_threadStart = () => this.m_BrowseFilePageCtrl.CopyLocalFile(dataSelect.service, folderPath);

                            this.m_threadBrowse = new Thread(this.m_threadStart);
                            this.m_threadBrowse.Name = "CopyLocalFile";
                            this.m_threadBrowse.Start();
                        }
                        else
                        {
                            this.ShowMessageError(BROWSEFILEERROR.FOLDER_ERROR);
                        }
                    }
                }
                this.CallShowOverLayUI(false);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Stops image loading before the controller starts the scan.
        /// </summary>
        public void EventScan(RENTAVEX.Entity.Scanner scanner)
        {
            IsLoadImage = false;
            m_BrowseFilePageCtrl.Scan(scanner);
        }

        /// <summary>
        /// Downloads or opens the selected item with the given type. Any exception from
        /// SwitchDownload is logged and reported as FILE_ERROR.
        /// </summary>
        public void EventDownload(DOWNLOADTYPE downloadType)
        {
            try
            {
                object dataSelect = this.listDataPreview.SelectedItem;
                if (dataSelect == null)
                {
                    return;
                }

                this.SwitchDownload(dataSelect as Child, downloadType);
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                this.ShowMessageError(BROWSEFILEERROR.FILE_ERROR);
            }
        }

        /// <summary>
        /// Maps a column's localization key, kept in HeaderStringFormat, to the sort column.
        /// Unknown keys fall back to TYPE.
        /// </summary>
        private BROWSEFILECOLUMN GetColumn(string key)
        {
            switch (key)
            {
                case "IDS_COL_TYPE":
                    {
                        return BROWSEFILECOLUMN.TYPE;
                    }

                case "IDS_COL_NAME":
                    {
                        return BROWSEFILECOLUMN.NAME;
                    }

                case "IDS_COL_MODIFIED":
                    {
                        return BROWSEFILECOLUMN.UPDATE;
                    }

                case "IDS_COL_SIZE":
                    {
                        return BROWSEFILECOLUMN.SIZE;
                    }

                case "IDS_COL_LOCATION":
                    {
                        return BROWSEFILECOLUMN.LOCATION;
                    }
            }
            return BROWSEFILECOLUMN.TYPE;
        }

        /// <summary>
        /// Restores the header arrow from the sort state stored in history. MAPPING_COLUMN_HEADER,
        /// indexed by the TypeColumn enum value, gives the key of the sorted column; that column
        /// gets the arrow and every other column has its template removed.
        /// </summary>
        private void IntSetSortColumn()
        {
            try
            {
                var grv = this.listDataPreview.View as GridView;
                if (grv != null)
                {
                    var valBindding = Constant.MAPPING_COLUMN_HEADER[(int)m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.TypeColumn];
                    foreach (var item in grv.Columns)
                    {
                        if (item.HeaderStringFormat == null || !item.HeaderStringFormat.Equals(valBindding))
                        {
                            item.HeaderTemplate = null;
                            continue;
                        }

                        // Descending shows HeaderTemplateArrowUp and ascending shows
                        // HeaderTemplateArrowDown. SortColumn and ResortColumn use the same
                        // pairing.
                        if (m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.OderBy == ListSortDirection.Descending)
                        {
                            item.HeaderTemplate = this.Resources["HeaderTemplateArrowUp"] as DataTemplate;
                        }
                        else
                        {
                            item.HeaderTemplate = this.Resources["HeaderTemplateArrowDown"] as DataTemplate;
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
        /// Queues onto the UI dispatcher a job that re-applies the arrow for the given header key
        /// and re-sorts the content through ResetContent(true). IsSort is false while the job runs
        /// and true again in its finally block.
        /// </summary>
        public void ResortColumn(string header)
        {
            ThreadStart job = null;
            try
            {
                var disPath = this.Dispatcher;
                if (job == null)
                {
                    job = () =>
                    {
                        try
                        {
                            m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.IsSort = false;
                            var grv = this.listDataPreview.View as GridView;
                            if (grv != null)
                            {
                                foreach (var item in grv.Columns)
                                {
                                    // Clears the template only on columns that have a key
                                    // different from header.
                                    if (item.HeaderStringFormat != null && !item.HeaderStringFormat.Equals(header))
                                    {
                                        item.HeaderTemplate = null;
                                        continue;
                                    }

                                    if (m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.OderBy == ListSortDirection.Descending)
                                    {
                                        item.HeaderTemplate = this.Resources["HeaderTemplateArrowUp"] as DataTemplate;
                                    }
                                    else
                                    {
                                        item.HeaderTemplate = this.Resources["HeaderTemplateArrowDown"] as DataTemplate;
                                    }
                                }
                            }

                            m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.ResetContent(true);
                        }
                        catch (Exception ex)
                        {
                            LogCtrl.WritelogError(ex);
                        }
                        finally
                        {
                            m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.IsSort = true;
                        }
                    };
                }

                disPath.BeginInvoke(job);

            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Called on the "SortColumn" worker thread. It queues the real work onto the dispatcher,
        /// because header templates and the grid belong to the UI thread. Clicking the current sort
        /// column reverses the direction. Clicking another column makes it the sort column in
        /// ascending order.
        /// </summary>
        public void SortColumn(GridViewColumnHeader column)
        {
            ThreadStart job = null;
            try
            {
                var disPath = this.Dispatcher;
                if (job == null)
                {
                    job = () =>
                    {
                        try
                        {
                            if (column == null || column.Column == null)
                            {
                                return;
                            }

                            var newValue = this.GetColumn(column.Column.HeaderStringFormat);
                            if (newValue == m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.TypeColumn)
                            {
                                // Example: the first click on Name sets Ascending with the down
                                // arrow, and a second click on Name sets Descending with the up
                                // arrow.
                                m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.OderBy = m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.OderBy == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
                            }
                            else
                            {
                                var grv = this.listDataPreview.View as GridView;
                                if (grv != null)
                                {
                                    // Only when the sort column changes are the other columns'
                                    // arrows cleared. The clicked column's arrow is set below.
                                    foreach (var item in grv.Columns.Where(m => m.HeaderStringFormat != null && !m.HeaderStringFormat.Equals(column.Column.HeaderStringFormat)))
                                    {
                                        item.HeaderTemplate = null;
                                    }
                                }
                                m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.TypeColumn = newValue;
                                m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.OderBy = ListSortDirection.Ascending;
                            }

                            if (m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.OderBy == ListSortDirection.Descending)
                            {
                                column.Column.HeaderTemplate = this.Resources["HeaderTemplateArrowUp"] as DataTemplate;
                            }
                            else
                            {
                                column.Column.HeaderTemplate = this.Resources["HeaderTemplateArrowDown"] as DataTemplate;
                            }

                            // Content is re-sorted only after the controller's initial load has
                            // finished. Before that only the stored sort state changes.
                            if (m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.InitThreadCompleted)
                            {
                                m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.ResetContent(true);
                            }
                        }
                        catch (Exception ex)
                        {
                            LogCtrl.WritelogError(ex);
                        }
                        finally
                        {
                            // Re-opens sorting for the next header click, which
                            // GridViewColumnHeaderClickedHandler closes before starting this
                            // method.
                            m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.IsSort = true;
                            if (SortComplete != null)
                            {
                                SortComplete(column);
                            }
                        }
                    };
                }

                disPath.BeginInvoke(job);

            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Header click handler. Clicks on a header without a column, such as the filler header, or
        /// with an empty header text are ignored.
        /// </summary>
        private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                var column = e.OriginalSource as GridViewColumnHeader;
                if (column == null || column.Column == null || string.IsNullOrEmpty(Convert.ToString(column.Column.Header))) 
                {
                    return;
                }

                // IsSort works as a one-at-a-time guard. It is set false here on the UI thread and
                // restored by SortColumn's queued job, so clicks made while a sort is pending are
                // dropped.
                if (m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.IsSort)
                {
                    m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.IsSort = false;

                    m_threadStart = () => { this.SortColumn(column); };
                    this.m_threadBrowse = new Thread(this.m_threadStart);
                    this.m_threadBrowse.Name = "SortColumn";
                    this.m_threadBrowse.Start();
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Gets the checked documents of the displayed container.
        /// </summary>
        /// <returns> Return value.</returns>
        public List<Child> GetListCheck()
        {
            List<Child> result = new List<Child>();

            ListContainer container = m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.ContainerDisplay;
            if (container != null)
            {
                // Folders are excluded by a Contains test on the type. Without a displayed
                // container the list is empty.
                result = container.children.Where(o => (o.check == true) && !o.type.Contains(Constant.BROWSE_FILE_CONTAINER)).ToList();
            }
            return result;
        }

        /// <summary>
        /// Replaces each grid header that has a HeaderStringFormat with its localized text. The key
        /// stays in HeaderStringFormat, where GetColumn and the sort code match on it. Returns true
        /// only when the grid has at least one column; a failed lookup is logged and gives false.
        /// </summary>
        public bool Setlanguage()
        {
            bool bResult = false;
            
            try
            {
                object grv = this.FindResource("gridView");
                GridView gridView = (GridView) grv;
                if (gridView.Columns.Count > 0)
                {
                    foreach (GridViewColumn item in gridView.Columns)
                    {
                        if (!string.IsNullOrEmpty(item.HeaderStringFormat))
                        {
                            item.Header = LocalizeHelper.Content(item.HeaderStringFormat);
                        }
                    }
                    bResult = true;
                }

            }
            catch(Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            return bResult;
        }

        /// <summary>
        /// Shows the dialog for an error code. FILE_ERROR, FOLDER_ERROR and ERRORS_FROM_SERVICE
        /// build their text from NameError and overwrite the error parameter. Codes without a case,
        /// TOKEN_EXPIRED among them, show no message.
        /// </summary>
        private void ShowMessageError(BROWSEFILEERROR browseFileError, string error = "")
        {
            try
            {
                switch (browseFileError)
                {
                    case BROWSEFILEERROR.FILE_ERROR:
                        error = string.Format(LocalizeHelper.Content(MessageID.IDS_FILE_NOT_FOUND), DataBrowseFile.Instance.NameError);
                        MessageUtils.ShowMessageWithContent(MessageUtils.MessageType.OK, MessageID.MSG_TITLE_ERROR_FILE_ACCESS, error, m_Infor.widthWin);
                        break;

                    // ERRORS_FROM_SERVICE shares the folder-access message with FOLDER_ERROR.
                    case BROWSEFILEERROR.ERRORS_FROM_SERVICE:
                    case BROWSEFILEERROR.FOLDER_ERROR:
                        error = string.Format(LocalizeHelper.Content(MessageID.MSG_ERROR_ACCESS_FOLDER), DataBrowseFile.Instance.NameError);
                        MessageUtils.ShowMessageWithContent(MessageUtils.MessageType.OK, MessageID.MSG_TITLE_ERROR_FOLDER_ACCESS, error, m_Infor.widthWin);
                        break;

                    case BROWSEFILEERROR.NETWORK_ERROR:
                        MessageUtils.ShowMessage(this, MessageUtils.MessageType.OK, MessageID.MSG_NETWORK_CONNECTION_ERROR_HEADER, MessageID.MSG_CONTENT_UNABLE_TO_COMMUNICATE_CYMEREL, m_Infor.widthWin);
                        break;

                    case BROWSEFILEERROR.TIMEOUT_ERROR:
                        MessageUtils.ShowMessage(this, MessageUtils.MessageType.OK, MessageID.IDS_SEARCH_TIME_OUT_HEADER, MessageID.IDS_SEARCH_TIME_OUT_CONTENT, m_Infor.widthWin);
                        break;

                    case BROWSEFILEERROR.BAD_VALUE:
                        MessageUtils.ShowMessage(this, MessageUtils.MessageType.OK, TELRORIX.MessageID.MSG_SEARCH_FILE_HEADER, TELRORIX.MessageID.MSG_SEARCH_FILE_CONTENT, m_Infor.widthWin);
                        break;

                    case BROWSEFILEERROR.USER_PASS_INCORRECT:
                         MessageUtils.ShowMessage(this, MessageUtils.MessageType.OK, TELRORIX.MessageID.IDS_LOGIN_EMAIL_PASSWORD_INCORRECT_HEADER, TELRORIX.MessageID.IDS_LOGIN_EMAIL_PASSWORD_INCORRECT, m_Infor.widthWin);
                        break;

                    case BROWSEFILEERROR.NO_SUCH_RESOURCE:
                        MessageUtils.ShowMessage(this, MessageUtils.MessageType.OK, MessageID.MSG_TITLE_SERVICE_IS_CURRENTLY_UNAVAILABLE, MessageID.MSG_CONTENT_SERVICE_IS_CURRENTLY_UNAVAILABLE, m_Infor.widthWin);
                        break;

                    case BROWSEFILEERROR.COPY:
                        MessageUtils.ShowMessage(this, MessageUtils.MessageType.OK, MessageID.MSG_TITLE_COPY_FILE_ERROR, MessageID.MSG_CONTENT_COPY_FILE_ERROR, m_Infor.widthWin);
                        break;

                    case BROWSEFILEERROR.COPY_ERROR_DISK_FULL:
                        MessageUtils.ShowMessage(this, MessageUtils.MessageType.OK, MessageID.MSG_INSUFFICIENT_DISK_SPACE_TITLE, MessageID.IDS_CONTENT_INSUFFICIENT, m_Infor.widthWin);
                        break;

                    // UPLOAD shows the same service-unavailable message as NO_SUCH_RESOURCE.
                    case BROWSEFILEERROR.UPLOAD:
                        MessageUtils.ShowMessage(this, MessageUtils.MessageType.OK, MessageID.MSG_TITLE_SERVICE_IS_CURRENTLY_UNAVAILABLE, MessageID.MSG_CONTENT_SERVICE_IS_CURRENTLY_UNAVAILABLE, m_Infor.widthWin);
                        break;

                    case BROWSEFILEERROR.NETWORK_NOT_AVAILABLE:
                        MessageUtils.ShowMessage(this, MessageUtils.MessageType.OK, MessageID.MSG_TITLE_ERROR_NETWORK, MessageID.MSG_NETWORK_ERROR_UPDATE, m_Infor.widthWin);
                        break;
                    case BROWSEFILEERROR.EMAIL_ERROR:
                        MessageUtils.ShowMessage(this, MessageUtils.MessageType.OK, MessageID.MSG_TITLE_EMAIL_ERROR, MessageID.MSG_CONTENT_EMAIL_ERROR, m_Infor.widthWin);
                        break;
                    case BROWSEFILEERROR.DISPLAY_MAX_CYMEREL:
                        MessageUtils.ShowMessage(this, MessageUtils.MessageType.OK, MessageID.MSG_TITLE_MAX_CYMEREL_FILE, MessageID.MSG_CONTENT_MAX_CYMEREL_FILE, m_Infor.widthWin);
                        break;
                    case BROWSEFILEERROR.OUT_OF_MEMORY:
                        MessageUtils.ShowMessage(this, MessageUtils.MessageType.OK, MessageID.MSG_TITLE_CANNOT_DIPLAY_FILE, MessageID.MSG_CONTENT_CANNOT_DIPLAY_FILE, m_Infor.widthWin);
                        break;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Enables or disables the context-menu and toolbar actions for the current selection. The
        /// local menu context, which also gets the upload state, is used when Location is the
        /// localized local-networks title or an existing directory; otherwise the general context
        /// gets only the print state. DataBrowseFile then updates its buttons.
        /// </summary>
        public void LockMenuItemListData(bool isEnable, bool isEnablePrintButton = false, string serverNameID = "", string Location = "")
        {
            try
            {
                if(m_IsReLoadData)
                {
                    foreach (RENTAVEX.Controller.BrowseFile.MenuContext ct in RENTAVEX.Controller.BrowseFile.DisplayItemNameMenuContext.m_lstMenuContext)
                    {
                        // Compares with serverNameID, which listDataPreview_SelectionChanged fills
                        // from the selected item's service.
                        if (serverNameID == ct.ServerName)
                        {
                            DisplayItemNameMenuContext.Instance = ct.DataContext;
                            break;
                        }
                    }
                }

                if (DisplayItemNameMenuContext.Instance != null)
                {
                    // Localized once here, then compared after trimming both sides.
                    string result = LocalizeHelper.Content(LocalizeID.IDS_TITLE_LOCAL_NETWORKS).Trim();
                    if (!string.IsNullOrEmpty(Location))
                    {
                        if (Location.Trim().Equals(result) || Directory.Exists(Location))
                        {
                            DisplayItemNameMenuContext.InstanceLocal.IsEnablePrintButton = isEnablePrintButton;
                            DisplayItemNameMenuContext.InstanceLocal.IsEnableUploadButton = dataMaster.IsEnableStatus;
                        }
                        else
                        {
                            DisplayItemNameMenuContext.Instance.IsEnablePrintButton = isEnablePrintButton;
                        }
                    }
                    else
                    {
                        DisplayItemNameMenuContext.Instance.IsEnablePrintButton = isEnablePrintButton;
                    }
                }

                if (DataBrowseFile.Instance != null)
                {
                    DataBrowseFile.Instance.DisplayButtonFunction(isEnable, isEnablePrintButton);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Initializes the control.
        /// </summary>
        /// <param name="initData">The initData.<see cref="bool"/>.</param>
        private void InitControl(bool initData = true)
        {
            try
            {
                // Each call builds a new controller. The three completion handlers are attached to
                // it before the sort arrow is restored and the page is bound to its history
                // object.
                m_BrowseFilePageCtrl = new BrowseFilePageCtrl(this.m_BrowseFilePage, initData);
                m_BrowseFilePageCtrl.OnLoadDocumentComplete += new BrowseFilePageCtrl.EventCompleteDelegate(this.OnLoadDocumentComplete);
                m_BrowseFilePageCtrl.OnExcuteFunctionComplete += new BrowseFilePageCtrl.EventCompleteDelegate(this.OnExcuteFunctionComplete);
                m_BrowseFilePageCtrl.OnExcuteEmailComplete += new BrowseFilePageCtrl.EventEmailCompleteDelegate(this.OnExcuteEmailComplete);
                this.IntSetSortColumn();
                this.SetGirdViewEvent(); 
                this.SetDataContext();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Removing before adding leaves exactly one subscription of this page's handler, however
        /// often the method is called.
        /// </summary>
        private void SetGirdViewEvent()
        {
            GridView myGridView = this.FindResource("gridView") as GridView;
            myGridView.Columns.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(Columns_CollectionChanged);
            myGridView.Columns.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(Columns_CollectionChanged);
        }

        /// <summary>
        /// Replays a column move on this page's grid. The handler is detached during Move so the
        /// replayed move does not raise Columns_CollectionChanged and publish the change again. e
        /// is expected to be a Move event, because only its old and new starting indexes are used.
        /// </summary>
        public void ReOderColumns(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            try
            {
                GridView myGridView = this.FindResource("gridView") as GridView;
                var collection = myGridView.Columns;
                this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        myGridView.Columns.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(Columns_CollectionChanged);
                        collection.Move(e.OldStartingIndex, e.NewStartingIndex);
                        myGridView.Columns.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(Columns_CollectionChanged);
                    }));
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Runs when this page's grid columns change. It first creates a BrowseFileListItem, with
        /// initData false, for each page that has none yet, matching by ServerName, and then
        /// publishes the change event through DataBrowseFile.
        /// </summary>
        private void Columns_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            
            try
            {
                DataBrowseFile dataContext = DataBrowseFile.Instance;
                // Only when some pages have no list item yet is each page checked for a missing
                // one.
                if (dataContext.ListDataBrowseFileItem.Count < dataContext.ListBrowseFilePages.Count)
                {
                    foreach (var item in dataContext.ListBrowseFilePages)
                    {
                        var dataResult = dataContext.ListDataBrowseFileItem.Where(o => o.ServerName.Equals(item.ServerName)).ToList();

                        if (dataResult.Count == 0)
                        {
                            var dataSource = new DataBrowseFileItem() { ServerName = item.ServerName, Type = item.BrowseFileType, BrowseFileListItem = new BrowseFileListItem(ref m_FolderBrowserDialog, item, false) };
                            dataContext.AddItem(dataSource);
                        }
                    }
                }

                DataBrowseFile.Instance.ColumnCollectionChange = e;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// The page binds to the history object and the list binds to its ContainerDisplay.
        /// InitControl calls this again after each new controller.
        /// </summary>
        private void SetDataContext()
        {
            this.DataContext = this.m_BrowseFilePageCtrl.m_HistoryBrowseFileItem;
            this.listDataPreview.DataContext = m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.ContainerDisplay;
        }

        /// <summary>
        /// Gets the folder.
        /// </summary>
        /// <param name="path">The path.<see cref="string"/>.</param>
        private void GetFolder(string path)
        {
            btnArrowDown.IsEnabled = false;
            txtFolderPath.IsEnabled = false;
            if (!this.m_BrowseFilePageCtrl.GetFolder(path))
            {
                btnArrowDown.IsEnabled = true;
                txtFolderPath.IsEnabled = true;
                MessageUtils.ShowMessage(MessageUtils.MessageType.OK, MessageID.MSG_TITLE_ERROR, LocalizeHelper.Content(MessageID.MSG_ERROR_ACCESS_FILE_FOLDER), this.ActualWidth);
            }
            else
            {

                bool isSearch = DataBrowseFile.Instance.IsSearch;
                if (isSearch)
                {
                    // While a search is active, the search text display is refreshed after
                    // navigation.
                    DataBrowseFile.Instance.DisplayTextSearch();
                }
               
            }
        }

        /// <summary>
        /// Returns the page to its root. For local pages, when the current folder has a parent and
        /// exists, the target becomes its drive root, so "D:\a\b" gives "D:\". A missing folder
        /// shows NETWORK_ERROR and stops, as does already being at a root. Cloud pages stop when
        /// they are already at "CYMEREL_ROOT_CONTAINER". Otherwise current work is cancelled and
        /// ThreadReShowPage runs on a worker. Exceptions are logged and thrown again.
        /// </summary>
        public void ReShowPage(BrowseFilePage browseFile)
        {
            bool isReChangeValue;
            DirectoryInfo dInfo;
            ThreadStart showPage = null;

            try
            {
                isReChangeValue = false;
                if (browseFile.BrowseFileType == BROWSEFILETYPE.LOCALSERVICE)
                {
                    dInfo = new DirectoryInfo(m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.Current.ServerID);
                    if (dInfo.Parent != null)
                    {
                        if (dInfo.Exists)
                        {
                            browseFile.ServerID = dInfo.Root.FullName;
                            browseFile.ParentID = dInfo.Root.FullName;
                        }
                        else
                        {
                            this.ShowMessageError(BROWSEFILEERROR.NETWORK_ERROR);
                            isReChangeValue = true;
                        }
                    }
                    else
                    {
                        isReChangeValue = true;
                    }
                }
                else
                {
                    // For cloud pages, being at "CYMEREL_ROOT_CONTAINER" already means no reload is
                    // needed.
                    if (m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.Current.FolderCurrentId.Equals("CYMEREL_ROOT_CONTAINER"))
                    {
                        isReChangeValue = true;
                    }
                }

                // Any stop clears the shared progress state, so the header bar does not stay
                // visible.
                if (isReChangeValue)
                {
                    DataBrowseFile.Instance.InitImageComplete = true;
                    DataBrowseFile.Instance.ProcessBarHeader = Visibility.Collapsed;
                    DataBrowseFile.Instance.ShowMessage = false;
                    LogCtrl.WritelogInfo(LogMessage.BROWSE_FILE_RETURN_WHEN_ROOT);
                    return;
                }

                LogCtrl.WritelogInfo(LogMessage.BROWSE_FILE_RE_SHOW_PAGE_START);
                this.IsDoubleClick = true;
                this.IsLoadImage = false;
                // Cancels running image work before the reload thread starts. ThreadReShowPage
                // clears the flag again once the controller's initial thread has finished.
                this.SetRequestCancelThread();

                showPage = () => this.ThreadReShowPage(browseFile);

                this.m_threadStart = showPage;
                this.m_threadBrowse = new Thread(this.m_threadStart);
                this.m_threadBrowse.Name = "ThreadReShowPage";
                this.m_threadBrowse.Start();
                ChangeMenuContextStyle();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Reloads the current folder with messages enabled.
        /// </summary>
        public void ReShowPage()
        {
             DataBrowseFile.Instance.ShowMessage = true;
             IsInitData = true;
             m_BrowseFilePageCtrl.RefreshDataInPage();
             ChangeMenuContextStyle();
        }

        public void ChangeMenuContextStyle()
        {
            try
            {
                Style styleMenuCtr = this.TryFindResource("CustomizeMetroContextMenu") as Style;
                Style styleMenuCYMEREL = this.TryFindResource("CustomizeMetroContextMenuCYMEREL") as Style;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Worker body of ReShowPage. It polls every 100 ms until the controller's initial thread
        /// has finished, then clears RequestCancel so the new load is not cancelled. Local pages
        /// take the root descriptor and rebuild the controller through InitControl on the UI
        /// thread. Cloud pages navigate the existing controller to the root container on this
        /// worker thread.
        /// </summary>
        private void ThreadReShowPage(BrowseFilePage browseFile)
        {
            ThreadStart job = null;

            while (!m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.InitThreadCompleted)
            {
                LogCtrl.WritelogInfo(LogMessage.BROWSE_FILE_SLEEP_WHEN_INITED);
                Thread.Sleep(100);
            }

            IsInitData = true;
            LogCtrl.WritelogInfo(LogMessage.BROWSE_FILE_THREAD_RE_SHOW_PAGE_START);
            DataBrowseFile.Instance.InitImageComplete = false;
            DataBrowseFile.Instance.ShowMessage = true;
            m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.RequestCancel = false;
            DataBrowseFile.Instance.ProcessBarHeader = Visibility.Visible;
            if (this.m_BrowseFilePage.BrowseFileType == BROWSEFILETYPE.LOCALSERVICE)
            {
                m_BrowseFilePage = browseFile;

                var disPath = this.Dispatcher;
                if (job == null)
                {
                    job = () =>
                            {
                                this.InitControl();
                            };
                }
                disPath.BeginInvoke(job);
            }
            else
            {
                this.m_BrowseFilePageCtrl.GetFolder("CYMEREL_ROOT_CONTAINER");
            }
        }
        
        /// <summary>
        /// Double-click handler for list items, reacting only to the left button. A double-click on
        /// a CheckBox's template parts is ignored so that ticking an item does not open it. A
        /// document without FileSupport is also ignored. Everything else goes to SwitchDownload
        /// with DEFAULT.
        /// </summary>
        private void EventDoubleClickItemInDataBrowseFile(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                try
                {
                    FrameworkElement originalSource = (FrameworkElement)e.OriginalSource;
                    System.Windows.Controls.CheckBox chk = originalSource.TemplatedParent as System.Windows.Controls.CheckBox;

                    if (null == chk)
                    {
                        Child dataSource = originalSource.DataContext as Child;
                        if (dataSource != null)
                        {
                            if (dataSource.type == Constant.BROWSE_FILE_DOCUMENT && !dataSource.FileSupport)
                            {
                                return;
                            }
                            this.SwitchDownload(dataSource, DOWNLOADTYPE.DEFAULT);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogCtrl.WritelogError(ex);
                    this.ShowMessageError(BROWSEFILEERROR.FILE_ERROR);
                }
            }
           
        }
        
        private void listDataMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Menu commands act on the selected item, so they are ignored when nothing is
                // selected.
                if (this.listDataPreview.SelectedIndex > -1)
                {
                    // CommandParameter values from the XAML menus are MENUTYPE's: 0 for print, 2 for
                    // upload, 3 for copy and 4 for e-mail. 1 (Open) and any other value fall to the
                    // default open/download.
                    int value = Convert.ToInt32(((System.Windows.Controls.MenuItem)sender).CommandParameter);
                    switch ((MENUTYPE)value)
                    {
                        case MENUTYPE.PRINT:
                            this.EventDownload(DOWNLOADTYPE.PRINT);
                            break;

                        case MENUTYPE.UPLOAD:
                            this.EventUpload();
                            break;

                        case MENUTYPE.COPY:
                            this.EventCopy();
                            break;

                        case MENUTYPE.EMAIL:
                            this.EventDownload(DOWNLOADTYPE.EMAIL);
                            break;

                        default: this.EventDownload(DOWNLOADTYPE.DEFAULT);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Enables file actions, with print depending on FileSupport, when a document is selected,
        /// and disables them for folders. The item's service and location decide which menu context
        /// is updated.
        /// </summary>
        private void listDataPreview_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (this.listDataPreview.SelectedIndex > -1)
                {
                    Child dataSource = this.listDataPreview.SelectedItem as Child;
                    if (dataSource != null)
                    {
                        if (dataSource.type == Constant.BROWSE_FILE_DOCUMENT)
                        {
                            this.LockMenuItemListData(true, dataSource.FileSupport, dataSource.service, dataSource.location);
                        }
                        else
                        {
                            this.LockMenuItemListData(false, false,"","");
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
        /// Right-clicking a selected folder suppresses the menu and opens the folder instead.
        /// Documents get the normal context menu.
        /// </summary>
        private void listDataPreview_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                if (this.listDataPreview.SelectedIndex > -1)
                {
                    Child child = this.listDataPreview.SelectedItem as Child;
                    if (child != null && child.type == Constant.BROWSE_FILE_CONTAINER)
                    {
                        e.Handled = true;
                        this.SwitchDownload(child, DOWNLOADTYPE.DEFAULT);
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Raised by the controller when a function such as copy or upload ends, possibly on a
        /// worker thread, so the work is marshalled to the dispatcher. The finally block re-enables
        /// the controls even on the REQUEST_CANCEL return.
        /// </summary>
        private void OnExcuteFunctionComplete(BROWSEFILEERROR browseFileError, string error)
        {
            this.Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                try
                {
                    if(browseFileError == BROWSEFILEERROR.REQUEST_CANCEL)
                    {
                        return;
                    }

                    if (browseFileError != BROWSEFILEERROR.Success)
                    {
                        DataBrowseFile.Instance.ShowMessage = false;
                        if (this.m_BrowseFilePage.Visibility != Visibility.Collapsed)
                        {
                            // While the page descriptor is not collapsed, any failure is reported
                            // as TOKEN_EXPIRED.
                            browseFileError = BROWSEFILEERROR.TOKEN_EXPIRED;
                        }
                        this.ShowMessageError(browseFileError, error);
                    }
                }
                catch (Exception ex)
                {
                    LogCtrl.WritelogError(ex);
                }
                finally
                {
                    DataBrowseFile.Instance.LockControl(true);
                }
            }));
        }

        /// <summary>
        /// Completion of a mail preparation. On success the files in dataSend are attached and sent
        /// through EmailUtils with the main window as owner. SendMail results above 1 show
        /// code-specific messages: 2 cannot attach, 5 too large, others a generic e-mail error.
        /// Negative results show the e-mail error, while 0 and 1 show nothing. Controls are
        /// unlocked in every case.
        /// </summary>
        private void OnExcuteEmailComplete(Dictionary<string, string> dataSend, bool isDeleteFile, BROWSEFILEERROR browseFileError, string error)
        {
            this.Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                try
                {
                    if (browseFileError == BROWSEFILEERROR.REQUEST_CANCEL)
                    {
                        return;
                    }

                    if (browseFileError != BROWSEFILEERROR.Success)
                    {
                        DataBrowseFile.Instance.ShowMessage = false;
                        if (this.m_BrowseFilePage.Visibility != Visibility.Collapsed)
                        {
                            browseFileError = BROWSEFILEERROR.TOKEN_EXPIRED;
                        }
                        this.ShowMessageError(browseFileError, error);
                    }
                    else
                    {
                        RENTAVEX.Common.EmailUtils emailUtils = new RENTAVEX.Common.EmailUtils();
                        WindowInteropHelper windowInterop = new WindowInteropHelper(SwitchPage.Current.mainWindow);
                        IntPtr handle = windowInterop != null ? windowInterop.Handle : IntPtr.Zero;

                        emailUtils.AddAttachment(dataSend);
                        int errorSendMail = emailUtils.SendMail(string.Empty, string.Empty, handle);
                        LogCtrl.WritelogInfo("errorSendMail:" + errorSendMail);
                        if (errorSendMail > 1)
                        {
                            string emailMessage;
                            string emailContent;

                            emailMessage = string.Empty;
                            emailContent = string.Empty;
                            switch (errorSendMail)
                            {
                                case 2:
                                     emailMessage = MessageID.MSG_HEADER_EMAIL_CANNOT_ATTACK_FILE;
                                     // Windows 7 gets different content text for code 2 than other
                                     // systems do.
                                     if (VersionWindow.NameOS.Equals(OS_SYSTEM.WINDOWS_7))
                                     {
                                         emailContent = MessageID.MSG_CONTENT_EMAIL_TOO_LARGE_OR_NOEMAIL;
                                     }
                                     else
                                     {
                                         emailContent = MessageID.MSG_CONTENT_EMAIL_BROWSEFILE_TOO_LARGE;
                                     }
                                    MessageUtils.ShowMessage(this, MessageUtils.MessageType.OK, emailMessage, emailContent, m_Infor.widthWin);
                                    break;

                                case 5:
                                  emailMessage = MessageID.MSG_TITLE_EMAIL_BROWSEFILE_TOO_LARGE;
                                  emailContent = MessageID.MSG_CONTENT_EMAIL_BROWSEFILE_TOO_LARGE;
                                  MessageUtils.ShowMessage(this, MessageUtils.MessageType.OK, emailMessage, emailContent, m_Infor.widthWin);
                                  break;

                                default:
                                    browseFileError = BROWSEFILEERROR.EMAIL_ERROR;
                                    this.ShowMessageError(browseFileError, error);
                                    break;
                            }
                            LogCtrl.WritelogInfo(string.Format(LogMessage.BROWSE_FILE_CALL_SEND_MAIL, errorSendMail));
                        }
                        else if (errorSendMail < 0)
                        {
                            MessageUtils.ShowMessage(this, MessageUtils.MessageType.OK, MessageID.MSG_TITLE_EMAIL_ERROR, MessageID.MSG_CONTENT_EMAIL_ERROR, m_Infor.widthWin);
                        }
                        // Cleanup runs whatever SendMail returned. Each attachment file, the keys
                        // of dataSend, is deleted and then the all-users e-mail temp folder.
                        if (isDeleteFile)
                        {
                            foreach (var item in dataSend)
                            {
                                Utility.DeleteFile(item.Key);
                            }
                            var path = Utility.GetAllUserPath(Utility.GetFolderTemp(Constant.FOLDER_TEMP_EMAIL));
                            Utility.DeleteFolder(path);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogCtrl.WritelogError(ex);
                }
                finally
                {
                    DataBrowseFile.Instance.LockControl(true);
                }
            }));
        }

        /// <summary>
        /// Completion of a folder load, marshalled to the dispatcher. On success or error, but not
        /// on cancel, it enables the path controls, reports errors only while ShowMessage is set
        /// and BrowseFile is the main content, updates search highlighting, rebuilds the breadcrumb
        /// and, unless cancelled, starts image loading. countTest records the last step reached,
        /// from 0 to 4, for the debug log.
        /// </summary>
        private void OnLoadDocumentComplete(BROWSEFILEERROR browseFileError, string error)
        {
            this.Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                int countTest = 0;
                try
                {
                   this.IsInitData = false;
                   if (browseFileError == BROWSEFILEERROR.REQUEST_CANCEL)
                    {
                        return;
                    }

                    this.txtFolderPath.IsEnabled = true;
                    this.btnArrowDown.IsEnabled = true;
                    countTest = 1;
                    if (browseFileError != BROWSEFILEERROR.Success && DataBrowseFile.Instance.ShowMessage)
                    {
                        DataBrowseFile.Instance.ShowMessage = false;
                        if (this.m_BrowseFilePage.Visibility == Visibility.Visible)
                        {
                            browseFileError = BROWSEFILEERROR.TOKEN_EXPIRED;
                        }
                        // Error dialogs appear only when the main window is showing content of
                        // type BrowseFile, so a load finishing in the background stays silent.
                        if (SwitchPage.Current.mainWindow.main.Content.GetType().Name.Equals("BrowseFile"))
                        {
                            ShowMessageError(browseFileError, error);
                        }
                    }

                    if (browseFileError == BROWSEFILEERROR.Success)
                    {
                        // A successful load can still be capped. DISPLAY_MAX_CYMEREL tells the user
                        // that not every item is listed.
                        if (m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.IsDisplayMax)
                        {
                            this.ShowMessageError(BROWSEFILEERROR.DISPLAY_MAX_CYMEREL);
                        }
                        // After a successful load the page descriptor is collapsed. This state
                        // makes it eligible as an upload target and lets search highlighting
                        // apply.
                        if (this.m_BrowseFilePage.Visibility == Visibility.Visible)
                        {
                            this.m_BrowseFilePage.Visibility = Visibility.Collapsed;
                        }
                    }
                    countTest = 2;
                    DataBrowseFile.Instance.NameError = string.Empty;
                    BrowseFilePage browseFile = m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.Current;
                    int totalFile = browseFile.Container.children.Count;

                    this.ReloadPropertyDataBrowseFile(totalFile);
                    countTest = 3;

                    this.DisplayContentInFolder(browseFile);

                    if (!m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.RequestCancel)
                    {
                        // During a search, only the service currently displayed loads images.
                        if (!DataBrowseFile.Instance.IsSearch || (DataBrowseFile.Instance.IsSearch && m_BrowseFilePage.ServerName.Equals(DataBrowseFile.Instance.DisplayService)))
                        {
                            countTest = 4;
                            this.IsDoubleClick = false;
                            IsLoadImage = true;
                            LogCtrl.WritelogDebug(LogMessage.BROWSE_FILE_CALL_THREAD_LOAD_IMAGE);
                            this.CallThreadLoadImage();
                        }
                    }
                }
                catch (Exception ex)
                {

                    LogCtrl.WritelogError(ex);
                }
                LogCtrl.WritelogDebug(LogMessage.BROWSE_FILE_SPORT_CODE + countTest);
            }));
        }

        /// <summary>
        /// Highlights the service with Constant.BROWSE_FILE_SEARCH_COLOR and its count when a
        /// search is active, not cleared, found something and the page has loaded; otherwise it
        /// uses the default color with a count of 0. The header progress bar is hidden once initial
        /// data is complete and no cancel is pending.
        /// </summary>
        private void ReloadPropertyDataBrowseFile(int totalFile)
        {
            DataBrowseFile dataContext = DataBrowseFile.Instance;

            if (dataContext.IsSearch && !dataContext.IsClearTextSearch && totalFile > 0 && this.m_BrowseFilePage.Visibility == Visibility.Collapsed)
            {
                dataContext.SetColorFound(Constant.BROWSE_FILE_SEARCH_COLOR, m_BrowseFilePage.ServerName, totalFile);
            }
            else
            {
                dataContext.SetColorFound(Constant.BROWSE_FILE_DEFAULT_COLOR, m_BrowseFilePage.ServerName, 0);
            }

            if (dataContext.InitDataComplete && !m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.RequestCancel)
            {
                dataContext.ProcessBarHeader = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Restarts image loading for the current items.
        /// </summary>
        public void ReloadDisplayImage()
        {
            this.IsLoadImage = true;
            this.CallThreadLoadImage();
        }

        /// <summary>
        /// Starts a new "GetImage" thread. Only the page whose ServerName matches
        /// DataBrowseFile.Instance.DisplayService shows and clears the shared header progress, so
        /// background pages load images silently.
        /// </summary>
        private void CallThreadLoadImage()
        {
            if (m_BrowseFilePage.ServerName.Equals(DataBrowseFile.Instance.DisplayService))
            {
                DataBrowseFile.Instance.InitImageComplete = false;
                DataBrowseFile.Instance.ProcessBarHeader = Visibility.Visible;
            }

            this.m_threadStart = () => this.GetImage();
            this.m_threadBrowse = new Thread(this.m_threadStart);
            this.m_threadBrowse.Name = "GetImage";
            this.m_threadBrowse.Start();
        }

        /// <summary>
        /// Worker loop over the displayed items. It sets each tooltip, then stops if IsLoadImage is
        /// false or cancel was requested. Otherwise it asks the item for its image in the current
        /// Mode. When that returns false, GetLocalIcon runs on the UI thread while this thread
        /// waits, so fallback icons load one item at a time.
        /// </summary>
        private void GetImage()
        {
            try
            {
                foreach (var item in m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.ContainerDisplay.children)
                {
                    // The tooltip joins name, size and modified time with Constant.LOG_NEW_LINE.
                    // Size gets " KB" only when present, and the time uses the dd-MM-yyyy HH:mm
                    // pattern, left empty when unknown.
                    item.ToolTipInfo = item.name + Constant.LOG_NEW_LINE + LocalizeHelper.Content(LocalizeID.IDS_COL_SIZE) + ": "  +  item.size + (item.size.HasValue ? " KB" : "") + Constant.LOG_NEW_LINE + LocalizeHelper.Content(LocalizeID.IDS_COL_MODIFIED) + ": " + (item.update.HasValue ? item.update.Value.ToString("dd-MM-yyyy HH:mm") : "");

                    // Checked after the tooltip is set, so the item where loading stops still has
                    // its tooltip.
                    if (!this.IsLoadImage || m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.RequestCancel)
                    {
                        return;
                    }

                    LogCtrl.WritelogDebug(string.Format(LogMessage.BROWSE_FILE_IMAGE_DETAIL, item.name, item.extension, DataBrowseFile.Instance.Mode));
                    if (!item.GetImage(DataBrowseFile.Instance.Mode, item))
                    {
                        bool breakGetImage = false;
                        // Created signalled and reset at once, so WaitOne blocks until the
                        // dispatched fallback calls Set in its finally block.
                        System.Threading.ManualResetEvent _eventWait = new ManualResetEvent(true);
                        _eventWait.Reset();
                        this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                               {
                                   try
                                   {
                                       item.GetLocalIcon(DataBrowseFile.Instance.Mode);
                                   }
                                   catch (OutOfMemoryException ex)
                                   {
                                       // Out of memory while building an icon stops the whole loop
                                       // after the message. Other errors skip only that item.
                                       breakGetImage = true;
                                       LogCtrl.WritelogWarning(ex);
                                       ShowMessageError(BROWSEFILEERROR.OUT_OF_MEMORY);
                                   }
                                   catch (Exception ex)
                                   {
                                       LogCtrl.WritelogError(ex);
                                   }
                                   finally
                                   {
                                       _eventWait.Set();
                                   }
                               }));
                        _eventWait.WaitOne();
                        _eventWait.Close();

                        if(breakGetImage)
                        {
                            break;
                        }
                    }
                }

                // Reached when the loop ends or breaks, not on the early return. Only the
                // displayed page then marks images complete and hides the progress bar.
                if (m_BrowseFilePage.ServerName.Equals(DataBrowseFile.Instance.DisplayService))
                {
                    DataBrowseFile.Instance.InitImageComplete = true;
                    DataBrowseFile.Instance.ProcessBarHeader = Visibility.Collapsed;
                }
            }
            catch (OutOfMemoryException ex)
            {
                LogCtrl.WritelogWarning(ex);
                ShowMessageError(BROWSEFILEERROR.OUT_OF_MEMORY);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        public void ResetRequest()
        {
            m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.RequestCancel = false;
        }

        /// <summary>
        /// Stops the image thread at its next item without touching RequestCancel.
        /// </summary>
        public void RequestCancelThread()
        {
            this.IsLoadImage = false;
        }

        /// <summary>
        /// Stops image loading and reloads the current folder through the controller.
        /// </summary>
        public void EventMouseDownInRefreshData()
        {
            this.IsLoadImage = false;
            this.IsInitData = true;
            this.m_BrowseFilePageCtrl.RefreshDataInPage();
        }

        /// <summary>
        /// Stops image loading and returns the controller's result for the search.
        /// </summary>
        public bool EventKeyDownInSearchData(string searchValue)
        {
            this.IsLoadImage = false;
            return this.m_BrowseFilePageCtrl.SearchPage(searchValue);
        }

        private void CallShowOverLayUI(bool show)
        {
            if (EventShowOrHideOverlay != null)
            {
                EventShowOrHideOverlay(show);
            }
        }

        /// <summary>
        /// Arrow-button handler, used on local pages only. It opens a folder picker at the current
        /// folder. Choosing the same folder or cancelling does nothing. A new folder without read
        /// access shows FOLDER_ERROR; otherwise the page navigates there.
        /// </summary>
        private void EventMouseDownButtonArrow(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (this.m_BrowseFilePage.BrowseFileType == BROWSEFILETYPE.LOCALSERVICE)
                {
                    this.CallShowOverLayUI(true);

                    var folderBrowser = new FolderBrowserDialog();
                    folderBrowser.SelectedPath = m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.Current.ServerID;
                    if (folderBrowser.ShowDialog() == DialogResult.OK && folderBrowser.SelectedPath != m_BrowseFilePageCtrl.m_HistoryBrowseFileItem.Current.ServerID)
                    {
                        this.IsLoadImage = false;
                        var strDir = folderBrowser.SelectedPath.Split('\\');
                        DataBrowseFile.Instance.NameError = strDir[strDir.Length - 1];
                        if (Utility.CheckAccessControlType(new DirectoryInfo(folderBrowser.SelectedPath), FileSystemRights.Read))
                        {
                            this.IsLoadImage = false;
                            DataBrowseFile.Instance.ShowMessage = true;
                            this.GetFolder(folderBrowser.SelectedPath);
                        }
                        else
                        {
                            this.ShowMessageError(BROWSEFILEERROR.FOLDER_ERROR);
                        }
                    }

                    this.CallShowOverLayUI(false);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Width of the icon view is widthWin - 291 and the path border's limit is widthWin - 130,
        /// which replaces the constructor's value. With widthWin 1280 these are 989 and 1150.
        /// </summary>
        public void ReloadWidth()
        {
            if (this.listDataPreview.View is BrowseFileItemUtils)
            {
                ((BrowseFileItemUtils)this.listDataPreview.View).ParentWidth = m_Infor.widthWin - 291;
            }

            BD_Path.MaxWidth = m_Infor.widthWin - 130; 
        }

        /// <summary>
        /// Switches between grid and icon view at runtime. Image loading stops first, then the
        /// view, style and item style are swapped. Loading restarts only when this page is the
        /// displayed service, because GetImage passes the new Mode to each item.
        /// </summary>
        public void ReloadDisplayContent()
        {
            try
            {
                this.IsLoadImage = false;
                if (DataBrowseFile.Instance.Mode == BROWSEFILEEMODE.TITLE)
                {
                    this.listDataPreview.View = this.listDataPreview.FindResource("gridView") as ViewBase;
                    if (m_BrowseFilePage.BrowseFileType != BROWSEFILETYPE.CSBSERVICE)
                    {
                        listDataPreview.ItemContainerStyle = listDataPreview.FindResource("Local_ListMode_CustomMetroListViewItem") as Style;
                    }
                    else
                    {
                        listDataPreview.ItemContainerStyle = listDataPreview.FindResource("CYMEREL_ListMode_CustomMetroListViewItem") as Style;
                    }
                    listDataPreview.AlternationCount = 2;
                    listDataPreview.Style = null;
                }
                else
                {
                    this.listDataPreview.View = this.listDataPreview.FindResource("iconView") as ViewBase;
                    listDataPreview.Style = this.FindResource("LSTPlainView") as Style;
                    ScrollViewer.SetHorizontalScrollBarVisibility(listDataPreview, ScrollBarVisibility.Hidden);
                    listDataPreview.ItemContainerStyle = listDataPreview.FindResource("Local_IconMode_CustomMetroListViewItem") as Style;
                    if (m_BrowseFilePage.BrowseFileType != BROWSEFILETYPE.CSBSERVICE)
                    {
                        listDataPreview.ItemContainerStyle = listDataPreview.FindResource("Local_IconMode_CustomMetroListViewItem") as Style;
                    }
                    else
                    {
                        listDataPreview.ItemContainerStyle = listDataPreview.FindResource("CYMEREL_IconMode_CustomMetroListViewItem") as Style;
                    }
                    listDataPreview.AlternationCount = 0;
                    ReloadWidth();
                }

                this.IsLoadImage = true;
                if (m_BrowseFilePage.ServerName.Equals(DataBrowseFile.Instance.DisplayService))
                {
                     this.CallThreadLoadImage();
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        public void CreateSizeColumn()
        {
            // Grid-only, which is recognized by the null Style set in TITLE mode. The five columns
            // take fixed shares of 615: 0.06 plus 20, 0.35, 0.23, 0.2 and 0.18. That gives widths
            // of 56.9, 215.25, 141.45, 123 and 110.7, so the grid must have at least five columns.
            double widthMaster = 615;
            if (this.listDataPreview.Style == null)
            {
                GridView myGridView = this.listDataPreview.View as GridView;

                double widthOrder = 0.06;
                double widthName = 0.35;
                double widthModify = 0.23;
                double widthSize = 0.2;
                double widthLocation = 0.18;

                myGridView.Columns[0].Width = (widthMaster * widthOrder) + 20;
                myGridView.Columns[1].Width = (widthMaster * widthName);
                myGridView.Columns[2].Width = (widthMaster * widthModify);
                myGridView.Columns[3].Width = (widthMaster * widthSize);
                myGridView.Columns[4].Width = (widthMaster * widthLocation);
            }            
        }

        private void Page_Loaded_1(object sender, RoutedEventArgs e)
        {

        }
    }
}
