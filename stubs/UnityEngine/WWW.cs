// Stand-in for Unity's WWW: a real HTTP GET through HttpClient (which honours http_proxy). The host's
// frames run faster than real time, so the request is finished before the constructor returns.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        readonly Task task;
        byte[] data;
        string err;
        Texture2D tex;

        public string url { get; }

        public WWW(string url)
        {
            this.url = url;
            task = Task.Run(async () =>
            {
                try
                {
                    using HttpResponseMessage r = await client.GetAsync(url).ConfigureAwait(false);
                    data = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
                catch (Exception e)
                {
                    data = Array.Empty<byte>();
                    err = e is TaskCanceledException ? "Request timeout" : e.GetBaseException().Message;
                }
            });
            task.Wait();
        }

        public bool isDone => task.IsCompleted;
        public override bool keepWaiting => !isDone;
        public float progress => isDone ? 1f : 0f;
        public string error => isDone ? err : null;
        public byte[] bytes => isDone ? data : Array.Empty<byte>();
        public int bytesDownloaded => bytes.Length;

        public string text
        {
            get
            {
                if (!isDone || data == null) return "";
                string s = Encoding.UTF8.GetString(data);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        // The downloaded image's size (8x8 when the data is no PNG/JPEG/GIF, as Unity's error texture).
        public Texture2D texture
        {
            get
            {
                if (tex != null || !isDone) return tex ?? new Texture2D(8, 8);
                tex = new Texture2D(8, 8) { name = url };
                tex.LoadImage(data);
                return tex;
            }
        }

        public void LoadImageIntoTexture(Texture2D texture)
        {
            if (isDone && texture != null) texture.LoadImage(data);
        }

        public void Dispose() { }
    }
}
