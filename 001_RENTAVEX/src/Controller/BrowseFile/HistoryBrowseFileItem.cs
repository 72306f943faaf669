/*
 * Keeps a back/forward navigation history of browse pages, with an index marking the page on
 * screen. Add appends pages, the Index setter moves between them and copies that page's server id
 * and name, and the CheckRemove methods trim the history. ResetContent fills the display container
 * from the current page's children and rebuilds the ancestor list (ItemArrow). It sorts the
 * children with a comparison built from the column and direction. The column and direction are
 * static, so all instances share them. Add, Clear and the Index setter lock the history; the other
 * members do not.
 */
namespace RENTAVEX.Controller.BrowseFile
{
    using RENTAVEX.Common;
    using RENTAVEX.Entity;
    using TELRORIX;
    using TELRORIX.Common;
    using TELRORIX.Entity;
    using BROWSEFILETYPE = RENTAVEX.BROWSEFILETYPE;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;

    public class HistoryBrowseFileItem : PropertyChangeBase
    {
        /// <summary>
        /// Position of the current page in listHistory; -1 means no page is selected, and Current
        /// then returns a blank page.
        /// </summary>
        private int index = -1;
        public bool InitThreadCompleted = true;
        public bool RequestCancel;
        /// <summary>
        /// When set, ResetContent returns without clearing or refilling the display, so the
        /// previous content stays shown.
        /// </summary>
        public bool IsTokenExpired;
        private ListContainer containerDisplay = new ListContainer();
        /// <summary>
        /// Add and Clear replace this list with a new instance, but the CheckRemove methods trim it
        /// in place; ListHistory hands out this same reference.
        /// </summary>
        private List<BrowseFilePage> listHistory = new List<BrowseFilePage>();
        private readonly object lockHistory = new object();
        private List<ItemArrow> listItemArrow = new List<ItemArrow>();
        /// <summary>
        /// Static, as is oderBy: changing the sort column or direction through any instance changes
        /// how every instance sorts.
        /// </summary>
        private static BROWSEFILECOLUMN typeColumn = BROWSEFILECOLUMN.TYPE;
        private static ListSortDirection oderBy = ListSortDirection.Ascending;
        /// <summary>
        /// Persists between ResetContent calls: once a location sort finds a single distinct
        /// location this becomes false. Sorting then stays off for every other column until IsSort
        /// is set or a later location check turns it back on.
        /// </summary>
        private bool isSort = true;
        private string serverID;
        private string serverName;
        public string SearchValue = string.Empty;
        /// <summary>
        /// True when ResetContent showed only the first 1000 children of a larger CSBSERVICE page.
        /// </summary>
        private bool isDisplayMax;

        /// <summary>
        /// Copies the existing pages into a new list and appends the page, so callers holding the
        /// old ListHistory reference keep the old contents. The index is left unchanged and must be
        /// set separately.
        /// </summary>
        public void Add(BrowseFilePage temp)
        {
            lock (this.lockHistory)
            {
                List<BrowseFilePage> list = new List<BrowseFilePage>();
                if (this.listHistory != null)
                {
                    list.AddRange(this.listHistory);
                }
                list.Add(temp);
                base.SetProperty<List<BrowseFilePage>>(ref this.listHistory, list, null);
                base.SetProperty<string>(ref this.serverID, temp.ServerID, null);
            }
        }

        /// <summary>
        /// Removes the first page whose folder id matches, along with every page after it. With
        /// pages [A,B,C,D] and C matching at position 2, RemoveRange(2, 2) leaves [A,B]. Nothing
        /// happens when no page matches or no page is selected.
        /// </summary>
        public void CheckRemoveCYMERELHistory(string folderID)
        {
            int num = this.listHistory.Count;
            int index = -1;
            for (int i = 0; i < num; i++)
            {
                if (this.listHistory[i].FolderCurrentId.Equals(folderID))
                {
                    index = i;
                    break;
                }
            }
            if ((this.index > -1) && (index > -1))
            {
                this.listHistory.RemoveRange(index, num - index);
                base.SetProperty<List<BrowseFilePage>>(ref this.listHistory, this.listHistory, null);
            }
        }

