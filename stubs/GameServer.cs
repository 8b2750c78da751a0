// Stand-in for the game's web servers (user game-data save/load and coupons): an in-process HttpListener on loopback, data in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

public static class GameServer
{
    private class SaveData { public string Password; public string Text; public bool Downloaded; }

    private static readonly object Gate = new object();
    private static HttpListener _listener;
    private static readonly Dictionary<string, SaveData> Saves = new Dictionary<string, SaveData>();
    private static readonly HashSet<string> UsedCoupons = new HashSet<string>();
    private static Dictionary<string, string> _coupons;

    /// <summary>Starts listening on the base url (e.g. http://127.0.0.1:18080) and returns it.</summary>
    public static string Start(string url)
    {
        Stop();
        string baseUrl = url.TrimEnd('/');
        var listener = new HttpListener();
        listener.Prefixes.Add(baseUrl + "/");
        listener.Start();
        lock (Gate) _listener = listener;
        var thread = new Thread(() => Serve(listener)) { IsBackground = true, Name = "GameServer" };
        thread.Start();
        return baseUrl;
    }

    /// <summary>Picks a free loopback port, starts on it and returns the base url.</summary>
    public static string StartOnFreePort()
    {
        for (int attempt = 0; ; attempt++)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            try { return Start("http://127.0.0.1:" + port); }
            catch (HttpListenerException) when (attempt < 5) { }
        }
    }

    public static void Stop()
    {
        HttpListener listener;
        lock (Gate) { listener = _listener; _listener = null; }
        if (listener != null) { try { listener.Close(); } catch (ObjectDisposedException) { } }
    }

    /// <summary>Forgets the kept data and the used coupons, and re-reads the coupons file.</summary>
    public static void Clear()
    {
        lock (Gate)
        {
            Saves.Clear();
            UsedCoupons.Clear();
            _coupons = ReadCoupons();
        }
    }

    private static void Serve(HttpListener listener)
    {
        while (true)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception) { return; } // closed by Stop
            try
            {
                int status = 200;
                string body;
                lock (Gate) body = Answer(context.Request, ref status);
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = "text/plain; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception e) { try { context.Response.StatusCode = 500; } catch (Exception) { } Console.Error.WriteLine("GameServer: " + e.Message); }
            finally { try { context.Response.Close(); } catch (Exception) { } }
        }
    }

    private static string Answer(HttpListenerRequest request, ref int status)
    {
        string raw = request.RawUrl ?? "/";
        int q = raw.IndexOf('?');
        string path = q < 0 ? raw : raw.Substring(0, q);
        Dictionary<string, string> query = ParseQuery(q < 0 ? "" : raw.Substring(q + 1));
        string last = Uri.UnescapeDataString(path.Substring(path.LastIndexOf('/') + 1));
        string saveid = Get(query, "saveid"), savepw = Get(query, "savepw"), hash = Get(query, "hash");
        string dataKey = Environment.GetEnvironmentVariable("GAMEDATA_KEY") ?? "SECRET_KEY_PLACEHOLDER";
        SaveData save;
        Saves.TryGetValue(saveid, out save);
        switch (last)
        {
            case "dataupload.php":
                if (saveid == "" || hash != Md5(saveid + dataKey)) return "Hash check failed.";
                if (save != null && save.Password != savepw) return "AlreadyName";
                string file = ReadFilePart(request);
                if (file == null) return "No file was sent.";
                Saves[saveid] = new SaveData { Password = savepw, Text = file, Downloaded = false };
                return "Uploaded!";
            case "dataidcheck.php":
                if (save == null) return "There is no data.";
                if (save.Password != savepw) return "The password is incorrect.";
                if (save.Downloaded) return "It is already used data.";
                return "download_ok";
            case "downloadcheck.php":
                if (saveid == "" || hash != Md5(saveid + dataKey)) return "Hash check failed.";
                if (save == null) return "There is no data.";
                save.Downloaded = true;
                return "download_check_ok";
            case "couponupload.php":
                string code = Get(query, "code");
                if (hash != Md5(code + "1111")) return "HashError";
                if (_coupons == null) _coupons = ReadCoupons();
                string reward;
                if (!_coupons.TryGetValue(code, out reward) || !UsedCoupons.Add(code)) return "NotFound";
                return "C" + reward;
        }
        if (last.EndsWith(".txt") && Saves.TryGetValue(last.Substring(0, last.Length - 4), out save)) return save.Text;
        status = 404;
        return "Not Found";
    }

    private static string Get(Dictionary<string, string> query, string key)
    {
        string value;
        return query.TryGetValue(key, out value) ? value : "";
    }

    private static Dictionary<string, string> ParseQuery(string text)
    {
        var result = new Dictionary<string, string>();
        foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            string key = Unescape(eq < 0 ? pair : pair.Substring(0, eq));
            if (!result.ContainsKey(key)) result[key] = eq < 0 ? "" : Unescape(pair.Substring(eq + 1));
        }
        return result;
    }

    private static string Unescape(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }

    private static string Md5(string text)
    {
        return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
    }

    /// <summary>The content of the multipart form's "file" part as UTF-8 text, or null.</summary>
    private static string ReadFilePart(HttpListenerRequest request)
    {
        Match m = Regex.Match(request.ContentType ?? "", "boundary=\"?([^\";]+)\"?");
        if (!m.Success) return null;
        byte[] bodyBytes;
        using (var memory = new MemoryStream()) { request.InputStream.CopyTo(memory); bodyBytes = memory.ToArray(); }
        string body = Encoding.Latin1.GetString(bodyBytes); // one char a byte, so offsets match the bytes
        string delimiter = "--" + m.Groups[1].Value;
        foreach (string part in body.Split(delimiter))
        {
            int headerEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
            if (headerEnd < 0) continue;
            string headers = part.Substring(0, headerEnd);
            if (!Regex.IsMatch(headers, "(^|[;\\s])name=\"?file\"?(;|\\s|$)", RegexOptions.Multiline)) continue;
            string content = part.Substring(headerEnd + 4);
            if (content.EndsWith("\r\n")) content = content.Substring(0, content.Length - 2);
            return Encoding.UTF8.GetString(Encoding.Latin1.GetBytes(content));
        }
        return null;
    }

    private static Dictionary<string, string> ReadCoupons()
    {
        var coupons = new Dictionary<string, string>();
        string file = Environment.GetEnvironmentVariable("COUPONS_FILE");
        if (string.IsNullOrEmpty(file)) file = Path.Combine(AppContext.BaseDirectory, "coupons.txt");
        if (!File.Exists(file)) { Console.Error.WriteLine("GameServer: no coupons file at " + file); return coupons; }
        foreach (string line in File.ReadAllLines(file))
        {
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length >= 2) coupons[words[0]] = words[1];
        }
        return coupons;
    }
}
