// The MC2 broker of the trading-server stand-in: topics, subscriptions per connection (filters that must all
// match, return fields, Replace), retained messages replayed when FromNow is false, and pushes in the frame
// format of stubs/T2/TORREBEX.Communication/MC2Subscriber.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using T2;
using TORREBEX.Communication;

namespace T2Server
{
    public class Broker
    {
        /// <summary>Publishes {"fields":{"topic":..., field:value...}} to the topic's subscribers.</summary>
        public const int PublishFunction = 620001;

        private readonly object gate = new object();
        private readonly List<Subscription> subscriptions = new List<Subscription>();
        private readonly Dictionary<string, List<Dictionary<string, string>>> retained = new Dictionary<string, List<Dictionary<string, string>>>();
        private int nextId;

        public string Handle(NetworkStream stream, int functionId, string request)
        {
            using (JsonDocument document = JsonDocument.Parse(request))
            {
                JsonElement root = document.RootElement;
                string topic = root.GetProperty("topic").GetString();
                lock (gate)
                {
                    if (functionId == MC2Subscriber.CancelFunction)
                    {
                        return subscriptions.RemoveAll(s => s.Stream == stream && s.Topic == topic) > 0
                            ? "{\"error_no\":0}"
                            : "{\"error_no\":-1,\"error_info\":\"not subscribed: " + topic + "\"}";
                    }
                    if (root.GetProperty("replace").GetBoolean())
                    {
                        subscriptions.RemoveAll(s => s.Stream == stream && s.Topic == topic);
                    }
                    Subscription subscription = new Subscription
                    {
                        Stream = stream,
                        Id = ++nextId,
                        Topic = topic,
                        Filters = root.GetProperty("filters").EnumerateObject().ToDictionary(p => p.Name, p => p.Value.GetString()),
                        ReturnFields = root.GetProperty("return_fields").EnumerateArray().Select(f => f.GetString()).ToList(),
                    };
                    subscriptions.Add(subscription);
                    List<Dictionary<string, string>> messages;
                    if (!root.GetProperty("from_now").GetBoolean() && retained.TryGetValue(topic, out messages))
                    {
                        foreach (Dictionary<string, string> message in messages.Where(subscription.Matches))
                        {
                            Push(subscription, message);
                        }
                    }
                    return "{\"error_no\":0,\"subscribe_id\":" + subscription.Id + "}";
                }
            }
        }

        public void Publish(string topic, Dictionary<string, string> fields)
        {
            lock (gate)
            {
                List<Dictionary<string, string>> messages;
                if (!retained.TryGetValue(topic, out messages))
                {
                    retained[topic] = messages = new List<Dictionary<string, string>>();
                }
                messages.Add(fields);
                foreach (Subscription subscription in subscriptions.Where(s => s.Topic == topic && s.Matches(fields)).ToList())
                {
                    Push(subscription, fields);
                }
            }
        }

        public void Drop(NetworkStream stream)
        {
            lock (gate)
            {
                subscriptions.RemoveAll(s => s.Stream == stream);
            }
        }

        private void Push(Subscription subscription, Dictionary<string, string> fields)
        {
            List<string> columns = subscription.ReturnFields.Count > 0 ? subscription.ReturnFields : fields.Keys.Where(k => k != "topic").ToList();
            string packed = JsonSerializer.Serialize(new Dictionary<string, object>
            {
                ["columns"] = columns,
                ["rows"] = new[] { columns.Select(c => fields.TryGetValue(c, out string value) ? value : null).ToArray() },
            });
            string body = JsonSerializer.Serialize(new Dictionary<string, object>
            {
                ["subscribe_id"] = subscription.Id, ["topic"] = subscription.Topic, ["data"] = Convert.ToBase64String(Encoding.UTF8.GetBytes(packed)),
            });
            try
            {
                lock (subscription.Stream)
                {
                    T2Connection.WriteFrame(subscription.Stream, MC2Subscriber.PushFunction, body);
                }
            }
            catch (Exception)
            {
                subscriptions.Remove(subscription);
            }
        }

        private class Subscription
        {
            public NetworkStream Stream;
            public int Id;
            public string Topic;
            public Dictionary<string, string> Filters;
            public List<string> ReturnFields;

            public bool Matches(Dictionary<string, string> fields)
            {
                return Filters.All(f => fields.TryGetValue(f.Key, out string value) && value == f.Value);
            }
        }
    }
}
