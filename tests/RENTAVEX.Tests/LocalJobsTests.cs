using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.Win32;
using DLDPHIF;
using RENTAVEX.Common;
using RENTAVEX.Entity;
using Xunit;

namespace RENTAVEX.Tests
{
    /// <summary>
    /// The dashboard's jobs on this computer that need no WPF type: copy of a browsed file (with the
    /// WinHost stand-in of CopyFileEx), the plug-ins of the Plugins folder, the scan-button manager's
    /// registry settings and the update decision.
    /// </summary>
    public class LocalJobsTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "localjobs-" + Guid.NewGuid().ToString("N"));

        public LocalJobsTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        [Fact]
        public void CopyCopiesTheFileAndReportsWindowsErrors()
        {
            string source = Path.Combine(_folder, "report é.pdf"), target = Path.Combine(_folder, "copy.pdf");
            File.WriteAllBytes(source, Enumerable.Range(0, 200000).Select(i => (byte)i).ToArray());
            var copy = new CopyFileUtils();
            uint error;

            Assert.True(copy.Copy(source, target, true, false, out error));
            Assert.Equal(0u, error);
            Assert.Equal(File.ReadAllBytes(source), File.ReadAllBytes(target));

            string name = "copy.pdf";
            Utility.CreateDownloadFileName(ref name, _folder);
            Assert.Equal("copy (1).pdf", name);
            Assert.False(copy.Copy(source, target, false, false, out error));
            Assert.Equal(80u, error);
            Assert.False(copy.Copy(Path.Combine(_folder, "missing.pdf"), target, true, false, out error));
            Assert.Equal(2u, error);
            Assert.False(copy.Copy(source, Path.Combine(_folder, "no folder", "copy.pdf"), true, false, out error));
            Assert.Equal(3u, error);
        }

        /// <summary>The local search of the browse page: names holding the text, in every sub-folder, hidden files left out.</summary>
        [Fact]
        public void SearchFindsFilesOfSubFoldersAndStopsOnCancel()
        {
            string sub = Directory.CreateDirectory(Path.Combine(_folder, "2024", "March")).FullName;
            File.WriteAllText(Path.Combine(_folder, "Invoice-1.pdf"), "1");
            File.WriteAllText(Path.Combine(sub, "invoice-2.pdf"), "2");
            File.WriteAllText(Path.Combine(sub, "notes.txt"), "3");
            File.WriteAllText(Path.Combine(sub, ".invoice-3.pdf"), "4");
            bool cancel = false;

            List<FileInfo> found = Utility.GetAllFileInPathAndSubPath(new DirectoryInfo(_folder), "INVOICE", false, ref cancel);
            Assert.Equal(new[] { "Invoice-1.pdf", "invoice-2.pdf" }, found.Select(f => f.Name).OrderBy(n => n));
            Assert.Equal("March", Assert.Single(Utility.GetAllFoderAndSubFolderInPath(new DirectoryInfo(_folder), "mar")).Name);

            cancel = true;
            Assert.Empty(Utility.GetAllFileInPathAndSubPath(new DirectoryInfo(_folder), "invoice", false, ref cancel));
        }

        /// <summary>
        /// The browse page's Cancel sets IsCancelled while the copy runs: the source is a pipe, so the
        /// copy is still reading when the flag is set; the partial copy is removed.
        /// </summary>
        [Fact]
        public void CancelStopsTheCopyInProgress()
        {
            string source = Path.Combine(_folder, "pipe"), target = Path.Combine(_folder, "copy.bin");
            Process.Start("mkfifo", "\"" + source + "\"").WaitForExit();
            var copy = new CopyFileUtils();
            uint error = 0;
            Task<bool> copying = Task.Run(() => copy.Copy(source, target, true, false, out error));

            using (var pipe = new FileStream(source, FileMode.Open, FileAccess.Write))
            {
                copy.IsCancelled = 1;
                pipe.Write(new byte[1000], 0, 1000);
            }

            Assert.False(copying.Result);
            Assert.Equal(1235u, error);
            Assert.False(File.Exists(target));
        }

        /// <summary>
        /// MyActions' plug-ins: the folders of Plugins beside the program, then the support check of the
        /// shipped plug-in with the request as 001 writes it and the answer as 001 reads it. The exported parts are taken from the assemblies the DirectoryCatalog loaded, as
        /// Mono cannot list the plug-in's WPF views.
        /// </summary>
        [Fact]
        public void PluginOfThePluginsFolderAnswersTheSupportCheck()
        {
            global::Suite.Tests.WpfShells.Install();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _folder);
            File.WriteAllText(Path.Combine(_folder, "devices.txt"), "{6BDD1FC6}\\0001\tOffice scanner\tTorritix DS-100 Scanner\t1.0.7.0\n");
            Environment.SetEnvironmentVariable("WIA_DEVICE_LIST", Path.Combine(_folder, "devices.txt"));
            List<string> folders = PluginManager.Instance.LoadDLLPath("DS-100", PLUGIN_TYPE.SCAN);
            Assert.Equal("QUAVIVIA", Assert.Single(folders));
            string folder = Utility.GetCurrentPathApp("Plugins\\" + folders[0]);
            var catalog = new AggregateCatalog();
            foreach (string file in new DirectoryCatalog(folder).LoadedFiles)
            {
                Type[] types;
                try { types = Assembly.LoadFrom(file).GetTypes(); }
                catch (ReflectionTypeLoadException ex) { types = ex.Types; }
                catalog.Catalogs.Add(new TypeCatalog(types.Where(t => t != null && t.IsDefined(typeof(ExportAttribute), false))));
            }
            IPlugin plugin = Assert.Single(new CompositionContainer(catalog).GetExportedValues<IPlugin>());
            plugin.SetObjectsToPlugin("Path", new List<object> { folder });
            plugin.SetObjectsToPlugin("Base", new List<object> { new object() });

            Func<string, string> isSupported = id => Utility.ConvertStringXmlToObject<ResponseIsSupported>(plugin.GetXMLFromPlugin(
                Utility.ConvertObjectToStringXml(new RequestWIADeviceID { Request = TELRORIX.Constant.IS_SUPPORTED, DeviceID = id }))).Value;
            Assert.Equal(TELRORIX.Constant.STR_TRUE, isSupported("{6BDD1FC6}\\0001"));
            Assert.Equal("false", isSupported("{6BDD1FC6}\\0009"));
        }

        /// <summary>As the Setting window: defaults, the values the key holds, and the saved ones read back.</summary>
        [Fact]
        public void ScanButtonManagerSettingsAreKeptInTheRegistry()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(_folder, "registry"));
            string key = @"Software\Torritix\Torritix Printer Hub\Scan Button Manager " + Guid.NewGuid().ToString("N");
            Func<ScanButtonManagerRegistry> open = () => new ScanButtonManagerRegistry(RegistryHive.CurrentUser, key, new List<KeyValue>
            {
                new KeyValue { Key = "folder", Value = "/home/user/Pictures/Torritix Scans" },
                new KeyValue { Key = "OpenFile", Value = 1 }
            });

            ScanButtonManagerRegistry registry = open();
            Assert.True(registry.LoadAllRegistry());
            Assert.Equal("/home/user/Pictures/Torritix Scans", registry.DefaultValue[0].Value.ToString());
            registry.DefaultValue[0].Value = _folder;
            registry.DefaultValue[1].Value = 0;
            Assert.True(registry.ApplyAllRegistry());

            ScanButtonManagerRegistry reread = open();
            Assert.True(reread.LoadAllRegistry());
            Assert.Equal(_folder, reread.DefaultValue[0].Value.ToString());
            Assert.Equal("0", reread.DefaultValue[1].Value.ToString());
        }

        /// <summary>Installed version against the server's, as MainPage and Setting drop a module's update.</summary>
        [Fact]
        public void UpdateOnlyForANewerServerVersion()
        {
            Assert.True(Utility.IsNeedUpdate("1.2.0.0", "1.10.0.0"));
            Assert.False(Utility.IsNeedUpdate("1.10.0.0", "1.2.0.0"));
            Assert.False(Utility.IsNeedUpdate("1.0.0.0", "1.0.0.0"));
            Assert.False(Utility.IsNeedUpdate("1.0.0.0", "unknown"));
            Assert.False(Utility.IsNeedUpdate(null, "2.0"));
        }
    }
}
