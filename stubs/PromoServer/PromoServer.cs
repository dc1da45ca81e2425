// Small working replacement of the promo-banner server BriveNexBanner reads (http://promo-banner.example/):
// a local HTTP server on 127.0.0.1 meant as the http_proxy target. It answers GET .../php/newDino/storeUrl.xml and
// storeUrl_en.xml with one banner entry (data/item/info), .../php/newDino/img/<file>.png with a small PNG, and any
// other GET with 200 "ok" (the server root answers NetworkUtil's connection check). Start: PromoServer.StartFromEnvironment()
// (env PROMO_SERVER_PORT) or new PromoServer().Start(port); then set http_proxy=http://127.0.0.1:<port>.
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public sealed class PromoServer : IDisposable
{
    public const string AppId = "com.example.promo.dinoracer";
    public const string ImageFile = "promo_banner.png";
    public const string Xml =
        "<?xml version=\"1.0\" encoding=\"utf-8\"?><data><item><info type=\"1\" appID=\"" + AppId + "\" img=\"" + ImageFile + "\" /></item></data>";

    TcpListener listener;
    CancellationTokenSource stop;

    public int Port { get; private set; }

    // Starts a server when PROMO_SERVER_PORT is set (0 = any free port); returns null otherwise.
    public static PromoServer StartFromEnvironment()
    {
        string port = Environment.GetEnvironmentVariable("PROMO_SERVER_PORT");
        if (string.IsNullOrEmpty(port)) return null;
        var server = new PromoServer();
        server.Start(int.Parse(port));
        return server;
    }

    // Listens on 127.0.0.1:port (0 = any free port, see Port) and serves in the background.
    public int Start(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        stop = new CancellationTokenSource();
        _ = AcceptLoop(stop.Token);
        return Port;
    }

    public void Stop()
    {
        stop?.Cancel();
        listener?.Stop();
        listener = null;
    }

    public void Dispose() { Stop(); }

    async Task AcceptLoop(CancellationToken token)
    {
        while (!token.IsCancellationRequested)
        {
            TcpClient client;
            try { client = await listener.AcceptTcpClientAsync(token); }
            catch { return; }
            _ = Task.Run(() => Serve(client));
        }
    }

    static void Serve(TcpClient client)
    {
        using (client)
        using (var stream = client.GetStream())
        {
            try
            {
                var reader = new StreamReader(stream, Encoding.ASCII, false, 1024, true);
                string requestLine = reader.ReadLine();
                while (!string.IsNullOrEmpty(reader.ReadLine())) { } // headers; GET has no body
                if (requestLine == null) return;
                string[] parts = requestLine.Split(' ');
                var (status, type, body) = parts.Length >= 2 ? Answer(parts[0], parts[1]) : (400, "text/plain", Encoding.ASCII.GetBytes("bad request"));
                string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : status == 404 ? " Not Found" : " Error") +
                              "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
                stream.Write(Encoding.ASCII.GetBytes(head));
                if (parts[0] != "HEAD") stream.Write(body);
            }
            catch (IOException) { }
        }
    }

    // The request target is absolute ("http://host/path") when sent to a proxy, origin-form ("/path") otherwise.
    static (int, string, byte[]) Answer(string method, string target)
    {
        if (method != "GET" && method != "HEAD") return (405, "text/plain", Encoding.ASCII.GetBytes("method not allowed"));
        string path = Uri.TryCreate(target, UriKind.Absolute, out var uri) && uri.Scheme.StartsWith("http") ? uri.AbsolutePath : target.Split('?')[0];
        if (path.EndsWith("/php/newDino/storeUrl.xml") || path.EndsWith("/php/newDino/storeUrl_en.xml"))
            return (200, "text/xml; charset=utf-8", new UTF8Encoding(false).GetBytes(Xml));
        if (path.Contains("/php/newDino/img/"))
            return path.EndsWith(".png") ? (200, "image/png", Png) : (404, "text/plain", Encoding.ASCII.GetBytes("not found"));
        return (200, "text/plain", Encoding.ASCII.GetBytes("ok"));
    }

    // A 64x32 RGB banner, left half orange, right half blue.
    public static readonly byte[] Png = MakePng(64, 32);

    static byte[] MakePng(int w, int h)
    {
        var raw = new MemoryStream();
        for (int y = 0; y < h; y++)
        {
            raw.WriteByte(0); // filter: none
            for (int x = 0; x < w; x++) raw.Write(x < w / 2 ? new byte[] { 240, 140, 30 } : new byte[] { 30, 90, 220 });
        }
        var z = new MemoryStream();
        using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);

        var png = new MemoryStream();
        png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
        var ihdr = new byte[13];
        BigEndian(ihdr, 0, (uint)w); BigEndian(ihdr, 4, (uint)h);
        ihdr[8] = 8; ihdr[9] = 2; // 8-bit RGB
        Chunk(png, "IHDR", ihdr);
        Chunk(png, "IDAT", z.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    static void Chunk(Stream s, string type, byte[] data)
    {
        var b = new byte[12 + data.Length];
        BigEndian(b, 0, (uint)data.Length);
        Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
        data.CopyTo(b, 8);
        BigEndian(b, 8 + data.Length, Crc32(b, 4, 4 + data.Length));
        s.Write(b);
    }

    static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

    static uint Crc32(byte[] b, int start, int count)
    {
        uint crc = 0xFFFFFFFF;
        for (int i = start; i < start + count; i++)
        {
            crc ^= b[i];
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
        }
        return ~crc;
    }
}
