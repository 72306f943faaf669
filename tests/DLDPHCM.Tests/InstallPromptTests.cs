using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using TELRORIX.Common;
using TELRORIX.Communicate;
using TELRORIX.UpdateSW;
using Suite.Tests;
using Xunit;

namespace DLDPHCM.Tests
{
    /// <summary>
    /// What the install prompt does without a window, on module files in the form the update service (007) writes
    /// them. MainWindow derives from the WPF Window, which Mono lacks: its module list and skip marking are followed
    /// through the TELRORIX calls it makes; its install runs in the class itself, loaded over the empty WPF types.
    /// </summary>
    public sealed class InstallPromptTests : IDisposable
    {
        private readonly DataFolders m_folders = new DataFolders();

        public InstallPromptTests()
        {
            Assert.True(new InitSetting().GetAppConfig());
            Directory.CreateDirectory(m_folders.Data("Softwares"));
            WpfShells.Install();
        }

        /// <summary>A module file as the service leaves it after a download.</summary>
        private string WriteModule(string id, string name, string version, string installer)
        {
            File.WriteAllText(Path.Combine(m_folders.Data("Softwares"), id + ".ini"),
                "[COMMONSOFTWARE]\r\nIsVendorInstall=0\r\nExecCom=setup.exe\r\nExecPar=/S\r\nModuleID=" + id + "\r\nName=" + name +
                "\r\nCurrentVersion=1.0.0.0\r\nLastestVersion=" + version + "\r\nVerify=10\r\nListExcludeVersion=\r\n" +
                "SoftwareStatusDownLoad=INSTALLER_DOWNLOAD_DONE\r\nPathEXE=" + installer + "\r\n");
            return id;
        }

        [Fact]
        public void A_second_start_for_the_same_user_finds_the_first()
        {
            MethodInfo isAlreadyRunning = typeof(Program).GetMethod("IsAlreadyRunning", BindingFlags.NonPublic | BindingFlags.Static);
            Assert.False((bool)isAlreadyRunning.Invoke(null, null));
            Assert.True((bool)isAlreadyRunning.Invoke(null, null));
        }

        [Fact]
        public void Skipping_a_version_marks_only_that_module()
        {
            string installer = Path.Combine(m_folders.Root, "setup.exe");
            File.WriteAllText(installer, "0123456789");
            WriteModule("{A}", "Scan plug-in", "3.1.0.0", installer);
            WriteModule("{B}", "Print plug-in", "2.0.0.0", installer);

            List<SoftwareINI> listed = SoftwareUtils.ReadAllFiles();
            Assert.Equal(new[] { "{A}", "{B}" }, listed.Select(x => x.ModuleID).OrderBy(x => x));
            Assert.All(listed, x => Assert.Equal("INSTALLER_DOWNLOAD_DONE", x.SoftwareStatusDownLoad));
            Assert.All(listed, x => Assert.Equal(installer, x.PathEXE));

            // X: the window's CloseBalloon branch.
            SoftwareINI skipped = listed.Single(x => x.ModuleID == "{A}");
            skipped.ListExcludeVersion = skipped.LastestVersion;
            Assert.True(SoftwareUtils.WriteAllFiles(new List<SoftwareINI> { skipped }));

            List<SoftwareINI> next = SoftwareUtils.ReadAllFiles();
            Assert.Equal("3.1.0.0", next.Single(x => x.ModuleID == "{A}").ListExcludeVersion);
            Assert.Equal(installer, next.Single(x => x.ModuleID == "{A}").PathEXE);
            Assert.Equal(string.Empty, next.Single(x => x.ModuleID == "{B}").ListExcludeVersion);
        }

        /// <summary>
        /// Install on the prompt, for a module that does not extract itself: its PathEXE is the downloaded installer,
        /// which is started with the module's parameters.
        /// </summary>
        [Fact]
        public void Install_starts_the_downloaded_installer_of_a_module()
        {
            string installer = Path.Combine(m_folders.Root, "setup.exe"), ran = Path.Combine(m_folders.Root, "ran.txt");
            File.WriteAllText(installer, "#!/bin/sh\necho \"$@\" > '" + ran + "'\n");
            Process.Start("chmod", "+x \"" + installer + "\"").WaitForExit();
            WriteModule("{A}", "Scan plug-in", "3.1.0.0", installer);

            object window = FormatterServices.GetUninitializedObject(typeof(MainWindow));
            MethodInfo install = typeof(MainWindow).GetMethod("InstallSoftware", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.True((bool)install.Invoke(window, new object[] { SoftwareUtils.ReadAllFiles().Single() }));
            Assert.Equal("/S", File.ReadAllText(ran).Trim());
        }

        [Theory]
        [InlineData("2", "1", true)]
        [InlineData("1", "1", false)]
        [InlineData("", "", true)]
        public void The_prompt_waits_only_while_a_user_is_logged_in(string login, string logoff, bool loggedIn)
        {
            File.WriteAllText(m_folders.Data("Service.ini"), "[GENERAL]\r\nModeServiceWorking=1\r\nLogin=" + login + "\r\nLogoff=" + logoff + "\r\n");
            Assert.Equal(loggedIn, new UpdateSW().CheckUserLogin());
        }

        public void Dispose()
        {
            m_folders.Dispose();
        }
    }
}
