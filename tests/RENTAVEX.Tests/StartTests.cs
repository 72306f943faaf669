using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using RENTAVEX.Common;
using TELRORIX.Common;
using TELRORIX.Entity;
using Xunit;

namespace RENTAVEX.Tests
{
    /// <summary>
    /// The start of the dashboard up to its main window: the arguments that App keeps, the installed-module check
    /// of the splash, and the settings and texts that the splash loads. App and Splash are WPF classes: they load
    /// here over the empty WPF types of WpfShells, are made by their own constructors (the splash's sets its list
    /// of supported modules), and their private methods are called as the start calls them. The registry of the
    /// machine is a folder of this run (MONO_REGISTRY_PATH, read at its first use).
    /// </summary>
    public class StartTests : IDisposable
    {
        private const string UNINSTALL = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        private const string UNINSTALL_WOW = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";
        private const BindingFlags PRIVATE = BindingFlags.NonPublic | BindingFlags.Instance;
        private static readonly Assembly Program = typeof(Utility).Assembly;

        static StartTests()
        {
            string folder = Path.Combine(Path.GetTempPath(), "rentavex-start-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(folder, "registry"));
            Environment.SetEnvironmentVariable("ALLUSERSPROFILE", Path.Combine(folder, "AllUsers"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(folder, "User"));
            global::Suite.Tests.WpfShells.Install(folder);
        }

        public void Dispose()
        {
            Registry.LocalMachine.DeleteSubKeyTree(UNINSTALL, false);
            Registry.LocalMachine.DeleteSubKeyTree(UNINSTALL_WOW, false);
        }

        // Arguments: the Scan Button Manager starts the dashboard with up to six, kept in this order.

        [Theory]
        [InlineData(new[] { "12", "1", @"C:\SBM", "Scans", "/cloud/Scans", @"C:\SBM\Scans\a.pdf" }, new[] { "12", "1", @"C:\SBM", "Scans", "/cloud/Scans", @"C:\SBM\Scans\a.pdf" })]
        [InlineData(new[] { "12", "0" }, new[] { "12", "0", "", "", "", "" })]
        [InlineData(new[] { "\"12\"", "", "\"C:\\My Scans\"" }, new[] { "12", "", @"C:\My Scans", "", "", "" })]
        public void Arguments_AreKeptInOrder_WithoutQuotes_MissingOnesEmpty(string[] args, string[] kept)
        {
            Type app = Program.GetType("RENTAVEX.App");
            MethodInfo startup = app.GetMethod("Application_Startup", PRIVATE);
            object e = Activator.CreateInstance(startup.GetParameters()[1].ParameterType);
            e.GetType().GetProperty("Args").SetValue(e, args);

            startup.Invoke(Activator.CreateInstance(app), new[] { null, e });

            Assert.Equal(kept, new[] { Utility.BrowseFileId, Utility.StatusLoginSBM, Utility.PathOfSBM, Utility.FolderName, Utility.PathCloud, Utility.FullPath });
        }

        // Module check: the splash goes on only when a supported printer module is installed (else it shows
        // DlgCenterButton and closes); names must match whole, in either registry view.

        [Theory]
        [InlineData("Torritix MFP H815dw Printer modules", "Other program", true)]
        [InlineData("Other program", "Torritix Color MFP E525w", true)]
        [InlineData("Torritix MFP H815dw Printer modules 2", "torritix color mfp e525w", false)]
        public void ModuleCheck_FindsASupportedModuleInEitherView(string native, string wow6432, bool found)
        {
            Install(UNINSTALL, native);
            Install(UNINSTALL_WOW, wow6432);

            Assert.Equal(found, IsNeedToShowMsg());
        }

        [Fact]
        public void ModuleCheck_WithoutUninstallKeys_LetsTheStartGoOn()
        {
            Assert.True(IsNeedToShowMsg());
        }

        private static void Install(string uninstall, string displayName)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(uninstall + @"\{" + Guid.NewGuid() + "}"))
            {
                key.SetValue("DisplayName", displayName);
            }
        }

        private static bool IsNeedToShowMsg()
        {
            Type splash = Program.GetType("RENTAVEX.Splash");
            return (bool)splash.GetMethod("IsNeedToShowMsg", PRIVATE).Invoke(Activator.CreateInstance(splash), null);
        }

        // Settings and texts: the splash loads both from beside the program, else it shows an error and closes.

        [Fact]
        public void SettingsAndTexts_LoadFromTheFilesBesideTheProgram()
        {
            Assert.True(new LocalizeHelper().Initialize());
            Assert.True(new InitSetting().GetAppConfig());

            Assert.Equal("RENTAVEX", AppSettings.CreateInstance().ProcessName);
            Assert.Equal("Printer Hub", AppSettings.CreateInstance().AppDataFolder);
        }

        [Fact]
        public void SettingsFileMissing_TheSettingsDoNotLoad()
        {
            string settings = BRATEVEXUtility.GetCurrentPathApp("RENTAVEX.ini");
            File.Move(settings, settings + ".aside");
            try
            {
                Assert.False(new InitSetting().GetAppConfig());
            }
            finally
            {
                File.Move(settings + ".aside", settings);
            }
        }
    }
}
