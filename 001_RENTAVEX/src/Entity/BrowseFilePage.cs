/*
 * View model for one browsable server or folder entry in the file browser, exposing bindable
 * display state such as the shown name, path, tooltip, visibility and a highlight color used when
 * a search finds files. A shared Instance is created lazily on first access. Its
 * OnDisplayTextSearch event is the one SetColorFound raises, whichever object the method is called
 * on. Clone gives a shallow copy, and Img_brokenLink_MouseDown opens the configured support link.
 */
using TELRORIX;
using TELRORIX.Common;
using TELRORIX.Entity;
using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace RENTAVEX.Entity
{
    public class BrowseFilePage : PropertyChangeBase
    {
        public delegate void EventDisplaySearchCompleteDelegate();
        /// <summary>
        /// Backing field for Instance, filled on first access by the null-coalescing assignment.
        /// </summary>
        private static BrowseFilePage m_instance;
        private Style itemStyle;
        private bool isChecked;
        private ListContainer container;
        private string folderCurrentId;
        private string colorFound;
        private string displaySeverName;
        private Visibility visibility;
        private string brf_ToolTip = null;

        /// <summary>
        /// Static text placed after the count in the search label. It starts empty, so with
        /// ServerName 'Docs' the label reads 'Docs (3 )' until it is set.
        /// </summary>
        public static string FileFound = string.Empty;
        public event EventHandler OnDisplayTextSearch;

        public static BrowseFilePage Instance
        {
            get
            {
                return m_instance ?? (m_instance = new BrowseFilePage());
            }
        }
        /// <summary>
        /// Starts collapsed and unchecked, with an empty container, the default color and
        /// SearchComplete true. The style lookup goes through Application.Current, so construction
        /// needs a running WPF Application. A missing resource leaves ItemStyle null, since
        /// TryFindResource returns null.
        /// </summary>
        public BrowseFilePage()
        {
            visibility = System.Windows.Visibility.Collapsed;
            brf_ToolTip = null;
            isChecked = false;
            container = new ListContainer();            
            colorFound = Constant.BROWSE_FILE_DEFAULT_COLOR;
            SearchComplete = true;
            itemStyle = (Style)Application.Current.TryFindResource("TBL_HYPERLINK");
        }
        

        public BROWSEFILETYPE BrowseFileType { get; set; }

        private string displayPath = string.Empty;
        public Style ItemStyle
        {
            get
            {
                return this.itemStyle;
            }
            set
            {
                SetProperty<Style>(ref this.itemStyle, value, null);
            }
        }
        public bool IsChecked
        {
            get
            {
                return this.isChecked;
            }
            set
            {
                SetProperty<bool>(ref this.isChecked, value, null);
            }
        }
        public string ServerID { get; set; }

        public string ParentID { get; set; }

        public string CurrentID { get; set; }

        public string ServerName { get; set; }

        public string PathName { get; set; }

        public bool IsEnable { get; set; }

        public int TotalFile { get; set; }

        public bool SearchComplete { get; set; }

        public ListContainer Container
        {
            get
            {
                return this.container;
            }
            set
            {
                SetProperty<ListContainer>(ref this.container, value, null);
            }
        }
        public string FolderCurrentId
        {
            get
            {
                return this.folderCurrentId;
            }
            set
            {
                SetProperty<string>(ref this.folderCurrentId, value, null);
            }
        }

        public BitmapImage ImageSource { get; set; }

        /// <summary>
        /// Read-only. It changes only through SetColorFound, which updates the color and the
        /// display name together.
        /// </summary>
        public string ColorFound
        {
            get { return this.colorFound; }
        }
        public string DisplaySeverName
        {
            get
            {
                return this.displaySeverName;
            }
            set
            {
                SetProperty<string>(ref this.displaySeverName, value, null);
            }
        }
        public string DisplayPath
        {
            get
            {
                return displayPath;
            }
            set
            {
                SetProperty<string>(ref this.displayPath, value, null);
            }
        }

        private string showPath = string.Empty;
        public string ShowPath
        {
            get
            {
                return this.showPath;
            }
            set
            {
                SetProperty<string>(ref this.showPath, value, null);
            }
        }
        public Visibility Visibility
        {
            get
            {
                return this.visibility;
            }
            set
            {
                SetProperty<Visibility>(ref this.visibility, value, null);
            }
        }
        public string Brf_ToolTip
        {
            get
            {
                return this.brf_ToolTip;
            }
            set
            {
                SetProperty<string>(ref this.brf_ToolTip, value, null);
            }
        }

        /// <summary>
        /// Any color other than the default selects the search color; the argument's own value is
        /// not stored. For ServerName 'Docs', totalFile 3 and FileFound 'files', the name becomes
        /// 'Docs (3 files)', while the default color restores plain 'Docs'. A null color throws on
        /// Equals.
        /// </summary>
        public void SetColorFound(string color, int totalFile = 0, bool display = true)
        {
            if (color.Equals(Constant.BROWSE_FILE_DEFAULT_COLOR))
            {
                SetProperty<string>(ref colorFound, Constant.BROWSE_FILE_DEFAULT_COLOR, "ColorFound");
                // The notification names the property DisplaySeverName.
                SetProperty<string>(ref displaySeverName, ServerName, "DisplaySeverName");
            }
            else
            {
                SetProperty<string>(ref colorFound, Constant.BROWSE_FILE_SEARCH_COLOR, "ColorFound");
                SetProperty<string>(ref displaySeverName, ServerName + " (" + totalFile + " " + FileFound + ")", "DisplaySeverName");
            }
            TotalFile = totalFile;
            // With display false, SearchComplete and the event are left untouched, but the color,
            // name and TotalFile are still updated.
            if (display == true)
            {
                this.SearchComplete = true; 
            }
            // Raised on the shared Instance with null sender and arguments, so handlers cannot
            // rely on either.
            if (Instance.OnDisplayTextSearch != null)
            {
                if (display == true)
                {
                    Instance.OnDisplayTextSearch(null, null);
                }
            }
        }
        /// <summary>
        /// MemberwiseClone is shallow: the copy shares the same Container, ImageSource, style and
        /// any command already created.
        /// </summary>
        public BrowseFilePage Clone()
        {
            return (BrowseFilePage)this.MemberwiseClone();
        }
        private RelayCommand img_brokenLink_MouseDown;
        /// <summary>
        /// Created on first read and reused afterwards. It logs the configured link and then opens
        /// it with Process.Start. Failures, including a missing or invalid link, are logged instead
        /// of thrown.
        /// </summary>
        public RelayCommand Img_brokenLink_MouseDown
        {
            get
            {
                if (img_brokenLink_MouseDown == null)
                {
                    img_brokenLink_MouseDown = new RelayCommand(x =>
                    {
                        try
                        {
                            string link = string.Empty;
                            link = AppSettings.CreateInstance().CYMEREL_Link;
                            LogCtrl.WritelogInfo(LogMessage.LOGIN_LINK_SUPPORT + link);
                            System.Diagnostics.Process.Start(link);
                        }
                        catch (Exception ex)
                        {
                            LogCtrl.WritelogError(ex);
                        }
                    }, null);
                }
                return img_brokenLink_MouseDown;
            }
        }
    }
}
