/*
 * Runs the open-file dialog's folder browsing. It starts background threads that fetch a folder's
 * documents through DocHubManagerCtrl.GetDocuments, store the result in the shared history item
 * and raise OnLoadDocumentComplete with an error code. RefreshDataInPage reloads the current page,
 * DoubleClickGirdItems opens a child folder after dropping forward history, and GetFolder jumps to
 * a folder by id, trimming history from that folder. Loaders coordinate through the history item's
 * InitThreadCompleted and RequestCancel flags. A new load sets RequestCancel and polls once a
 * second until the running one finishes, then claims the flag; a cancelled load skips the event.
 */
using System;
using System.Linq;
using System.Threading;
using BRIVANIA.Common;
using BRIVANIA.Controller.DocHubManager;
using BRIVANIA.Entity;

namespace BRIVANIA.Controller.OpenFileDialog
{
    public class OpenFileDialogCtrl
    {
        /// <summary>
        /// Shared by the caller and every worker thread; all loaders read and write its flags,
        /// index and history.
        /// </summary>
        public HistoryOpenFileDialogItem m_HistoryOpenFileDialogItem = new HistoryOpenFileDialogItem();
        /// <summary>
        /// The message defaults to empty; InitCYMERELServer raises the event without one.
        /// </summary>
        public delegate void EventCompleteDelegate(BROWSEFILEERROR browseFileError, string error = "");
        /// <summary>
        /// Only the most recently started thread is kept; earlier threads are neither tracked nor
        /// joined.
        /// </summary>
        private Thread m_threadBrowse;
        private ThreadStart m_threadStart;
        public CopyFileUtils m_CopyFile;
        /// <summary>
        /// Lets only one waiting loader at a time pass the InitThreadCompleted check and set it to
        /// false, so two new loads cannot both claim the flag.
        /// </summary>
        private readonly object m_LoadLock = new object();

        public event EventCompleteDelegate OnLoadDocumentComplete;

        /// <summary>
        /// Constructor
        /// </summary>
        public OpenFileDialogCtrl(BrowseFilePage browseFile)
        {
            try
            {
                // Clear, Add and Index = 0 make the given page the only and current entry.
                // ResetContent then shows its sorted subfolders from whatever Container the page
                // already holds, with no fetch.
                m_HistoryOpenFileDialogItem.Clear();
                m_HistoryOpenFileDialogItem.Add(browseFile);
                m_HistoryOpenFileDialogItem.Index = 0;
                m_HistoryOpenFileDialogItem.ResetContent(true);
            }
            catch (Exception e)
            {
                LogCtrl.WritelogError(e);
            }
        }

