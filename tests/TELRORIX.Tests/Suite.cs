/*
 * Shared fixture for the "TELRORIX" collection: xUnit creates one Suite before the collection's
 * tests and disposes it after them. The constructor points ALLUSERSPROFILE and XDG_DATA_HOME into
 * a fresh temp root. It starts LocalServer on the stubs/UpdateServer folder, found by walking up
 * from the base directory, and writes and loads RENTAVEX.ini. Parallel runs are disabled for the
 * whole assembly, because tests share environment variables, the settings file and singletons.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TELRORIX.Common;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TELRORIX.Tests
{
    /// <summary>
    /// What every test shares, as the programs set it up: data folders of its own, the update server stub
    /// (stubs/UpdateServer) served on 127.0.0.1, and RENTAVEX.ini beside the program naming that server.
    /// </summary>
    public sealed class Suite : IDisposable
    {
        /// <summary>
        /// This is the same ID written into RENTAVEX.ini and used by SettingsTests for its module
        /// file.
        /// </summary>
        public const string ModuleId = "{6D1F0C2A-5B7E-4C1D-9A3E-2F8B4C6D0E11}";
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so each run gets its own root.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "telrorix-tests-" + Guid.NewGuid().ToString("N"));
        public readonly LocalServer Server;

        public Suite()
        {
            // Both variables are set before the server starts and the settings load, so later
            // data-folder paths fall under Root.
            Environment.SetEnvironmentVariable("ALLUSERSPROFILE", Path.Combine(Root, "AllUsers"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "User"));
            Server = new LocalServer(FindStubs());
            WriteSettings(Server.Url + "top.xml", "1.0.0.0");
        }

        /// <summary>Writes the settings file beside the program and loads it as the programs do.</summary>
        public void WriteSettings(string updateFileInfo, string version)
        {
            File.WriteAllText(BRATEVEXUtility.GetCurrentPathApp("RENTAVEX.ini"),
                "[GENERAL]\r\nAppDataFolder=Printer Hub\r\nModuleID=" + ModuleId + "\r\nUpdateFileInfo=" + updateFileInfo +
                "\r\nDownloadTimeout=10\r\n[LATEST_VERSION]\r\nversion=" + version + "\r\n");
            // The fixture fails at once if the programs' own loader rejects the written file.
            Assert.True(new InitSetting().GetAppConfig());
        }

        private static string FindStubs()
        {
            // Climbs one parent at a time until the root's Parent is null; if no folder matches,
            // it throws.
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string stubs = Path.Combine(dir.FullName, "stubs", "UpdateServer");
                if (Directory.Exists(stubs))
                {
                    return stubs;
                }
            }
            throw new DirectoryNotFoundException("stubs/UpdateServer");
        }

        public void Dispose()
        {
            Server.Dispose();
            // Removes the settings file written beside the program, so it does not outlive the
            // run.
            File.Delete(BRATEVEXUtility.GetCurrentPathApp("RENTAVEX.ini"));
            // An IOException, such as from a file still in use, leaves the temp root behind
            // instead of failing the run.
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }

    /// <summary>
    /// This name ties classes marked [Collection("TELRORIX")] to the shared Suite.
    /// </summary>
    [CollectionDefinition("TELRORIX")]
    public class SuiteCollection : ICollectionFixture<Suite>
    {
    }

    /// <summary>
    /// Plain HTTP server on 127.0.0.1 and a free port: serves the files of a folder, answers "/broken.xml" with
    /// malformed XML and "/proxy/..." with 407 (proxy sign-in asked).
    /// </summary>
    public sealed class LocalServer : IDisposable
    {
        private readonly HttpListener m_listener = new HttpListener();
        private readonly string m_folder;

        public readonly string Url;

        public LocalServer(string folder)
        {
            m_folder = folder;
            // The URL ends in "/", which HttpListener prefixes need.
            Url = "http://127.0.0.1:" + FreePort() + "/";
            m_listener.Prefixes.Add(Url);
            m_listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public static int FreePort()
        {
            // Port 0 lets the OS pick a free port. The probe is stopped before HttpListener binds
            // it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private void Serve()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext context;
                // GetContext throws after Dispose closes the listener, and returning ends the
                // thread.
                try { context = m_listener.GetContext(); } catch (Exception) { return; }
                string path = context.Request.Url.AbsolutePath;
                string file = Path.Combine(m_folder, path.TrimStart('/'));
                byte[] body = new byte[0];
                if (path.StartsWith("/proxy/"))
                    context.Response.StatusCode = 407;
                else if (path == "/broken.xml")
                    body = System.Text.Encoding.UTF8.GetBytes("<root><header><file_type>group");
                else if (File.Exists(file))
                    body = File.ReadAllBytes(file);
                else
                    context.Response.StatusCode = 404;
                // Error answers send an empty body with length 0.
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            // Closing the listener stops accepting and makes Serve return.
            m_listener.Close();
        }
    }
}
