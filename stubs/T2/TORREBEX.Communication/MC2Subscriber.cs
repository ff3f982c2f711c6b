// Stand-in for the MC2 publish/subscribe part of the trading-server (T2) SDK client. A subscriber opens its
// own connection to the server of T2.T2Connection.Default (frame format in T2Connection.cs):
//   620010 subscribe  {"topic","filters":{name:value},"return_fields":[...],"from_now","replace","send_interval"}
//                     -> {"error_no":0,"subscribe_id":N}
//   620011 cancel     {"topic"} -> {"error_no":0}
//   620020 push       server -> client {"subscribe_id":N,"topic":"...","data":"<base64 of a packed message>"}
// A packed message (T2UnPacker) is the UTF-8 JSON {"columns":[...],"rows":[[...],...]}; without "types" its
// columns are all text.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using T2;

namespace TORREBEX.Communication
{
    public class MC2Exception : Exception
    {
        public MC2Exception(string message) : base(message)
        {
        }
    }

    public class SubscribeRecvData
    {
    }

    public delegate void OnReceivedPubMsgEventHandler(int subscribeID, byte[] data, SubscribeRecvData appendData);

    public interface IMC2SubscribeParameter : IDisposable
    {
        string TopicName { get; set; }

        bool FromNow { get; set; }

        bool Replace { get; set; }

        int SendInterval { get; set; }

        void SetFilter(string fieldName, string value);

        void SetReturnField(string fieldName);
    }

    public class MC2SubscribeParameter : IMC2SubscribeParameter
    {
        internal readonly Dictionary<string, string> Filters = new Dictionary<string, string>();
        internal readonly List<string> ReturnFields = new List<string>();

        public string TopicName { get; set; }

        public bool FromNow { get; set; }

        public bool Replace { get; set; }

        public int SendInterval { get; set; }

        public void SetFilter(string fieldName, string value)
        {
            Filters[fieldName] = value;
        }

        public void SetReturnField(string fieldName)
        {
            ReturnFields.Add(fieldName);
        }

        public void Dispose()
        {
        }
    }

    public interface IMC2Subscriber : IDisposable
    {
        event OnReceivedPubMsgEventHandler OnPublished;

        /// <summary>Subscribes within timeout milliseconds and returns the subscription id.</summary>
        int Subscribe(IMC2SubscribeParameter parameter, uint timeout);

        void CancelSubscribe(string topicName);
    }

    public class MC2Subscriber : IMC2Subscriber
    {
        public const int SubscribeFunction = 620010;
        public const int CancelFunction = 620011;
        public const int PushFunction = 620020;

        private readonly object sendLock = new object();
        private readonly TcpClient client;
        private readonly NetworkStream stream;
        private string answer;
        private readonly AutoResetEvent answered = new AutoResetEvent(false);

        public event OnReceivedPubMsgEventHandler OnPublished;

        /// <summary>Connects a subscriber to the trading server the process is connected to.</summary>
        public MC2Subscriber(string name, int timeoutMs)
        {
            string server = T2Connection.Default.Server;
            if (!T2Connection.Default.Connected || server == null)
            {
                throw new MC2Exception("T2 not connected");
            }
            int colon = server.LastIndexOf(':');
            client = new TcpClient();
            bool connected;
            try
            {
                connected = client.ConnectAsync(server.Substring(0, colon), int.Parse(server.Substring(colon + 1))).Wait(timeoutMs);
            }
            catch (AggregateException ex)
            {
                client.Dispose();
                throw new MC2Exception("MC2 connect failed: " + server + ": " + ex.InnerException.Message);
            }
            if (!connected)
            {
                client.Dispose();
                throw new MC2Exception("MC2 connect timed out: " + server);
            }
            stream = client.GetStream();
            new Thread(Receive) { IsBackground = true, Name = "MC2 " + name }.Start();
        }

        public int Subscribe(IMC2SubscribeParameter parameter, uint timeout)
        {
            MC2SubscribeParameter p = (MC2SubscribeParameter)parameter;
            JsonElement root = Send(SubscribeFunction, new Dictionary<string, object>
            {
                ["topic"] = p.TopicName, ["filters"] = p.Filters, ["return_fields"] = p.ReturnFields,
                ["from_now"] = p.FromNow, ["replace"] = p.Replace, ["send_interval"] = p.SendInterval,
            }, timeout);
            return root.GetProperty("subscribe_id").GetInt32();
        }

        public void CancelSubscribe(string topicName)
        {
            Send(CancelFunction, new Dictionary<string, object> { ["topic"] = topicName }, 3000);
        }

        private JsonElement Send(int functionId, Dictionary<string, object> body, uint timeout)
        {
            lock (sendLock)
            {
                try
                {
                    T2Connection.WriteFrame(stream, functionId, JsonSerializer.Serialize(body));
                }
                catch (Exception ex)
                {
                    throw new MC2Exception(ex.Message);
                }
                if (!answered.WaitOne((int)timeout) || answer == null)
                {
                    throw new MC2Exception("MC2 function " + functionId + ": no answer");
                }
                JsonElement root = JsonDocument.Parse(answer).RootElement;
                if (root.GetProperty("error_no").GetInt32() != 0)
                {
                    throw new MC2Exception(root.GetProperty("error_info").GetString());
                }
                return root;
            }
        }

        private void Receive()
        {
            try
            {
                int functionId;
                string body;
                while ((body = T2Connection.ReadFrame(stream, out functionId)) != null)
                {
                    if (functionId != PushFunction)
                    {
                        answer = body;
                        answered.Set();
                        continue;
                    }
                    JsonElement push = JsonDocument.Parse(body).RootElement;
                    OnPublished?.Invoke(push.GetProperty("subscribe_id").GetInt32(), Convert.FromBase64String(push.GetProperty("data").GetString()),
                        new SubscribeRecvData());
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            answer = null;
            answered.Set();
        }

        public void Dispose()
        {
            client.Dispose();
        }
    }

    public interface IT2UnPacker
    {
        bool IsEmpty { get; }

        DataTable ToDataTable(string tableName);
    }

    /// <summary>Unpacks a published message (see the top of this file) into a DataTable.</summary>
    public class T2UnPacker : IT2UnPacker
    {
        private readonly JsonElement root;

        public T2UnPacker(byte[] data)
        {
            root = JsonDocument.Parse(Encoding.UTF8.GetString(data)).RootElement;
        }

        public bool IsEmpty
        {
            get { return root.GetProperty("rows").GetArrayLength() == 0; }
        }

        public DataTable ToDataTable(string tableName)
        {
            DataTable table = T2DataHandler.ToDataTable(root);
            if (tableName != null)
            {
                table.TableName = tableName;
            }
            return table;
        }
    }
}
