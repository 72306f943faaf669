/*
 * Keeps a browse history of BrowseFilePage entries with a current position, and exposes the
 * current page's child containers for display. Setting Index moves the position and copies that
 * page's server fields. Add appends pages, the CheckRemove methods trim the list, and ResetContent
 * rebuilds ContainerDisplay from the page at Index. Index, both Add overloads and Clear make their
 * changes under lockHistory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RENTAVEX;
using RENTAVEX.Entity;
using RENTAVEX.Common;
using TELRORIX;
using TELRORIX.Common;
using TELRORIX.Entity;
using System.Windows.Controls;

namespace RENTAVEX.Controller.OpenFileDialog
{
    public class HistoryOpenFileDialogItem : TELRORIX.Entity.PropertyChangeBase
    {
        #region variable        
        public bool RequestCancel = false;        
        private int index = -1;

        public Boolean InitThreadCompleted = true;
        public string NameError = String.Empty;

        /// <summary>
        /// -1 means no current page; other values outside the list are ignored. Setting Index also
        /// copies ServerID and ServerName from the page at the new index.
        /// </summary>
        public int Index
        {
            get
            {
                return index;
            }
            set
            {
                lock (lockHistory)
                {
                    // The bounds come from the list count read under the lock: with 3 pages,
                    // values -1 to 2 are accepted and 3 is ignored. Setting -1 leaves ServerID and
                    // ServerName as they were.
                    if (value >= -1 && value < listHistory.Count)
                    {
                        SetProperty(ref index, value);
                        if (index > -1)
                        {
                            ServerID = listHistory[index].ServerID;
                            ServerName = listHistory[index].ServerName;
                        }
                    }
                }
            }
        }

        private string serverID = String.Empty;
        public string ServerID
        {
            get
            {
                return serverID;
            }
            set
            {
                SetProperty(ref serverID, value);
            }
        }

        private string serverName = String.Empty;
        public string ServerName
        {
            get
            {
                return serverName;
            }
            set
            {
                SetProperty(ref serverName, value);
            }
        }

        /// <summary>
        /// With no current page, a new empty BrowseFilePage is returned on each call, so changes
        /// made to it are not kept.
        /// </summary>
        public BrowseFilePage Current
        {
            get
            {
                if (index > -1)
                {
                    return listHistory[index];
                }

                return new BrowseFilePage();
            }
        }

        /// <summary>
        /// Filled by ResetContent and emptied by ClearContent.
        /// </summary>
        ListContainer containerDisplay = new ListContainer();
        public ListContainer ContainerDisplay
        {
            get
            {
                return containerDisplay;
            }

        }

        List<BrowseFilePage> listHistory = new List<BrowseFilePage>();
        private readonly object lockHistory = new object();
        public List<BrowseFilePage> ListHistory
        {
            get
            {
                return listHistory;
            }
        }
        #endregion
        
        #region Public function
        /// <summary>
        /// Does nothing when there is no current page, leaving ContainerDisplay as it was.
        /// Otherwise it shows only children whose type is 'container' in any letter case, sorted by
        /// name through BRATEVEXUtility.Compare unless isSort is false.
        /// </summary>
        public void ResetContent(Boolean isSort = true)
        {
            if (index > -1)
            {
                this.ClearContent();
                Comparison<Child> sortItem = (p1, p2) => { return BRATEVEXUtility.Compare(p1.name, p2.name); };
                List<Child> childList = listHistory[index].Container.children.Where(m => m.type.ToLower().Equals("container")).ToList();
                if (isSort)
                    childList.Sort(sortItem);
                containerDisplay.Add(childList);
            }
        }

        public void ClearContent()
        {
            containerDisplay.Clear();
        }

        /// <summary>
        /// Builds a new list instead of adding in place, so ListHistory gets a new reference and
        /// anyone holding the old list keeps the old contents. serverID is updated, but ServerName
        /// and Index are not.
        /// </summary>
        public void Add(BrowseFilePage temp)
        {
            lock (lockHistory)
            {
                List<BrowseFilePage> retList = new List<BrowseFilePage>();
                if (listHistory != null)
                {
                    retList.AddRange(listHistory);
                }
                retList.Add(temp);
                SetProperty(ref listHistory, retList);               
                SetProperty(ref serverID, temp.ServerID);
            }
        }

        /// <summary>
        /// Uses the same copy-and-replace as the single-page overload. serverID takes the first
        /// added page's value, and an empty list leaves it unchanged.
        /// </summary>
        public void Add(List<BrowseFilePage> temp)
        {
            lock (lockHistory)
            {
                List<BrowseFilePage> retList = new List<BrowseFilePage>();
                if (listHistory != null)
                {
                    retList.AddRange(listHistory);
                }

                retList.AddRange(temp);
                SetProperty(ref listHistory, retList);

                if (temp.Count > 0)
                {
                    SetProperty(ref serverID, temp[0].ServerID);
                }
            }
        }

        /// <summary>
        /// Drops the pages after the current one. Example: 5 pages with index 2 give length 4 and
        /// RemoveRange(3, 2), leaving pages 0 to 2. Nothing happens when index is -1 or already
        /// points at the last page.
        /// </summary>
        public void CheckRemoveHistory()
        {
            int length = listHistory.Count - 1;
            if (index >= 0 && index < length)
            {
                listHistory.RemoveRange(index + 1, length - index);
                SetProperty(ref listHistory, listHistory);
            }
        }
        /// <summary>
        /// This cuts from the first page whose FolderCurrentId equals folderID through to the end,
        /// including that page. An empty folderID cuts from index 1 and keeps only the first page.
        /// Nothing changes when index is -1 or when no page has that folderID.
        /// </summary>
        public void CheckRemoveCYMERELHistory(string folderID)
        {
            int length = listHistory.Count;
            int indexRemove = -1;
            for (int i = 0; i < length; i++)
            {
                if (listHistory[i].FolderCurrentId.Equals(folderID))
                {
                    indexRemove = i;
                    break;
                }
            }
            
            if(index > -1 && (indexRemove > -1 || string.IsNullOrEmpty(folderID)))
            {
                if(string.IsNullOrEmpty(folderID))
                {
                    indexRemove = 1;
                }
                // Example: FolderCurrentId values root, A, B, C with folderID B give indexRemove 2
                // and RemoveRange(2, 2), which leaves root and A.
                listHistory.RemoveRange(indexRemove, length - indexRemove);
                SetProperty(ref listHistory, listHistory);
            }
        }

        /// <summary>
        /// Resets the index field directly rather than through Index, so ServerID and ServerName
        /// keep their last values, and ContainerDisplay is not cleared.
        /// </summary>
        public void Clear()
        {
            lock (lockHistory)
            {
                index = -1;
                List<BrowseFilePage> retList = new List<BrowseFilePage>();
                SetProperty(ref listHistory, retList);
            }
        }
        #endregion
    }
}
