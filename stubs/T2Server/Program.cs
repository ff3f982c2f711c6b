// Stand-in for the trading server (T2) on 127.0.0.1. It speaks the frame format described in
// stubs/T2/T2Connection.cs and answers each request by its function id from the Functions table.
// Usage: T2Server [port]   (0 or none: a free port). Prints "T2Server listening on 127.0.0.1:PORT",
// then one line per connection and per request.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using T2;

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
            TcpListener listener = new TcpListener(IPAddress.Loopback, args.Length > 0 ? int.Parse(args[0]) : 0);
            listener.Start();
            Console.WriteLine("T2Server listening on " + listener.LocalEndpoint);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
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
                        Func<string, string> handler;
                        string answer = Functions.TryGetValue(functionId, out handler)
                            ? handler(request)
                            : "{\"error_no\":-1,\"error_info\":\"unknown function " + functionId + "\"}";
                        T2Connection.WriteFrame(stream, functionId, answer);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("error " + peer + ": " + ex.Message);
            }
            Console.WriteLine("closed " + peer);
        }
    }
}
