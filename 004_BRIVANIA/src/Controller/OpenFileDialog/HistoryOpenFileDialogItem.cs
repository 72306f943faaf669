/*
 * Keeps the navigation history of folder pages for an open-file dialog, with an index marking the
 * current page and a display list holding that page's subfolders. Add builds a new list from the
 * old entries plus the new ones and swaps it in through SetProperty; Index then selects a page and
 * copies its server ID and name. ResetContent refills the display list from the current page. The
 * CheckRemove methods trim entries after the current position or from a matched folder onward.
 * Index, Add and Clear lock a shared object, while ResetContent, Current and the trim methods read
 * the list without it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BRIVANIA.Common;
using BRIVANIA.Controller.DocHubManager;
using BRIVANIA.Entity;

namespace BRIVANIA.Controller.OpenFileDialog
{
    public class HistoryOpenFileDialogItem : PropertyChangeBase
    {
        /// <summary>
        /// Set by the controller to tell a running load to drop its result; nothing in this class
        /// reads it.
        /// </summary>
        public bool RequestCancel;
        /// <summary>
        /// -1 means no page is selected: Current then returns an empty page and ResetContent does
        /// nothing.
        /// </summary>
        private int index = -1;
        private string serverID;
        private string serverName;
        /// <summary>
        /// Rebuilt by ResetContent and holds only the container-type children of the current page.
        /// </summary>
        private ListContainer containerDisplay = new ListContainer();
        private List<BrowseFilePage> listHistory = new List<BrowseFilePage>();
        private readonly object lockHistory = new object();
        /// <summary>
        /// The controller's loaders set this to false while a fetch runs, and new loads poll it
        /// before starting.
        /// </summary>
        public bool InitThreadCompleted = true;
        public string NameError = string.Empty;

        /// <summary>
        /// Gets or sets index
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
                    // Values equal to or above the count are ignored silently, e.g. with 3 pages,
                    // setting 3 leaves the index unchanged.
                    if (value == -1 || value < listHistory.Count)
                    {
                        this.SetProperty(ref index, value, null);
                        // ServerID and ServerName follow the selected page; selecting -1 keeps
                        // their previous values.
                        if (index > -1)
                        {
                            this.SetProperty(ref serverID, listHistory[index].ServerID, null);
                            this.SetProperty(ref serverName, listHistory[index].ServerName, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets serverID
        /// </summary>
        public string ServerID
        {
            get
            {
                return serverID;
            }

            set
            {
                this.SetProperty(ref serverID, value, null);
            }
        }

        /// <summary>
        /// Gets or sets serverName
        /// </summary>
        public string ServerName
        {
            get
            {
                return serverName;
            }

            set
            {
                this.SetProperty(ref serverName, value, null);
            }
        }

        /// <summary>
        /// Gets current
        /// </summary>
        public BrowseFilePage Current
        {
            get
            {
                // The fallback page is created fresh on each call and is not stored in the
                // history, so changes made to it are lost.
                if (index > -1)
                {
                    return listHistory[index];
                }

                return new BrowseFilePage();
            }
        }

        /// <summary>
        /// Gets containerDisplay
        /// </summary>
        public ListContainer ContainerDisplay
        {
            get
            {
                return containerDisplay;
            }
        }

        /// <summary>
        /// Gets listHistory
        /// </summary>
        public List<BrowseFilePage> ListHistory
        {
            get
            {
                return listHistory;
            }
        }

        /// <summary>
        /// Reset Content data
        /// </summary>
        public void ResetContent(bool isSort)
        {
            // With no page selected the display list is left untouched.
            if (index > -1)
            {
                ////Clear all
                ClearContent();

                // Sort and add again
                Comparison<Child> comparison = (p1, p2) =>
                {
                    return Utility.Compare(p1.name, p2.name);
                };

                // Only children whose type equals "container", ignoring case, are shown; other
                // entries of the page never reach the display list.
                List<Child> temp = listHistory[index].Container.children.Where(m => m.type.ToLower().Equals("container")).ToList();
                // False keeps the order the server returned; the controller passes false when
                // redisplaying after a failed load.
                if (isSort)
                {
                    temp.Sort(comparison);
                }

                containerDisplay.Add(temp);
            }
        }

        /// <summary>
        /// Clear Content data
        /// </summary>
        public void ClearContent()
        {
            containerDisplay.Clear();
        }

        /// <summary>
        /// Add path file to history
        /// </summary>
        /// <param name="temp">browse file temp</param>
        public void Add(BrowseFilePage temp)
        {
            lock (lockHistory)
            {
                //// Add a browse file temp to history
                List<BrowseFilePage> listTemp = new List<BrowseFilePage>();
                if (listHistory != null)
                {
                    listTemp.AddRange(listHistory);
                }

                listTemp.Add(temp);
                this.SetProperty(ref listHistory, listTemp, null);
                // Only ServerID follows the added page; Index and ServerName stay as they were
                // until the caller sets Index.
                this.SetProperty(ref serverID, temp.ServerID, null);
            }
        }

        /// <summary>
        /// Add path file to history
        /// </summary>
        /// <param name="temp">browse file temp</param>
        public void Add(List<BrowseFilePage> temp)
        {
            lock (lockHistory)
            {
                //// Add a browse file temp to history
                List<BrowseFilePage> listTemp = new List<BrowseFilePage>();
                if (listHistory != null)
                {
                    listTemp.AddRange(listHistory);
                }

                listTemp.AddRange(temp);
                this.SetProperty(ref listHistory, listTemp, null);
                // An empty input list still swaps in the copied list but leaves ServerID
                // unchanged.
                if (temp.Count > 0)
                {
                    this.SetProperty(ref serverID, temp[0].ServerID, null);
                }
            }
        }

        /// <summary>
        /// Check and remove history
        /// </summary>
        public void CheckRemoveHistory()
        {
            // count is the last valid position. Example: 5 pages with index 2 gives count 4, and
            // RemoveRange(3, 2) drops the two forward pages, so the current page becomes the last.
            // With index -1 or already at the end, nothing is removed.
            int count = listHistory.Count - 1;
            if (index >= 0 && index < count)
            {
                listHistory.RemoveRange(index + 1, count - index);
                this.SetProperty(ref listHistory, listHistory, null);
            }
        }

        /// <summary>
        /// Check and remove CYMEREL history
        /// </summary>
        public void CheckRemoveCYMERELHistory(string folderID)
        {
            int count = listHistory.Count;
            int remove = -1;
            // Finds the first page whose FolderCurrentId equals the given id.
            for (int i = 0; i < count; i++)
            {
                if (listHistory[i].FolderCurrentId.Equals(folderID))
                {
                    remove = i;
                    break;
                }
            }

            if (index > -1)
            {
                // An empty id forces removal from position 1, keeping only the first page. For
                // example, 4 pages leave 1.
                if (string.IsNullOrEmpty(folderID))
                {
                    remove = 1;
                }

                // A match at position i removes that page and all later ones. For example, a match
                // at 2 of 5 removes 3 pages. Index is not adjusted here; the caller sets it
                // afterwards.
                if (remove > -1)
                {
                    listHistory.RemoveRange(remove, count - remove);
                    this.SetProperty(ref listHistory, listHistory, null);
                }
            }
        }

        /// <summary>
        /// Clear history
        /// </summary>
        public void Clear()
        {
            lock (lockHistory)
            {
                // The index is assigned directly rather than through SetProperty, and ServerID and
                // ServerName keep their values.
                index = -1;

                List<BrowseFilePage> listTemp = new List<BrowseFilePage>();

                this.SetProperty(ref listHistory, listTemp, null);
            }
        }
    }
}
