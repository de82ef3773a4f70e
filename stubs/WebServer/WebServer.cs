// Stand-in for the program's site (http://www.example.org/) and for YouTube's data services
// (gdata.youtube.com, www.youtube.com/api/timedtext, video.google.com/timedtext), none of which can
// be reached here. A small HTTP/1.1 server on 127.0.0.1 built on TcpListener: the program reaches it
// through http_proxy, so request lines come proxy-style ("GET http://host/path?query HTTP/1.1"); a
// plain "GET /path" is routed by its Host header. One request per connection (Connection: close).
//
// The site is a clip catalogue kept in memory. A clip XML (a serialised YTVideo, root <ytvideo>)
// posted to /ytv/publish is stored with its time and the sender's id_install header; the reply is
// "1:..." when stored, "-1:..." when the same install sent the same clip within half an hour,
// "-2:..." for a noembed clip. POST /update with the header command=get_ytv_langs and the install's
// record (InstallInfo XML) answers "id;lang#id;lang#..." for the clips stored after the record's
// dt_ytv_update. GET /ytv/get?id_video=ID answers the stored XML; POST /ytv/get_bulk with
// "id;id;..." answers the stored XMLs joined with "[#ytv delimiter#]". Any fault in a site request
// answers "-3:message". The clip files in the --site folder are stored at the server's start.
//
// YouTube is served from the --youtube folder: ID.xml is the clip's metadata (an Atom entry, served
// as it is), ID.LANG.xml and ID.LANG.NAME.xml are its timed-text tracks (<transcript>); the track
// list is built from the track files present. Anything unknown gets 404.
//
// Usage: mono WebServer.exe --port 8091 --youtube DIR --site DIR   (runs until killed)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;

namespace MelvoVex.LaMP.Stubs
{
    public class WebServer
    {
        public const string BulkDelimiter = "[#ytv delimiter#]";
        static readonly TimeSpan resendPeriod = TimeSpan.FromMinutes(30);
        static readonly Regex reVideoId = new Regex("^[A-Za-z0-9_-]{11}$");

        readonly string youtubeDir, siteDir;
        readonly object _lock = new object();
        readonly Dictionary<string, Clip> clips = new Dictionary<string, Clip>();
        readonly List<Clip> sends = new List<Clip>();
        TcpListener listener;
        Thread acceptThread;

        public int Port { get; private set; }

        class Clip
        {
            public string id_video, video_lang, xml, id_install;
            public bool noembed;
            public DateTime time;
        }

        class Request
        {
            public string method, url, host, path;
            public Dictionary<string, string> query = new Dictionary<string, string>();
            public Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public string body = "";

            public string Query(string name)
            {
                string v;
                return query.TryGetValue(name, out v) ? v : "";
            }
            public string Header(string name)
            {
                string v;
                return headers.TryGetValue(name, out v) ? v : "";
            }
        }

        public WebServer(string youtubeDir, string siteDir)
        {
            this.youtubeDir = youtubeDir;
            this.siteDir = siteDir;
        }

        public static void Main(string[] args)
        {
            int port = 8091;
            string youtube = "youtube", site = "site";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--youtube") youtube = args[i + 1];
                else if (args[i] == "--site") site = args[i + 1];
                else { Console.Error.WriteLine("Usage: WebServer.exe --port 8091 --youtube DIR --site DIR"); return; }
            }
            WebServer server = new WebServer(youtube, site);
            server.Start(port);
            Console.WriteLine("Listening on 127.0.0.1:" + server.Port + " (use http_proxy=http://127.0.0.1:" + server.Port + ")");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Stores the --site folder's clips and listens on 127.0.0.1:port (0 picks a free port, see Port).
        /// </summary>
        public void Start(int port)
        {
            DateTime now = DateTime.UtcNow;
            if (Directory.Exists(siteDir))
                foreach (string path in Directory.GetFiles(siteDir, "*.xml"))
                {
                    Clip clip = ParseClip(File.ReadAllText(path, Encoding.UTF8));
                    if (clip == null) { Console.Error.WriteLine("Not a clip: " + path); continue; }
                    clip.time = now;
                    clip.id_install = "";
                    clips[clip.id_video] = clip;
                }
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            acceptThread = new Thread(AcceptLoop) { IsBackground = true };
            acceptThread.Start();
        }

        public void Stop()
        {
            listener.Stop();
            acceptThread.Join();
        }

