using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using EvdaRel.Common;
using EvdaRel.Model.ImageAction;
using EvdaRel.Model.Job;
using SbmAction.Common;
using SbmAction.Image.Model;
using SbmAction.Image.Model.State;
using SbmAction.Image.Model.State.Concrete;
using Xunit;

namespace SbmAction.Tests
{
    /// <summary>
    /// The states as App.Main sets them going, one step at a time. Windows are recorded instead of
    /// shown (Mono has no WPF); the actions come from the cloud connector BRIVANIA.dll that the
    /// program's build ships beside it, against the cloud stand-in. Queue and settings go under
    /// XDG_DATA_HOME.
    /// </summary>
    public class StateTests : IDisposable, IClassFixture<Suite.Tests.CloudService>
    {
        private static readonly List<string> Calls = new List<string>();
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "sbmaction-" + Guid.NewGuid().ToString("N"));

        public StateTests(Suite.Tests.CloudService cloud)
        {
            Directory.CreateDirectory(_folder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _folder);
            Suite.Tests.WpfShells.Install();
            SetUp();
        }

        /// <summary>
        /// Apart from the constructor, which Mono compiles before the window types are given.
        /// </summary>
        private void SetUp()
        {
            Calls.Clear();
            WindowManager.Current = CreateRecordingWindowManager();
            TaskHelper.UiDispather = Dispatcher.CurrentDispatcher;
            App.Model = "DS-" + Guid.NewGuid().ToString("N");
            App.AppMutex = new AppMutex("SbmAction_" + App.Model);
        }

        public void Dispose()
        {
            App.AppMutex.Dispose();
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        public static class CallLog
        {
            public static void Record(string call)
            {
                Calls.Add(call);
            }
        }

        /// <summary>
        /// A WindowManager that records its calls and shows nothing (confirmations answer yes, a new
        /// window is an empty one). It is made at run time: a class of the test assembly that derives from WindowManager
        /// would be loaded by xunit before Mono has the window types.
        /// </summary>
        private static WindowManager CreateRecordingWindowManager()
        {
            Type type = typeof(WindowManager);
            TypeBuilder builder = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("RecordingWindowManager"), AssemblyBuilderAccess.Run)
                .DefineDynamicModule("RecordingWindowManager").DefineType("RecordingWindowManager", TypeAttributes.Public, type);
            foreach (MethodInfo method in type.GetMethods().Where(x => x.IsVirtual && x.DeclaringType == type))
            {
                MethodBuilder over = builder.DefineMethod(method.Name, MethodAttributes.Public | MethodAttributes.Virtual | MethodAttributes.HideBySig,
                    method.ReturnType, method.GetParameters().Select(x => x.ParameterType).ToArray());
                ILGenerator il = over.GetILGenerator();
                il.Emit(OpCodes.Ldstr, method.Name);
                il.Emit(OpCodes.Call, typeof(CallLog).GetMethod("Record"));
                if (method.ReturnType == typeof(bool)) il.Emit(OpCodes.Ldc_I4_1);
                else if (method.ReturnType == typeof(Window)) il.Emit(OpCodes.Newobj, typeof(Window).GetConstructor(Type.EmptyTypes));
                else if (method.ReturnType != typeof(void)) il.Emit(OpCodes.Ldnull);
                il.Emit(OpCodes.Ret);
                builder.DefineMethodOverride(over, method);
            }
            return (WindowManager)Activator.CreateInstance(builder.CreateType());
        }

        private ActionJob Job(string deviceId, ImageActionType action)
        {
            string temp = Directory.CreateDirectory(Path.Combine(_folder, "scan-" + deviceId)).FullName;
            File.WriteAllText(Path.Combine(temp, "a.jpg"), "a");
            var job = new ActionJob { DeviceId = deviceId, ActionDevice = action, BaseFileName = "Scan" };
            job.TemporaryFileInfo.FolderPath = temp;
            job.TemporaryFileInfo.FileInfoArray.Add(new EvdaRel.Model.Job.Data.FileInfo { Index = 1, Name = "a.jpg" });
            return job;
        }

