using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using DLDPHIF;
using Xunit;

namespace QUAVIVIA.Tests
{
    /// <summary>
    /// The plug-in as the dashboard loads it: a MEF DirectoryCatalog over Plugins\QUAVIVIA beside the
    /// test, then the requests through IPlugin. Scanners come from the WIA stand-in's device list;
    /// settings and logs go under XDG_DATA_HOME.
    /// </summary>
    public class PluginTests : IDisposable
    {
        private static readonly string PluginFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins", "QUAVIVIA");
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "quavivia-" + Guid.NewGuid().ToString("N"));

        public PluginTests()
        {
            Directory.CreateDirectory(_folder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _folder);
            Environment.SetEnvironmentVariable("XDG_PICTURES_DIR", _folder);
            string devices = Path.Combine(_folder, "devices.txt");
            File.WriteAllText(devices,
                "{6BDD1FC6}\\0001\tOffice scanner\tTorritix DS-100 Scanner\t1.0.7.0\n" +
                "{6BDD1FC6}\\0002\tHall scanner\tDS-100 (WSD)\t\n" +
                "{6BDD1FC6}\\0003\tOther scanner\tAcme 9000\t\n");
            Environment.SetEnvironmentVariable("WIA_DEVICE_LIST", devices);
            InstallConnector();
            Suite.Tests.WpfShells.Install();
        }

        public void Dispose()
        {
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        /// <summary>
        /// Test double of the cloud connector BRIVANIA.dll, which the plug-in's SbmService loads
        /// from the plug-in folder.
        /// </summary>
        private static void InstallConnector()
        {
            string path = Path.Combine(PluginFolder, "BRIVANIA.dll");
            if (File.Exists(path)) return;
            CompilerResults results = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters(new[] { "System.dll" }, path), "namespace BRIVANIA { public class RenvelinSbmService { } }");
            Assert.False(results.Errors.HasErrors);
        }

        /// <summary>
        /// As the dashboard's CheckCreatePlugin: a DirectoryCatalog over the folder, one container,
        /// then Path and Base. Mono has no WPF, so the folder's views do not load and the catalog
        /// cannot read their assemblies' types: the parts come from the exported types of the
        /// assemblies that the DirectoryCatalog loaded.
        /// </summary>
        private static IPlugin LoadPlugin()
        {
            var catalog = new AggregateCatalog();
            foreach (string file in new DirectoryCatalog(PluginFolder).LoadedFiles)
            {
                catalog.Catalogs.Add(new TypeCatalog(ExportedTypes(Assembly.LoadFrom(file))));
            }
            IPlugin plugin = Assert.Single(new CompositionContainer(catalog).GetExportedValues<IPlugin>());
            Assert.True(plugin.SetObjectsToPlugin("Path", new List<object> { PluginFolder }));
            Assert.True(plugin.SetObjectsToPlugin("Base", new List<object> { new object() }));
            return plugin;
        }

        private static IEnumerable<Type> ExportedTypes(Assembly assembly)
        {
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                types = ex.Types;
            }
            return types.Where(type => type != null && type.IsDefined(typeof(ExportAttribute), false));
        }

        private static string IsSupported(IPlugin plugin, string deviceId)
        {
            return XElement.Parse(plugin.GetXMLFromPlugin("<get><request>IsSupported</request><wiaDeviceId>" + deviceId + "</wiaDeviceId></get>")).Value;
        }

        [Fact]
        public void DashboardLoadsPluginAndGetsItsName()
        {
            IPlugin plugin = LoadPlugin();

            Assert.Equal("Save options", Assert.Single(plugin.GetObjectsFromPlugin("Name")));
            Assert.Null(plugin.GetObjectsFromPlugin("Unknown"));
            Assert.Throws<ArgumentOutOfRangeException>(() => plugin.GetXMLFromPlugin(null));
        }

        [Fact]
        public void IsSupportedOnlyForModelsOfTheModelFiles()
        {
            IPlugin plugin = LoadPlugin();

            Assert.Equal("true", IsSupported(plugin, "{6BDD1FC6}\\0001"));
            Assert.Equal("false", IsSupported(plugin, "{6BDD1FC6}\\0002"));
            Assert.Equal("false", IsSupported(plugin, "{6BDD1FC6}\\0003"));
            Assert.Equal("false", XElement.Parse(plugin.GetXMLFromPlugin("<get><request>IsSupported</request></get>")).Value);
        }

        [Fact]
        public void ScanFolderIsSavedAndReadBack()
        {
            Type vmType = LoadPlugin().GetType().Assembly.GetType("QUAVIVIA.View.SelectScanFolderVm");
            PropertyInfo folderPath = vmType.GetProperty("FolderPath");
            object vm = Activator.CreateInstance(vmType);
            Assert.Equal(Path.Combine(_folder, "Torritix Scans"), folderPath.GetValue(vm));
            Assert.True(Directory.Exists(Path.Combine(_folder, "Torritix Scans")));

            string chosen = Directory.CreateDirectory(Path.Combine(_folder, "chosen")).FullName;
            folderPath.SetValue(vm, chosen);
            folderPath.SetValue(vm, Path.Combine(_folder, "missing"));

            Assert.Equal(chosen, folderPath.GetValue(vm));
            Assert.Equal(chosen, folderPath.GetValue(Activator.CreateInstance(vmType)));
        }
    }
}
