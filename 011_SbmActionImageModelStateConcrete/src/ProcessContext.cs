/*
 * Holds the per-job state that every state shares through one static instance: the job, its
 * cancellation source, the action info and a lock object. Initliaze must run before
 * ThrowIfCancellationRequested or CheckCancelAction, since both lock the object it creates. The
 * lock keeps a cancel check from interleaving with the user's cancel confirmation.
 */
using System.Threading;
using EvdaRel.Model.ImageAction;
using EvdaRel.Model.Job;

namespace SbmAction.Image.Model.State.Concrete
{
    internal class ProcessContext
    {
        private static ProcessContext _current = new ProcessContext();

        private object _lock;

        public static ProcessContext Current
        {
            get
            {
                return _current;
            }
        }

        public ActionJob Job { get; set; }

        public CancellationTokenSource Cts { get; set; }

        public ImageActionInformation ActionInfo { get; private set; }

        /// <summary>
        /// Disposes the previous job's token source and builds fresh state from the job;
        /// job.TemporaryFileInfo is read here, so a job with 3 scanned files gives NumOfScannedPage
        /// 3.
        /// </summary>
        public void Initliaze(ActionJob job)
        {
            if (Cts != null)
            {
                Cts.Dispose();
            }

            Job = job;
            Cts = new CancellationTokenSource();
            // A new lock object is created for each job.
            _lock = new object();
            ActionInfo = new ImageActionInformation();
            ActionInfo.ScanToRenvelinToolTipMessage = EvdaRel.Multilingual.Resources.UID_ACTIONLIST_TIPS_SCANTODPH;
            ActionInfo.NumOfScannedPage = job.TemporaryFileInfo.FileInfoArray.Count;
        }

        public void ThrowIfCancellationRequested()
        {
            lock (_lock)
            {
                Cts.Token.ThrowIfCancellationRequested();
            }
        }

        /// <summary>
        /// Asks the user to confirm cancelling; on yes the token source is cancelled once and true
        /// is returned. States pass this as the cancel callback of the processing screen.
        /// </summary>
        public bool CheckCancelAction()
        {
            lock (_lock)
            {
                var result = Common.WindowManager.Current.ConfirmCancelingAction();
                if (result && Cts.IsCancellationRequested == false)
                {
                    Cts.Cancel();
                }

                return result;
            }
        }
    }
}
