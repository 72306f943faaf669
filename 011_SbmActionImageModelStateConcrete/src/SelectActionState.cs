/*
 * Signs in to SbmService for the current job, then picks the next state for the job's action type.
 * Unless the constructor flag forces it, a silent login is tried and accepted only when at least
 * one document format comes back. When that fails, the service is logged out and the login dialog
 * repeats until formats come back or the user confirms cancelling. A usable login goes to
 * ActionConfigrationState for configurable actions and to ExecuteActionState otherwise. A
 * cancelled login, a cancel or an error ends the job.
 */
using EvdaRel.Common;
using EvdaRel.Common.Log;
using EvdaRel.Model.ImageAction;
using EvdaRel.Model.SbmCommon;
using System;
using System.Linq;
using System.Windows;

namespace SbmAction.Image.Model.State.Concrete
{
    /// <summary>
    /// Handles cloud sign-in for ScanToCymerel jobs. With _needToShow false it tries a silent login
    /// first and shows the login dialog only when that fails.
    /// </summary>
    internal class SelectActionState : IApplicationState
    {
        /// <summary>
        /// StartProcessState passes false here, and the configuration dialog's Logout passes true.
        /// </summary>
        private bool _needToShow;

        private ProcessContext pContext = ProcessContext.Current;

        public SelectActionState(bool needToShow)
        {
            _needToShow = needToShow;
        }

        public bool Execute(StateContext context)
        {
            try
            {
                pContext.ThrowIfCancellationRequested();
                Logger.WriteInfo("SelectActionState.Execute: Job: " + pContext.Job.ActionDevice);
                Common.WindowManager.Current.ShowProcessing(pContext.CheckCancelAction);
                if (NeedToShowDialog())
                {
                    if (ShowSelectActionDialog())
                    {
                        // This passes the constructor flag and not whether a dialog was shown, so
                        // a login after a failed silent login does not force the configuration
                        // dialog.
                        SetNextState(pContext.Job.ActionDevice, context, _needToShow);
                    }
                    else
                    {
                        context.SetState(new EndProcessState());
                    }
                }
                else
                {
                    // After a silent login the configuration dialog is not forced.
                    SetNextState(pContext.Job.ActionDevice, context, false);
                }

                return true;
            }
            catch (OperationCanceledException)
            {
                Logger.WriteInfo("SelectActionState.Execute:OperationCanceledException");
                Common.WindowManager.Current.DeleteAllWindow();
                context.SetState(new EndProcessState());
                return true;
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "SelectActionState.Execute:Exception");
                Common.WindowManager.Current.DeleteAllWindow();
                Common.WindowManager.Current.ShowConfirmation(EvdaRel.Multilingual.Resources.UID_MESSAGE_TEXT_ACTION_FAILED, false);
                context.SetState(new EndProcessState());
                return true;
            }
        }

        /// <summary>
        /// In case of 
        /// 1. Request from previous state.
        /// 2. Login failed with the token
        /// </summary>
        private bool NeedToShowDialog()
        {
            // A forced dialog skips TryLogin, so no stored login is tried first.
            if (_needToShow)
            {
                Logger.WriteInfo("SelectActionState.Execute: Request from previous state");
                return true;
            }

            if (TryLogin(pContext.Cts.Token) == false)
            {
                Logger.WriteInfo("SelectActionState.Execute: Fail to auto login");
                return true;
            }

            Logger.WriteInfo("SelectActionState.Execute: Skip dialog");
            return false;
        }

        /// <summary>
        /// A null action from the factory raises here, and Execute's general catch turns that into
        /// the failed message and EndProcessState.
        /// </summary>
        private void SetNextState(ImageActionType actionType, StateContext context, bool dialogShown)
        {
            IImageAction action = GetImageAction(actionType);
            if (action == null)
            {
                throw new Exception("SelectActionState.SetNextState: action not found");
            }

            if (action is IConfiguratableImageAction)
            {
                context.SetState(new ActionConfigrationState(action as IConfiguratableImageAction, dialogShown));
            }
            else
            {
                context.SetState(new ExecuteActionState(action));
            }
        }

        /// <summary>
        /// Logs in only when not already logged in, then treats an empty document format list as a
        /// lapsed session: windows close, the user is asked to log in again and false is returned.
        /// </summary>
        private bool TryLogin(System.Threading.CancellationToken token)
        {
            if (SbmService.Current.IsLogined == false)
            {
                Logger.WriteInfo("SelectActionState.Execute: Try to login");
                // RunSync waits on the login task with the job's token, so a cancel can interrupt
                // the wait.
                TaskHelper.RunSync(SbmService.Current.LoginAsync(token), token);
            }

            Logger.WriteInfo("SelectActionState.Execute: Login status = {0}", SbmService.Current.IsLogined);
            if (SbmService.Current.IsLogined == false)
            {
                return false;
            }

            // in case of expired
            var formats = SbmService.Current.GetFileFormatsSyncWithCache("Document", pContext.Cts.Token, false);
            Logger.WriteInfo("SelectActionState.Execute: formats = {0}", formats.Count);
            // Example: 0 formats after a successful login still returns false, which sends
            // NeedToShowDialog to the login dialog.
            if (formats.Count > 0)
            {
                return true;
            }
            else
            {
                Common.WindowManager.Current.DeleteAllWindow();
                Common.WindowManager.Current.ConfirmLoginAgain();
                return false;
            }
        }

        /// <summary>
        /// Any factory exception is logged and becomes null, which SetNextState turns into an
        /// error.
        /// </summary>
        private IImageAction GetImageAction(ImageActionType actionType)
        {
            try
            {
                var factory = new ImageActionFactory(pContext.ActionInfo, pContext.Cts.Token);
                return factory.GetImageAction(actionType);
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "SelectActionState.GetImageAction: Exception");
                return null;
            }
        }

        private bool ShowSelectActionDialog()
        {
            // The service is logged out first so the dialog starts signed out.
            Common.WindowManager.Current.DeleteAllWindow();
            if (SbmService.Current.IsLogined)
            {
                TaskHelper.RunSync(SbmService.Current.LogoutAsync(pContext.Cts.Token), pContext.Cts.Token);
            }

            return ShowDialogLogin();
        }

        /// <summary>
        /// Retries by calling itself, so each retry opens a new window; it returns true only with a
        /// login that yields at least one document format.
        /// </summary>
        public bool ShowDialogLogin()
        {
            var window = Common.WindowManager.Current.GetNewWindow();
            // The login dialog runs on the UI thread, and the helper's object result is unboxed to
            // bool.
            var useSettings = (bool)TaskHelper.RunInUiThreadSync(new Func<bool>(() =>
                    {
                        return SbmService.Current.ShowLoginDialog(window, pContext.Cts.Token);
                    }));

            if (useSettings)
            {
                var formats = SbmService.Current.GetFileFormatsSyncWithCache("Document", pContext.Cts.Token, false);
                if (formats.Count > 0)
                {
                    return true;
                }
                else
                {
                    Common.WindowManager.Current.ConfirmLoginAgain();
                    return ShowDialogLogin();
                }
            }
            else
            {
                // Closing the dialog without logging in asks to confirm cancelling: yes returns
                // false, no shows the dialog again.
                if (Common.WindowManager.Current.ConfirmCancelingAction())
                {
                    return false;
                }

                return ShowDialogLogin();
            }
        }
    }
}
