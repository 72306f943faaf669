using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using RENTAVEX.Common;
using RENTAVEX.View;
using Xunit;

namespace RENTAVEX.Tests
{
    /// <summary>
    /// The main page's proxy check (ProxyFactory.CheckByPassedProxy): a proxy on 127.0.0.1 that asks
    /// for credentials, one that lets the request through, and none at all, read as the screens read
    /// the status. Only the proxy on 127.0.0.1 is contacted: it answers for the (unresolvable) servers.
    /// </summary>
    public class ProxyTests : IDisposable
    {
        private readonly IWebProxy _systemProxy = WebRequest.DefaultWebProxy;
        private readonly global::Suite.Tests.DataFolders _folders = new global::Suite.Tests.DataFolders();

        public void Dispose()
        {
            WebRequest.DefaultWebProxy = _systemProxy;
            _folders.Dispose();
        }

        /// <summary>A proxy on 127.0.0.1 that answers every request with the given status line.</summary>
        private static string StartProxy(string statusLine)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (var reader = new StreamReader(client.GetStream(), Encoding.ASCII))
                {
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 " + statusLine + "\r\nProxy-Authenticate: Basic realm=\"office\"\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                    client.GetStream().Write(answer, 0, answer.Length);
                }
                listener.Stop();
            });
            return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        [Fact]
        public void ProxyAskingForCredentialsShowsTheProxyPrompt()
        {
            WebRequest.DefaultWebProxy = new WebProxy(StartProxy("407 Proxy Authentication Required"));

            TELRORIX.SERVERSTATUS status = new ProxyFactory().CheckByPassedProxy("http://update.invalid/top.xml", "http://hub.invalid/");

            Assert.Equal(TELRORIX.SERVERSTATUS.CAN_NOT_ACCESS_BECAUSE_PROXY, status);
            Assert.True(Utility.requestFromCYMEREL);
        }

        [Fact]
        public void ProxyLettingThroughAndNoProxyNeedNoPrompt()
        {
            WebRequest.DefaultWebProxy = new WebProxy(StartProxy("200 OK"));
            TELRORIX.SERVERSTATUS status = new ProxyFactory().CheckProxyFromServer("http://hub.invalid/");
            Assert.Equal(TELRORIX.SERVERSTATUS.PROXY_FOUND, status);

            WebRequest.DefaultWebProxy = new WebProxy();
            Assert.Equal(TELRORIX.SERVERSTATUS.NORMAL, new ProxyFactory().CheckProxyFromServer("http://hub.invalid/"));
        }
    }
}
