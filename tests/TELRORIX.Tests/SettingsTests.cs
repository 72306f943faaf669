/*
 * Round-trips TELRORIX settings through their utility classes. These cover the app config in
 * RENTAVEX.ini, the service state file under the all-users "Printer Hub" folder, and the module
 * files of SoftwareUtils. They also cover proxy settings through ProxyInformation and the
 * credential store through ProxyUtility, plus a proxy check against LocalServer's 407 path. Suite
 * pointed ALLUSERSPROFILE and XDG_DATA_HOME into its temp root, so every file lands there.
 */
using System.Collections.Generic;
using System.IO;
using TELRORIX.Common;
using TELRORIX.Communicate;
using TELRORIX.Entity;
using TELRORIX.ProxyEx;
using Xunit;

namespace TELRORIX.Tests
{
    /// <summary>Settings files stored through ZALLETRA (the stub in stubs/ZALLETRA) and read back.</summary>
    [Collection("TELRORIX")]
    public class SettingsTests
    {
        /// <summary>
        /// One Suite is shared by the whole collection and passed in by xUnit.
        /// </summary>
        private readonly Suite m_suite;

        public SettingsTests(Suite suite)
        {
            m_suite = suite;
            // xUnit builds a new instance per test, so each test starts with the default settings
            // file reloaded.
            m_suite.WriteSettings(m_suite.Server.Url + "top.xml", "1.0.0.0");
        }

        [Fact]
        public void AppConfigIsReadFromTheSettingsFileBesideTheProgram()
        {
            AppSettings settings = AppSettings.CreateInstance();
            Assert.Equal("Printer Hub", settings.AppDataFolder);
            Assert.Equal(Suite.ModuleId, settings.ModuleID);
            Assert.Equal(m_suite.Server.Url + "top.xml", settings.UpdateFileInfo);
            Assert.Equal("1.0.0.0", settings.LatestVersion);
        }

        [Fact]
        public void ServiceStateIsWrittenAndReadBack()
        {
            // The written state is saved, and then the singleton's status is cleared, so Read has
            // to bring it back from the file.
            var written = new ServiceINI { ModeServiceWorking = "1", DateLastCheck = "2026/12/01", ServiceStatus = "BUSY", ServiceStatusDownload = "INSTALLER_DOWNLOAD_FINISH" };
            Assert.True(ServiceUtils.Write(written));
            ServiceINI.Instance.ServiceStatus = string.Empty;

            Assert.True(ServiceUtils.Read());

            Assert.Equal("BUSY", ServiceINI.Instance.ServiceStatus);
            Assert.Equal("INSTALLER_DOWNLOAD_FINISH", ServiceINI.Instance.ServiceStatusDownload);
            // The file sits at ALLUSERSPROFILE plus the AppDataFolder named in RENTAVEX.ini.
            Assert.True(File.Exists(Path.Combine(m_suite.Root, "AllUsers", "Printer Hub", Constant.SERVICE_FILE)));
        }

        [Fact]
        public void UpdateListIsWrittenAndReadBack()
        {
            var module = new SoftwareINI { ModuleID = Suite.ModuleId, Name = "Dashboard", LastestVersion = "2.0.0.0", Verify = "96", SoftwareStatusDownLoad = "INSTALLER_DOWNLOAD_DONE" };
            // Exactly one module is expected back. Deleting it afterwards leaves no module file
            // for other tests.
            Assert.True(SoftwareUtils.WriteAllFiles(new List<SoftwareINI> { module }));

            SoftwareINI read = Assert.Single(SoftwareUtils.ReadAllFiles());

            Assert.Equal("2.0.0.0", read.LastestVersion);
            Assert.Equal("INSTALLER_DOWNLOAD_DONE", read.SoftwareStatusDownLoad);
            Assert.True(SoftwareUtils.DeleteSwIni(Suite.ModuleId));
        }

        [Fact]
        public void ReadingTheServiceStateFailsWithoutItsFile()
        {
            // With the state file removed, Read reports failure instead of keeping the old values.
            File.Delete(Path.Combine(m_suite.Root, "AllUsers", "Printer Hub", Constant.SERVICE_FILE));

            Assert.False(ServiceUtils.Read());
        }

        [Fact]
        public void ProxyAccountIsWrittenAndReadBack()
        {
            // SetPathProxy runs first so WriteProxy and ReadProxy use a path under the test root.
            ProxyInformation.SetPathProxy();
            Proxy.Instance.ServiceRequest = "1";
            Proxy.Instance.UserName = "proxy-user";
            Proxy.Instance.PassWord = "proxy-pass";
            Assert.True(ProxyInformation.WriteProxy());
            // The fields are nulled, so the asserts below can only pass if ReadProxy restored
            // them.
            Proxy.Instance.UserName = Proxy.Instance.PassWord = Proxy.Instance.ServiceRequest = null;

            Assert.True(ProxyInformation.ReadProxy());

            Assert.Equal("proxy-user", Proxy.Instance.UserName);
            Assert.Equal("proxy-pass", Proxy.Instance.PassWord);
            Assert.Equal("1", Proxy.Instance.ServiceRequest);
            // User name and password are reset so later tests do not start with this account.
            Proxy.Instance.UserName = Proxy.Instance.PassWord = string.Empty;
        }

        [Fact]
        public void RememberedProxyAccountIsKeptInTheCredentialStore()
        {
            var proxy = new ProxyUtility();
            // ProxyRemember "1" is set before SaveProxyToCredential is called.
            Proxy.Instance.ProxyRemember = "1";
            Proxy.Instance.UserName = "proxy-user";
            Proxy.Instance.PassWord = "proxy-pass";
            Assert.True(proxy.SaveProxyToCredential());
            Proxy.Instance.UserName = Proxy.Instance.PassWord = string.Empty;

            Assert.True(proxy.ReadProxy());
            Assert.Equal("proxy-user", Proxy.Instance.UserName);
            Assert.Equal("proxy-pass", Proxy.Instance.PassWord);

            Assert.True(proxy.DeleteProxy());
            // After DeleteProxy, ReadProxy still succeeds but finds no account, leaving UserName
            // empty.
            Assert.True(proxy.ReadProxy());
            Assert.Equal(string.Empty, Proxy.Instance.UserName);
        }

        [Fact]
        public void ProxySignInAskedByTheServerIsReported()
        {
            // With no network interface up the check asks nothing and answers SUCCESSFULLY.
            var expected = System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() ? SERVERSTATUS.PROXY_AUTHENTICATION_REQUIRED : SERVERSTATUS.SUCCESSFULLY;

            // LocalServer answers every /proxy/ path with 407.
            Assert.Equal(expected, new ProxyUtility().CheckProxyFromServer(m_suite.Server.Url + "proxy/top.xml"));
        }
    }
}
