/*
 * Cleans up after a job and returns to CheckJobState for the next one. It closes all windows,
 * deletes the job's temporary files and their folder, and cancels the job's token source if it is
 * still live. Each delete sits in its own try, so one failed file stops neither the others nor the
 * folder delete.
 */
using System;
using System.IO;
using EvdaRel.Common.Log;

namespace SbmAction.Image.Model.State.Concrete
{
    internal class EndProcessState : IApplicationState
    {
        public bool Execute(StateContext context)
        {
            Logger.WriteInfo("EndProcessState.Execute: Start");

            Common.WindowManager.Current.DeleteAllWindow();

            var job = ProcessContext.Current.Job;
            if (job.TemporaryFileInfo != null)
            {
                foreach (string file in job.TemporaryFileInfo.OrderdFilePathArray)
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteError(ex, "EndProcessState.Execute: Exception(file)");
                    }
                }

                try
                {
                    // The recursive delete also removes anything left in the folder, such as a
                    // file whose own delete failed.
                    Directory.Delete(job.TemporaryFileInfo.FolderPath, true);
                }
                catch (Exception ex)
                {
                    Logger.WriteError(ex, "EndProcessState.Execute: Exception(folder)");
                }
            }

            // Cancelling stops any work still watching this job's token; the check avoids a second
            // Cancel.
            if (ProcessContext.Current.Cts.IsCancellationRequested == false)
            {
                ProcessContext.Current.Cts.Cancel();
            }

            // Always goes back to the queue check, so a failed job does not stop later queued
            // jobs.
            context.SetState(new CheckJobState());
            return true;
        }
    }
}