        /// <summary>
        /// Drops the forward history past the current page. With 5 pages and index 1, num is 4 and
        /// RemoveRange(2, 3) leaves 2 pages. When the current page is already the last one, nothing
        /// changes.
        /// </summary>
        public void CheckRemoveHistory()
        {
            int num = this.listHistory.Count - 1;
            if ((this.index >= 0) && (this.index < num))
            {
                this.listHistory.RemoveRange(this.index + 1, num - this.index);
                base.SetProperty<List<BrowseFilePage>>(ref this.listHistory, this.listHistory, null);
            }
        }

        public void Clear()
        {
            lock (this.lockHistory)
            {
                this.index = -1;
                List<BrowseFilePage> list = new List<BrowseFilePage>();
                base.SetProperty<List<BrowseFilePage>>(ref this.listHistory, list, null);
            }
        }

        public void ClearContent()
        {
            this.containerDisplay.Clear();
        }

        /// <summary>
        /// Picks the ascending or descending builder from the shared direction. When the column has
        /// no known mapping, result keeps whatever comparison the caller passed in and false is
        /// returned.
        /// </summary>
        public bool CreateSortComparison(ref Comparison<Child> result)
        {
            bool flag = false;
            if (this.OderBy == ListSortDirection.Ascending)
            {
                flag = this.SortOderByCreateComparison(typeColumn, ref result);
            }
            else
            {
                flag = this.SortOderByCreateComparisonDescending(typeColumn, ref result);
            }
            return flag;
        }

        /// <summary>
        /// Describes the current folder as a scan target. For a local page it uses the directory
        /// path with key "0", or returns null when that directory does not exist. Otherwise it
        /// returns a folder keyed by server id with backslash-joined names and ids from history
        /// entries 0 through the current index. It also returns null when no page is selected.
        /// </summary>
        public DataScanToFolder CreateDataScanToThisFolder()
        {
            DataScanToFolder folder = null;
            BrowseFilePage current = this.Current;
            if (current.BrowseFileType == BROWSEFILETYPE.LOCAL)
            {
                DirectoryInfo info = new DirectoryInfo(current.ServerID);
                if (info.Exists)
                {
                    folder = new DataScanToFolder();
                    folder.Key = "0";
                    folder.Name = current.ServerID;
                    folder.Path = current.ServerID;
                }
            }
            else if (this.index >= 0)
            {
                folder = new DataScanToFolder();
                folder.Key = current.ServerID;
                folder.Name = string.Empty;
                folder.Path = string.Empty;
                for (int i = 0; i <= this.index; i++)
                {
                    // Entry 0 always contributes the fixed root text instead of its own name and
                    // id. At index 2 the path is therefore root\id1\id2.
                    if (i == 0)
                    {
                        folder.Name = "CYMEREL_ROOT_CONTAINER";
                        folder.Path = "CYMEREL_ROOT_CONTAINER";
                    }
                    else
                    {
                        BrowseFilePage page = this.listHistory[i];
                        folder.Name = folder.Name + @"\" + page.ServerName;
                        folder.Path = folder.Path + @"\" + page.FolderCurrentId;
                    }
                }
            }
            return folder;
        }

        /// <summary>
        /// Builds the ancestor entries for the current page and replaces listItemArrow with them.
        /// </summary>
        private void CreateListItemArrow()
        {
            List<ItemArrow> listItemArrow = new List<ItemArrow>();
            BrowseFilePage current = this.Current;
            if (current.BrowseFileType == BROWSEFILETYPE.LOCAL)
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(current.ServerID);
                if (directoryInfo.Exists)
                {
                    this.CreateListItemArrowLocal(ref listItemArrow, directoryInfo);
                }
                // A local page always ends with a "....." entry with an empty path, even when the
                // directory does not exist.
                listItemArrow.Add(new ItemArrow { 
                    Name = ".....",
                    Path = ""
                });
            }
            else if (this.index > 0)
            {
                // Remote pages list every history entry before the current one. At index 3 that is
                // pages 0, 1 and 2. At index 0 the list is empty.
                for (int i = 0; i <= (this.index - 1); i++)
                {
                    BrowseFilePage page = this.listHistory[i];
                    listItemArrow.Add(new ItemArrow { Name = page.ServerName, Path = page.FolderCurrentId });
                }
            }
            base.SetProperty<List<ItemArrow>>(ref this.listItemArrow, listItemArrow, null);
        }

