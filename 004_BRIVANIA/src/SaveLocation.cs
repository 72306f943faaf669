/*
 * Represents one place scans can be saved, either a local folder or a folder in the cloud document
 * store. It holds an identifier, a type, a display name, and a machine path paired with a readable
 * display path. The path changes in three ways: verified updates, unverified updates and
 * interactive browse dialogs. A verified update checks that a local folder exists, or resolves
 * each cloud container id to its name. For cloud locations, Path holds container ids joined by the
 * DEFAULT_SCAN_DOUBLE_S separator below the root id, and DisplayPath holds the matching names, so
 * the two must change together. Verified updates need IsAvailable, which a successful browse sets.
 */
using System;
using BRIVANIA.Common;
using System.Windows;
using BRIVANIA.Interface;
using System.Windows.Media.Imaging;
using System.Collections.Generic;
using BRIVANIA.Entity;
using System.Linq;
using BRIVANIA.Controller.DocHubManager;
using System.IO;
using BRIVANIA.View;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Threading.Tasks;
using Attribute = BRIVANIA.Entity.Attribute;
using System.Security.AccessControl;

namespace BRIVANIA
{
    /// <summary>
    /// SaveLocation.
    /// </summary>
    public class SaveLocation : ISaveLocation
    {
        /// <summary>
        /// Gets or sets LocationId.
        /// </summary>
        public string LocationId { get; set; }

        /// <summary>
        /// Gets or sets Type.
        /// </summary>
        public string Type { get; set; }
        
        /// <summary>
        /// Gets or sets DisplayName.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets Icon.
        /// </summary>
        public BitmapImage Icon { get; set; }

        /// <summary>
        /// Gets or sets DisplayPath.
        /// </summary>
        public string DisplayPath { get; set; }

        /// <summary>
        /// Gets or sets Path.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsAvailable.
        /// </summary>
        public bool IsAvailable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsExpired.
        /// </summary>
        public bool IsExpired { get; set; }

        /// <summary>
        /// Check path is exits and have access rights
        /// </summary>
        /// <param name="path">the path change Value.</param>
        /// <param name="token">token.</param>
        /// <returns>Value is success or not.</returns>
        public Task<bool> UpdatePathAsync(string path, CancellationToken token)
        {
            // The token given to StartNew can cancel the task before it starts; once running, a
            // requested cancellation returns false. Types other than local and cloud return true
            // without touching the path.
            return Task.Factory.StartNew(() =>
            {
                if (token.IsCancellationRequested)
                {
                    return false;
                }

                if (Type.Equals(Constants.STR_LOCAL))
                {
                    return UpdateLocalPath(path);
                }

                if (Type.Equals(Constants.STR_CLOUD))
                {
                    return UpdateCloudPath(path);
                }

                return true;
            }, token);
        }

        /// <summary>
        /// Update path without verify between
        /// </summary>
        /// <param name="path">the path change Value.</param>
        /// <param name="dispayPath">the display path.</param>
        /// <returns>Value is success or not.</returns>
        public bool UpdatePathWithoutVerify(string path, string dispayPath)
        {
            // Both values are stored as given, with no existence, permission or availability
            // check. A null in either leaves the location unchanged and returns false.
            if (path != null && dispayPath != null)
            {
                this.Path = path;
                this.DisplayPath = dispayPath;
                return true;
            }

            return false;
        }

        private bool UpdateCloudPath(string path)
        {
            // An unavailable location rejects every cloud path, including the root.
            if (!this.IsAvailable)
            {
                return false;
            }

            // A path equal to the root id followed by one separator is the root itself and needs
            // no lookup; any other path is resolved segment by segment.
            if (path.Equals("CYMEREL_ROOT_CONTAINER" + Constants.DEFAULT_SCAN_DOUBLE_S))
            {
                return this.CheckRootFolderCloud(path);
            }

            return this.CheckSubFolderCloud(path);
        }