        /// <summary>Steps the context, naming each state, until one ends the program or the stop state.</summary>
        private static List<string> Run(StateContext context, Type stopAt = null)
        {
            var states = new List<string>();
            do
            {
                states.Add(context.Current.GetType().Name);
            }
            while (context.Current.GetType() != stopAt && context.Current.Execute(context));
            return states;
        }

        [Fact]
        public void JobWaitsInQueueForTheInstanceThatHoldsTheMutex()
        {
            var held = new ManualResetEvent(false);
            var release = new ManualResetEvent(false);
            var other = new Thread(() =>
            {
                using (var mutex = new AppMutex("SbmAction_" + App.Model))
                {
                    mutex.GetHandle();
                    held.Set();
                    release.WaitOne();
                }
            });
            other.Start();
            held.WaitOne();

            var first = new StateContext(new AddJobState(Job("first", ImageActionType.ScanToImage)));
            Assert.Equal(new[] { "AddJobState" }, Run(first));

            release.Set();
            other.Join();
            var second = new StateContext(new AddJobState(Job("second", ImageActionType.ScanToExplorer)));
            Assert.True(second.Current.Execute(second));
            Assert.IsType<CheckJobState>(second.Current);
            Assert.True(second.Current.Execute(second));
            Assert.IsType<StartProcessState>(second.Current);
            using (var queue = new ActionJobQueue(App.Model))
            {
                ActionJob left = queue.Dequeue();
                Assert.Equal("second", left.DeviceId);
                Assert.Equal(ImageActionType.ScanToExplorer, left.ActionDevice);
                Assert.Equal("a.jpg", Assert.Single(left.TemporaryFileInfo.FileInfoArray).Name);
                Assert.Null(queue.Dequeue());
            }

            // The queue is empty: the mutex goes to the next instance.
            Assert.False(new CheckJobState().Execute(second));
            bool taken = false;
            var next = new Thread(() =>
            {
                using (var mutex = new AppMutex("SbmAction_" + App.Model))
                {
                    taken = mutex.GetHandle();
                }
            });
            next.Start();
            next.Join();
            Assert.True(taken);
        }

        /// <summary>
        /// The e-mail action hands the scanned file to the mail program (stubs/MAPI32 writes the message to
        /// MAPI32.state in the current folder).
        /// </summary>
        [Fact]
        public void LocalActionRunsAtOnceAndTemporaryFilesAreDeleted()
        {
            ActionJob job = Job("local", ImageActionType.ScanToEmail);
            string scanned = Path.Combine(job.TemporaryFileInfo.FolderPath, "a.jpg");
            string current = Environment.CurrentDirectory;
            Environment.CurrentDirectory = _folder;
            try
            {
                Assert.Equal(new[] { "AddJobState", "CheckJobState", "StartProcessState", "ExecuteActionState", "EndProcessState", "CheckJobState" },
                    Run(new StateContext(new AddJobState(job))));
                Assert.Equal(new[] { "subject\t\t", "file\t" + scanned + "\ta.jpg" }, File.ReadAllLines("MAPI32.state"));
            }
            finally
            {
                Environment.CurrentDirectory = current;
            }
            Assert.Equal(new[] { "ShowProcessing", "DeleteAllWindow", "GetNewWindow", "DeleteAllWindow" }, Calls);
            Assert.False(Directory.Exists(job.TemporaryFileInfo.FolderPath));
            Assert.True(ProcessContext.Current.Cts.IsCancellationRequested);
        }

        /// <summary>
        /// With the account kept by the login dialog ("keep me signed in"), the cloud job signs in at once and,
        /// the default save location being selected, goes to the upload without the configuration dialog.
        /// </summary>
        [Fact]
        public void CloudActionSignsInWithTheKeptAccountAndRunsWithTheDefaultSettings()
        {
            Suite.Tests.CloudService.StoreAccount(true);

            Assert.Equal(new[] { "AddJobState", "CheckJobState", "StartProcessState", "SelectActionState", "ActionConfigrationState", "ExecuteActionState" },
                Run(new StateContext(new AddJobState(Job("cloud", ImageActionType.ScanToRenvelin))), typeof(ExecuteActionState)));
            Assert.Equal(new[] { "ShowProcessing", "ShowProcessing", "ShowProcessing" }, Calls);
        }
    }
}
