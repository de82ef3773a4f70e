using System;
using System.IO;
using System.Net;
using MelvoVex.LaMP.Stubs;

namespace MelvoVex.LaMP.Tests
{
    /// <summary>
    /// The site and YouTube stand-in (stubs/WebServer) on a free loopback port, serving stubs/data;
    /// every WebRequest goes to it through the default proxy while the fixture lives.
    /// </summary>
    public class SiteServer : IDisposable
    {
        readonly WebServer server;
        readonly IWebProxy oldProxy = WebRequest.DefaultWebProxy;

        public SiteServer()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Player.slnx")))
                dir = Path.GetDirectoryName(dir);
            string data = Path.Combine(dir, "stubs", "data");
            server = new WebServer(Path.Combine(data, "youtube"), Path.Combine(data, "site"));
            server.Start(0);
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + server.Port);
        }

        public void Dispose()
        {
            WebRequest.DefaultWebProxy = oldProxy;
            server.Stop();
        }
    }
}