        private bool CheckSubFolderCloud(string path)
        {
            // Path and DisplayPath are assigned only after every segment resolves, so a failed
            // lookup leaves the earlier values in place.
            bool result = true;
            StringBuilder displayPathBuilder = new StringBuilder();
            if (string.IsNullOrEmpty(path))
            {
                result = false;
            }
            else
            {
                string[] containerIds = this.GetSplitedPath(path);
                if (containerIds != null)
                {
                    // The root id is skipped, and each other id adds a separator plus that
                    // container's name. For example, segments [CYMEREL_ROOT_CONTAINER, id1, id2]
                    // named "Docs" and "Scans" give a DisplayPath of separator, "Docs", separator,
                    // "Scans".
                    foreach (string cId in containerIds)
                    {
                        if (cId != "CYMEREL_ROOT_CONTAINER")
                        {
                            if (!this.AddContainerName(displayPathBuilder, cId))
                            {
                                result = false;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    result = false;
                }
            }

            if (result)
            {
                this.Path = path;
                this.DisplayPath = displayPathBuilder.ToString();
                return true;
            }

            return false;
        }

        private bool AddContainerName(StringBuilder displayPathBuilder, string cId)
        {
            var result = new ClouldResult<DocumentResource>();
            // One request per container asks the cloud client for its Name attribute. Both the
            // wrapper's success flag and the return code must show success, or the segment counts
            // as unresolved.
            DOCHUBERROR retcode = DocHubManagerCtrl.GetContainerAttribute(this.LocationId, cId, out result, "Name");
            if (result.IsSuccess && retcode == DOCHUBERROR.SUCCESS)
            {
                DocumentResource docRS = result.ReadObject();
                // The attribute is matched on the third colon-separated part of its name, which
                // must be "NAME". When no attribute matches, the segment adds an empty name.
                string containerName = this.GetAttributeValue(docRS.attributes, "NAME");
                displayPathBuilder.Append(Constants.DEFAULT_SCAN_DOUBLE_S + containerName);
                if (result != null && result.Response != null)
                {
                    // The HTTP response is closed once the name has been read.
                    result.Response.HttpResponse.Close();
                }
                
                return true;
            }

            return false;
        }

        private bool CheckRootFolderCloud(string path)
        {
            // The argument is ignored, and the canonical root path is stored with a single
            // backslash as its display path.
            this.Path = "CYMEREL_ROOT_CONTAINER" + Constants.DEFAULT_SCAN_DOUBLE_S;
            this.DisplayPath = "\\";
            return true;
        }
        /// <summary>
        /// Update local path
        /// </summary>
        /// <param name="path">the path change Value.</param>
        /// <returns>Value bool is success or not.</returns>
        private bool UpdateLocalPath(string path)
        {
            // Directory.Exists returns false for null, empty or missing paths. Those paths and
            // unavailable locations all return false with nothing changed.
            if (Directory.Exists(path) && this.IsAvailable)
            {
                this.Path = path;
                this.DisplayPath = path;
                return true;
            }

            return false;
        }

        private string GetAttributeValue(List<Attribute> attributes, string name)
        {
            if (attributes != null)
            {
                foreach (Attribute attr in attributes)
                {
                    // Each attribute name needs at least three colon-separated parts, or the index
                    // throws. For a name like "a:b:NAME", the compared part is "NAME". The first
                    // match wins, and a null value becomes an empty string.
                    string atributeAfterConvert = attr.name.Split(':')[2];
                    if (atributeAfterConvert == name)
                    {
                        return attr.value == null ? string.Empty : attr.value;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// ShowBrowseFolderDialog.
        /// </summary>
        /// <param name="owner">owner of dialog.</param>
        public bool ShowBrowseFolderDialog(Window owner, CancellationToken token)
        {
            bool result = false;
            try
            {
                // Dispatches by Type. Any other type, or an exception from either dialog, returns
                // false.
                if (Type.Equals(Constants.STR_LOCAL))
                {
                    return this.ShowLocalBrowseFolder(owner, token);
                }

                if (Type.Equals(Constants.STR_CLOUD))
                {
                    return this.ShowCYMERELBrowseFolder(owner, token);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            return result;
        }

        private bool ShowLocalBrowseFolder(Window owner, CancellationToken token)
        {
            try
            {
                // The folder dialog is offered only when a current path exists, and it opens at
                // that path. An empty path returns false without showing anything.
                if (!string.IsNullOrEmpty(this.Path))
                {
                    FolderBrowserDialog fbw = new FolderBrowserDialog();
                    fbw.SelectedPath = this.Path;
                    if (fbw.ShowDialog() == DialogResult.OK && !string.IsNullOrEmpty(fbw.SelectedPath))
                    {
                        if (token.IsCancellationRequested)
                        {
                            return false;
                        }

                        // A folder the user cannot write to is rejected with a message, and the
                        // location keeps its old path.
                        if (!BRIVANIA.Common.Utility.CheckAccessControlType(new DirectoryInfo(fbw.SelectedPath), FileSystemRights.Write))
                        {
                            MessageUtils.ShowMessage(new Window() { Width = owner.Width, Height = 250, Owner = owner, WindowStartupLocation = WindowStartupLocation.CenterOwner, WindowStyle = WindowStyle.None, ResizeMode = ResizeMode.NoResize }, MessageUtils.MessageType.OK, LocalizeID.MSG_HEADER_NOT_HAVE_PERMISSION_SAVE, LocalizeID.MSG_NOT_HAVE_PERMISSION_SAVE, true);
                            return false;
                        }

                        string pathBrowse = fbw.SelectedPath;

                        // A separator is appended when the selection does not already end with
                        // one, so stored local paths always end with it.
                        if (!pathBrowse.Substring(pathBrowse.Length - 1, 1).Equals(Constants.DEFAULT_SCAN_DOUBLE_S))
                        {
                            pathBrowse += Constants.DEFAULT_SCAN_DOUBLE_S;
                        }

                        if (!string.IsNullOrEmpty(pathBrowse))
                        {
                            this.IsAvailable = true;
                            this.Path = pathBrowse;
                            this.DisplayPath = pathBrowse;
                            LogCtrl.WritelogInfo("Path when user selected = " + this.Path);
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                // Any exception while browsing shows a wrong-path message, is logged and returns
                // false.
                MessageUtils.ShowMessage(new Window() { Width = owner.Width, Height = 250, Owner = owner, WindowStartupLocation = WindowStartupLocation.CenterOwner, WindowStyle = WindowStyle.None, ResizeMode = ResizeMode.NoResize }, MessageUtils.MessageType.OK, string.Empty, "UID_SCANFOLDER_WRONG_PATH", true);
                LogCtrl.WritelogError(e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// GetSplitedPath.
        /// </summary>
        /// <param name="path">path in cloud.</param>
        /// <returns>segments in the path.</returns>
        public string[] GetSplitedPath(string path)
        {
            try
            {
                // RemoveEmptyEntries drops the empty piece left by a trailing or doubled
                // separator, so the root path gives just the root id. A path with no segments, or
                // a null path that throws, gives null instead of an empty array.
                string[] containerIds = path.Split(new string[] { Constants.DEFAULT_SCAN_DOUBLE_S }, StringSplitOptions.RemoveEmptyEntries);
                if (containerIds != null && containerIds.Length > 0)
                {
                    return containerIds;
                }

                return null;
            }
            catch (Exception err)
            {
                LogCtrl.WritelogError(err);
                return null;
            }
        }

        /// <summary>
        /// Show browser to save in CYMEREL.
        /// </summary>
        /// <param name="owner">buttom.</param>
        /// <returns>Is success or not.</returns>
        public bool ShowCYMERELBrowseFolder(Window owner, CancellationToken token)
        {
            bool result = false;
            try
            {
                BrowseFilePage browseInfo;
                // The dialog's starting folder is chosen in three ways. The root path, or a stored
                // path whose last container no longer resolves, starts at the root. A path that
                // cannot be split gets a page holding only the server, the current id and the
                // name.
                if (this.Path != "CYMEREL_ROOT_CONTAINER\\")
                {
                    string[] containerIds = this.GetSplitedPath(this.Path);
                    if (containerIds != null)
                    {
                        // check available id
                        if (!this.IsContainerAvailable(containerIds))
                        {
                            browseInfo = new BrowseFilePage
                            {
                                ServerID = this.LocationId,
                                ServerName = this.DisplayName,
                                ShowPath = "\\",
                                DisplayPath = "\\",
                                CurrentID = "CYMEREL_ROOT_CONTAINER",
                                PathName = "CYMEREL_ROOT_CONTAINER\\",
                                FolderCurrentId = "CYMEREL_ROOT_CONTAINER",
                                ParentID = "CYMEREL_ROOT_CONTAINER",
                                Container = new ListContainer()
                            };
                        }
                        else
                        {
                            // A resolvable path starts at the current folder, with its last
                            // segment as the current folder id. Its PathName is the root id
                            // followed by the display path of names.
                            browseInfo = new BrowseFilePage
                            {
                                ServerID = this.LocationId,
                                ServerName = this.DisplayName,
                                ShowPath = this.DisplayPath,
                                DisplayPath = this.DisplayPath,
                                CurrentID = this.Path,
                                PathName = "CYMEREL_ROOT_CONTAINER" + this.DisplayPath,
                                FolderCurrentId = containerIds.Last(),
                                ParentID = "CYMEREL_ROOT_CONTAINER",
                                Container = new ListContainer()
                            };
                        }
                    }
                    else
                    {
                        browseInfo = new BrowseFilePage();
                        browseInfo.ServerID = this.LocationId;
                        browseInfo.FolderCurrentId = this.Path;
                        browseInfo.ServerName = this.DisplayName;
                        browseInfo.Container = new ListContainer();
                    }
                }
                else
                {
                    browseInfo = new BrowseFilePage
                    {
                        ServerID = this.LocationId,
                        ServerName = this.DisplayName,
                        ShowPath = "\\",
                        DisplayPath = "\\",
                        CurrentID = "CYMEREL_ROOT_CONTAINER",
                        PathName = "CYMEREL_ROOT_CONTAINER\\",
                        FolderCurrentId = "CYMEREL_ROOT_CONTAINER",
                        ParentID = "CYMEREL_ROOT_CONTAINER",
                        Container = new ListContainer()
                    };
                }

                // The dialog is modal and receives the token so it can react to cancellation.
                var dfgOpenFile = new View.OpenFileDialog(browseInfo, owner, token);
                dfgOpenFile.ShowDialog();

                // The selection is adopted only if the token is not cancelled, the dialog reports
                // a non-empty path and it closed with a true result. The new Path and DisplayPath
                // then come from the dialog's current folder, and IsAvailable is set.
                if (!token.IsCancellationRequested)
                {
                    if (!string.IsNullOrEmpty(dfgOpenFile.m_Path))
                    {
                        if (dfgOpenFile.DialogResult.Equals(true))
                        {
                            this.IsAvailable = true;
                            this.Path = dfgOpenFile.GetCurrentFolderID();
                            this.DisplayPath = dfgOpenFile.GetCurrentDisplayPath();

                            return true;
                        }
                        else
                        {
                            result = false;
                        }
                    }
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged, and the method returns false without changing the
                // location.
                LogCtrl.WritelogError(e);
            }

            return result;
        }

        /// <summary>
        /// Only the last container id is looked up; its ancestors are not checked. The HTTP
        /// response is closed when the lookup succeeds.
        /// </summary>
        private bool IsContainerAvailable(string[] containerIds)
        {
            var result = new ClouldResult<DocumentResource>();
            DOCHUBERROR retcode = DocHubManagerCtrl.GetContainerAttribute(this.LocationId, containerIds.Last(), out result, "Name");
            if (result.IsSuccess && retcode == DOCHUBERROR.SUCCESS)
            {
                if (result != null && result.Response != null)
                {
                    result.Response.HttpResponse.Close();
                }
                
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
