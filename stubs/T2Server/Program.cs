// Stand-in for the trading server (T2) on 127.0.0.1. It speaks the frame format described in
// stubs/T2/T2Connection.cs and answers each request by its function id from the Functions table, on the
// state of Trading (users, goods, accounts, orders) and the MC2 Broker.
// Usage: T2Server [port] [function table xml]   (port 0 or none: a free port). The function table is the
// client's T2 function table (FunctionID Name/Value); the functions named there get the ids it gives.
// Prints "T2Server listening on 127.0.0.1:PORT", then one line per connection and per request.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using System.Xml;
using T2;
using TORREBEX.Communication;

namespace T2Server
{
    public static class Program
    {
        /// <summary>Function id -> handler: request body (JSON) in, answer body (JSON) out.</summary>
        public static readonly Dictionary<int, Func<string, string>> Functions = new Dictionary<int, Func<string, string>>
        {
            [T2Connection.ConnectFunction] = request => "{\"error_no\":0}",
        };

        public static void Main(string[] args)
        {
            Trading trading = new Trading(Broker);
            foreach (KeyValuePair<string, Func<Dictionary<string, string>, Answer>> function in trading.FixedFunctions())
            {
                Functions[int.Parse(function.Key)] = Wrap(function.Value);
            }
            Functions[Broker.PublishFunction] = Wrap(fields => { Broker.Publish(fields["topic"], fields); return Answer.Ok(); });
            if (args.Length > 1)
            {
                Dictionary<string, Func<Dictionary<string, string>, Answer>> named = trading.NamedFunctions();
                XmlDocument table = new XmlDocument();
                table.Load(args[1]);
                foreach (XmlElement function in table.GetElementsByTagName("FunctionID"))
                {
                    Func<Dictionary<string, string>, Answer> handler;
                    if (named.TryGetValue(function.GetAttribute("Name"), out handler))
                    {
                        Functions[int.Parse(function.GetAttribute("Value"))] = Wrap(handler);
                    }
                }
            }

            TcpListener listener = new TcpListener(IPAddress.Loopback, args.Length > 0 ? int.Parse(args[0]) : 0);
            listener.Start();
            Console.WriteLine("T2Server listening on " + listener.LocalEndpoint);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private static readonly Broker Broker = new Broker();

        private static Func<string, string> Wrap(Func<Dictionary<string, string>, Answer> handler)
        {
            return request =>
            {
                Dictionary<string, string> fields = new Dictionary<string, string>();
                using (JsonDocument document = JsonDocument.Parse(request))
                {
                    if (document.RootElement.TryGetProperty("fields", out JsonElement elements))
                    {
                        foreach (JsonProperty field in elements.EnumerateObject())
                        {
                            fields[field.Name] = field.Value.ValueKind == JsonValueKind.String ? field.Value.GetString() : field.Value.GetRawText();
                        }
                    }
                }
                try
                {
                    return handler(fields).ToJson();
                }
                catch (Exception ex)
                {
                    return Answer.Error(-2, ex.Message).ToJson();
                }
            };
        }

        private static void Serve(TcpClient client)
        {
            EndPoint peer = client.Client.RemoteEndPoint;
            Console.WriteLine("connected " + peer);
            try
            {
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    int functionId;
                    string request;
                    while ((request = T2Connection.ReadFrame(stream, out functionId)) != null)
                    {
                        Console.WriteLine("function " + functionId + " from " + peer);
                        string answer;
                        if (functionId == MC2Subscriber.SubscribeFunction || functionId == MC2Subscriber.CancelFunction)
                        {
                            answer = Broker.Handle(stream, functionId, request);
                        }
                        else
                        {
                            Func<string, string> handler;
                            answer = Functions.TryGetValue(functionId, out handler)
                                ? handler(request)
                                : "{\"error_no\":-1,\"error_info\":\"unknown function " + functionId + "\"}";
                        }
                        lock (stream)
                        {
                            T2Connection.WriteFrame(stream, functionId, answer);
                        }
                    }
                    Broker.Drop(stream);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("error " + peer + ": " + ex.Message);
            }
            Console.WriteLine("closed " + peer);
        }
    }

    /// <summary>An answer body: error number and text, or a table of columns and rows; a column's type goes by its name.</summary>
    public class Answer
    {
        /// <summary>The fields whose values are numbers; every other field is text.</summary>
        private static readonly HashSet<string> NumberFields = new HashSet<string>
        {
            "entrust_price", "entrust_amount", "business_price", "business_amount", "delist_flag", "issue_price_t", "jybd_price",
            "fund_balance", "enable_balance", "frozen_balance", "current_amount", "enable_amount", "frozen_amount",
        };

        public int ErrorNo;
        public string ErrorInfo = "";
        public List<string> Columns = new List<string>();
        public List<object[]> Rows = new List<object[]>();

        public static Answer Ok()
        {
            return new Answer();
        }

        public static Answer Error(int errorNo, string errorInfo)
        {
            return new Answer { ErrorNo = errorNo, ErrorInfo = errorInfo };
        }

        public static Answer Table(string[] columns, IEnumerable<object[]> rows)
        {
            return new Answer { Columns = new List<string>(columns), Rows = new List<object[]>(rows) };
        }

        public string ToJson()
        {
            return JsonSerializer.Serialize(new Dictionary<string, object>
            {
                ["error_no"] = ErrorNo, ["error_info"] = ErrorInfo, ["columns"] = Columns,
                ["types"] = Columns.ConvertAll(c => NumberFields.Contains(c) ? "number" : "text"), ["rows"] = Rows,
            });
        }
    }
}
