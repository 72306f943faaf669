/*
 * Keeps an in-memory list of scan favorites in step with the ScanFavorite_ XML files of one
 * folder, through a single shared instance. InitListScanFavorite must run first, because it sets
 * the folder that Reload scans and that ScanFavortiteItem uses. Reload then rebuilds the list from
 * disk and loads the two count limits from AppSettings. CreateXMLFile and Delete change the file
 * through the item before updating the list, and IsMaxSettings compares counts with the loaded
 * limits.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TELRORIX.Entity;
using TELRORIX.Common;
using System.IO;

namespace RENTAVEX.Common
{
    public class ListScanFavorite
    {
        public string m_Path = string.Empty;
        private object LockObject = new object();
        private int MaxFavortite;
        private int MaxFavortiteCYMEREL;
        private ICollection<ScanFavortiteItem> listScanFavortite = new Collection<ScanFavortiteItem>();
        public List<ScanFavortiteItem> ListScanFavortiteCYMEREL = new List<ScanFavortiteItem>();
        static ListScanFavorite m_instance;

        public ICollection<ScanFavortiteItem> ListScanFavortite
        {
            get
            {
                return listScanFavortite;
            }
        }

        static public ListScanFavorite Instance
        {
            get
            {
                return m_instance ?? (m_instance = new ListScanFavorite());
            }
        }

        public void InitListScanFavorite(string path)
        {

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            m_Path = path;
            ScanFavortiteItem.SetPath(path);
        }

        public bool Reload()
        {
            List<string> listFilePaths = GetAllScanFavorite();
            bool result = true;
            try
            {
                int MaxNum = 0;
                // A setting that is missing or not a number leaves the limit at 0, since TryParse
                // writes 0 on failure; a limit of 0 makes IsMaxSettings report the maximum as
                // reached.
                int.TryParse(AppSettings.CreateInstance().MaxNum_SupportFavoriteCYMEREL, out MaxNum);
                MaxFavortiteCYMEREL = MaxNum;

                int.TryParse(AppSettings.CreateInstance().MaxNum_SupportFavorite, out MaxNum);
                MaxFavortite = MaxNum;
                if (listFilePaths.Count() < MaxNum)
                {
                    MaxNum = listFilePaths.Count();
                }

                listScanFavortite.Clear();
                // The CYMEREL list is only emptied here and never filled again.
                ListScanFavortiteCYMEREL.Clear();
                ScanFavortiteItem scanFavoriteItem;
                // A file that fails to read is skipped and makes Reload return false, but the
                // remaining files are still loaded.
                foreach (string path in listFilePaths)
                {
                    scanFavoriteItem = new ScanFavortiteItem();
                    if (scanFavoriteItem.ReadXMLFile(m_Path, path))
                    {
                        listScanFavortite.Add(scanFavoriteItem);
                    }
                    else
                    {
                        result = false;
                    }
                }

            }
            catch (ArgumentOutOfRangeException ex)
            {
                result = false;
                LogCtrl.WritelogError(ex);
            }
            catch (Exception ex)
            {
                result = false;
                LogCtrl.WritelogError(ex);
            }
            return result;
        }

        private List<string> GetAllScanFavorite()
        {
            var listFiles = new List<FileInfo>();
            Utility.GetAllFileInPath(m_Path, new string[] { ".XML" }, out listFiles);
            // Only file names are returned, not full paths; ReadXMLFile receives the folder and
            // the name separately.
            return listFiles.Where(o => o.Name.Contains("ScanFavorite_"))
                .Select(o => o.Name).ToList();
        }

        public bool IsMaxSettings(bool checkCYMEREL)
        {
            if (!checkCYMEREL)
            {
                // The regular limit is checked against the files on disk at call time, not the
                // in-memory list, so files that failed to load also count.
                if (GetAllScanFavorite().Count < MaxFavortite)
                {
                    return false;
                }
            }
            else
            {
                if (ListScanFavortiteCYMEREL.Count < MaxFavortiteCYMEREL)
                {
                    return false;
                }
            }

            return true;
        }

        public bool CreateXMLFile(ScanFavortiteItem item)
        {
            // The item joins the list only after its file was written, so a failed write leaves
            // the list unchanged.
            if (item.CreateXMLFile())
            {
                listScanFavortite.Add(item);
                return true;
            }
            return false;
        }

        public bool Delete(ScanFavortiteItem item)
        {
            if (item == null)
            {
                return false;
            }

            // Deleting removes the file through the item, and then removes the item from
            // ListScanFavortite.
            if (item.Delete())
            {
                listScanFavortite.Remove(item);
                return true;
            }

            return false;
        }
    }
}
