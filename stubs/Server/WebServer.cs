// Stand-in only: the web server under WebConfig.WebRootAddress, for the web API paths:
// public/auditconfig.ashx (POST action=GetConfigByKey | GetServiceInfo | GetShareInfo), answered
// as JSON from the feature switches and service parameters below (a plain set: every feature open,
// a service phone, SMS and mail, a share link and text); public/BaseInfo.ashx (POST
// action=SaveAudio keeps a voice message and answers its id, GetAudio gives it back); the hall
// windows' paths are in WebServices.cs. Parameters come from the query string or the posted form.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace Server
{
    public partial class WebServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        /// <summary>Feature switches by FeatureType name (AttrKey -> AdrOpen): every feature open.</summary>
        public readonly Dictionary<string, bool> Features = Enum.GetNames(typeof(ClientPlat.FeatureType)).Where(n => n != "None").ToDictionary(n => n, n => true);
        /// <summary>Service and share parameters (ParaName -> ParaValue).</summary>
        public readonly Dictionary<string, string> ServiceInfo = new Dictionary<string, string>
            { ["CustomTel"] = "4008001234", ["CustomSms"] = "4008001", ["CustomEmail"] = "service@127.0.0.1" };
        public readonly Dictionary<string, string> ShareInfo = new Dictionary<string, string>
            { ["ShareUrl"] = "http://127.0.0.1/share", ["ShareContent"] = "一起来玩" };
        /// <summary>The voice messages kept by SaveAudio: id -> (user id, the audio as base64).</summary>
        public readonly Dictionary<int, (string UserID, string Audio)> Voices = new Dictionary<int, (string, string)>();

        public int Port { get; }

        /// <summary>Port 0 takes a free port.</summary>
        public WebServer(int port)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            try
            {
                while (true) Answer(listener.GetContext());
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException) { }
        }

        void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath.TrimStart('/').ToLowerInvariant();
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            Dictionary<string, string> form = body.Split('&', StringSplitOptions.RemoveEmptyEntries)
                .Select(kv => kv.Split('=', 2)).ToDictionary(kv => WebUtility.UrlDecode(kv[0]), kv => kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "", StringComparer.OrdinalIgnoreCase);
            foreach (string key in context.Request.QueryString.AllKeys)
                if (key != null && !form.ContainsKey(key)) form[key] = context.Request.QueryString[key];
            string reply = null;
            byte[] image = null;
            if (path == "public/baseinfo.ashx" && form.GetValueOrDefault("action") is "SaveAudio" or "GetAudio")
            {
                lock (Voices) reply = Voice(form);
            }
            else
            if (path == "public/auditconfig.ashx")
            {
                lock (Features)
                {
                    switch (form.GetValueOrDefault("action"))
                    {
                        case "GetConfigByKey": reply = Json(Features.Select(f => new { AttrKey = f.Key, AdrOpen = f.Value })); break;
                        case "GetServiceInfo": reply = Json(ServiceInfo.Select(p => new { ParaName = p.Key, ParaValue = p.Value })); break;
                        case "GetShareInfo": reply = Json(ShareInfo.Select(p => new { ParaName = p.Key, ParaValue = p.Value })); break;
                    }
                }
            }
            else if (path.StartsWith("image/")) lock (Images) Images.TryGetValue(path.Substring(6), out image);
            else reply = Service(path, form);
            byte[] bytes = image ?? Encoding.UTF8.GetBytes(reply ?? "");
            context.Response.StatusCode = reply == null && image == null ? 404 : 200;
            context.Response.ContentType = image != null ? "image/png" : "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>SaveAudio answers {"info":[{"id","userid"}]}, GetAudio {"info":[{"ID","UserID","Audio"}]}; a failure has a "status".</summary>
        string Voice(Dictionary<string, string> form)
        {
            switch (form.GetValueOrDefault("action"))
            {
                case "SaveAudio":
                    // The client escapes '+' in the base64 text itself (as %2B) before the form encoding.
                    string audio = form.GetValueOrDefault("audio", "").Replace("%2B", "+");
                    if (audio.Length == 0) return JsonSerializer.Serialize(new { status = 0 });
                    int id = Voices.Count + 1;
                    Voices[id] = (form.GetValueOrDefault("userid"), audio);
                    return JsonSerializer.Serialize(new { info = new[] { new { id, userid = Voices[id].UserID } } });
                case "GetAudio":
                    if (!int.TryParse(form.GetValueOrDefault("id"), out int voice) || !Voices.ContainsKey(voice)) return JsonSerializer.Serialize(new { status = 0 });
                    return JsonSerializer.Serialize(new { info = new[] { new { ID = voice, UserID = Voices[voice].UserID, Audio = Voices[voice].Audio } } });
            }
            return null;
        }

        static string Json(IEnumerable<object> content)
        {
            return JsonSerializer.Serialize(new { result = 1, content = content.ToList() });
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
