/*
 * Starts work on one dequeued job: it shows the processing screen, resets the shared
 * ProcessContext for the job and chooses the next state. ScanToRenvelin jobs go to
 * SelectActionState for sign-in first, and every other type goes straight to ExecuteActionState.
 * Any exception leads to EndProcessState, including a failed Initliaze and the constructor
 * exception for a null action.
 */
using System;
using EvdaRel.Common;
using EvdaRel.Common.Log;
using EvdaRel.Model.ImageAction;
using EvdaRel.Model.Job;
using EvdaRel.Model.UserSetting;

namespace SbmAction.Image.Model.State.Concrete
{
    /// <summary>
    /// Sets up the shared context for a dequeued job and picks the next state: ScanToCymerel goes to
    /// sign-in or selection first, any other type runs at once. (ScanToCymerel is ScanToRenvelin.)
    /// </summary>
    internal class StartProcessState : IApplicationState
    {
        /// <summary>
        /// Never null after construction.
        /// </summary>
        private ActionJob _job;

        public StartProcessState(ActionJob job)
        {
            if (job == null)
            {
                throw new ArgumentException("job");
            }

            _job = job;
        }

        public bool Execute(StateContext context)
        {
            try
            {
                Logger.WriteInfo("StartProcessState.Execute: Start");
                // The processing screen is shown before Initliaze, so it is up while the job
                // loads.
                Common.WindowManager.Current.ShowProcessing(ProcessContext.Current.CheckCancelAction);
                // Initliaze must come before GetImageAction, because the factory uses the action
                // info and token it sets.
                ProcessContext.Current.Initliaze(_job); // Job load complete

                if (_job.ActionDevice == ImageActionType.ScanToRenvelin)
                {
                    // False means SelectActionState tries a silent login before any dialog.
                    context.SetState(new SelectActionState(false));
                }
                else
                {
                    // A null from GetImageAction makes the ExecuteActionState constructor throw,
                    // which the catch below turns into EndProcessState.
                    IImageAction action = GetImageAction(_job.ActionDevice);
                    context.SetState(new ExecuteActionState(action));
                }

                return true;
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "StartProcessState.Execute: Exception");
                context.SetState(new EndProcessState());
                return true;
            }
        }

        /// <summary>
        /// Any factory exception is logged and becomes null, which the caller's catch then handles.
        /// </summary>
        private IImageAction GetImageAction(ImageActionType actionType)
        {
            try
            {
                var factory = new ImageActionFactory(ProcessContext.Current.ActionInfo, ProcessContext.Current.Cts.Token);
                return factory.GetImageAction(actionType);
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "StartProcessState.GetImageAction: Exception");
                return null;
            }
        }
    }
}
