/*
 * Holds the state behind the favorite-action and scanner lists: the two lists, the chosen scanner,
 * several loading flags and a fixed icon folder path. Every settable property routes through
 * SetProperty from PropertyChangeBase. AddItem picks a list by MYACTION_MODE and adds to it by
 * building a new list and swapping it in. Clear empties the existing list object in place, so the
 * two operations treat the list reference differently.
 */
using System.Collections.Generic;
using RENTAVEX.Controller.MyAction;

using RENTAVEX.Common;
using TELRORIX.Entity;

namespace RENTAVEX.Entity
{
    public class MyActionData : PropertyChangeBase
    {
        private List<ScanFavoriteAction> itemActions = new List<ScanFavoriteAction>();
        /// <summary>
        /// Update Danh sách ItemActions
        /// </summary>
        public List<ScanFavoriteAction> ItemFavorites
        {
            get { return itemActions; }
            set
            {
                SetProperty(ref itemActions, value);
            }
        }

        private bool _isLoadScannerComplete = false;
        public bool IsLoadScannerComplete
        {
            get { return _isLoadScannerComplete; }
            set
            {
                SetProperty(ref _isLoadScannerComplete, value);
            }
        }
        /// <summary>
        /// Built once when the object is created, by joining AdjustScanner.m_Path with the temp
        /// folder for the ICO constant; it has no setter, so later changes to m_Path are not
        /// reflected here.
        /// </summary>
        private string _pathFileIco = AdjustScanner.m_Path + Utility.GetFolderTemp(TELRORIX.Constant.ICO);
        private bool _isLoadIconScanner = false;
        public bool IsLoadIconSCanner
        {
            get
            {
                return _isLoadIconScanner;
            }
            set
            {
                SetProperty(ref _isLoadIconScanner, value);
            }
        }

        public string PathFileIco
        {
            get
            {
                return _pathFileIco;
            }
        }

        private bool _isCreatIcon = false;
        public bool IsCreateIcon
        {
            get
            {
                return _isCreatIcon;
            }
            set
            {
                SetProperty(ref _isCreatIcon, value);
            }
        }
        private List<Scanner> m_scannerList = new List<Scanner>();
        /// <summary>
        /// Update ScannerList
        /// </summary>
        public List<Scanner> m_ScanList
        {
            get { return m_scannerList; }
            set
            {
                SetProperty(ref m_scannerList, value);
            }
        }
        private Scanner currentScanner;
        public Scanner CurrentSccanner
        {
            get { return currentScanner; }
            set
            {
                SetProperty(ref currentScanner, value);
            }
        }
        private bool isBrowseFileSWitched;
        public bool IsBrowseFileSWitched
        {
            get
            {
                return isBrowseFileSWitched;
            }
            set
            {
                SetProperty(ref isBrowseFileSWitched, value);
            }
        }
        /// <summary>
        /// Thêm action và danh sách scan
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <param name="mode"></param>
        public void AddItem<T>(T value, MYACTION_MODE mode)
        {
            // The 'as' casts yield null when value is not the element type of the chosen list, and
            // the private AddItem then ignores it, so a mismatched mode and value leave both lists
            // unchanged; any other mode does nothing.
            switch (mode)
            {
                case MYACTION_MODE.ACTION_CHANGE:
                    AddItem(ref this.itemActions, value as ScanFavoriteAction);
                    break;
                case MYACTION_MODE.SCANNER_CHANGE:
                    AddItem(ref this.m_scannerList, value as Scanner);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Thêm 1 phần tử vào trong phần tử
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent"></param>
        /// <param name="value"></param>
        private void AddItem<T>(ref List<T> parent, T value)
        {
            // Null values are dropped here, so this path never adds a null to either list.
            if (value != null)
            {
                // Copies the old items into a fresh list and appends the new one, e.g. a 2-item
                // list becomes a new 3-item list that replaces the field through SetProperty; code
                // still holding the old list keeps seeing 2 items. A null parent is treated as
                // empty.
                List<T> items = new List<T>();
                if (parent != null)
                {
                    items.AddRange(parent);
                }
                items.Add(value);
                SetProperty(ref parent, items);
            }
        }
        /// <summary>
        /// xóa action và scanner
        /// </summary>
        /// <param name="mode"></param>
        public void Clear(MYACTION_MODE mode)
        {
            // Unlike AddItem, this empties the current list instance in place without SetProperty,
            // so every holder of that reference sees it empty; if the field was set to null
            // through the property, Clear throws NullReferenceException.
            switch (mode)
            {
                case MYACTION_MODE.SCANNER_CHANGE:
                    this.m_scannerList.Clear();
                    break;
                case MYACTION_MODE.ACTION_CHANGE:
                    this.itemActions.Clear();
                    break;
                default:
                    break;
            }
        }
    }
}
