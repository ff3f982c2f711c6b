// Stand-in for the network layer of the trading-server (T2) SDK, shared by the SDK's managed client
// surfaces in this project (one folder per namespace). Not the vendor's protocol.
//
// Wire format, both directions, one frame per message:
//   int32 little-endian body length | int32 little-endian function id | body (UTF-8 text, JSON)
// A request and its answer carry the same function id. Function 0 is the connect handshake: the client
// sends {} and the server answers {"error_no":0}.
//
// Server address: the ini's line "servers=host:port" (section [t2sdk]; the first of a comma list);
// the environment variable T2SDK_SERVERS, when set, takes its place.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;

namespace T2
{
    public class T2Connection : IDisposable
    {
        public const int ConnectFunction = 0;

        private readonly object requestLock = new object();
        private TcpClient client;
        private NetworkStream stream;

        /// <summary>The process's one connection to the trading server.</summary>
        public static T2Connection Default { get; } = new T2Connection();

        public bool Connected
        {
            get { return client != null && client.Connected; }
        }

        public string Server { get; private set; }

        /// <summary>Reads the server from the ini, connects within timeoutMs and shakes hands.</summary>
        public void Open(string iniPath, int timeoutMs)
        {
            string server = Environment.GetEnvironmentVariable("T2SDK_SERVERS");
            if (string.IsNullOrEmpty(server)) server = ReadServers(iniPath);
            server = server.Split(',')[0].Trim();
            int colon = server.LastIndexOf(':');

            TcpClient tcp = new TcpClient();
            if (!tcp.ConnectAsync(server.Substring(0, colon), int.Parse(server.Substring(colon + 1))).Wait(timeoutMs))
            {
                tcp.Dispose();
                throw new TimeoutException("T2 connect timed out: " + server);
            }
            tcp.ReceiveTimeout = timeoutMs;
            lock (requestLock)
            {
                Dispose();
                client = tcp;
                stream = tcp.GetStream();
                Server = server;
            }
            Request(ConnectFunction, "{}");
        }

        /// <summary>Sends a request and waits for its answer body.</summary>
        public string Request(int functionId, string body)
        {
            lock (requestLock)
            {
                if (stream == null) throw new InvalidOperationException("T2 not connected");
                WriteFrame(stream, functionId, body);
                int answerId;
                string answer = ReadFrame(stream, out answerId);
                if (answer == null) throw new IOException("T2 server closed the connection");
                if (answerId != functionId) throw new IOException("T2 answer for function " + answerId + ", expected " + functionId);
                return answer;
            }
        }

        public static void WriteFrame(Stream stream, int functionId, string body)
        {
            byte[] data = Encoding.UTF8.GetBytes(body);
            byte[] frame = new byte[8 + data.Length];
            BinaryPrimitives.WriteInt32LittleEndian(frame, data.Length);
            BinaryPrimitives.WriteInt32LittleEndian(frame.AsSpan(4), functionId);
            data.CopyTo(frame, 8);
            stream.Write(frame, 0, frame.Length);
        }

        /// <summary>Reads one frame; null when the other side closed before a new frame.</summary>
        public static string ReadFrame(Stream stream, out int functionId)
        {
            byte[] header = new byte[8];
            functionId = 0;
            if (stream.ReadAtLeast(header, header.Length, false) < header.Length) return null;
            functionId = BinaryPrimitives.ReadInt32LittleEndian(header.AsSpan(4));
            byte[] data = new byte[BinaryPrimitives.ReadInt32LittleEndian(header)];
            stream.ReadExactly(data);
            return Encoding.UTF8.GetString(data);
        }

        private static string ReadServers(string iniPath)
        {
            // The SDK is given Windows paths (Frame\t2sdk.ini); use this system's separator.
            string path = iniPath.Replace('\\', Path.DirectorySeparatorChar);
            string line = File.ReadAllLines(path).Select(l => l.Trim())
                .FirstOrDefault(l => l.StartsWith("servers", StringComparison.OrdinalIgnoreCase) && l.Contains('='));
            if (line == null) throw new InvalidDataException("no servers= in " + path);
            return line.Substring(line.IndexOf('=') + 1);
        }

        public void Dispose()
        {
            stream?.Dispose();
            client?.Dispose();
            stream = null;
            client = null;
        }
    }
}
