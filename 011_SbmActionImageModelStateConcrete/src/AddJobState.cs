/*
 * Stores a job in the model's job queue, then either continues to CheckJobState when
 * App.AppMutex.GetHandle succeeds or returns false to stop this process. Errors are logged, shown
 * as the failed message and also return false.
 */
using System;
using EvdaRel.Common.Log;
using EvdaRel.Model.Job;

namespace SbmAction.Image.Model.State.Concrete
{
    internal class AddJobState : IApplicationState
    {
        /// <summary>
        /// Never null after construction.
        /// </summary>
        private ActionJob _job;

        public AddJobState(ActionJob job)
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
                Logger.WriteInfo("AddJobState.Execute: Start");
                // The queue is disposed at the end of the using block, on both returns.
                using (var queue = new ActionJobQueue(App.Model))
                {
                    // Enqueue comes before the mutex check, so the job stays stored even when this
                    // process then stops.
                    queue.Enqueue(_job);
                    if (App.AppMutex.GetHandle())
                    {
                        Logger.WriteInfo("AddJobState.Execute: Got mutex handle");
                        context.SetState(new CheckJobState());
                        return true;
                    }
                    else
                    {
                        // Multi process case
                        Logger.WriteInfo("AddJobState.Execute: End process");
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "AddJobState.Execute: Exception");
                Common.WindowManager.Current.ShowConfirmation(EvdaRel.Multilingual.Resources.UID_MESSAGE_TEXT_ACTION_FAILED, false);
                return false;
            }
        }
    }
}
