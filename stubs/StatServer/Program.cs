// Stand-in for the behaviour-statistics collector that TORREBEX.BehaviorStat uploads to.
// Usage: StatServer <port|0> <appKey> <secretCode> <events.jsonl>
// Listens on 127.0.0.1 (0 = a free port; the address is printed), takes the form POST of
// RecordEvent (appKey, secretCode, platform, events = JSON array), checks the key/secret pair it
// was started with (401) and that every event has type, time and sessionId (400), then appends
// each event as one JSON line to the file and answers 200.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Web;

namespace StatServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            string appKey = args[1], secretCode = args[2], file = args[3];
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Console.WriteLine($"http://127.0.0.1:{port}/");
            while (true)
            {
                var context = listener.GetContext();
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                int status = Handle(HttpUtility.ParseQueryString(body), appKey, secretCode, file, out string message);
                Console.WriteLine($"{status} {message}");
                context.Response.StatusCode = status;
                var bytes = Encoding.UTF8.GetBytes(message);
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        static int Handle(System.Collections.Specialized.NameValueCollection form, string appKey, string secretCode, string file, out string message)
        {
            if (form["appKey"] != appKey || form["secretCode"] != secretCode)
            {
                message = "unknown appKey or secretCode";
                return 401;
            }
            var lines = new StringBuilder();
            try
            {
                using var events = JsonDocument.Parse(form["events"] ?? "");
                foreach (var evt in events.RootElement.EnumerateArray())
                {
                    if (!evt.TryGetProperty("type", out var type) || string.IsNullOrEmpty(type.GetString())
                        || !evt.TryGetProperty("time", out var time) || time.ValueKind != JsonValueKind.Number
                        || !evt.TryGetProperty("sessionId", out var session) || string.IsNullOrEmpty(session.GetString()))
                    {
                        message = "event without type, time or sessionId";
                        return 400;
                    }
                    lines.Append(JsonSerializer.Serialize(evt)).Append('\n');
                }
            }
            catch (Exception e) when (e is JsonException || e is InvalidOperationException)
            {
                message = "events is not a JSON array of events";
                return 400;
            }
            File.AppendAllText(file, lines.ToString());
            message = "ok";
            return 200;
        }
    }
}