        /// <summary>
        /// Inserts each parent at position 0 while recursing upward, so the result runs from the
        /// drive root down. For C:\a\b\c it yields [C:\, a, b]; the directory itself is not added.
        /// </summary>
        private void CreateListItemArrowLocal(ref List<ItemArrow> listItemArrow, DirectoryInfo directoryInfo)
        {
            if (directoryInfo.Parent != null)
            {
                listItemArrow.Insert(0, new ItemArrow { Name = directoryInfo.Parent.Name, Path = directoryInfo.Parent.FullName });
                this.CreateListItemArrowLocal(ref listItemArrow, directoryInfo.Parent);
            }
        }

        /// <summary>
        /// Rebuilds the display for the current page: it clears the container, chooses and applies
        /// the sort, adds the children and regenerates the ancestor list. The sort decision reads
        /// the isSort field.
        /// </summary>
        public void ResetContent(bool isSort)
        {
            if (this.index > -1)
            {
                if (this.IsTokenExpired)
                {
                    return;
                }
                this.ClearContent();
                // Name order is the fallback when CreateSortComparison finds no mapping for the
                // column.
                Comparison<Child> result = (Comparison<Child>) ((p1, p2) => BRATEVEXUtility.Compare(p1.name, p2.name));
                this.CreateSortComparison(ref result);
                List<Child> children = new List<Child>();
                BrowseFilePage current = this.listHistory[this.index];
                // CSBSERVICE pages with more than 1000 children show only the first 1000. GetRange
                // copies them, so sorting does not touch the stored list.
                if ((current.Container.children.Count > 0x3e8) && (current.BrowseFileType == BROWSEFILETYPE.CSBSERVICE))
                {
                    children = current.Container.children.GetRange(0, 0x3e8);
                    this.isDisplayMax = true;
                }
                else
                {
                    // This is the page's own children list, so the Sort below reorders the stored
                    // page contents in place.
                    children = current.Container.children;
                    this.isDisplayMax = false;
                }
                LogCtrl.WritelogInfo(string.Format("HistoryBrowseFileItem/ server name = {0} Total Number file of Could =  {1}", current.DisplaySeverName, current.Container.children.Count.ToString()));
                // Sorting by location only happens when the children span more than one distinct
                // location.
                if (typeColumn == BROWSEFILECOLUMN.LOCATION)
                {
                    if ((from o in children
                        select o.location).Distinct<string>().Count<string>() > 1)
                    {
                        this.isSort = true;
                    }
                    else
                    {
                        this.isSort = false;
                    }
                }
                if (this.isSort)
                {
                    children.Sort(result);
                }
                this.containerDisplay.Add(children);
                this.CreateListItemArrow();
            }
        }

        /// <summary>
        /// Maps the column through Constant.MAPPING_COLUMN to a key and builds an ascending
        /// comparison for it. Unknown keys return false and leave result untouched.
        /// </summary>
        private bool SortOderByCreateComparison(BROWSEFILECOLUMN column, ref Comparison<Child> result)
        {
            bool flag = false;
            string str = Constant.MAPPING_COLUMN[(int)column];
            if (str != null)
            {
                if (str != "type")
                {
                    if (str == "name")
                    {
                        result = (p1, p2) => BRATEVEXUtility.Compare(p1.name, p2.name);
                        return true;
                    }
                    if (str == "update")
                    {
                        // When only one date is present, bool.CompareTo puts items without a date
                        // before dated ones, since false sorts below true. The size comparison
                        // follows the same rule.
                        result = (p1, p2) => (p1.update.HasValue && p2.update.HasValue) ? DateTime.Compare(p1.update.Value, p2.update.Value) : p1.update.HasValue.CompareTo(p2.update.HasValue);
                        return true;
                    }
                    if (str == "size")
                    {
                        result = (p1, p2) => (p1.size.HasValue && p2.size.HasValue) ? p1.size.Value.CompareTo(p2.size.Value) : p1.size.HasValue.CompareTo(p2.size.HasValue);
                        return true;
                    }
                    if (str == "location")
                    {
                        result = (p1, p2) => BRATEVEXUtility.Compare(p1.location, p2.location);
                        return true;
                    }
                    return flag;
                }
                // The "type" column compares lowercased extensions.
                result = (p1, p2) => BRATEVEXUtility.Compare(p1.extension.ToLower(), p2.extension.ToLower());
                return true;
            }
            return flag;
        }

