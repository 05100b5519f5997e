// Stand-in for the update web server (stand-in only): serves the version list AppVersion.xml and the
// asset bundles under {root}/NorlaRioArcadeRes3/, and app packages under {root}/package/, over HTTP
// on 127.0.0.1 under /download/ (it can share the web server's port) with range requests as the client's DownloadThread sends them. The list starts as
// the one shipped in Resources/AppVersion.xml and is kept in memory (the client's own
// VersionManager), so a test can raise a version; a bundle's bytes are placeholder bytes made from
// its name and version (the stand-in bundle loader ignores them).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using AssetsManager;

namespace Server
{
    public sealed class DownloadServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly VersionManager Versions;
        /// <summary>The paths asked for, in order (after the resource root).</summary>
        public readonly List<string> Requests = new List<string>();
        public int Port { get; }
        public int PackageSize = 512 * 1024;

        /// <summary>The download root the client's settings point at.</summary>
        public string Root => "http://127.0.0.1:" + Port + "/download/";

        public DownloadServer(int port = 0)
        {
            Port = port != 0 ? port : FreePort();
            Versions = HNXmlHelper.ReadXML<VersionManager>(Path.Combine(AppContext.BaseDirectory, "Resources", "AppVersion.xml"));
            Versions.Init();
            listener.Prefixes.Add(Root);
        }

        static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public DownloadServer Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "DownloadServer" }.Start();
            Console.WriteLine("download server on " + Root);
            return this;
        }

        public void Dispose()
        {
            if (listener.IsListening) listener.Stop();
            listener.Close();
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            try
            {
                string path = ctx.Request.Url.AbsolutePath.Replace("//", "/");
                byte[] body = Find(path);
                if (body is null) { ctx.Response.StatusCode = 404; ctx.Response.Close(); return; }
                long from = 0;
                string range = ctx.Request.Headers["Range"];
                if (range is not null && range.StartsWith("bytes=") && long.TryParse(range.Substring(6).TrimEnd('-'), out from) && from < body.Length)
                {
                    ctx.Response.StatusCode = 206;
                    ctx.Response.AddHeader("Content-Range", "bytes " + from + "-" + (body.Length - 1) + "/" + body.Length);
                }
                else from = 0;
                ctx.Response.ContentType = "application/octet-stream";
                ctx.Response.ContentLength64 = body.Length - from;
                ctx.Response.OutputStream.Write(body, (int)from, (int)(body.Length - from));
                ctx.Response.Close();
            }
            catch (Exception e) { Console.WriteLine("download server: " + e.Message); try { ctx.Response.Abort(); } catch (Exception) { } }
        }

        byte[] Find(string path)
        {
            int res = path.IndexOf(AssetManager.kAssetBundlesPath);
            if (res >= 0)
            {
                string name = path.Substring(res + AssetManager.kAssetBundlesPath.Length);
                lock (Requests) Requests.Add(name);
                if (name == AssetManager.AppVersion) return VersionList();
                int slash = name.IndexOf('/');
                if (slash < 0) return null;
                string bundle = name.Substring(slash + 1);
                double version = Versions.GetBundleVersion(bundle);
                return version > 0 ? Placeholder("bundle " + bundle + " " + version, 4096) : null;
            }
            int package = path.IndexOf("/package/");
            if (package < 0) return null;
            lock (Requests) Requests.Add(path.Substring(package + 1));
            return Placeholder("package " + path.Substring(package + 9), PackageSize);
        }

        byte[] VersionList()
        {
            StringWriter writer = new StringWriter();
            lock (Versions) new XmlSerializer(typeof(VersionManager)).Serialize(writer, Versions);
            return Encoding.UTF8.GetBytes(writer.ToString());
        }

        static byte[] Placeholder(string text, int size)
        {
            byte[] head = Encoding.UTF8.GetBytes(text + "\n");
            byte[] data = new byte[Math.Max(size, head.Length)];
            Array.Copy(head, data, head.Length);
            return data;
        }
    }
}