        /// <summary>
        /// Refresh data in page
        /// </summary>
        public void RefreshDataInPage()
        {
            try
            {
                // While a load runs the refresh is dropped, not queued, and no completion event is
                // raised.
                if (!m_HistoryOpenFileDialogItem.InitThreadCompleted)
                {
                    return;
                }

                // The display is cleared before the thread starts, so old items disappear at once.
                this.m_HistoryOpenFileDialogItem.ClearContent();

                m_threadStart = new ThreadStart(GetCurrentDocumentCYMERELServer);
                m_threadBrowse = new Thread(m_threadStart);
                m_threadBrowse.Name = "RefreshDataInPage";
                m_threadBrowse.Start();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Pass value to where to navigate
        /// </summary>
        /// <param name="browseFileItem">browse file item</param>
        public bool DoubleClickGirdItems(Child browseFileItem)
        {
            // A true result only means the thread was started; the outcome of the load arrives
            // through OnLoadDocumentComplete.
            bool ret = true;

            try
            {
                m_HistoryOpenFileDialogItem.NameError = browseFileItem.name;
                m_HistoryOpenFileDialogItem.RequestCancel = false;
                // Forward history is cut before loading, so the new page is appended directly
                // after the current one.
                m_HistoryOpenFileDialogItem.CheckRemoveHistory();
                m_HistoryOpenFileDialogItem.ClearContent();

                m_threadStart = new ThreadStart(() =>
                {
                    GetChildDocumentCYMERELServer(browseFileItem.service, browseFileItem.id, browseFileItem.name, false);
                });

                m_threadBrowse = new Thread(m_threadStart);
                m_threadBrowse.Name = "DoubleClickGirdItems";
                m_threadBrowse.Start();
            }
            catch (Exception e)
            {
                LogCtrl.WritelogError(e);
                ret = false;
            }

            return ret;
        }

        public bool GetFolder(string value)
        {
            try
            {
                // Takes the server name of the first history page whose FolderCurrentId contains
                // the value as a substring, or an empty string if none match. The server id passed
                // on is the history item's current ServerID.
                string serviceName = (from o in this.m_HistoryOpenFileDialogItem.ListHistory
                                      where o.FolderCurrentId.Contains(value)
                                      select o.ServerName).FirstOrDefault() ?? "";
                m_threadStart = new ThreadStart(() =>
                {
                    // isRemoveHistory is true, so history from the matching folder onward is
                    // removed before the fresh page is appended.
                    GetChildDocumentCYMERELServer(m_HistoryOpenFileDialogItem.ServerID, value, serviceName, true);
                });

                m_threadBrowse = new Thread(m_threadStart);
                m_threadBrowse.Name = "GetFolder";
                m_threadBrowse.Start();
            }
            catch (Exception e)
            {
                LogCtrl.WritelogError(e);
                return false;
            }

            return true;
        }
        #region Get data
        /// <summary>
        /// Get data from CYMEREL server
        /// </summary>
        /// <param name="browseFile">browse file</param>
        /// <returns>error</returns>
        private BROWSEFILEERROR GetDataCYMERELServer(BrowseFilePage browseFile)
        {
            BROWSEFILEERROR ret = BROWSEFILEERROR.SUCCESS;

            try
            {
                var cloudResult = new ClouldResult<ListContainer>();
                string messageRet = string.Empty;

                // Results go into the given page, and each child's location is set to the history
                // item's ServerName rather than the page's own.
                DocHubManagerCtrl.GetDocuments(browseFile.ServerID, browseFile.FolderCurrentId, out cloudResult, out messageRet);

                if (cloudResult.IsSuccess)
                {
                    browseFile.Container = cloudResult.ReadObject();
                    browseFile.Container.children.ForEach(o => o.location = this.m_HistoryOpenFileDialogItem.ServerName);
                }
                else
                {
                    // Any other message, including an empty one, maps to NETWORK_ERROR; this
                    // method has no FOLDER_ERROR or ERRORS_FROM_SERVICE cases.
                    if (messageRet.Equals(Constants.USER_PASS_INCORRECT))
                    {
                        ret = BROWSEFILEERROR.USER_PASS_INCORRECT;
                    }
                    else if (messageRet.Equals(Constants.NO_SUCH_RESOURCE))
                    {
                        ret = BROWSEFILEERROR.NO_SUCH_RESOURCE;
                    }
                    else
                    {
                        ret = BROWSEFILEERROR.NETWORK_ERROR;
                    }
                }
            }
            catch (Exception e)
            {
                ret = BROWSEFILEERROR.NETWORK_ERROR;
                LogCtrl.WritelogError(e);
            }

            return ret;
        }

        /// <summary>
        /// Init CYMEREL Server
        /// </summary>
        private void InitCYMERELServer()
        {
            // This wait loop runs without m_LoadLock, unlike the other two loaders.
            while (!this.m_HistoryOpenFileDialogItem.InitThreadCompleted)
            {
                this.m_HistoryOpenFileDialogItem.RequestCancel = true;
                LogCtrl.WritelogInfo("BrowseFilePageCtrl/InitCYMERELServer Stop thread");
                Thread.Sleep(1000);
            }

            try
            {
                this.m_HistoryOpenFileDialogItem.InitThreadCompleted = false;
                this.m_HistoryOpenFileDialogItem.RequestCancel = false;
                // Loads into Current, which is a throwaway page when no index is selected.
                BROWSEFILEERROR ret = this.GetDataCYMERELServer(this.m_HistoryOpenFileDialogItem.Current);

                if (!this.m_HistoryOpenFileDialogItem.RequestCancel && ret == BROWSEFILEERROR.SUCCESS)
                {
                    this.m_HistoryOpenFileDialogItem.ResetContent(true);
                }

                // Cleared before the event so a handler can start another load without waiting.
                this.m_HistoryOpenFileDialogItem.InitThreadCompleted = true;

                if (this.OnLoadDocumentComplete != null && !this.m_HistoryOpenFileDialogItem.RequestCancel)
                {
                    this.OnLoadDocumentComplete(ret);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Get data from CYMEREL server
        /// </summary>
        /// <param name="service">server ID</param>
        /// <param name="id">folder id</param>
        /// <param name="serviceName">server name</param>
        /// <param name="isRemoveHistory">remove history after the folder</param>
        private void GetChildDocumentCYMERELServer(string service, string id, string serviceName, bool isRemoveHistory)
        {
            lock (m_LoadLock)
            {
                // Each pass sets RequestCancel so the running loader discards its result, then
                // sleeps one second before checking again.
                while (!this.m_HistoryOpenFileDialogItem.InitThreadCompleted)
                {
                    this.m_HistoryOpenFileDialogItem.RequestCancel = true;
                    LogCtrl.WritelogInfo("BrowseFilePageCtrl/GetChildDocumentCYMERELServer Stop thread");
                    Thread.Sleep(1000);
                }

                this.m_HistoryOpenFileDialogItem.InitThreadCompleted = false;
            }

            string message = string.Empty;
            BROWSEFILEERROR ret = BROWSEFILEERROR.SUCCESS;
            bool isSuccess = true;

            try
            {
                this.m_HistoryOpenFileDialogItem.InitThreadCompleted = false;
                // Resets the cancel request left by the wait loop so this load is not treated as
                // cancelled; a later loader may set it again.
                this.m_HistoryOpenFileDialogItem.RequestCancel = false;
                var cloudResult = new ClouldResult<ListContainer>();

                // With an empty id no fetch happens and isSuccess stays true, so the code goes
                // straight to trimming and reselecting.
                if (!string.IsNullOrEmpty(id))
                {
                    DocHubManagerCtrl.GetDocuments(service, id, out cloudResult, out message);
                    isSuccess = cloudResult.IsSuccess;
                }

                // Checked after the network call so a superseded load leaves history and display
                // untouched.
                if (!this.m_HistoryOpenFileDialogItem.RequestCancel)
                {
                    if (isSuccess && !this.m_HistoryOpenFileDialogItem.RequestCancel)
                    {
                        if (!string.IsNullOrEmpty(id))
                        {
                            BrowseFilePage temp = new BrowseFilePage();
                            temp.ServerID = service;
                            temp.FolderCurrentId = id;
                            // An empty server name is stored as a backslash.
                            temp.ServerName = string.IsNullOrEmpty(serviceName) ? "\\" : serviceName;
                            temp.Container = cloudResult.ReadObject();
                            // Trimming before Add replaces an existing entry for the same folder.
                            // Example: history [A, B, C, D] with id B removes B, C and D, then
                            // appends the fresh B, giving [A, B].
                            if (isRemoveHistory)
                            {
                                this.m_HistoryOpenFileDialogItem.CheckRemoveCYMERELHistory(id);
                            }

                            this.m_HistoryOpenFileDialogItem.Add(temp);
                        }
                         else if (isRemoveHistory)
                        {
                            // An empty id with isRemoveHistory cuts history back to its first
                            // page.
                            this.m_HistoryOpenFileDialogItem.CheckRemoveCYMERELHistory(id);
                        }

                        // Selecting the last entry makes the new page current and copies its
                        // ServerID and ServerName.
                        this.m_HistoryOpenFileDialogItem.Index = this.m_HistoryOpenFileDialogItem.ListHistory.Count - 1;
                        this.m_HistoryOpenFileDialogItem.ResetContent(true);
                    }
                    else
                    {
                        // Failed fetches map the server message to an error code, and an empty
                        // message counts as a network error.
                        if (string.IsNullOrEmpty(message))
                        {
                            ret = BROWSEFILEERROR.NETWORK_ERROR;
                        }
                        else if (message.Equals(MessageID.MSG_ERRORS_FROM_SERVICE_HEADER))
                        {
                            ret = BROWSEFILEERROR.FOLDER_ERROR;
                        }
                        else if (message.Equals(Constants.USER_PASS_INCORRECT))
                        {
                            ret = BROWSEFILEERROR.USER_PASS_INCORRECT;
                        }
                        else if (message.Equals(Constants.NO_SUCH_RESOURCE))
                        {
                            ret = BROWSEFILEERROR.NO_SUCH_RESOURCE;
                        }
                        else
                        {
                            ret = BROWSEFILEERROR.ERRORS_FROM_SERVICE;
                        }

                        // Redisplays the current page's containers in server order, since the
                        // caller cleared the display before this thread started.
                        this.m_HistoryOpenFileDialogItem.ResetContent(false);
                    }
                }
            }
            catch (Exception ex)
            {
                // After an exception the flag reset below still runs, so later loads are not
                // blocked.
                ret = BROWSEFILEERROR.NETWORK_ERROR;
                LogCtrl.WritelogError(ex);
            }

            this.m_HistoryOpenFileDialogItem.InitThreadCompleted = true;

            if (this.OnLoadDocumentComplete != null && !this.m_HistoryOpenFileDialogItem.RequestCancel)
            {
                // The message is passed on even after success, holding whatever GetDocuments
                // returned.
                this.OnLoadDocumentComplete(ret, message);
            }
        }

        /// <summary>
        /// Get data of the current folder from CYMEREL server
        /// </summary>
        private void GetCurrentDocumentCYMERELServer()
        {
            // Same wait-and-claim step as GetChildDocumentCYMERELServer, without the log line.
            lock (m_LoadLock)
            {
                while (!this.m_HistoryOpenFileDialogItem.InitThreadCompleted)
                {
                    this.m_HistoryOpenFileDialogItem.RequestCancel = true;
                    Thread.Sleep(1000);
                }

                this.m_HistoryOpenFileDialogItem.InitThreadCompleted = false;
            }

            string message = string.Empty;
            BROWSEFILEERROR ret = BROWSEFILEERROR.SUCCESS;

            try
            {
                this.m_HistoryOpenFileDialogItem.InitThreadCompleted = false;
                this.m_HistoryOpenFileDialogItem.RequestCancel = false;
                // Current returns the history entry itself when an index is selected, so the new
                // container is stored in the history.
                BrowseFilePage temp = this.m_HistoryOpenFileDialogItem.Current;
                var cloudResult = new ClouldResult<ListContainer>();
                DocHubManagerCtrl.GetDocuments(temp.ServerID, temp.FolderCurrentId, out cloudResult, out message);

                if (!this.m_HistoryOpenFileDialogItem.RequestCancel)
                {
                    if (cloudResult.IsSuccess)
                    {
                        temp.Container = cloudResult.ReadObject();
                        temp.Container.children.ForEach(o => o.location = this.m_HistoryOpenFileDialogItem.ServerName);
                        this.m_HistoryOpenFileDialogItem.ResetContent(true);
                        // After a successful refresh the first history page is collapsed if it was
                        // visible.
                        BrowseFilePage firstItem = this.m_HistoryOpenFileDialogItem.ListHistory[0];
                        if (firstItem.Visibility == System.Windows.Visibility.Visible)
                        {
                            firstItem.Visibility = System.Windows.Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        // On failure the current page's container is cleared before redisplay, so
                        // the dialog shows an empty folder.
                        temp.Container.Clear();
                        if (string.IsNullOrEmpty(message))
                        {
                            ret = BROWSEFILEERROR.NETWORK_ERROR;
                        }
                        else if (message.Equals(MessageID.MSG_ERRORS_FROM_SERVICE_HEADER))
                        {
                            ret = BROWSEFILEERROR.FOLDER_ERROR;
                        }
                        else if (message.Equals(Constants.USER_PASS_INCORRECT))
                        {
                            ret = BROWSEFILEERROR.USER_PASS_INCORRECT;
                        }
                        else if (message.Equals(Constants.NO_SUCH_RESOURCE))
                        {
                            ret = BROWSEFILEERROR.NO_SUCH_RESOURCE;
                        }
                        else
                        {
                            ret = BROWSEFILEERROR.ERRORS_FROM_SERVICE;
                        }

                        this.m_HistoryOpenFileDialogItem.ResetContent(false);
                    }
                }
            }
            catch (Exception ex)
            {
                ret = BROWSEFILEERROR.NETWORK_ERROR;
                LogCtrl.WritelogError(ex);
            }

            // Reset outside the try so the flag is restored whether the fetch succeeded, failed or
            // threw.
            this.m_HistoryOpenFileDialogItem.InitThreadCompleted = true;

            if (this.OnLoadDocumentComplete != null && !this.m_HistoryOpenFileDialogItem.RequestCancel)
            {
                this.OnLoadDocumentComplete(ret, message);
            }
        }

        #endregion
    }
}
