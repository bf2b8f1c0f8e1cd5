// Stand-in for the house-ad server (an ad service is not rebuilt): a small HTTP server on 127.0.0.1 at a free port.
// It answers the ad request "?func_id=N&interstitial_registration_id=ID" with JSON holding "app_url" and
// "image_url", serves that image (a blank placeholder PNG) and answers 404 to anything else.
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class AdServer
{
    private static string sBaseUrl;

    // Starts the server once and gives the URL of its ad request, for AdManager's baseUrl.
    public static string Start()
    {
        if (sBaseUrl != null) return sBaseUrl + "api/index";
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        sBaseUrl = "http://127.0.0.1:" + port + "/";
        var listener = new HttpListener();
        listener.Prefixes.Add(sBaseUrl);
        listener.Start();
        Task.Run(() =>
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try { Answer(context); }
                catch (HttpListenerException) { }
            }
        });
        return sBaseUrl + "api/index";
    }

    private static void Answer(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath;
        string funcId = context.Request.QueryString["func_id"], regId = context.Request.QueryString["interstitial_registration_id"];
        byte[] body = new byte[0];
        if (path == "/api/index" && funcId != null && regId != null)
        {
            body = Encoding.UTF8.GetBytes("{\"app_url\":\"" + sBaseUrl + "app/" + Uri.EscapeDataString(regId) + "\",\"image_url\":\"" + sBaseUrl + "ad.png\"}");
            context.Response.ContentType = "application/json";
        }
        else if (path == "/ad.png")
        {
            body = BlankPng(600, 500);
            context.Response.ContentType = "image/png";
        }
        else
        {
            context.Response.StatusCode = 404;
        }
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }

    // A white greyscale PNG of the given size.
    private static byte[] BlankPng(int width, int height)
    {
        var rows = new MemoryStream();
        using (var z = new ZLibStream(rows, CompressionLevel.Optimal, true))
        {
            var row = new byte[width + 1];
            Array.Fill(row, (byte)0xff, 1, width);
            for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
        }
        var png = new MemoryStream();
        png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
        var header = new MemoryStream();
        header.Write(BigEndian(width), 0, 4);
        header.Write(BigEndian(height), 0, 4);
        header.Write(new byte[] { 8, 0, 0, 0, 0 }, 0, 5);
        Chunk(png, "IHDR", header.ToArray());
        Chunk(png, "IDAT", rows.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    private static void Chunk(Stream png, string type, byte[] data)
    {
        byte[] typed = new byte[4 + data.Length];
        Encoding.ASCII.GetBytes(type).CopyTo(typed, 0);
        data.CopyTo(typed, 4);
        png.Write(BigEndian(data.Length), 0, 4);
        png.Write(typed, 0, typed.Length);
        png.Write(BigEndian((int)Crc32(typed)), 0, 4);
    }

    private static uint Crc32(byte[] data)
    {
        uint crc = 0xffffffff;
        foreach (byte b in data)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
        }
        return ~crc;
    }

    private static byte[] BigEndian(int value)
    {
        return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
    }
}
