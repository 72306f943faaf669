using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using DLDPHIF;
using Xunit;

namespace QUAVIVIA.Tests
{
    /// <summary>
    /// The plug-in as the dashboard loads it: a MEF DirectoryCatalog over Plugins\QUAVIVIA beside the
    /// test (with the cloud connector BRIVANIA.dll, against the cloud stand-in), then the requests
    /// through IPlugin. Scanners come from the WIA stand-in's device list; settings and logs go under
    /// XDG_DATA_HOME.
    /// </summary>
    public class PluginTests : IDisposable, IClassFixture<PluginTests.Cloud>
    {
        private static readonly string PluginFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins", "QUAVIVIA");
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "quavivia-" + Guid.NewGuid().ToString("N"));
        private readonly Cloud _cloud;

        /// <summary>
        /// The cloud stand-in for the connector of the plug-in folder.
        /// </summary>
        public class Cloud : Suite.Tests.CloudService
        {
            public Cloud()
                : base(PluginFolder)
            {
            }
        }

        public PluginTests(Cloud cloud)
        {
            _cloud = cloud;
            Directory.CreateDirectory(_folder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _folder);
            Environment.SetEnvironmentVariable("XDG_PICTURES_DIR", _folder);
            string devices = Path.Combine(_folder, "devices.txt");
            File.WriteAllText(devices,
                "{6BDD1FC6}\\0001\tOffice scanner\tTorritix DS-100 Scanner\t1.0.7.0\n" +
                "{6BDD1FC6}\\0002\tHall scanner\tDS-100 (WSD)\t\n" +
                "{6BDD1FC6}\\0003\tOther scanner\tAcme 9000\t\n");
            Environment.SetEnvironmentVariable("WIA_DEVICE_LIST", devices);
            Suite.Tests.WpfShells.Install();
        }

        public void Dispose()
        {
            try { Directory.Delete(_folder, true); } catch (IOException) { }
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
            plugin.SetObjectsToPlugin("Path", new List<object> { PluginFolder });
            plugin.SetObjectsToPlugin("Base", new List<object> { new object() });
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

        /// <summary>
        /// The page's view model as KvsView makes it (on the test's thread, the UI thread) for a supported
        /// scanner while the dashboard runs signed in: the plug-in signs in with the dashboard's account, its
        /// action list (what the page's ActionListView binds to) holds the cloud action, selected and ready
        /// with the default local location, and a save location chosen afterwards is saved for the scanner.
        /// </summary>
        [Fact]
        public void PageSignsInWithTheDashboardsAccountAndSavesTheChosenLocation()
        {
            const string deviceId = "{6BDD1FC6}\\0001";
            Suite.Tests.CloudService.StoreAccount(false);
            IPlugin plugin = LoadPlugin();
            Assert.Equal("true", IsSupported(plugin, deviceId));
            Assembly assembly = plugin.GetType().Assembly;
            object context = assembly.GetType("SbmPlugin.Model.Plugin.PluginContext").GetProperty("Current").GetValue(null);
            object info = context.GetType().GetProperty("ActionInfo").GetValue(context);
            info.GetType().Assembly.GetType("EvdaRel.Common.TaskHelper").GetProperty("UiDispather").SetValue(null, System.Windows.Threading.Dispatcher.CurrentDispatcher);
            Type vmType = assembly.GetType("QUAVIVIA.View.PluginPageVm");
            object vm = Activator.CreateInstance(vmType, deviceId, "DS-100", info, CancellationToken.None);
            vmType.GetMethod("ApplyUserSetting").Invoke(vm, null);
            Process dashboard = _cloud.StartDashboard();
            try
            {
                vmType.GetMethod("Initialize").Invoke(vm, null);
            }
            finally
            {
                dashboard.Kill();
                dashboard.Dispose();
            }
            Assert.True((bool)vmType.GetMethod("InitializeAction").Invoke(vm, null));
            vmType.GetProperty("AutoSaveOnParameterChanged").SetValue(vm, true);

            dynamic action = Assert.Single((IEnumerable<object>)((dynamic)vmType.GetProperty("ActionListVm").GetValue(vm)).ImageActionList);
            Assert.Equal("Save document", (string)action.DisplayName);
            Assert.True((bool)action.IsSelected);
            Assert.True((bool)action.CanExecute);

            // The locations of the action's setting (its settings view's data): the local one, selected, and the account's service.
            dynamic locations = ((object)action).GetType().GetField("_setting", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(action).SaveLocationList;
            Assert.Equal("PCorNetwork", (string)locations[0].LocationId);
            Assert.True((bool)locations[0].IsSelected);
            Assert.Equal(Suite.Tests.CloudService.ServiceId, (string)locations[1].LocationId);
            locations[1].IsSelected = true;

            Type settingType = ((object)locations).GetType().GetGenericArguments()[0].Assembly.GetType("EvdaRel.Model.UserSetting.ActionUserSetting");
            // The page saves on threads of its own, each under its lock; the file is read under that lock, between two saves.
            object saving = vmType.GetField("_lock", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(vm);
            var saved = new List<bool>();
            for (int wait = 0; wait < 300 && !saved.Contains(true); wait++)
            {
                Thread.Sleep(100);
                lock (saving)
                {
                    dynamic setting = Activator.CreateInstance(settingType, deviceId);
                    if (setting.HasLocalData)
                    {
                        setting.Load("DS-100");
                        foreach (dynamic directory in setting.ScanToRenvelinOption.OptionAtLogin.FileLocationList)
                        {
                            saved.Add(directory.Id == Suite.Tests.CloudService.ServiceId && directory.IsSelected);
                        }
                    }
                }
            }
            Assert.Contains(true, saved);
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
