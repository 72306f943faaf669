namespace RENTAVEX.Controller.BrowseFile
{
    using RENTAVEX.View;
    using TELRORIX.Entity;

    /// <summary>
    /// The DataBrowseFileItem class
    /// </summary>
    public class DataBrowseFileItem : PropertyChangeBase
    {
        #region member data
        /// <summary>
        /// The server name
        /// </summary>
        public string serverName = string.Empty;

        /// <summary>
        /// The browse file list item
        /// </summary>
        private BrowseFileListItem browseFileListItem;

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The BROWSEFILETYPE.
        /// </value>
        private BROWSEFILETYPE type;
        #endregion

        #region property
        /// <summary>
        /// Gets a value indicating whether this instance is initialize data.
        /// </summary>
        public bool IsInitData
        {
            // False until a list item has been attached and that item reports its data as
            // initialised.
            get { return this.browseFileListItem != null && this.browseFileListItem.IsInitData; }
        }

        /// <summary>
        /// Gets or sets the name of the server.
        /// </summary>
        /// <value>
        /// The name of the server.
        /// </value>
        public string ServerName
        {
            get
            {
                return serverName;
            }

            set
            {
                this.SetProperty(ref this.serverName, value);
            }
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The BROWSEFILETYPE.
        /// </value>
        public BROWSEFILETYPE Type
        {
            get
            {
                return type;
            }

            set
            {
                this.SetProperty(ref this.type, value);
            }
        }

        /// <summary>
        /// Gets or sets the browse file type.
        /// </summary>
        /// <value>
        /// The browse file type.
        /// </value>
        public BrowseFileListItem BrowseFileListItem
        {
            get
            {
                return this.browseFileListItem;
            }

            set
            {
                this.SetProperty(ref this.browseFileListItem, value);
            }
        }
        #endregion
    }
}
