using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// The cloud stand-in (stubs/CloudDocumentService, linked beside the test as cloud_service.py) on a free port of
    /// 127.0.0.1 with one account, and the shipped setting.ini of the cloud connector (beside BRIVANIA.dll) pointed at
    /// it. Made before the connector is loaded, which reads its settings once.
    /// </summary>
    public class CloudService : IDisposable
    {
        public const string User = "scanner@example.com";
        public const string Password = "secret1";
        public const string ServiceId = "storage1";

        private readonly Process _server;

        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "cloud-" + Guid.NewGuid().ToString("N"));

        public string BaseUrl { get; }

        /// <summary>
        /// For the connector beside the test.
        /// </summary>
        public CloudService()
            : this(Path.GetDirectoryName(typeof(CloudService).Assembly.Location))
        {
        }

        protected CloudService(string connectorFolder)
        {
            Directory.CreateDirectory(Folder);
            string data = Path.Combine(Folder, "accounts.json");
            File.WriteAllText(data, "{\"accounts\":[{\"user\":\"" + User + "\",\"password\":\"" + Password + "\",\"services\":[{\"id\":\"" + ServiceId
                + "\",\"name\":\"Document storage\",\"containers\":{\"scans\":\"Scans\"}}]}]}");

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string script = Path.Combine(Path.GetDirectoryName(typeof(CloudService).Assembly.Location), "cloud_service.py");
            _server = Process.Start(new ProcessStartInfo("python3", string.Format("\"{0}\" --port {1} --data \"{2}\"", script, port, data))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            Assert.StartsWith("listening", _server.StandardOutput.ReadLine());
            BaseUrl = "http://127.0.0.1:" + port;

            string settings = Path.Combine(connectorFolder, "setting.ini");
            File.WriteAllText(settings, Regex.Replace(File.ReadAllText(settings), @"http://127\.0\.0\.1:\d+", BaseUrl));
        }

        /// <summary>
        /// Writes the user settings file that the connector and the dashboard share (UserSetting.xml in the per-user
        /// "Printer Hub" folder; the coding stand-in keeps it as it is) with the account: as the connector's login
        /// dialog keeps it with "keep me signed in" (remembered), else as the signed-in dashboard leaves it.
        /// </summary>
        public static void StoreAccount(bool remembered)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Printer Hub");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "UserSetting.xml"), remembered
                ? "<Dash.Properties.Settings><LogonUserName>" + User + "</LogonUserName><LogonPassword>" + Password + "</LogonPassword><RememberLogon>1</RememberLogon></Dash.Properties.Settings>"
                : "<Dash.Properties.Settings><Islogged>1</Islogged><UserName>" + User + "</UserName><Password>" + Password + "</Password></Dash.Properties.Settings>");
        }

        /// <summary>
        /// A running program named as the dashboard (RENTAVEX): this machine's sleep under that name. Kill it when done.
        /// </summary>
        public Process StartDashboard()
        {
            string program = Path.Combine(Folder, "RENTAVEX");
            File.Copy("/bin/sleep", program, true);
            return Process.Start(new ProcessStartInfo(program, "60") { UseShellExecute = false });
        }

        /// <summary>
        /// A GET of the service as the account, for reading what it holds.
        /// </summary>
        public string Get(string pathAndQuery)
        {
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(User + ":" + Password));
                return client.DownloadString(BaseUrl + pathAndQuery);
            }
        }

        public void Dispose()
        {
            _server.Kill();
            _server.Dispose();
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }
}