        void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; } // stopped
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream ns = client.GetStream();
                    ns.ReadTimeout = 15000;
                    Request req = ReadRequest(ns);
                    if (req == null) return;
                    int status = 200;
                    string body = Route(req, ref status);
                    byte[] data = Encoding.UTF8.GetBytes(body);
                    Console.WriteLine("{0} {1} -> {2} ({3} bytes)", req.method, req.url, status, data.Length);
                    string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\n"
                        + "Content-Type: text/xml; charset=utf-8\r\nContent-Length: " + data.Length + "\r\nConnection: close\r\n\r\n";
                    byte[] headData = Encoding.ASCII.GetBytes(head);
                    ns.Write(headData, 0, headData.Length);
                    ns.Write(data, 0, data.Length);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("Request failed: " + ex.Message);
                }
            }
        }

        static Request ReadRequest(NetworkStream ns)
        {
            var head = new List<byte>();
            // Bodies are read only by Content-Length. HTTP/1.1 servers must accept a chunked body
            // (Transfer-Encoding: chunked), but this stub leaves it unread, and such a request
            // gets an empty body.
            while (head.Count < 4 || head[head.Count - 4] != '\r' || head[head.Count - 3] != '\n' || head[head.Count - 2] != '\r' || head[head.Count - 1] != '\n')
            {
                int b = ns.ReadByte();
                if (b < 0) return null;
                head.Add((byte)b);
            }
            string[] lines = Encoding.ASCII.GetString(head.ToArray()).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            string[] first = lines[0].Split(' ');
            Request req = new Request { method = first[0] };
            for (int i = 1; i < lines.Length; i++)
            {
                int colon = lines[i].IndexOf(':');
                if (colon > 0) req.headers[lines[i].Substring(0, colon).Trim()] = lines[i].Substring(colon + 1).Trim();
            }
            // Proxy-style "http://host/path?query", else "/path?query" with the Host header.
            Uri uri = first[1].StartsWith("http://", StringComparison.OrdinalIgnoreCase)
                ? new Uri(first[1]) : new Uri("http://" + req.Header("Host") + first[1]);
            req.url = uri.ToString();
            req.host = uri.Host.ToLowerInvariant();
            req.path = uri.AbsolutePath;
            foreach (string pair in uri.Query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string name = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? "" : pair.Substring(eq + 1);
                req.query[Uri.UnescapeDataString(name.Replace('+', ' '))] = Uri.UnescapeDataString(value.Replace('+', ' '));
            }
            if (req.Header("Expect").Equals("100-continue", StringComparison.OrdinalIgnoreCase))
            {
                byte[] cont = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                ns.Write(cont, 0, cont.Length);
            }
            int length;
            if (int.TryParse(req.Header("Content-Length"), out length) && length > 0)
            {
                byte[] body = new byte[length];
                int read = 0;
                while (read < length)
                {
                    int n = ns.Read(body, read, length - read);
                    if (n <= 0) break;
                    read += n;
                }
                req.body = Encoding.UTF8.GetString(body, 0, read).TrimStart('\uFEFF');
            }
            return req;
        }

        string Route(Request req, ref int status)
        {
            // Routes match the exact method, so a HEAD request gets 404 here. HTTP/1.1 requires
            // general-purpose servers to answer HEAD the way they answer GET, only without the
            // body.
            string where = req.method + " " + req.host + req.path;
            string answer = null;
            if (req.host == "www.example.org")
                answer = Site(req, where);
            else if (where.StartsWith("GET gdata.youtube.com/feeds/api/videos/"))
                answer = YouTubeFile(req.path.Substring("/feeds/api/videos/".Length), "");
            else if (where == "GET www.youtube.com/api/timedtext" && req.Query("type") == "list")
                answer = TrackList(req.Query("v"));
            else if (where == "GET video.google.com/timedtext" && req.Query("type") == "track")
                answer = YouTubeFile(req.Query("v"), "." + req.Query("lang") + (req.Query("name").Length > 0 ? "." + req.Query("name") : ""));
            if (answer == null)
            {
                status = 404;
                return "Not found";
            }
            return answer;
        }

        // ----------------------------------------------------------------- the site

        string Site(Request req, string where)
        {
            string id_install = req.Header("id_install");
            if (where == "POST www.example.org/update")
                return id_install.Length == 0 ? "-3:no id_install" : Update(req.Header("command"), req.body);
            if (where == "GET www.example.org/ytv/get")
            {
                lock (_lock)
                {
                    Clip clip;
                    return clips.TryGetValue(req.Query("id_video"), out clip) ? clip.xml : "-3:unknown clip " + req.Query("id_video");
                }
            }
            if (where == "POST www.example.org/ytv/get_bulk")
            {
                var found = new List<string>();
                lock (_lock)
                    foreach (string id in req.body.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        Clip clip;
                        if (clips.TryGetValue(id.Trim(), out clip)) found.Add(clip.xml);
                    }
                return string.Join(BulkDelimiter, found.ToArray());
            }
            if (where == "POST www.example.org/ytv/publish")
                return id_install.Length == 0 ? "-3:no id_install" : Publish(id_install, req.body);
            return null;
        }

        string Update(string command, string installXml)
        {
            if (command != "get_ytv_langs")
                return "-3:unknown command " + command;
            DateTime since;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(installXml);
                since = XmlConvert.ToDateTime(doc.SelectSingleNode("/InstallInfo/dt_ytv_update").InnerText, XmlDateTimeSerializationMode.Utc);
            }
            catch (Exception ex)
            {
                return "-3:install record not readable: " + ex.Message;
            }
            var fresh = new List<Clip>();
            lock (_lock)
                foreach (Clip clip in clips.Values)
                    if (clip.time > since) fresh.Add(clip);
            fresh.Sort((a, b) => a.time.CompareTo(b.time));
            StringBuilder sb = new StringBuilder();
            foreach (Clip clip in fresh)
                sb.Append(clip.id_video).Append(';').Append(clip.video_lang).Append('#');
            return sb.ToString();
        }

        string Publish(string id_install, string xml)
        {
            Clip clip = ParseClip(xml);
            if (clip == null)
                return "-3:clip XML not readable";
            if (clip.noembed)
                return "-2:the clip may not be embedded";
            DateTime now = DateTime.UtcNow;
            lock (_lock)
            {
                foreach (Clip sent in sends)
                    if (sent.id_install == id_install && sent.id_video == clip.id_video && now - sent.time < resendPeriod)
                        return "-1:sent already";
                clip.time = now;
                clip.id_install = id_install;
                sends.Add(clip);
                clips[clip.id_video] = clip;
            }
            return "1:stored";
        }

        static Clip ParseClip(string xml)
        {
            try
            {
                xml = xml.Trim();
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml);
                XmlNode id = doc.SelectSingleNode("/ytvideo/id_video");
                if (id == null || !reVideoId.IsMatch(id.InnerText)) return null;
                XmlNode lang = doc.SelectSingleNode("/ytvideo/video_lang");
                XmlNode noembed = doc.SelectSingleNode("/ytvideo/noembed");
                return new Clip
                {
                    id_video = id.InnerText,
                    video_lang = lang == null ? "" : lang.InnerText,
                    noembed = noembed != null && noembed.InnerText == "true",
                    xml = xml
                };
            }
            catch (XmlException)
            {
                return null;
            }
        }

        // ----------------------------------------------------------------- YouTube

        /// <summary>
        /// The file ID+suffix+".xml" of the --youtube folder, or null.
        /// </summary>
        string YouTubeFile(string id_video, string suffix)
        {
            string name = id_video + suffix + ".xml";
            string path = Path.Combine(youtubeDir, name);
            if (!reVideoId.IsMatch(id_video) || Path.GetFileName(name) != name || !File.Exists(path))
                return null;
            return File.ReadAllText(path, Encoding.UTF8);
        }

        string TrackList(string id_video)
        {
            if (YouTubeFile(id_video, "") == null)
                return null;
            StringBuilder sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\" ?><transcript_list docid=\"" + id_video + "\">");
            string[] files = Directory.GetFiles(youtubeDir, id_video + ".*.xml");
            Array.Sort(files, StringComparer.Ordinal);
            int n = 0;
            foreach (string file in files)
            {
                // ID.LANG.xml or ID.LANG.NAME.xml
                if (Path.GetFileName(file) == id_video + ".xml") continue;
                string sub = Path.GetFileNameWithoutExtension(file).Substring(id_video.Length + 1);
                int dot = sub.IndexOf('.');
                string lang = dot < 0 ? sub : sub.Substring(0, dot);
                string name = dot < 0 ? "" : sub.Substring(dot + 1);
                string original = lang;
                try { original = new CultureInfo(lang).NativeName; } catch (Exception) { }
                // lang_translated repeats the native name here. YouTube's track list gives in that
                // attribute the language's name in the viewer's language, for example German
                // rather than Deutsch for de in English.
                sb.AppendFormat("<track id=\"{0}\" name=\"{1}\" lang_code=\"{2}\" lang_original=\"{3}\" lang_translated=\"{3}\"/>",
                    n++, SecurityElement.Escape(name), SecurityElement.Escape(lang), SecurityElement.Escape(original));
            }
            return sb.Append("</transcript_list>").ToString();
        }
    }
}
