using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BRIVANIA.Common;
using EvdaRel.Common;
using EvdaRel.Model.SbmCommon;
using Xunit;

namespace BRIVANIA.Tests
{
    /// <summary>
    /// One cloud stand-in (stubs/CloudDocumentService) on a free port of 127.0.0.1 with one account, the
    /// plug-in's setting.ini pointed at it, the data folders under a temp folder, and the host's SbmService
    /// loaded the program's way.
    /// </summary>
    public sealed class CloudFixture : IDisposable
    {
        public const string User = "scanner@example.com";
        public const string Password = "secret1";
        public const string ServiceId = "storage1";

        private readonly Process _server;

        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "brivania-" + Guid.NewGuid().ToString("N"));

        public string BaseUrl { get; }

        public CloudFixture()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Folder);
            string data = Path.Combine(Folder, "accounts.json");
            File.WriteAllText(data, "{\"accounts\":[{\"user\":\"" + User + "\",\"password\":\"" + Password + "\",\"services\":[{\"id\":\"" + ServiceId
                + "\",\"name\":\"Document storage\",\"containers\":{\"scans\":\"Scans\"}}]}]}");

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string bin = Path.GetDirectoryName(typeof(CloudFixture).Assembly.Location);
            _server = Process.Start(new ProcessStartInfo("python3", string.Format("\"{0}\" --port {1} --data \"{2}\"", Path.Combine(bin, "cloud_service.py"), port, data))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            Assert.StartsWith("listening", _server.StandardOutput.ReadLine());
            BaseUrl = "http://127.0.0.1:" + port;

            File.WriteAllText(Path.Combine(bin, Constants.APP_SETTINGS_FILE), "[General]\nCYMEREL_Link=" + BaseUrl + "\nOCRProcess=" + BaseUrl + "/processor/ocr\n");
            Suite.Tests.WpfShells.Install(Folder);
            Assert.NotNull(SbmService.Current);
        }

        /// <summary>
        /// Stores the account that the plug-in signs in with (remember-me on), as its login dialog does.
        /// </summary>
        public void Remember(string password)
        {
            new InitSetting().InitUserSettings();
            UserSettings.RememberPassword(User, password, true);
        }

        public bool SignIn(string password)
        {
            Remember(password);
            return TaskHelper.RunSync(SbmService.Current.LoginAsync(CancellationToken.None), CancellationToken.None);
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

    [CollectionDefinition("Cloud")]
    public class CloudCollection : ICollectionFixture<CloudFixture>
    {
    }
}
