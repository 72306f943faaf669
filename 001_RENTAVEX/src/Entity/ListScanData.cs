/*
 * Tracks the pages of a scan job: a list of FileScanData, the selected index and its current
 * entry, a display size, and a status caption. One lock guards list changes in Add, Remove, the
 * Index and Current setters, Clear and ScanFeed, and each of these swaps a newly built list in
 * through SetProperty. Selecting through Index makes current the list item itself, so the Current
 * setter then edits that item and writes it back at the selected index. Index must therefore point
 * at a valid slot before Current is assigned. The caption helpers write localized text straight
 * into the caption field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows;
using Brush = System.Windows.Media.Brush;
using Brushes = System.Windows.Media.Brushes;
using RENTAVEX.Common;
using TELRORIX;
using TELRORIX.Common;
using TELRORIX.Entity;
using RENTAVEX.Entity;
using System.Linq.Expressions;
using MahApps.Metro.Controls;

namespace RENTAVEX.Entity
{
    public class ListScanData : PropertyChangeBase
    {
        /// <summary>
        /// -1 is the value that Clear, ScanFeed and Remove use when no page is chosen.
        /// </summary>
        private int index = -1;
        /// <summary>
        /// Data which index order by User (view thumbnails)
        /// </summary>
        public int Index
        {
            get { return index; }
            set
            {
                // The value is stored when it is -1 or less than the list count, which also lets
                // other negative values through; current and the size follow only for values from
                // 0 to count-1. With three pages, 2 selects the third page and copies its Height
                // and Width, 3 is ignored entirely, and -1 resets the index but leaves current and
                // the size as they were.
                lock (_listLock)
                {
                    if (value == -1 || value < _listData.Count)
                    {
                        SetProperty(ref index, value);
                    }
                    if (value > -1 && value < _listData.Count)
                    {
                        // Assigns the list item itself, not a copy, so later edits made through
                        // current reach that item in the list.
                        SetProperty(ref current, _listData[value]);
                        SetProperty(ref height, _listData[value].Height);
                        SetProperty(ref width, _listData[value].Width);
                    }
                }
            }
        }
        private int anotherIndex = -1;
        /// <summary>
        /// Its setter assigns the field directly, without SetProperty, unlike the other properties
        /// here.
        /// </summary>
        public int AnotherIndex
        {
            get { return anotherIndex; }
            set { anotherIndex = value; }
        }
        /// <summary>
        /// Display size for the selected page, updated by the Index and Current setters and by
        /// SetDislayCrop.
        /// </summary>
        private double height;
        public double Height { get { return height; } set { SetProperty(ref height, value); } }
        private double width;
        public double Width { get { return width; } set { SetProperty(ref width, value); } }

        /// <summary>
        /// Get infor image and set current height and width
        /// </summary>
        /// <param name="imagePath">file path</param>
        public void SetDislayCrop(string imagePath)
        {
            try
            {
                // A null, empty or missing path takes the else branch and is only logged; the
                // stored size is kept.
                if (System.IO.File.Exists(imagePath))
                {
                    //get infor
                    long w = 0;
                    long h = 0;
                    PIXELFORMAT pixelFormat = PIXELFORMAT.OTHER;
                    int resulotion = 0;
                    Utility.GetImageInfomation(imagePath, ref w, ref h, ref pixelFormat, ref resulotion);
                    // Only the size is kept, after an int cast; the pixel format and resolution
                    // are read and then dropped.
                    SetProperty(ref height, (int)h);
                    SetProperty(ref width, (int)w);
                }
                else
                {
                    LogCtrl.WritelogDebug(string.Format(LogMessage.SET_DISPLAY_CROP_ERROR, imagePath));
                }
            }
            catch (ArgumentNullException exArgu)
            {
                LogCtrl.WritelogError(exArgu);
            }
            catch (System.IO.FileNotFoundException exFile)
            {
                LogCtrl.WritelogError(exFile);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }


        /// <summary>
        /// Starts with the default scanning caption, which Clear later restores.
        /// </summary>
        private string scanningName = LocalizeHelper.Content(LocalizeID.IDS_DEFAULT_SCANNING);
        public string ScanningName
        {
            get { return scanningName; }
            // The setter prepends the localized page prefix, so the value read back differs from
            // the value written: setting "3" stores the prefix followed by "3".
            set { SetProperty(ref scanningName, LocalizeHelper.Content(LocalizeID.IDS_DEFAULT_SCANNING_PAGE) + value); }
        }
        public string DateTimeAddImage = string.Empty;
        /// <summary>
        /// Content of Data
        /// </summary>
        private List<FileScanData> _listData = new List<FileScanData>();
        private readonly object _listLock = new object();

        /// <summary>
        /// List Data FileScanData
        /// </summary>
        public List<FileScanData> ListData { get { return _listData; } }

        /// <summary>
        /// Add data to List Data
        /// </summary>
        /// <param name="temp">Data of view thumbnails</param>
        public void Add(FileScanData temp)
        {
            List<FileScanData> l;
            // Copy-on-write as in ListPrinterData.Add: ListData becomes a new list with temp
            // appended, and index and current are unchanged.
            lock (_listLock)
            {
                l = new List<FileScanData>();
                if (_listData != null)
                {
                    l.AddRange(_listData);
                }
                l.Add(temp);

                SetProperty(ref _listData, l);
            }
        }

        /// <summary>
        /// Remove data with List path
        /// </summary>
        public void Remove(string path, List<FileScanData> temp)
        {
            try
            {
                bool rm = false;
                // Works on a copy and swaps it in at the end. For each item, List.Remove drops
                // only the first equal entry and ignores items that are not present.
                lock (_listLock)
                {
                    List<FileScanData> l = new List<FileScanData>();
                    if (_listData != null)
                    {
                        l.AddRange(_listData);
                    }

                    foreach (FileScanData item in temp)
                    {
                        l.Remove(item);
                        // Records whether the selected page is among the entries removed.
                        if (current.Equals(item))
                        {
                            rm = true;
                        }
                    }

                    SetProperty(ref _listData, l);

                    // If the selection survived, its new position is recomputed: with [A, B, C]
                    // and C selected at 2, removing A moves the index to 1.
                    if (!rm && index > -1)
                    {
                        SetProperty(ref index, l.IndexOf(current));
                    }
                    // If the selected page was removed, the index field becomes -1, but current
                    // still refers to the removed entry.
                    if (rm)
                    {
                        index = -1;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures such as a null temp are only logged. A null temp throws in the loop
                // before the swap, so the list stays as it was.
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Starts as a fresh entry that is not in the list, and becomes a list item once Index
        /// selects one.
        /// </summary>
        private FileScanData current = new FileScanData();
        public FileScanData Current
        {
            get { return current; }
            set
            {
                List<FileScanData> l;
                lock (_listLock)
                {
                    // Requires index to be a valid slot: at -1, the write l[index] below throws
                    // ArgumentOutOfRangeException, which is not caught here.
                    l = new List<FileScanData>();
                    if (_listData != null)
                    {
                        l.AddRange(_listData);
                    }
                    // Copies four fields into current. After an Index selection, current is that
                    // list item, so the item is changed in the old list as well as in the new one.
                    current.Height = value.Height;
                    current.Width = value.Width;
                    current.ImageFile = value.ImageFile;
                    current.Img = value.Img;

                    SetProperty(ref height, value.Height);
                    SetProperty(ref width, value.Width);
                    // Puts current back at the selected slot of the copy before the copy is
                    // swapped in.
                    l[index] = current;
                    SetProperty(ref _listData, l);
                }
            }
        }


        public void Clear()
        {
            List<FileScanData> l;
            lock (_listLock)
            {
                // Goes through the Index setter, which takes the same lock again. The lock is
                // reentrant on one thread.
                Index = -1;
                // After a selection, current is a list item, so these writes reset that item
                // before the list is dropped.
                current.Height = 0;
                current.Width = 0;
                current.ImageFile = null;
                current.Img = null;
                l = new List<FileScanData>();
                // Empties the old list in place, then swaps in a new empty one.
                _listData.Clear();
                SetProperty(ref _listData, l);
                // Restores the default caption directly, bypassing the page prefix that the
                // ScanningName setter adds.
                SetProperty(ref scanningName, LocalizeHelper.Content(LocalizeID.IDS_DEFAULT_SCANNING));
            }
        }
        public void ScanFeed()
        {
            List<FileScanData> l;
            lock (_listLock)
            {
                // Performs the same reset as Clear; only the caption set at the end differs.
                Index = -1;
                current.Height = 0;
                current.Width = 0;
                current.ImageFile = null;
                current.Img = null;
                l = new List<FileScanData>();
                _listData.Clear();
                SetProperty(ref _listData, l);
                // Concatenating the int 1 gives the page prefix followed by "1", the same format
                // the ScanningName setter produces for a value of 1.
                SetProperty(ref scanningName, LocalizeHelper.Content(LocalizeID.IDS_DEFAULT_SCANNING_PAGE) + 1);
            }
        }

        /// <summary>
        /// Set Index default
        /// </summary>
        public void SetIndex(int id)
        {
            // Sets the index without the lock or the bounds check, and without changing current or
            // the size, unlike the Index setter.
            SetProperty(ref index, id);
        }

        public bool SetDisplayScanning()
        {
            // This helper and the two after it write the caption field directly with fixed
            // localized text and return SetProperty's result.
            return SetProperty(ref scanningName, LocalizeHelper.Content(LocalizeID.IDS_DEFAULT_SCANNING));
        }

        public bool StopScanning()
        {
            return SetProperty(ref scanningName, LocalizeHelper.Content(LocalizeID.IDS_DEFAULTSCAN_CANCELLING_JOB));
        }

        public bool VcardUploading()
        {
            return SetProperty(ref scanningName, LocalizeHelper.Content(LocalizeID.IDS_VCARD_UPLOADING));
        }
    }
}
