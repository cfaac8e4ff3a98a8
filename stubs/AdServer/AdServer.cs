// Stand-in for the ad list host (a service): an HTTP server and proxy on 127.0.0.1 (reached through http_proxy) serving
// ".../ad.txt", the AdMessage it is given written with BinaryFormatter (its Type, BGColor, …MaxNum fields and ads as given,
// every store's list all the ads in SortID order), and ".../img/<name>.jpg", blank images.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine;

public class AdServer : IDisposable
{
    readonly TcpListener m_Listener;

    // What it serves, by the path under the ad root ("ad.txt", "img/<name>.jpg").
    public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();

    // The URLs asked for, in order.
    public readonly List<string> Requests = new List<string>();

    public AdServer(AdMessage message, int port = 0)
    {
        Files["ad.txt"] = Message(message);
        foreach (AdItemMessage ad in message.ADItemMessages)
        {
            AddImage(ad.IcoName, 150, 150);
            AddImage(ad.BigAdTexNameEn, 1000, ad.BigAdTexHeightEn);
            AddImage(ad.BigAdTexNameCn, 1000, ad.BigAdTexHeightCn);
        }
        m_Listener = new TcpListener(IPAddress.Loopback, port);
        m_Listener.Start();
        Task.Run(Accept);
    }

    public int Port { get { return ((IPEndPoint)m_Listener.LocalEndpoint).Port; } }

    public string Proxy { get { return "http://127.0.0.1:" + Port; } }

    // The ads file: an AdMessage in JSON, its Type, BGColor, …MaxNum fields and ADItemMessages (the ads, each with its RandomAd).
    public static AdMessage Read(string path)
    {
        return JsonSerializer.Deserialize<AdMessage>(File.ReadAllText(path), new JsonSerializerOptions { IncludeFields = true });
    }

    // The message with every store's list set to all its ads, in SortID order.
    public static byte[] Message(AdMessage message)
    {
        message.ADItemMessages.Sort((a, b) => a.SortID.CompareTo(b.SortID));
        List<int> ids = message.ADItemMessages.ConvertAll(a => a.AppID);
        message.AppleList = new List<int>(ids);
        message.GoogleList = new List<int>(ids);
        message.AmazonList = new List<int>(ids);
        message.HuaWeiList = new List<int>(ids);
        message.OthersList = new List<int>(ids);
        using (MemoryStream stream = new MemoryStream())
        {
            new BinaryFormatter().Serialize(stream, message);
            return stream.ToArray();
        }
    }

    void AddImage(string name, int width, int height)
    {
        if (!string.IsNullOrEmpty(name) && width > 0 && height > 0)
            Files["img/" + name + ".jpg"] = BlankPng(width, height);
    }

    // A white greyscale PNG of the given size.
    static byte[] BlankPng(int width, int height)
    {
        MemoryStream png = new MemoryStream();
        png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
        byte[] header = new byte[13];
        Big(header, 0, width);
        Big(header, 4, height);
        header[8] = 8;
        Chunk(png, "IHDR", header);
        MemoryStream pixels = new MemoryStream();
        using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
        {
            byte[] row = new byte[width + 1];
            for (int i = 1; i < row.Length; i++) row[i] = 255;
            for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
        }
        Chunk(png, "IDAT", pixels.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    static void Big(byte[] b, int at, int v)
    {
        for (int k = 0; k < 4; k++) b[at + k] = (byte)(v >> (24 - 8 * k));
    }

    static void Chunk(Stream png, string type, byte[] data)
    {
        byte[] head = new byte[8];
        Big(head, 0, data.Length);
        Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
        uint crc = 0xFFFFFFFF;
        for (int i = 4; i < 8 + data.Length; i++)
        {
            crc ^= i < 8 ? head[i] : data[i - 8];
            for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
        }
        byte[] tail = new byte[4];
        Big(tail, 0, (int)~crc);
        png.Write(head, 0, 8);
        png.Write(data, 0, data.Length);
        png.Write(tail, 0, 4);
    }

    async Task Accept()
    {
        while (true)
        {
            TcpClient client;
            try { client = await m_Listener.AcceptTcpClientAsync(); }
            catch (Exception) { return; }
            _ = Task.Run(() => Handle(client));
        }
    }

    void Handle(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            string[] request = ReadHead(stream).Split(' ');
            if (request.Length < 3) return;
            string target = request[1];
            string path = target.StartsWith("http://") ? new Uri(target).AbsolutePath : target.Split('?')[0];
            lock (Requests) Requests.Add(target);
            byte[] body = null;
            if (request[0] == "GET")
                foreach (KeyValuePair<string, byte[]> file in Files)
                    if (path.EndsWith("/" + file.Key)) body = file.Value;
            string status = request[0] != "GET" ? "405 Method Not Allowed" : body == null ? "404 Not Found" : "200 OK";
            string type = body == null ? "text/plain" : path.EndsWith(".txt") ? "application/octet-stream" : "image/png";
            body = body ?? Encoding.ASCII.GetBytes(status);
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(body, 0, body.Length);
        }
    }

    // The request line; the headers after it are read and dropped.
    static string ReadHead(Stream stream)
    {
        StringBuilder head = new StringBuilder();
        int b;
        while ((b = stream.ReadByte()) >= 0)
        {
            head.Append((char)b);
            if (head.Length >= 4 && head.ToString(head.Length - 4, 4) == "\r\n\r\n") break;
        }
        string text = head.ToString();
        int end = text.IndexOf("\r\n");
        return end < 0 ? text : text.Substring(0, end);
    }

    public void Dispose()
    {
        m_Listener.Stop();
    }
}
