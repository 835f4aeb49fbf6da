// Stand-in for the game's HTTP server: loopback HttpListener plumbing, form parsing, JSON envelopes and Main.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    public partial class GameServerStandIn
    {
        static readonly JsonSerializerOptions JsonOut = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        HttpListener listener;
        Thread loop;
        readonly object gate = new object();

        public int Port { get; private set; }

        // Same form as csStaticGameSetting.Valvivel_API_Server: no trailing slash.
        public string BaseUrl { get { return "http://127.0.0.1:" + Port; } }

        public void Start(int port)
        {
            for (int attempt = 0; ; attempt++)
            {
                int p = port != 0 ? port : FreePort();
                HttpListener l = new HttpListener();
                l.Prefixes.Add("http://127.0.0.1:" + p + "/");
                try { l.Start(); }
                catch (HttpListenerException) when (port == 0 && attempt < 5) { l.Close(); continue; }
                listener = l;
                Port = p;
                break;
            }
            loop = new Thread(Serve) { IsBackground = true, Name = "GameServerStandIn" };
            loop.Start();
        }

        public void Stop()
        {
            HttpListener l = listener;
            listener = null;
            if (l == null) return;
            try { l.Stop(); l.Close(); } catch (ObjectDisposedException) { }
            loop.Join(2000);
        }

        static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int p = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return p;
        }

        void Serve()
        {
            HttpListener l = listener;
            while (l.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = l.GetContext(); }
                catch (Exception) { return; }
                try { Answer(ctx); }
                catch (Exception) { try { ctx.Response.Abort(); } catch (Exception) { } }
            }
        }

        void Answer(HttpListenerContext ctx)
        {
            string body;
            using (StreamReader reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            Dictionary<string, string> form = ParseForm(ctx.Request.Url.Query.TrimStart('?'));
            foreach (KeyValuePair<string, string> kv in ParseForm(body)) form[kv.Key] = kv.Value;

            int code = 200;
            string contentType = "application/json; charset=utf-8";
            string text;
            string path = ctx.Request.Url.AbsolutePath;
            lock (gate)
            {
                try
                {
                    object reply = Handle(path, form, ctx.Request.Headers["accesstoken"] ?? string.Empty);
                    if (reply == null) { code = 404; reply = Fail("-1", "unknown path " + path); }
                    if (reply is string s) { text = s; contentType = "text/plain; charset=utf-8"; }
                    else text = ((JsonNode)reply).ToJsonString(JsonOut);
                }
                catch (Exception e)
                {
                    code = 500;
                    text = Fail("-1", "server error: " + e.Message).ToJsonString(JsonOut);
                }
            }

            byte[] bytes = Encoding.UTF8.GetBytes(text);
            ctx.Response.StatusCode = code;
            ctx.Response.ContentType = contentType;
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        // application/x-www-form-urlencoded (also used for the query string); '+' is a space.
        static Dictionary<string, string> ParseForm(string text)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                form[key] = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return form;
        }

        // Envelope: status is always a JSON string; failures always carry a message.
        static JsonObject Ok(JsonNode result = null)
        {
            JsonObject o = new JsonObject { ["status"] = "1", ["message"] = "ok" };
            if (result != null) o["result"] = result;
            return o;
        }

        static JsonObject Fail(string status, string message)
        {
            return new JsonObject { ["status"] = status, ["message"] = message };
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 8080;
            GameServerStandIn server = new GameServerStandIn();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length) port = int.Parse(args[++i]);
                else if (args[i] == "--coupon" && i + 1 < args.Length)
                {
                    string[] kv = args[++i].Split('=', 2);
                    server.Coupons[kv[0]] = kv.Length > 1 ? kv[1] : kv[0];
                }
                else { Console.Error.WriteLine("usage: GameServer [--port N] [--coupon CODE=TYPE]..."); return 2; }
            }

            ManualResetEventSlim done = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => done.Set();

            server.Start(port);
            Console.WriteLine("GameServer stand-in listening on " + server.BaseUrl + "/");
            done.Wait();
            server.Stop();
            return 0;
        }
    }
}
