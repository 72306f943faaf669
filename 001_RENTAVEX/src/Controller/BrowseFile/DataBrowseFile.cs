namespace RENTAVEX.Controller.BrowseFile
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using RENTAVEX.Entity;
    using RENTAVEX.View;
    using TELRORIX;
    using TELRORIX.Common;
    using TELRORIX.Entity;

    /// <summary>
    /// Data browse file
    /// </summary>
    public class DataBrowseFile : PropertyChangeBase
    {
        /// <summary>
        /// Command search
        /// </summary>
        public event EventHandler SearchCommand;

        /// <summary>
        /// Command clear search
        /// </summary>
        public event EventHandler ClearSearch;

        /// <summary>
        /// Display button function event
        /// </summary>
        public event EventHandler EventDisplayButtonFunction;

        public event EventHandler EventLockControl;

        #region member data
        /// <summary>
        /// _thread Initialize data
        /// </summary>
        private Thread m_threadBrowse;

        /// <summary>
        /// The thread start
        /// </summary>
        private ThreadStart m_threadStart;

        /// <summary>
        /// The init data complete
        /// </summary>
        public bool InitDataComplete = false;

        /// <summary>
        /// The init image complete
        /// </summary>
        public bool InitImageComplete = true;

        /// <summary>
        /// the name error
        /// </summary>
        private string nameError = string.Empty;

        /// <summary>
        /// Display mode browse file
        /// </summary>
        private BROWSEFILEEMODE mode = BROWSEFILEEMODE.TITLE;

        /// <summary>
        /// Display
        /// </summary>
        private Visibility processBarHeader = Visibility.Collapsed;

        /// <summary>
        /// Determines whether [is lock control].
        /// </summary>
        public bool IsLockControl = false;

        /// <summary>
        /// The list data browse file item
        /// </summary>
        private ObservableCollection<DataBrowseFileItem> listDataBrowseFileItem = new ObservableCollection<DataBrowseFileItem>();

        /// <summary>
        /// Singleton instance
        /// </summary>
        private static DataBrowseFile m_instance;

        /// <summary>
        /// init is Search
        /// </summary>
        private bool isSearch;

        /// <summary>
        /// init is ClearTextSearch
        /// </summary>
        private bool isClearTextSearch;

        /// <summary>
        /// the total file
        /// </summary>
        private int totalFile;

        /// <summary>
        /// The search complate
        /// </summary>
        private bool searchComplate;

        /// <summary>
        /// The is show message search when change filter
        /// </summary>
        private bool showMessage;

        /// <summary>
        /// The columnCollectionChange
        /// </summary>
        private NotifyCollectionChangedEventArgs columnCollectionChange;

        /// <summary>
        /// List Browse File Contents
        /// </summary>
        private List<BrowseFilePage> listBrowseFilePages = new List<BrowseFilePage>();
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="DataBrowseFile" /> class.
        /// </summary>
        public DataBrowseFile()
        {
            // Every construction replaces the shared instance, so the last object built is the one
            // Instance returns, even if an earlier one is still bound to a view.
            m_instance = this;
            // Going through the property rather than the field also zeroes the hit count and
            // clears the completed flag before any search starts.
            m_instance.IsSearch = false;
        }
        #endregion

        #region Property
        /// <summary>
        /// Gets Singleton instance
        /// </summary>
        public static DataBrowseFile Instance
        {
            get
            {
                // Lazily creates the shared object on first read. Two threads reading at once
                // before any instance exists could each build one, and the later constructor wins.
                return m_instance ?? (m_instance = new DataBrowseFile());
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a search is running.
        /// </summary>
        /// <value>
        ///   <c>true</c> if searching; otherwise, <c>false</c>.
        /// </value>
        public bool IsSearch
        {
            // return is Search text
            get { return this.isSearch; }

            // set is Search text
            set
            {
                // Any change to the flag, true or false, resets the total to 0 and marks the
                // search as not complete. A new search therefore never shows the previous count.
                this.isSearch = value;
                this.SetProperty(ref this.totalFile, 0);
                this.SetProperty(ref this.searchComplate, false);
            }
        }

        /// <summary>
        /// set is search is clear text search
        /// </summary>
        public bool IsClearTextSearch
        {
            get
            {
                return this.isClearTextSearch;
            }
            set
            {
                this.isClearTextSearch = value;
            }
        }

        /// <summary>
        /// total file search
        /// </summary>
        public int TotalFile
        {
            get { return this.totalFile; }
        }

        /// <summary>
        /// is search complete
        /// </summary>
        public bool SearchComplate
        {
            get { return this.searchComplate; }
        }

        /// <summary>
        /// is show message
        /// </summary>
        public bool ShowMessage
        {
            get { return this.showMessage; }
            set { this.SetProperty(ref this.showMessage, value); }
        }

        /// <summary>
        /// NameError
        /// </summary>
        public string NameError
        {
            get { return this.nameError; }
            set { this.SetProperty(ref this.nameError, value); }
        }

        /// <summary>
        /// Gets or sets the display mode.
        /// </summary>
        public BROWSEFILEEMODE Mode
        {
            get { return this.mode; }
            set
            {
                this.SetProperty(ref this.mode, value);
                // Every list item redraws its content for the new mode, even when the same mode is
                // assigned again.
                this.ReloadAllContentInList();
            }
        }

        /// <summary>
        /// Gets or sets the processBar Header.
        /// </summary>
        public Visibility ProcessBarHeader
        {
            get
            {
                return this.processBarHeader;
            }

            set
            {
                // The value passed in is ignored. The bar is hidden only when both init flags
                // agree and controls are unlocked, otherwise it is shown. For example, data done
                // and images pending gives true != false, so the bar is visible.
                if (this.InitDataComplete == this.InitImageComplete && !this.IsLockControl)
                {
                    this.SetProperty(ref this.processBarHeader, Visibility.Collapsed);
                }
                else
                {
                    this.SetProperty(ref this.processBarHeader, Visibility.Visible);
                }
            }
        }

        /// <summary>
        /// Gets or sets the column change.
        /// </summary>
        /// <value>
        /// The column change.
        /// </value>
        public NotifyCollectionChangedEventArgs ColumnCollectionChange
        {
            get
            {
                return this.columnCollectionChange;
            }

            set
            {
                this.SetProperty(ref this.columnCollectionChange, value);
                // The new change is stored first because ReoderAllColumn reads the field, not the
                // argument.
                this.ReoderAllColumn();
            }
        }

        /// <summary>
        /// list DataBrowse File Item
        /// </summary>
        public ObservableCollection<DataBrowseFileItem> ListDataBrowseFileItem
        {
            get { return this.listDataBrowseFileItem; }
        }

        /// <summary>
        /// Gets the _list browse file pages.
        /// </summary>
        public List<BrowseFilePage> ListBrowseFilePages
        {
            get { return this.listBrowseFilePages; }
        }
        #endregion

        #region Data Binding
        /// <summary>
        /// Gets or sets the command data.
        /// </summary>
        /// <value>
        /// The command Data.
        /// </value>
        private ICommand commandData;
        public ICommand CommandData
        {
            get
            {
                if (this.commandData == null)
                {
                    this.commandData = new TextBoxButtonCommand();
                    // The command raises CanExecuteChanged to mean "run search", so this handler
                    // forwards it to SearchCommand instead of requerying state.
                    this.commandData.CanExecuteChanged += this.commandData_CanExecuteChanged;
                }

                return this.commandData;
            }
        }
        #endregion

        #region Method
        /// <summary>
        /// ReDisplay Total Search File
        /// </summary>
        public void ReDisplayTotalSearchFile()
        {
            // The total is the sum over all services. For example, pages with 3, 0 and 5 hits give
            // 8.
            int total = this.listBrowseFilePages.Select(o => o.TotalFile).Sum();
            this.SetProperty(ref this.totalFile, total);
            // The search is complete only when no page reports SearchComplete false. With no pages
            // registered it counts as complete.
            this.SetProperty(ref this.searchComplate, this.listBrowseFilePages.Where(o => o.SearchComplete == false).Count() > 0 ? false : true);
        }

        /// <summary>
        /// Display text search
        /// </summary>
        public void DisplayTextSearch()
        {
            // When the search has finished, only the field is cleared, so the count and completed
            // flag are kept. Otherwise, while the search is still running, the text is flagged as
            // cleared instead.
            if (this.searchComplate)
            {
                this.isSearch = false;
            }
            else
            {
                this.IsClearTextSearch = true;
            }

            if (this.ClearSearch != null)
            {
                this.ClearSearch(null, null);
            }

            // Every service goes back to the default colour with a count of 0, whether or not it
            // had hits.
            foreach (BrowseFilePage client in this.listBrowseFilePages)
            {
                client.SetColorFound(Constant.BROWSE_FILE_DEFAULT_COLOR, 0, false);
            }
        }

        /// <summary>
        /// Displays the button function.
        /// </summary>
        /// <param name="isEnable">The button enable.</param>
        /// <param name="isEnablePrintButton"></param>
        public void DisplayButtonFunction(bool isEnable, bool isEnablePrintButton)
        {
            if (this.EventDisplayButtonFunction != null)
            {
                var display = new DisplayButtonData()
                {
                    IsEnable = isEnable,
                    IsEnablePrintButton = isEnablePrintButton
                };
                // Subscribers receive the enable flags as the sender argument, not as event args.
                this.EventDisplayButtonFunction(display, null);
            }
        }

        /// <summary>
        /// Locks the control.
        /// </summary>
        /// <param name="isEnable">if set to <c>false</c> [is enable].</param>
        public void LockControl(bool isEnable)
        {
            // Without a subscriber the lock state and the busy bar are left untouched.
            if (this.EventLockControl != null)
            {
                this.IsLockControl = !isEnable;
                // The assigned value is not used, and the setter recomputes visibility from
                // IsLockControl, so IsLockControl must be set first.
                this.ProcessBarHeader = Visibility.Visible;
                // The enable flag is boxed into the sender argument for subscribers.
                this.EventLockControl(isEnable, null);
            }
        }

        void commandData_CanExecuteChanged(object sender, EventArgs e)
        {
            if (this.SearchCommand != null)
            {
                this.SearchCommand(sender, e);
            }
        }

        /// <summary>
        /// Within the mode thumbnail.
        /// </summary>
        public void ReoloadWidthInModeThumbnail()
        {
            foreach (DataBrowseFileItem item in this.listDataBrowseFileItem)
            {
                item.BrowseFileListItem.ReloadWidth();
            }
        }

        /// <summary>
        /// Reloads all content in list.
        /// </summary>
        private void ReloadAllContentInList()
        {
            foreach (DataBrowseFileItem item in this.listDataBrowseFileItem)
            {
                item.BrowseFileListItem.ReloadDisplayContent();
            }
        }

        /// <summary>
        /// Adds the service.
        /// </summary>
        /// <param name="temp">The temp.</param>
        public void AddService(BrowseFilePage temp)
        {
            // Locks the list itself. Readers elsewhere in this class iterate it without taking
            // this lock.
            lock (this.listBrowseFilePages)
            {
                this.listBrowseFilePages.Add(temp);
            }
        }

        /// <summary>
        /// Sets the color found.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <param name="serverName">Name of the server.</param>
        public void SetColorFound(string color, string serverName, int totalFile = 0)
        {
            // The first page whose ServerName equals the name is used. An unknown name does
            // nothing.
            var page = this.listBrowseFilePages.Where(o => o.ServerName.Equals(serverName)).FirstOrDefault();
            if (page != null)
            {
                page.SetColorFound(color, totalFile, true);
            }
        }

        /// <summary>
        /// Adds the item.
        /// </summary>
        /// <param name="temp">The item.</param>
        public void AddItem(DataBrowseFileItem temp)
        {
            try
            {
                // Subscribing before the item is added means a sort raised during the add is still
                // handled.
                temp.BrowseFileListItem.SortComplete += this.SortComplete;
                lock (this.listDataBrowseFileItem)
                {
                    this.listDataBrowseFileItem.Add(temp);
                    // Only the first item added creates the size column.
                    if (this.listDataBrowseFileItem.Count == 1)
                    {
                        temp.BrowseFileListItem.CreateSizeColumn();
                    }
                }
            }
            catch (ArgumentOutOfRangeException ex)
            {
                LogCtrl.WritelogError(ex);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Sorts the complete.
        /// </summary>
        /// <param name="column">The column.</param>
        private void SortComplete(GridViewColumnHeader column)
        {
            // A header with no column, for example the padding header, carries nothing to resort
            // by.
            if (column == null || column.Column == null)
            {
                return;
            }

            string header = column.Column.HeaderStringFormat;
            int count = this.listDataBrowseFileItem.Count;
            // Each item other than the DisplayService one gets its own thread to resort by the
            // clicked column's header. Only the last thread started stays referenced in the
            // fields.
            for (int i = 0; i < count; i++)
            {
                DataBrowseFileItem item = this.listDataBrowseFileItem[i];
                // Items whose server name contains DisplayService are skipped. This check reads
                // the field, while ReoderAllColumn reads the property, and both return the same
                // value.
                if (!item.serverName.Contains(DisplayService))
                {
                    this.m_threadStart = () =>
                    {
                        item.BrowseFileListItem.ResortColumn(header);
                    };
                    this.m_threadBrowse = new Thread(this.m_threadStart);
                    this.m_threadBrowse.Name = "DataBorwseFileSortComplete";
                    this.m_threadBrowse.Start();
                }
            }
        }

        /// <summary>
        /// Reoders all column.
        /// </summary>
        private void ReoderAllColumn()
        {
            // Nothing is reordered until a column change has been assigned.
            if (this.columnCollectionChange != null)
            {
                int count = this.listDataBrowseFileItem.Count;
                for (int i = 0; i < count; i++)
                {
                    DataBrowseFileItem item = this.listDataBrowseFileItem[i];
                    // The DisplayService item keeps its own column order.
                    if (!item.ServerName.Contains(DisplayService))
                    {
                        item.BrowseFileListItem.ReOderColumns(this.columnCollectionChange);
                    }
                }
            }
        }

        /// <summary>
        /// Reset this instance.
        /// </summary>
        public static void Reset()
        {
            // The old instance's event subscribers and registered pages are not carried over to
            // the new one.
            m_instance = new DataBrowseFile();
        }
        #endregion

        #region watermaker
        /// <summary>
        /// The wartemaker text
        /// </summary>
        private string waterMark = string.Empty;

        /// <summary>
        /// Gets or sets the water mark.
        /// </summary>
        public string WaterMark
        {
            get
            {
                return waterMark;
            }
            set
            {
                this.SetProperty(ref this.waterMark, value);
            }
        }
        #endregion

        /// <summary>
        /// Display Local Time UTP Service
        /// </summary>
        public string DisplayService { get; set; }

        /// <summary>
        /// Current local path
        /// </summary>
        public string CurrentLocalPath { get; set; }
    }
}
