// Stands in for UnityEngine.WWW: a real HTTP GET (HttpClient) run in the background, or a local
// file for a file:// url; a coroutine that yields it resumes once the reply (or the error) is in.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();

        volatile bool done;
        byte[] data;

        public string url { get; private set; }
        public string error { get; private set; }
        public bool isDone => done;
        public float progress => done ? 1f : 0f;
        public override bool keepWaiting => !done;
        public byte[] bytes => data;

        public Texture2D texture
        {
            get
            {
                Texture2D tex = new Texture2D(2, 2);
                if (data != null) tex.LoadImage(data);
                return tex;
            }
        }

        public WWW(string url)
        {
            this.url = url;
            Task.Run(async () =>
            {
                try
                {
                    if (url.StartsWith("file://"))
                    {
                        data = System.IO.File.ReadAllBytes(url.Substring("file://".Length));
                        done = true;
                        return;
                    }
                    HttpResponseMessage reply = await client.GetAsync(url);
                    if (!reply.IsSuccessStatusCode) error = (int)reply.StatusCode + " " + reply.ReasonPhrase;
                    data = await reply.Content.ReadAsByteArrayAsync();
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
                done = true;
            });
        }

        public void Dispose() { }
    }
}
