/*
 * Runs one image action in a new window with the current job and cancellation token, then moves to
 * EndProcessState on every path. A cancel is only logged, while any other exception also shows the
 * failed message.
 */
using System;
using EvdaRel.Common;
using EvdaRel.Common.Log;
using EvdaRel.Model.ImageAction;

namespace SbmAction.Image.Model.State.Concrete
{
    internal class ExecuteActionState : IApplicationState
    {
        /// <summary>
        /// Never null after construction.
        /// </summary>
        private IImageAction _action;

        public ExecuteActionState(IImageAction action)
        {
            if (action == null)
            {
                throw new ArgumentException("action");
            }

            _action = action;
        }

        public bool Execute(StateContext context)
        {
            try
            {
                ProcessContext.Current.ThrowIfCancellationRequested();
                // Existing windows are closed before a new one is created for the action to use.
                Common.WindowManager.Current.DeleteAllWindow();
                var window = Common.WindowManager.Current.GetNewWindow();
                _action.Execute(window, ProcessContext.Current.Job, ProcessContext.Current.Cts.Token);
            }
            catch (OperationCanceledException)
            {
                Logger.WriteInfo("ExecuteActionState.Execute:OperationCanceledException");
                Common.WindowManager.Current.DeleteAllWindow();
                context.SetState(new EndProcessState());
                return true;
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "ExecuteActionState.Execute:Exception");
                Common.WindowManager.Current.DeleteAllWindow();
                Common.WindowManager.Current.ShowConfirmation(EvdaRel.Multilingual.Resources.UID_MESSAGE_TEXT_ACTION_FAILED, false);
            }

            // Reached after a normal run and after the general catch.
            context.SetState(new EndProcessState());
            return true;
        }
    }
}
