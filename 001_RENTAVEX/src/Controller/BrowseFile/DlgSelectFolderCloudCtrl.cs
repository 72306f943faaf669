/*
 * Holds the pages offered as upload targets in a folder-selection dialog and records the folder
 * the user picks for each. The constructor resets every passed page to the root container through
 * UpdateService and keeps that same list as ListServiceUpload. SelectionChangeItemService then
 * finds a page by ServerID and rewrites its path fields. The page whose ID equals
 * Constant.VALUE_ZERO only takes a new path, while every other page also takes new current and
 * folder IDs.
 */
namespace RENTAVEX.Controller.BrowseFile
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using RENTAVEX.Entity;
    using TELRORIX;
    using TELRORIX.Common;

    public class DlgSelectFolderCloudCtrl
    {
        /// <summary>
        /// Gets or sets the list service upload.
        /// </summary>
        /// <value>
        /// The list service upload.
        /// </value>
        public List<BrowseFilePage> ListServiceUpload { get; set; }

        /// <summary>
        /// The pages passed in are changed in place and then kept, so the caller's own objects show
        /// the reset root state.
        /// </summary>
        public DlgSelectFolderCloudCtrl(List<BrowseFilePage> listData)
        {
            this.UpdateService(listData);
        }

        private void UpdateService(List<BrowseFilePage> listData)
        {
            // ROOT is the root container ID followed by the separator constant. It fills PathName
            // and CurrentID, while FolderCurrentId gets the bare ID.
            string ROOT = "CYMEREL_ROOT_CONTAINER" + Constant.DEFAULT_SCAN_DOUBLE_S;
            foreach (var item in listData)
            {
                item.PathName = ROOT;
                item.CurrentID = ROOT;
                item.DisplayPath = Constant.DEFAULT_SCAN_DOUBLE_S;
                item.ShowPath = Constant.DEFAULT_SCAN_DOUBLE_S;
                item.FolderCurrentId = "CYMEREL_ROOT_CONTAINER";
                item.IsEnable = true;
            }

            this.ListServiceUpload = listData;
        }

        /// <summary>
        /// Selections the change item service.
        /// </summary>
        public bool SelectionChangeItemService(string id, string path, string CurrentId, string folderCurrentId, string DisplayName)
        {
            // Returns true only when a page with ServerID equal to id exists. It returns false
            // when none matches or when any exception is thrown and logged.
            bool result = false;
            string DisplayPath = string.Empty;
            try
            {
                BrowseFilePage page = this.ListServiceUpload.Where(m => m.ServerID.Equals(id)).Select(m => m).FirstOrDefault();
                if (page != null)
                {
                    // For this ID, CurrentID and FolderCurrentId are left unchanged, and only the
                    // path and its display form are set.
                    if (Constant.VALUE_ZERO.Equals(id))
                    {
                        page.PathName = path;
                        // Example: "a" has one segment, so the separator constant is appended.
                        // "a\" gives ["a",""], which has exactly two segments, so it is kept as
                        // is. "a\b\" gives ["a","b",""], which has three segments ending empty, so
                        // the trailing backslash is dropped, giving "a\b".
                        var res = path.Split('\\');

                        if (res.Length < 2)
                        {
                            DisplayPath = path + Constant.DEFAULT_SCAN_DOUBLE_S;
                        }
                        else if (res.Length == 2 || !string.IsNullOrEmpty(res[res.Length - 1]))
                        {
                            DisplayPath = path;
                        }
                        else
                        {
                            DisplayPath = path.Substring(0, path.Length - 1);
                        }

                        page.DisplayPath = DisplayPath;
                        page.ShowPath = DisplayPath;
                        result = true;
                    }
                    else
                    {
                        // An empty DisplayName, or one equal to the separator constant, shows just
                        // the constant. Otherwise the same three trimming rules as the path branch
                        // apply.
                        if (!string.IsNullOrEmpty(DisplayName) && !DisplayName.Equals(Constant.DEFAULT_SCAN_DOUBLE_S))
                        {
                            var res = DisplayName.Split('\\');

                            if (res.Length < 2)
                            {
                                DisplayPath = DisplayName + Constant.DEFAULT_SCAN_DOUBLE_S;
                            }
                            else if (res.Length == 2 || !string.IsNullOrEmpty(res[res.Length - 1]))
                            {
                                DisplayPath = DisplayName;
                            }
                            else
                            {
                                DisplayPath = DisplayName.Substring(0, DisplayName.Length - 1);
                            }
                        }
                        else
                        {
                            DisplayPath = Constant.DEFAULT_SCAN_DOUBLE_S;
                        }

                        page.DisplayPath = DisplayPath;
                        page.ShowPath = DisplayPath;
                        page.PathName = path;

                        page.CurrentID = CurrentId;
                        page.FolderCurrentId = folderCurrentId;

                        result = true;
                    }

                    // After a matching page is updated, a collapsed page is marked checked.
                    if (page.Visibility == System.Windows.Visibility.Collapsed)
                    {
                        page.IsChecked = true;
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, such as a null path reaching Split, is logged and reported as
                // false.
                LogCtrl.WritelogError(e);
                return false;
            }

            return result;
        }
    }
}
