using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using System.Windows.Threading;
using EvdaRel.Common;
using EvdaRel.Model.ImageAction;
using EvdaRel.Model.Job;
using EvdaRel.Model.SbmCommon.Loader;
using SbmAction.Common;
using SbmAction.Image.Model;
using SbmAction.Image.Model.State;
using SbmAction.Image.Model.State.Concrete;
using Xunit;

namespace SbmAction.Tests
{
    /// <summary>
    /// The states as App.Main sets them going, one step at a time. Windows are recorded instead of
    /// shown (Mono has no WPF); the cloud connector BRIVANIA.dll is a test double that records the
    /// calls. Queue and settings go under XDG_DATA_HOME.
    /// </summary>
    public class StateTests : IDisposable
    {
        private static readonly List<string> Calls = new List<string>();
        private static bool _connectorInstalled;
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "sbmaction-" + Guid.NewGuid().ToString("N"));

        public StateTests()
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
            InstallConnector();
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
        /// A WindowManager that records its calls and shows nothing (confirmations answer yes).
        /// It is made at run time: a class of the test assembly that derives from WindowManager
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
                else if (method.ReturnType != typeof(void)) il.Emit(OpCodes.Ldnull);
                il.Emit(OpCodes.Ret);
                builder.DefineMethodOverride(over, method);
            }
            return (WindowManager)Activator.CreateInstance(builder.CreateType());
        }

        /// <summary>
        /// The connector records its calls in the same list; silent login fails, the login dialog
        /// logs in.
        /// </summary>
        private static void InstallConnector()
        {
            string path = Path.Combine(Path.GetDirectoryName(typeof(DphsbmLoader).Assembly.Location), "BRIVANIA.dll");
            if (_connectorInstalled) return;
            _connectorInstalled = true;
            CompilerResults results = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters(new[] { "System.dll", "System.Core.dll", "mscorlib.dll" }, path), @"
using System.Collections.Generic; using System.Linq; using System.Threading; using System.Threading.Tasks;
namespace BRIVANIA {
  public class RenvelinSbmService {
    public static List<string> Calls;
    public bool IsLogined { get; private set; }
    public string CymerelAccountName { get { return ""user""; } }
    public bool SetLanguage(string lang) { return true; }
    public Task<bool> LoginAsync(string from, CancellationToken token) { Calls.Add(""Login "" + from); return Task.FromResult(false); }
    public Task LogoutAsync(CancellationToken token) { IsLogined = false; return Task.FromResult(0); }
    public bool ShowLoginDialog(object window, CancellationToken token) { Calls.Add(""LoginDialog""); IsLogined = true; return true; }
    public Task<List<object>> GetFileFormatsAsync(string type, CancellationToken token) { return Task.FromResult(new List<object> { type }); }
    public List<object> GetActions() { return new[] { ""ScanToImage"", ""ScanToExplorer"", ""ScanToEmail"", ""ScanToRenvelin"" }.Select(id => (object)new ScanAction(id)).ToList(); }
  }
  public class ScanAction {
    public ScanAction(string id) { ScanActionId = id; }
    public string ScanActionId { get; private set; }
    public bool Execute(IDictionary<string, object> param, CancellationToken token) { RenvelinSbmService.Calls.Add(""Execute "" + ScanActionId); return true; }
  }
}");
            Assert.False(results.Errors.HasErrors, results.Errors.Count > 0 ? results.Errors[0].ToString() : "");
            Assembly.LoadFrom(path).GetType("BRIVANIA.RenvelinSbmService").GetField("Calls").SetValue(null, Calls);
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

        [Fact]
        public void LocalActionRunsAtOnceAndTemporaryFilesAreDeleted()
        {
            ActionJob job = Job("local", ImageActionType.ScanToImage);

            Assert.Equal(new[] { "AddJobState", "CheckJobState", "StartProcessState", "ExecuteActionState", "EndProcessState", "CheckJobState" },
                Run(new StateContext(new AddJobState(job))));
            Assert.Equal(new[] { "ShowProcessing", "DeleteAllWindow", "GetNewWindow", "Execute ScanToImage", "DeleteAllWindow" }, Calls);
            Assert.False(Directory.Exists(job.TemporaryFileInfo.FolderPath));
            Assert.True(ProcessContext.Current.Cts.IsCancellationRequested);
        }

        [Fact]
        public void CloudActionLogsInThroughTheDialogBeforeItsConfiguration()
        {
            Assert.Equal(new[] { "AddJobState", "CheckJobState", "StartProcessState", "SelectActionState", "ActionConfigrationState" },
                Run(new StateContext(new AddJobState(Job("cloud", ImageActionType.ScanToRenvelin))), typeof(ActionConfigrationState)));
            Assert.Equal(new[] { "ShowProcessing", "ShowProcessing", "Login Renvelin", "Login Local", "DeleteAllWindow", "GetNewWindow", "LoginDialog" }, Calls);
        }
    }
}
