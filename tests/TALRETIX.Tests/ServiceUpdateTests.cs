/*
 * Drives ServiceUpdate through its non-public OnStart and OnStop by reflection, against an
 * HttpListener on a free loopback port that serves files under the temp root's www folder. Prepare
 * writes the catalogue: top.xml lists groups, group files list modules, and file descriptors give
 * version, size and command. It also writes RENTAVEX.ini beside the program. Tests then poll what
 * the service writes: the per-module ini under Softwares, status keys in Service.ini, installers
 * under RENVELINUpdate folders, and the log. Downloads are asked for by writing
 * RENVELINRequest.ini, whose Command the service leaves empty afterwards.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using TALRETIX;
using TELRORIX.Common;
using TELRORIX.Communicate;
using Suite.Tests;
using Xunit;

namespace TALRETIX.Tests
{
    /// <summary>
    /// The update service from its start (OnStart) to its stop, against a small update server on 127.0.0.1
    /// that serves a temp folder: the root group, the group "common" and the dashboard module with its installer.
    /// </summary>
    public sealed class ServiceUpdateTests : IDisposable
    {
        private const string ModuleId = "{6D1F0C2A-5B7E-4C1D-9A3E-2F8B4C6D0E11}";
        /// <summary>
        /// This text is served as setup.exe, and its Length is written as the descriptor's verify
        /// size; the downloaded copy is compared to it.
        /// </summary>
        private const string Installer = "Stand-in installer.";
        /// <summary>
        /// This vendor module is listed both in the plug-in's InstalledSoftware.txt and in the
        /// MODEL-X100 group.
        /// </summary>
        private const string VendorModuleId = "{3C9A7E52-1F4B-4D8E-B6A0-7E2D5C1B9F34}";
        /// <summary>
        /// The temp root holds the served www tree and the service's data folders; it is disposed
        /// last.
        /// </summary>
        private readonly DataFolders m_folders = new DataFolders();
        private readonly HttpListener m_server = new HttpListener();
        private readonly string m_url;
        /// <summary>
        /// This stays null until Start, so Dispose sends no stop to a service that never started.
        /// </summary>
        private ServiceUpdate m_service;

        public ServiceUpdateTests()
        {
            // The service keeps its state in singletons; each test starts from a fresh service state.
            var state = ServiceINI.Instance;
            // The chained assignment sets all five status fields of the singleton to empty text,
            // so no state carries over from an earlier test.
            state.ModeServiceWorking = state.DateLastCheck = state.ServiceStatus = state.ServiceStatusDownload = state.ServiceStartFreezeTime = string.Empty;
            DPHINI.Instance.ListSWNeedUpdate.Clear();
            Directory.CreateDirectory(Path.Combine(m_folders.Root, "www", "common"));
            // Binding port 0 lets the OS choose a free port; the probe is stopped so HttpListener
            // can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            m_url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            m_server.Prefixes.Add(m_url);
            m_server.Start();
            // A background thread does not keep the test process alive after the run.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (m_server.IsListening)
            {
                HttpListenerContext context;
                // GetContext throws once Dispose closes the listener, and returning ends this
                // thread.
                try { context = m_server.GetContext(); } catch (Exception) { return; }
                // The URL path maps onto a file under www; any path with no file gets 404 and an
                // empty body.
                string file = Path.Combine(m_folders.Root, "www", context.Request.Url.AbsolutePath.TrimStart('/'));
                byte[] body = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
                // The status code must be set before the body is written, since the headers go out
                // with the first write.
                context.Response.StatusCode = File.Exists(file) ? 200 : 404;
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        /// <summary>Server data: the dashboard module at serverVersion (and the vendor module of the supported model MODEL-X100
        /// at vendorVersion); settings with the installed version, mode and start delay.</summary>
        private void Prepare(string serverVersion, string automatic, string vendorVersion = null, string freeze = "1")
        {
            // Template: {0} is the file_type ("group" or "file") and {1} is the body content.
            const string head = "<?xml version=\"1.0\" encoding=\"utf-8\"?><root><header><format_version>1.0</format_version><file_type>{0}</file_type></header><body>{1}</body></root>";
            string www = Path.Combine(m_folders.Root, "www");
            // The MODEL-X100 group is listed only when a vendorVersion is given, so the other
            // tests see only "common".
            File.WriteAllText(Path.Combine(www, "top.xml"), string.Format(head, "group", "<group id=\"common\" href=\"common/group.xml\" />" +
                (vendorVersion == null ? string.Empty : "<group id=\"MODEL-X100\" href=\"MODEL-X100/group.xml\" />")));
            if (vendorVersion != null)
            {
                Directory.CreateDirectory(Path.Combine(www, "MODEL-X100"));
                File.WriteAllText(Path.Combine(www, "MODEL-X100", "group.xml"), string.Format(head, "group", "<module id=\"" + VendorModuleId + "\" href=\"tools.xml\" />"));
                // The vendor descriptor declares size 64 and /S; the vendor test expects both
                // copied into the module file as Verify and ExecPar.
                File.WriteAllText(Path.Combine(www, "MODEL-X100", "tools.xml"), string.Format(head, "file", "<file href=\"toolssetup.exe\"><description lang=\"en\">Printer tools</description><version>" +
                    vendorVersion + "</version><verify size=\"64\" /><execution><extract type=\"\" par=\"\" log=\"\" /><exec-command com=\"toolssetup.exe\" par=\"/S\" dir=\"\" /></execution></file>"));
            }
            File.WriteAllText(Path.Combine(www, "common", "group.xml"), string.Format(head, "group", "<module id=\"" + ModuleId + "\" href=\"dashboard.xml\" />"));
            File.WriteAllText(Path.Combine(www, "common", "dashboard.xml"), string.Format(head, "file",
                "<file href=\"setup.exe\"><description lang=\"en\">Dashboard</description><version>" + serverVersion + "</version><verify size=\"" + Installer.Length +
                "\" /><execution><extract type=\"\" par=\"\" log=\"\" /><exec-command com=\"setup.exe\" par=\"/S\" dir=\"\" /></execution></file>"));
            File.WriteAllText(Path.Combine(www, "common", "setup.exe"), Installer);
            // UpdateFileInfo points the service at this server's top.xml. Service_StartFreezeTime
            // takes "freeze" ("0" in the start-delay test). SettingAutomaticallyCheckForUpdate "1"
            // makes the service download with no request.
            File.WriteAllText(BRATEVEXUtility.GetCurrentPathApp("RENTAVEX.ini"),
                "[GENERAL]\r\nAppDataFolder=Printer Hub\r\nModuleID=" + ModuleId + "\r\nUpdateFileInfo=" + m_url + "top.xml\r\n" +
                "DashVersion_UpdateCheckDuration=1\r\nService_StartFreezeTime=" + freeze + "\r\nService_TimeReadINI=1\r\n" +
                "[DEFAULT]\r\nSettingAutomaticallyCheckForUpdate=" + automatic + "\r\n[LATEST_VERSION]\r\nversion=1.0.0.0\r\n");
        }

        private void Start()
        {
            m_service = new ServiceUpdate();
            // OnStart is protected in ServiceBase, so it is reached by reflection with an empty
            // argument array.
            typeof(ServiceUpdate).GetMethod("OnStart", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m_service, new object[] { new string[0] });
        }

        private string ModuleFile
        {
            // Each module file is named after its ID plus ".ini", in the Softwares data folder.
            get { return Path.Combine(m_folders.Data("Softwares"), ModuleId + ".ini"); }
        }

        /// <summary>The downloaded installer that the module file names (a folder per version below RENVELINUpdate).</summary>
        private string Downloaded
        {
            // The stored path uses backslashes. Turning them into '/' makes EndsWith and
            // File.ReadAllText work on this platform.
            get { return Read(ModuleFile, "COMMONSOFTWARE", "PathEXE").Replace('\\', '/'); }
        }

        private string[] DownloadFolders()
        {
            // Every folder named RENVELINUpdate below AllUsers, at any depth; an empty result
            // means nothing was downloaded.
            return Directory.GetDirectories(Path.Combine(m_folders.Root, "AllUsers"), "RENVELINUpdate", SearchOption.AllDirectories);
        }

        private static string Read(string file, string section, string key)
        {
            return BRATEVEXUtility.ReadFileINI(section, key, file);
        }

        private static void WaitFor(Func<bool> done)
        {
            // Polls up to 300 times at 100 ms, about 30 seconds. The final assert fails the test
            // if the condition never became true.
            for (int i = 0; i < 300 && !done(); i++)
            {
                Thread.Sleep(100);
            }
            Assert.True(done());
        }

        /// <summary>The service's first turn has ended (its last log line): the server's list is read and written, and the request file was looked at once.</summary>
        private bool TurnEnded()
        {
            string folder = m_folders.Data("Log");
            // The log folder exists only after the service has logged, so it is checked before
            // listing its files.
            return Directory.Exists(folder) && Array.Exists(Directory.GetFiles(folder), file =>
            {
                // FileShare.ReadWrite lets the file open while the service still holds the log for
                // writing.
                using (var log = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    return log.ReadToEnd().Contains(TELRORIX.LogMessage.SERVICE_UPDATE_CHECK_UPDATE);
                }
            });
        }

        private void Request()
        {
            // Asks for an immediate download of the software listed by name, "Dashboard;".
            File.WriteAllText(m_folders.Data("RENVELINRequest.ini"), "[RENVELIN]\r\nCommand=REQ_DOWNLOAD_SW_NOW\r\nListSWNeedUpdate=Dashboard;\r\n");
        }

        [Fact]
        public void Check_writes_the_newer_module_and_a_request_downloads_it()
        {
            Prepare("2.0.0.0", "0");
            Start();
            WaitFor(TurnEnded);
            Assert.Equal("1.0.0.0", Read(ModuleFile, "COMMONSOFTWARE", "CurrentVersion"));
            Assert.Equal("2.0.0.0", Read(ModuleFile, "COMMONSOFTWARE", "LastestVersion"));
            Assert.Equal(m_url + "common/", Read(ModuleFile, "COMMONSOFTWARE", "Http"));
            // In manual mode the check writes the module file but downloads nothing until a
            // request comes.
            Assert.Empty(DownloadFolders());

            Request();
            WaitFor(() => Read(m_folders.Data("Service.ini"), "GENERAL", "ServiceStatusDownload") == "INSTALLER_DOWNLOAD_FINISH");
            Assert.Equal("INSTALLER_DOWNLOAD_DONE", Read(ModuleFile, "COMMONSOFTWARE", "SoftwareStatusDownLoad"));
            // The installer lands in a folder named after its server version.
            Assert.EndsWith("RENVELINUpdate/2.0.0.0/setup.exe", Downloaded);
            Assert.Equal(Installer, File.ReadAllText(Downloaded));
            // An empty Command shows the service consumed the request.
            Assert.Equal(string.Empty, Read(m_folders.Data("RENVELINRequest.ini"), "RENVELIN", "Command"));
        }

        /// <summary>The vendor plug-in (SW dlls/dlf0s001) answers for its installed module, in the group of the supported model.</summary>
        [Fact]
        public void Check_writes_the_vendor_module_that_the_plug_in_has_older()
        {
            File.WriteAllText(BRATEVEXUtility.GetCurrentPathApp("SW dlls/dlf0s001/InstalledSoftware.txt"), "Installed vendor software\n" + VendorModuleId + "\t1.0.0.0\n");
            Prepare("1.0.0.0", "0", "2.0.0.0");
            Start();
            string module = Path.Combine(m_folders.Data("Softwares"), VendorModuleId + ".ini");
            WaitFor(TurnEnded);
            Assert.Equal("1", Read(module, "COMMONSOFTWARE", "IsVendorInstall"));
            Assert.Equal("1.0.0.0", Read(module, "COMMONSOFTWARE", "CurrentVersion"));
            Assert.Equal("2.0.0.0", Read(module, "COMMONSOFTWARE", "LastestVersion"));
            // Http is the folder of the group that listed the module, here MODEL-X100/.
            Assert.Equal(m_url + "MODEL-X100/", Read(module, "COMMONSOFTWARE", "Http"));
            Assert.Equal("toolssetup.exe", Read(module, "COMMONSOFTWARE", "File"));
            Assert.Equal("64", Read(module, "COMMONSOFTWARE", "Verify"));
            Assert.Equal("/S", Read(module, "COMMONSOFTWARE", "ExecPar"));
            Assert.False(File.Exists(ModuleFile));
        }

        [Fact]
        public void A_start_delay_of_zero_runs_the_first_turn_at_once()
        {
            Prepare("2.0.0.0", "0", freeze: "0");
            Start();
            WaitFor(TurnEnded);
            Assert.Equal("2.0.0.0", Read(ModuleFile, "COMMONSOFTWARE", "LastestVersion"));
        }

        [Fact]
        public void Automatic_mode_downloads_without_a_request()
        {
            // Automatic mode: the service downloads without a request, and Service.ini records
            // ModeServiceWorking "1".
            Prepare("2.0.0.0", "1");
            Start();
            WaitFor(() => Read(m_folders.Data("Service.ini"), "GENERAL", "ServiceStatusDownload") == "INSTALLER_DOWNLOAD_FINISH");
            Assert.Equal("1", Read(m_folders.Data("Service.ini"), "GENERAL", "ModeServiceWorking"));
            Assert.Equal(Installer, File.ReadAllText(Downloaded));
        }

        [Fact]
        public void Nothing_newer_on_the_server_writes_and_downloads_nothing()
        {
            Prepare("1.0.0.0", "0");
            Start();
            // The request is written only after the service reports BUSY.
            WaitFor(() => Read(m_folders.Data("Service.ini"), "GENERAL", "ServiceStatus") == "BUSY");
            Request();
            WaitFor(() => Read(m_folders.Data("Service.ini"), "GENERAL", "ServiceStatusDownload") == "INSTALLER_DOWNLOAD_FINISH");
            Assert.Equal(string.Empty, Read(m_folders.Data("RENVELINRequest.ini"), "RENVELIN", "Command"));
            // With nothing newer, no module file is written and the request downloads nothing.
            Assert.False(File.Exists(ModuleFile));
            Assert.Empty(DownloadFolders());
        }

        public void Dispose()
        {
            if (m_service != null)
            {
                typeof(ServiceUpdate).GetMethod("OnStop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m_service, null);
                // Waiting for STOP keeps the service from writing into the folders while they are
                // being deleted.
                WaitFor(() => Read(m_folders.Data("Service.ini"), "GENERAL", "ServiceStatus") == "STOP");
            }
            // Closing the listener makes GetContext throw, which ends Serve.
            m_server.Close();
            m_folders.Dispose();
        }
    }
}
