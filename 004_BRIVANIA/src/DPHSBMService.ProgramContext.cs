/*
 * Implements the program-context members of DPHSBMService. It shows a login dialog owned by the
 * caller's window, and it builds the list of scan actions whose id strings ScanAction.Execute
 * later switches on. The login dialog path checks the cancellation token both before and after the
 * modal call. The other members return constant results: false, null, a completed task, or a task
 * whose result is null.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using BRIVANIA.Entity;
using BRIVANIA.Interface;
using BRIVANIA.Interface.DynamicWrapper;
using BRIVANIA.View.Login;

namespace BRIVANIA
{
    /// <summary>
    /// Provide program context to SbmPlugin
    /// </summary>
    public partial class DPHSBMService
    {
        #region IProgramContext implementation

        public bool SetLanguage(string lang)
        {
            return false;
        }
        public bool IsLogined
        {
            get { return false; }
        }

        public string CymerelAccountName
        {
            get;
            private set;
        }

        public async Task<bool> LoginAsync(string loginFrom, CancellationToken token)
        {
            return await Task.Run(() =>
            {
                return false;
            });
        }

        public async Task LogoutAsync(CancellationToken token)
        {
            await Task.Run(() =>
            {

            });
        }

        /// <summary>
        /// Returns true when the user signed in through the dialog, unless the token was
        /// cancelled; closing or cancelling the dialog returns false.
        /// </summary>
        public bool ShowLoginDialog(Window window, CancellationToken token)
        {
            // A token that is already cancelled returns false before any dialog is created.
            if (token.IsCancellationRequested)
                return false;

            bool success = false;
            LoginDialog loginDialog = new LoginDialog();
            // The dialog's native handle is created before it is shown so that its Owner can be
            // set to the caller window's handle, which makes the dialog modal over that window.
            var windowInteropHelper = new System.Windows.Interop.WindowInteropHelper(loginDialog);
            windowInteropHelper.EnsureHandle();
            // If the caller window's handle has not been created yet, Handle is IntPtr.Zero and
            // the dialog gets no owner.
            windowInteropHelper.Owner = (new System.Windows.Interop.WindowInteropHelper(window)).Handle;
            try
            {
                // An exception from ShowDialog is caught below and leaves success false, so the
                // method returns false.
                if (loginDialog.ShowDialog() == true)
                {
                    success = true;
                }
            }
            catch (Exception ex)
            {

            }
            finally
            {
                loginDialog.Dispose();
                loginDialog = null;
            }

            // A dialog accepted after the token was cancelled still reports false.
            return success && !token.IsCancellationRequested;
        }

        public bool AccessToDdhPage(string pageType)
        {
            return false;
        }


        public async Task<IList<IFileFormat>> GetFileFormatsAsync(string type, CancellationToken token)
        {
            // The token is passed to Task.Run, so a token that is already cancelled makes the
            // awaited task throw TaskCanceledException instead of returning null.
            return await Task.Run<IList<IFileFormat>>(() =>
            {
                return (IList<IFileFormat>)null;
            }, token);
        }

        /// <summary>
        /// Get list save locations.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<IList<ISaveLocation>> GetSaveLocationsAsync(string type, CancellationToken token)
        {
            // Same pattern as GetFileFormatsAsync: a cancelled token throws TaskCanceledException;
            // otherwise the result is null.
            return await Task.Run<IList<ISaveLocation>>(() =>
            {
                return (IList<ISaveLocation>)null;
            }, token);
        }

        /// <summary>
        /// Get list actions.
        /// </summary>
        /// <returns></returns>
        public IList<IScanAction> GetActions()
        {
            // Each id is the name string of a ScanActionID member, the same strings
            // ScanAction.Execute compares. All four members are added, in the order email, image,
            // explorer, Renvelin.
            IList<IScanAction> items = new List<IScanAction>();
            items.Add(new ScanAction(nameof(ScanActionID.ScanToEmail)));

            items.Add(new ScanAction(nameof(ScanActionID.ScanToImage)));

            items.Add(new ScanAction(nameof(ScanActionID.ScanToExplorer)));

            items.Add(new ScanAction(nameof(ScanActionID.ScanToRenvelin)));
            return items;
        }

        public IList<IOcrLanguage> GetOcrLanguages()
        {
            return null;
        }
        #endregion
    }
}
