using System;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using EvdaRel.Common;
using EvdaRel.Common.Log;
using EvdaRel.Common.Log.Entity;
using EvdaRel.Model.Io;
using EvdaRel.Model.Job;
using EvdaRel.Model.Wia;
using EvdaRel.Multilingual;
using SbmAction.Image.Model.State;
using SbmAction.Image.Model.State.Concrete;

[assembly: InternalsVisibleTo("SbmAction.Tests")]

namespace SbmAction
{
    /// <summary>
    /// スキャンアクションの起動: SbmAction.exe &lt;ジョブファイル(ActionInfo XML)&gt;
    /// The states run on their own thread; windows are made on the UI thread of the Application.
    /// </summary>
    public static class App
    {
        private static readonly string LOG_FILENAME = "Log_SbmAction";
        private static readonly string MUTEX_PREFIX = "SbmAction_";

        /// <summary>
        /// The model of the job's scanner: it keys the job queue, the mutex and the settings.
        /// </summary>
        public static string Model { get; set; }

        public static AppMutex AppMutex { get; set; }

        [STAThread]
        public static void Main(string[] args)
        {
            Logger.Base = new FileLogger(LOG_FILENAME, AppDataPath.GetBasePath());
            ActionJob job;
            try
            {
                job = ActionJob.CreateFromFile(args.FirstOrDefault());
                Model = WiaDeviceFactory.Create(job.DeviceId).Model;
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "App.Main: Cannot read the job");
                return;
            }

            AppMutex = new AppMutex(MUTEX_PREFIX + Model);
            CultureService.Current.Culture = CultureInfo.CurrentUICulture.Name;

            var app = new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
            TaskHelper.UiDispather = app.Dispatcher;
            var context = new StateContext(new AddJobState(job));
            var worker = new Thread(() =>
            {
                context.Run();
                app.Dispatcher.InvokeShutdown();
            });
            worker.Start();
            app.Run();
        }
    }
}
