namespace RENTAVEX.Controller.BrowseFile
{
    using System.Collections.Generic;
    using TELRORIX.Common;
    using TELRORIX.Entity;

    /// <summary>
    /// Display Name Menu Context
    /// </summary>
    public class DisplayItemNameMenuContext : PropertyChangeBase
    {
        #region member data for control view on UI
        /// <summary>
        /// The display print button
        /// </summary>
        public string displayPrintButton = LocalizeHelper.Content("IDS_BRF_BTN_OPEN");

        /// <summary>
        /// The display email button
        /// </summary>
        public string displayEmailButton = LocalizeHelper.Content("IDS_BRF_BTN_EMAIL");

        /// <summary>
        /// The display download button
        /// </summary>
        public string displayDownloadButton = LocalizeHelper.Content("IDS_BRF_BTN_DOWNLOAD");

        /// <summary>
        /// The display copy button
        /// </summary>
        public string displayCopyButton = LocalizeHelper.Content("IDS_BRF_BTN_COPY");

        /// <summary>
        /// The display Upload button
        /// </summary>
        public string displayUploadButton = LocalizeHelper.Content("IDS_BRF_BTN_UPLOAD");

        /// <summary>
        /// Enable Print Multi File
        /// </summary>
        public static bool isEnablePrintButton = false;

        /// <summary>
        /// Enable Up load Multi File
        /// </summary>
        public static bool isEnableUploadButton = false;

        /// <summary>
        /// PopupContent
        /// </summary>
        public static string ServerNameID = string.Empty;

        /// <summary>
        /// The instance display item name menu
        /// </summary>
        public static DisplayItemNameMenuContext Instance;

        /// <summary>
        /// Local Instance display item name menu
        /// </summary>
        public static DisplayItemNameMenuContext InstanceLocal;

        /// <summary>
        /// List MenuContext
        /// </summary>
        public static List<MenuContext> m_lstMenuContext = new List<MenuContext>();

        #endregion

        #region property

        /// <summary>
        /// Gets a value indicating whether this instance is enable print button.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is enable print button; otherwise, <c>false</c>.
        /// </value>
        public bool IsEnablePrintButton
        {
            get
            {
                return isEnablePrintButton;
            }

            set
            {
                // The backing field is static, so changing it on one menu instance changes the
                // value read by every instance. Only the instance that set it raises the change
                // notification.
                this.SetProperty(ref isEnablePrintButton, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is enable up load button.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is enable print button; otherwise, <c>false</c>.
        /// </value>
        public bool IsEnableUploadButton
        {
            get
            {
                return isEnableUploadButton;
            }

            set
            {
                // The backing field is static and shared by all instances, as with the print flag.
                this.SetProperty(ref isEnableUploadButton, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is enable button.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is enable button; otherwise, <c>false</c>.
        /// </value>
        public string DisplayPrintButton
        {
            get { return this.displayPrintButton; }

            set
            {
                this.SetProperty(ref this.displayPrintButton, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is enable button.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is enable button; otherwise, <c>false</c>.
        /// </value>
        public string DisplayEmailButton
        {
            get { return this.displayEmailButton; }

            set
            {
                this.SetProperty(ref this.displayEmailButton, value);
            }
        }

        /// <summary>
        /// Gets or sets the display download button.
        /// </summary>
        /// <value>
        /// The display download button.
        /// </value>
        public string DisplayDownloadButton
        {
            get { return this.displayDownloadButton; }

            set
            {
                this.SetProperty(ref this.displayDownloadButton, value);
            }
        }

        /// <summary>
        /// Gets or sets the display copy button.
        /// </summary>
        /// <value>
        /// The display copy button.
        /// </value>
        public string DisplayCopyButton
        {
            get { return this.displayCopyButton; }

            set
            {
                this.SetProperty(ref this.displayCopyButton, value);
            }
        }

        /// <summary>
        /// Gets or sets the displau upload button.
        /// </summary>
        /// <value>
        /// The displau upload button.
        /// </value>
        public string DisplayUploadButton
        {
            get { return this.displayUploadButton; }

            set
            {
                this.SetProperty(ref this.displayUploadButton, value);
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayItemNameMenuContext"/> class.
        /// </summary>
        public DisplayItemNameMenuContext()
        {
            // Instance always points to the newest menu. InstanceLocal keeps the first one ever
            // created.
            Instance = this;
            if (InstanceLocal == null)
            {
                InstanceLocal = this;
            }

            // A menu entry is recorded only when ServerNameID was set before construction. The
            // static value stays as it is, so the next menu built is recorded under the same name
            // unless it is changed first.
            if (!string.IsNullOrEmpty(ServerNameID))
            {
                MenuContext menu = new MenuContext();
                menu.ServerName = ServerNameID;
                menu.DataContext = Instance;
                // Entries are only ever added here, so one server name can appear more than once.
                m_lstMenuContext.Add(menu);
            }
        }
        #endregion
    }

    /// <summary>
    /// Menu Context
    /// </summary>
    public class MenuContext
    {
        /// <summary>
        /// Gets or sets the server name.
        /// </summary>
        /// <value>
        /// The server name.
        /// </value>
        public string ServerName { get; set; }

        /// <summary>
        /// Gets or sets the data context.
        /// </summary>
        /// <value>
        /// The data context.
        /// </value>
        public DisplayItemNameMenuContext DataContext { get; set; }
    }
}
