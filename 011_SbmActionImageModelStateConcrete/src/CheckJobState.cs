/*
 * Takes the next job from the model's queue. A found job goes to StartProcessState; an empty queue
 * disposes App.AppMutex and returns false so processing stops. EndProcessState returns here after
 * every job, so queued jobs run one after another until the queue is empty.
 */
using EvdaRel.Common.Log;
using EvdaRel.Model.Job;
using System;

namespace SbmAction.Image.Model.State.Concrete
{
    internal class CheckJobState : IApplicationState
    {
        public bool Execute(StateContext context)
        {
            try
            {
                Logger.WriteInfo("CheckJobState.Execute: Start");
                using (var queue = new ActionJobQueue(App.Model))
                {
                    // A null result means the queue is empty.
                    var job = queue.Dequeue();
                    if (job != null)
                    {
                        Logger.WriteInfo("CheckJobState.Execute: Job found");
                        context.SetState(new StartProcessState(job));
                        return true;
                    }
                    else
                    {
                        Logger.WriteInfo("CheckJobState.Execute: No job found");
                        if (App.AppMutex != null)
                        {
                            // The mutex is disposed only here, once no job is left.
                            App.AppMutex.Dispose();
                        }
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "CheckJobState.Execute: Exception");
                Common.WindowManager.Current.ShowConfirmation(EvdaRel.Multilingual.Resources.UID_MESSAGE_TEXT_ACTION_FAILED, false);
                return false;
            }
        }
    }
}
