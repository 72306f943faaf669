/*
 * Helpers that block the calling thread: RunSync starts a task that has not been started yet and
 * waits for it, and RunInUiThreadSync runs a delegate on the UI dispatcher and returns its result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace EvdaRel.Common
{
    public class TaskHelper
    {
        /// <summary>
        /// When this is null, RunInUiThreadSync falls back to the dispatcher of the current
        /// Application.
        /// </summary>
        public static System.Windows.Threading.Dispatcher UiDispather { get; set; }

        /// <summary>
        /// 開始していないタスクがあれば、それを開始し、
        /// そのタスクの処理が完了するまで待つ。
        /// 既に、タスクがキャンセルされていた場合は反映しない
        /// </summary>
        /// <param name="task">開始して待つタスク</param>        
        public static void RunSync(Task task, CancellationToken token)
        {
            // The token is checked only here, before starting; a cancellation requested later does
            // not interrupt the wait.
            if (token.IsCancellationRequested)
            {
                return;
            }
            // Only a task in the Created state can be started; calling Start on one that is
            // already running or finished would throw.
            if (task.Status == TaskStatus.Created)
            {
                task.Start();
            }

            if (!task.IsCompleted)
            {
                task.Wait();
            }
        }

        /// <summary>
        /// 開始していないタスクがあれば、それを開始し、
        /// そのタスクの処理が完了するまで待つ。
        /// 既に、タスクがキャンセルされていた場合は反映しない
        /// </summary>
        /// <typeparam name="T">タスクの返り値</typeparam>
        public static T RunSync<T>(Task<T> task, CancellationToken token)
        {
            if (token.IsCancellationRequested)
            {
                return default(T);
            }
            if (task.Status == TaskStatus.Created)
            {
                task.Start();
            }

            if (!task.IsCompleted)
            {
                task.Wait();
            }

            // Reached when Wait did not throw, for example for a task that was already canceled or
            // faulted before the call. Such a task yields default(T) instead of an exception.
            if (task.IsCanceled || task.IsFaulted)
            {
                return default(T);
            }
            else
            {
                return task.Result;
            }
        }

        public static object RunInUiThreadSync(Delegate d, params Object[] args)
        {
            System.Windows.Threading.Dispatcher uiDispathcer = (UiDispather != null) ?
                UiDispather : System.Windows.Application.Current.Dispatcher;

            // When already on the UI thread, the delegate is invoked directly rather than through
            // the dispatcher. The result is the delegate's return value, or null for a void
            // delegate.
            if (uiDispathcer.Thread == System.Threading.Thread.CurrentThread)
            {
                return d.DynamicInvoke(args);
            }

            return uiDispathcer.Invoke(d, System.Windows.Threading.DispatcherPriority.Normal, args);
        }
    }
}