        /// <summary>
        /// Mirrors the ascending builder. Each lambda names its parameters (p2, p1), so the same
        /// body compares them in reverse order.
        /// </summary>
        private bool SortOderByCreateComparisonDescending(BROWSEFILECOLUMN column, ref Comparison<Child> result)
        {
            bool flag = false;
            string str = Constant.MAPPING_COLUMN[(int)column];
            if (str != null)
            {
                if (str != "type")
                {
                    if (str == "name")
                    {
                        result = (p2, p1) => BRATEVEXUtility.Compare(p1.name, p2.name);
                        return true;
                    }
                    if (str == "update")
                    {
                        // Because of the reversal, items without a date (or size, below) end up
                        // after the ones that have a value.
                        result = (p2, p1) => (p1.update.HasValue && p2.update.HasValue) ? DateTime.Compare(p1.update.Value, p2.update.Value) : p1.update.HasValue.CompareTo(p2.update.HasValue);
                        return true;
                    }
                    if (str == "size")
                    {
                        result = (p2, p1) => (p1.size.HasValue && p2.size.HasValue) ? p1.size.Value.CompareTo(p2.size.Value) : p1.size.HasValue.CompareTo(p2.size.HasValue);
                        return true;
                    }
                    if (str == "location")
                    {
                        result = (p2, p1) => BRATEVEXUtility.Compare(p1.location, p2.location);
                        return true;
                    }
                    return flag;
                }
                result = (p2, p1) => BRATEVEXUtility.Compare(p1.extension.ToLower(), p2.extension.ToLower());
                return true;
            }
            return flag;
        }

        public int Index
        {
            get
            {
                return this.index;
            }
            set
            {
                lock (this.lockHistory)
                {
                    // Accepts -1 or any value below the page count; larger values are silently
                    // ignored. Selecting a page also copies its server id and name.
                    if ((value == -1) || (value < this.listHistory.Count))
                    {
                        base.SetProperty<int>(ref this.index, value, null);
                        if (this.index > -1)
                        {
                            base.SetProperty<string>(ref this.serverID, this.listHistory[this.index].ServerID, null);
                            base.SetProperty<string>(ref this.serverName, this.listHistory[this.index].ServerName, null);
                        }
                    }
                }
            }
        }

        public string ServerID
        {
            get
            {
                return this.serverID;
            }
            set
            {
                base.SetProperty<string>(ref this.serverID, value, null);
            }
        }

        public string ServerName
        {
            get
            {
                return this.serverName;
            }
            set
            {
                base.SetProperty<string>(ref this.serverName, value, null);
            }
        }

        /// <summary>
        /// With no selection this returns a new blank page each call, and that page is not stored
        /// in the history.
        /// </summary>
        public BrowseFilePage Current
        {
            get
            {
                if (this.index > -1)
                {
                    return this.listHistory[this.index];
                }
                return new BrowseFilePage();
            }
        }

        public ListContainer ContainerDisplay
        {
            get
            {
                return this.containerDisplay;
            }
        }

        public List<BrowseFilePage> ListHistory
        {
            get
            {
                return this.listHistory;
            }
        }

        public List<ItemArrow> ListItemArrow
        {
            get
            {
                return this.listItemArrow;
            }
        }

        public BROWSEFILECOLUMN TypeColumn
        {
            get
            {
                return typeColumn;
            }
            set
            {
                base.SetProperty<BROWSEFILECOLUMN>(ref typeColumn, value, null);
            }
        }

        public ListSortDirection OderBy
        {
            get
            {
                return oderBy;
            }
            set
            {
                base.SetProperty<ListSortDirection>(ref oderBy, value, null);
            }
        }

        public bool IsSort
        {
            get
            {
                return this.isSort;
            }
            set
            {
                base.SetProperty<bool>(ref this.isSort, value, null);
            }
        }

        public bool IsDisplayMax
        {
            get
            {
                return this.isDisplayMax;
            }
            set
            {
                base.SetProperty<bool>(ref this.isDisplayMax, value, null);
            }
        }
    }
}
