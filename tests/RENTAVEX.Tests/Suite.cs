using System;
using System.IO;
using System.Runtime.Serialization;
using RENTAVEX.Controller.MyAction;
using RENTAVEX.Entity;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RENTAVEX.Tests
{
    /// <summary>
    /// A data folder of its own for each test, as the current folder too. The scan screen's controller and its
    /// data are made without their constructors, whose scan and service lists need WPF types that Mono lacks.
    /// </summary>
    public abstract class Suite : IDisposable
    {
        protected readonly string Root = Path.Combine(Path.GetTempPath(), "rentavex-tests-" + Guid.NewGuid().ToString("N"));
        private readonly string m_OldDirectory = Environment.CurrentDirectory;
        protected readonly DefaultScanCtrl Ctrl = (DefaultScanCtrl)FormatterServices.GetUninitializedObject(typeof(DefaultScanCtrl));

        protected Suite()
        {
            Directory.CreateDirectory(Root);
            Environment.CurrentDirectory = Root;
            Ctrl.m_ScanData = (DataDefaultScan)FormatterServices.GetUninitializedObject(typeof(DataDefaultScan));
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = m_OldDirectory;
            Directory.Delete(Root, true);
        }
    }
}
