/*
 * Browses folders of a document service for an open-file dialog and keeps the visited folders as
 * pages in m_HistoryOpenFileDialogItem. RefreshDataInPage, DoubleClickGirdItems and GetFolder each
 * start a worker thread. The worker calls DocHubManagerCtrl.GetDocuments, stores the returned
 * container in a history page, and calls ResetContent on the history. All loads share the
 * InitThreadCompleted and RequestCancel flags on the history object: a new load sets RequestCancel
 * and polls once a second until the running load marks itself complete, and only then takes over.
 * A load that was not cancelled raises OnLoadDocumentComplete with a BROWSEFILEERROR mapped from
 * the service's error string.
 */
using RENTAVEX.Controller.DocHubManager;
using RENTAVEX.Entity;
using TELRORIX;
using TELRORIX.Common;
using MahApps.Metro.Controls;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace RENTAVEX.Controller.OpenFileDialog
{
    public class OpenFileDialogCtrl
    {
        public delegate void EventCompleteDelegate(BROWSEFILEERROR browseFileError,string error = "");
        /// <summary>
        /// Backing delegate for OnLoadDocumentComplete; the loaders invoke it directly after a null
        /// check.
        /// </summary>
        event EventCompleteDelegate m_OnLoadDocumentComplete;
        public event EventCompleteDelegate OnLoadDocumentComplete
        {
            // Adds without a lock. It reads the current list, builds a combined copy, and swaps it
            // in only if the field still holds what was read. Otherwise it retries with the value
            // CompareExchange returned, so a subscription made at the same time on another thread
            // is not lost.
            add
            {
                EventCompleteDelegate eventComplete;
                EventCompleteDelegate eventCompleteDelegate = this.m_OnLoadDocumentComplete;
                do
                {
                    eventComplete = eventCompleteDelegate;
                    EventCompleteDelegate eventCompleteDelegate1 = (EventCompleteDelegate)Delegate.Combine(eventComplete, value);
                    eventCompleteDelegate = Interlocked.CompareExchange<EventCompleteDelegate>(ref this.m_OnLoadDocumentComplete, eventCompleteDelegate1, eventComplete);
                }
                while (eventCompleteDelegate != eventComplete);
            }
            // Mirrors add: it retries the remove-and-swap until no other thread has changed the
            // field in between.
            remove
            {
                EventCompleteDelegate eventComplete;
                EventCompleteDelegate eventCompleteDelegate = this.m_OnLoadDocumentComplete;
                do
                {
                    eventComplete = eventCompleteDelegate;
                    EventCompleteDelegate eventCompleteDelegate1 = (EventCompleteDelegate)Delegate.Remove(eventComplete, value);
                    eventCompleteDelegate = Interlocked.CompareExchange<EventCompleteDelegate>(ref this.m_OnLoadDocumentComplete, eventCompleteDelegate1, eventComplete);
                }
                while (eventCompleteDelegate != eventComplete);
            }
        }

        /// <summary>
        /// Shared by the UI thread and every worker thread. Its InitThreadCompleted and
        /// RequestCancel flags are the only coordination between loads, apart from m_LoadLock.
        /// </summary>
        public HistoryOpenFileDialogItem m_HistoryOpenFileDialogItem = new HistoryOpenFileDialogItem();

        /// <summary>
        /// Holds only the most recently started worker; each entry point overwrites both fields.
        /// </summary>
        Thread m_threadBrowse;
        ThreadStart m_threadStart;

        public RENTAVEX.Common.CopyFileUtils m_CopyFile;
        /// <summary>
        /// Serializes the wait-and-claim step in GetChildDocumentCYMERELServer and
        /// GetCurrentDocumentCYMERELServer. Two new loads cannot both see InitThreadCompleted as
        /// true and both start.
        /// </summary>
        private readonly object m_LoadLock = new object();

        /// <summary>
        /// Resets the history to a single root page at index 0. Exceptions are logged and not
        /// rethrown.
        /// </summary>
        public OpenFileDialogCtrl(BrowseFilePage browseFile)
        {
            try
            {
                this.m_HistoryOpenFileDialogItem.Clear();
                this.m_HistoryOpenFileDialogItem.Add(browseFile);
                m_HistoryOpenFileDialogItem.Index = 0;
                this.m_HistoryOpenFileDialogItem.ResetContent(true);                
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Reloads the current page in place. It returns at once while a load is running, so a
        /// refresh never cancels another load, unlike the navigation methods.
        /// </summary>
        public void RefreshDataInPage()
        {
            try
            {
                if (!this.m_HistoryOpenFileDialogItem.InitThreadCompleted)
                {
                    return;
                }

                this.m_HistoryOpenFileDialogItem.ClearContent();
                this.m_threadStart = new ThreadStart(this.GetCurrentDocumentCYMERELServer);
                this.m_threadBrowse = new Thread(this.m_threadStart);
                this.m_threadBrowse.Name = "RefreshDataInPage";
                this.m_threadBrowse.Start();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Opens a child folder. A true result means only that the worker started; the outcome
        /// arrives through OnLoadDocumentComplete. False means setup threw.
        /// </summary>
        public bool DoubleClickGirdItems(Child browseFileItem)
        {
            bool ret = true;
            try
            {
                this.m_HistoryOpenFileDialogItem.NameError = browseFileItem.name;

                this.m_HistoryOpenFileDialogItem.RequestCancel = false;
                this.m_HistoryOpenFileDialogItem.CheckRemoveHistory();
                m_HistoryOpenFileDialogItem.ClearContent();
                this.m_threadStart = () =>
                {
                    // isRemoveHistory is false here, so the loaded folder is simply appended to
                    // the trimmed history.
                    GetChildDocumentCYMERELServer(browseFileItem.service, browseFileItem.id, browseFileItem.name, false);
                    return;
                };
                this.m_threadBrowse = new Thread(this.m_threadStart);
                this.m_threadBrowse.Name = "DoubleClickGirdItems";
                this.m_threadBrowse.Start();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Jumps to folder id value. Contains is a substring test, so "12" also matches a page
        /// whose FolderCurrentId is "a12b". The ServerName of the first match in history order is
        /// used, or "" if none match.
        /// </summary>
        public bool GetFolder(string value)
        {
            try
            {
                var lis = m_HistoryOpenFileDialogItem.ListHistory.Where(o => o.FolderCurrentId.Contains(value));
                string serviceName = lis.Select(o => o.ServerName).FirstOrDefault() ?? "";

                this.m_threadStart = () =>
                {
                    // ServerID is read when the worker runs; serviceName was fixed when GetFolder
                    // was called.
                    GetChildDocumentCYMERELServer(m_HistoryOpenFileDialogItem.ServerID, value, serviceName, true);
                    return;
                };
                this.m_threadBrowse = new Thread(this.m_threadStart);
                this.m_threadBrowse.Name = "GetFolder";
                this.m_threadBrowse.Start();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Fills browseFile.Container and stamps each child's location with the history's
        /// ServerName. Only two error strings get their own code; any other failure, including an
        /// empty error, becomes NETWORK_ERROR, as does an exception.
        /// </summary>
        BROWSEFILEERROR GetDataCYMERELServer(BrowseFilePage browseFile)
        {
            BROWSEFILEERROR ret = BROWSEFILEERROR.SUCCESS;
            try
            {
                var result = new ClouldResult<ListContainer>();
                string error = string.Empty;
                DocHubManagerCtrl.GetDocuments(browseFile.ServerID, browseFile.FolderCurrentId, out result, out error);
                if (result.IsSuccess)
                {
                    browseFile.Container = result.ReadObject();
                    browseFile.Container.children.ForEach(o =>
                        {
                            o.location = this.m_HistoryOpenFileDialogItem.ServerName;
                        });
                }
                else if (error.Equals(Constant.USER_PASS_INCORRECT))
                {
                    ret = BROWSEFILEERROR.USER_PASS_INCORRECT;
                }
                else if (error.Equals(Constant.NO_SUCH_RESOURCE))
                {
                    ret = BROWSEFILEERROR.NO_SUCH_RESOURCE;
                }
                else
                {
                    ret = BROWSEFILEERROR.NETWORK_ERROR;
                }
            }
            catch (Exception ex)
            {
                ret = BROWSEFILEERROR.NETWORK_ERROR;
                LogCtrl.WritelogError(ex);
            }
            return ret;
        }

        /// <summary>
        /// Loads the current page through GetDataCYMERELServer. It uses the same cancel-and-wait
        /// hand-over as the other loaders but does not take m_LoadLock.
        /// </summary>
        void InitCYMERELServer()
        {
            while (!this.m_HistoryOpenFileDialogItem.InitThreadCompleted)
            {
                // Setting RequestCancel on every pass makes the running load discard its result
                // and skip its event once its network call returns.
                this.m_HistoryOpenFileDialogItem.RequestCancel = true;
                LogCtrl.WritelogInfo("BrowseFilePageCtrl/InitCYMERELServer Stop thread");
                Thread.Sleep(1000);
            }

            try
            {
                this.m_HistoryOpenFileDialogItem.InitThreadCompleted = false;
                this.m_HistoryOpenFileDialogItem.RequestCancel = false;

                var ret = this.GetDataCYMERELServer(this.m_HistoryOpenFileDialogItem.Current);
                // Checked after the network call: if a newer load asked to cancel meanwhile, this
                // result is not shown.
                if (!this.m_HistoryOpenFileDialogItem.RequestCancel && ret == BROWSEFILEERROR.SUCCESS)
                {
                    this.m_HistoryOpenFileDialogItem.ResetContent();
                }
                this.m_HistoryOpenFileDialogItem.InitThreadCompleted = true;

                if (m_OnLoadDocumentComplete != null && !this.m_HistoryOpenFileDialogItem.RequestCancel)
                {
                    m_OnLoadDocumentComplete(ret);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Loads folder id under service and appends it as a new current page. With an empty id
        /// nothing is fetched and ret stays true, so no page is added; with isRemoveHistory the
        /// history is still trimmed and the last remaining page is shown.
        /// </summary>
        void GetChildDocumentCYMERELServer(string service, string id , string serviceName, bool isRemoveHistory)
        {
            // Same cancel-and-wait hand-over as InitCYMERELServer: an older load sees RequestCancel
            // and suppresses its result and event.
            lock (m_LoadLock)
            {
                while (!this.m_HistoryOpenFileDialogItem.InitThreadCompleted)
                {
                    this.m_HistoryOpenFileDialogItem.RequestCancel = true;
                    LogCtrl.WritelogInfo("BrowseFilePageCtrl/GetChildDocumentCYMERELServer Stop thread");
                    Thread.Sleep(1000);
                }

                // Claimed inside the lock so the next caller keeps waiting until this load sets
                // the flag back to true.
                this.m_HistoryOpenFileDialogItem.InitThreadCompleted = false;
            }

            string error = string.Empty;
            BROWSEFILEERROR browseFileError = BROWSEFILEERROR.SUCCESS;
            bool ret = true;
            try
            {
                this.m_HistoryOpenFileDialogItem.InitThreadCompleted = false;
                this.m_HistoryOpenFileDialogItem.RequestCancel = false;

                var result = new ClouldResult<ListContainer>();
                if (!string.IsNullOrEmpty(id))
                {
                    DocHubManagerCtrl.GetDocuments(service, id, out result, out error);
                    ret = result.IsSuccess;
                }

                // If a newer load asked to cancel during the network call, history and content are
                // left untouched. InitThreadCompleted still becomes true, which lets the waiting
                // load proceed.
                if (!this.m_HistoryOpenFileDialogItem.RequestCancel )
                {
                    if (ret && !m_HistoryOpenFileDialogItem.RequestCancel)
                    {
                        if (!string.IsNullOrEmpty(id))
                        {
                            BrowseFilePage browsePage = new BrowseFilePage();
                            browsePage.ServerID = service;
                            browsePage.FolderCurrentId = id;
                            // An empty service name is displayed as "\".
                            browsePage.ServerName = string.IsNullOrEmpty(serviceName) ? @"\" : serviceName;
                            browsePage.BrowseFileType = BROWSEFILETYPE.CSBSERVICE;
                            browsePage.Container = result.ReadObject();
                            // Trimming runs before Add, so the new page is appended after whatever
                            // entries the trim leaves.
                            if (isRemoveHistory)
                            {
                                this.m_HistoryOpenFileDialogItem.CheckRemoveCYMERELHistory(id);
                            }
                            this.m_HistoryOpenFileDialogItem.Add(browsePage);
                        }
                        else if (isRemoveHistory)
                        {
                            this.m_HistoryOpenFileDialogItem.CheckRemoveCYMERELHistory(id);
                        }
                        // Makes the last entry current. For example, three pages plus the new one
                        // gives Index 3.
                        this.m_HistoryOpenFileDialogItem.Index = this.m_HistoryOpenFileDialogItem.ListHistory.Count - 1;
                        this.m_HistoryOpenFileDialogItem.ResetContent();
                    }
                    else
                    {
                        // Empty error becomes NETWORK_ERROR; the service header message becomes
                        // FOLDER_ERROR; the two known strings map to their own codes; any other
                        // text becomes ERRORS_FROM_SERVICE. The history is not changed on failure.
                        if (string.IsNullOrEmpty(error))
                        {
                            browseFileError = BROWSEFILEERROR.NETWORK_ERROR;
                        }
                        else if (error.Equals(MessageID.MSG_ERRORS_FROM_SERVICE_HEADER))
                        {
                            browseFileError = BROWSEFILEERROR.FOLDER_ERROR;
                        }
                        else if (error.Equals(Constant.USER_PASS_INCORRECT))
                        {
                            browseFileError = BROWSEFILEERROR.USER_PASS_INCORRECT;
                        }
                        else if (error.Equals(Constant.NO_SUCH_RESOURCE))
                        {
                            browseFileError = BROWSEFILEERROR.NO_SUCH_RESOURCE;
                        }
                        else
                        {
                            browseFileError = BROWSEFILEERROR.ERRORS_FROM_SERVICE;
                        }
                        this.m_HistoryOpenFileDialogItem.ResetContent(false);
                    }

                }

                
            }
            catch (Exception ex)
            {
                // An exception is reported as NETWORK_ERROR, and the load still falls through to
                // mark itself complete.
                browseFileError = BROWSEFILEERROR.NETWORK_ERROR;
                LogCtrl.WritelogError(ex);
            }

            // Set outside the try so that even a failed load releases any load waiting in the
            // polling loop.
            this.m_HistoryOpenFileDialogItem.InitThreadCompleted = true;

            // Handlers run on this worker thread, not the UI thread.
            if (m_OnLoadDocumentComplete != null && !this.m_HistoryOpenFileDialogItem.RequestCancel)
            {
                // The raw error text is passed along so handlers can show the service's own
                // message.
                m_OnLoadDocumentComplete(browseFileError,error);
            }
        }

        /// <summary>
        /// Reloads the current page without changing the history, replacing its Container with the
        /// fresh result.
        /// </summary>
        void GetCurrentDocumentCYMERELServer()
        {
            lock (m_LoadLock)
            {
                while (!this.m_HistoryOpenFileDialogItem.InitThreadCompleted)
                {
                    this.m_HistoryOpenFileDialogItem.RequestCancel = true;
                    Thread.Sleep(1000);
                }

                this.m_HistoryOpenFileDialogItem.InitThreadCompleted = false;
            }

            string error = string.Empty;
            BROWSEFILEERROR browseFileError = BROWSEFILEERROR.SUCCESS;
            try
            {
                this.m_HistoryOpenFileDialogItem.InitThreadCompleted = false;
                this.m_HistoryOpenFileDialogItem.RequestCancel = false;

                var current = this.m_HistoryOpenFileDialogItem.Current;

                var result = new ClouldResult<ListContainer>();
                // current was captured before the call, so the result goes into that page even if
                // Current changes meanwhile.
                DocHubManagerCtrl.GetDocuments(current.ServerID, current.FolderCurrentId, out result, out error);

                if (!m_HistoryOpenFileDialogItem.RequestCancel)
                {
                    if (result.IsSuccess)
                    {
                        current.Container = result.ReadObject();
                        current.Container.children.ForEach(o =>
                            {
                                o.location = this.m_HistoryOpenFileDialogItem.ServerName;
                            });

                        this.m_HistoryOpenFileDialogItem.ResetContent();
                        //Update visibility 
                        var first = this.m_HistoryOpenFileDialogItem.ListHistory[0];
                        // Only the first history entry is checked, and only a visible one is
                        // collapsed.
                        if (first.Visibility == System.Windows.Visibility.Visible)
                        {
                            first.Visibility = System.Windows.Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        // Failure empties the cached container, so the page keeps no children from
                        // an earlier load.
                        current.Container.Clear();
                        if (string.IsNullOrEmpty(error))
                        {
                            browseFileError = BROWSEFILEERROR.NETWORK_ERROR;
                        }
                        else if (error.Equals(MessageID.MSG_ERRORS_FROM_SERVICE_HEADER))
                        {
                            browseFileError = BROWSEFILEERROR.FOLDER_ERROR;
                        }
                        else if (error.Equals(Constant.USER_PASS_INCORRECT))
                        {
                            browseFileError = BROWSEFILEERROR.USER_PASS_INCORRECT;
                        }
                        else if (error.Equals(Constant.NO_SUCH_RESOURCE))
                        {
                            browseFileError = BROWSEFILEERROR.NO_SUCH_RESOURCE;
                        }
                        else
                        {
                            browseFileError = BROWSEFILEERROR.ERRORS_FROM_SERVICE;
                        }

                        // Same error mapping as GetChildDocumentCYMERELServer.
                        this.m_HistoryOpenFileDialogItem.ResetContent(false); 
                    }
                }
            }
            catch (Exception ex)
            {
                browseFileError = BROWSEFILEERROR.NETWORK_ERROR;
                LogCtrl.WritelogError(ex);
            }

            this.m_HistoryOpenFileDialogItem.InitThreadCompleted = true;

            if (m_OnLoadDocumentComplete != null && !this.m_HistoryOpenFileDialogItem.RequestCancel)
            {
                m_OnLoadDocumentComplete(browseFileError, error);
            }
        }               
    }
}
