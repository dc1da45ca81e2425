// Stand-in for Unity's WWW: a real HTTP GET through HttpClient (which honours http_proxy). The host's
// frames run faster than real time, so the request is finished before the constructor returns.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        readonly string url;
        readonly byte[] data = Array.Empty<byte>();
        readonly string err;
        Texture2D tex;

        public WWW(string url)
        {
            this.url = url;
            try
            {
                using HttpResponseMessage r = client.GetAsync(url).GetAwaiter().GetResult();
                data = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (Exception e)
            {
                err = e is TaskCanceledException ? "Request timeout" : e.GetBaseException().Message;
            }
        }

        public bool isDone => true;
        public override bool keepWaiting => false;
        public string error => err;

        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(data);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        // The downloaded image's size (8x8 when the data is no PNG/JPEG/GIF, as Unity's error texture).
        public Texture2D texture
        {
            get
            {
                if (tex != null) return tex;
                tex = new Texture2D(8, 8) { name = url };
                tex.LoadImage(data);
                return tex;
            }
        }

        public void LoadImageIntoTexture(Texture2D texture)
        {
            if (texture != null) texture.LoadImage(data);
        }
    }
}
