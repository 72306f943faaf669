/*
 * Holds the state of one view in a file-browsing screen: server and folder identifiers, display
 * text, a checked flag, visibility and a ListContainer of child items. The static Instance gives
 * one shared object, but the public constructor still allows separate ones. Properties backed by
 * fields go through SetProperty from PropertyChangeBase, whereas auto-properties such as ServerID,
 * PathName and ImageSource do not.
 */
using System.Windows;
using System.Windows.Media.Imaging;

namespace BRIVANIA.Entity
{
    public class BrowseFilePage : PropertyChangeBase
    {
        private static BrowseFilePage m_instance;
        /// <summary>
        /// Creates the shared object on its first read and returns that same object afterwards.
        /// </summary>
        public static BrowseFilePage Instance
        {
            get
            {
                if (m_instance == null)
                    m_instance = new BrowseFilePage();
                return m_instance;
            }
        }

        /// <summary>
        /// Static, so one value is shared by every BrowseFilePage and by all code that reads it,
        /// rather than one per instance.
        /// </summary>
        public static string FileFound = string.Empty;

        private bool isChecked;
        public bool IsChecked
        {
            get { return isChecked; }
            set { SetProperty(ref isChecked, value); }
        }
        public string ServerID { get; set; }
        public string ParentID { get; set; }
        public string CurrentID { get; set; }
        public string ServerName { get; set; }
        public string PathName { get; set; }

        public bool IsEnable { get; set; }

        private ListContainer container;
        public ListContainer Container
        {
            get { return container; }
            set { SetProperty(ref container, value); }
        }

        private string folderCurrentId;
        public string FolderCurrentId
        {
            get { return folderCurrentId; }
            set { SetProperty(ref folderCurrentId, value); }
        }

        public BitmapImage ImageSource { get; set; }

        private string displaySeverName;
        public string DisplaySeverName
        {
            get { return displaySeverName; }
            set { SetProperty(ref displaySeverName, value); }
        }

        private string displayPath = string.Empty;
        public string DisplayPath
        {
            get { return displayPath; }
            set { SetProperty(ref displayPath, value); }
        }

        private string showPath = string.Empty;
        public string ShowPath
        {
            get { return showPath; }
            set { SetProperty(ref showPath, value); }
        }

        private Visibility visibility;
        public Visibility Visibility
        {
            get { return visibility; }
            set { SetProperty(ref visibility, value); }
        }
        

        /// <summary>
        /// Starts Collapsed, unchecked and with an empty container, so Container is not null unless
        /// someone later sets it to null.
        /// </summary>
        public BrowseFilePage()
        {
            this.visibility = Visibility.Collapsed;
            this.isChecked = false;
            this.container = new ListContainer();
        }        
    }
}
