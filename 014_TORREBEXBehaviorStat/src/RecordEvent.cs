/*
 * Queues behavior events and posts them as a form body to a server. AddEvent appends each event
 * and decides whether to send now. Clear sends through Post and trims the queue. GetBody builds
 * the four form fields, with the events serialized to JSON. All sends reuse one POST Request that
 * is created in the constructor.
 */
using System.Collections.Specialized;
using System.Net;
using Newtonsoft.Json;
using System.Collections.Generic;
using System;

namespace TORREBEX.BehaviorStat
{
    class RecordEvent
    {
        /// <summary>
        /// Pending events in arrival order, so index 0 is the oldest unsent event.
        /// </summary>
        public List<BaseEvent> Events;
        private Request _request;

        public string AppKey { set; get; }
        public string SecretCode { set; get; }
        public string Platform { set; get; }
        public bool IsSendBatch { set; get; }

        /// <summary>
        /// Reads and writes the shared request's URL, so a change applies from the next post on.
        /// </summary>
        public string ServerUrl
        {
            set { this._request.ServerUrl = value; }
            get { return this._request.ServerUrl; }
        }

        
        public RecordEvent(string serverUrl)
        {
            _request = new Request()
            {
                ServerUrl = serverUrl,
                Method = Method.POST
            };

            Events = new List<BaseEvent>();
        }

        public bool AddEvent(BaseEvent evt)
        {
            BaseEvent previousEvent = null;

            if (Events.Count > 0)
            {
                previousEvent = Events[0];
            }

            Events.Add(evt);

            if (IsSendBatch)
            {
                // The batch is held only while the oldest queued event has not timed out and the
                // queue holds at most 20 events, so adding the 21st sends them all.
                if (previousEvent == null || !previousEvent.IsTimeout)
                {
                    if (Events.Count <= 20) return true;
                    else return this.Clear();
                }
                else return this.Clear();
            }
            else
            {
                return this.Clear();
            }
        }

        public bool Clear()
        {
            var posted = Post();

            //发送成功则清除全部Events；发送失败则只保留最近的20000条，等下次事件发生时再发送
            var length = 0;
            if (posted == false)
            {
                length = 20000;
            }

            // On success the length is 0, so everything is removed. After a failed send with 20005
            // queued, the 5 oldest are dropped; with 100 queued, none are.
            Events.RemoveRange(0, Math.Max(Events.Count - length, 0));

            return posted;
        }

        private NameValueCollection GetBody()
        {
            var properties = new NameValueCollection(4);
            var evnets = JsonConvert.SerializeObject(Events);

            foreach (BaseEvent item in Events)
            {
                Console.WriteLine("addEvent-" + item.Type + "      " + item.CreatedTime + "     " + item.CreateTime.ToString("yyyy-MM-dd HH:mm:ss") + "\n");
            }
            properties.Add("appKey", AppKey);
            properties.Add("secretCode", SecretCode);
            properties.Add("platform", Platform);
            properties.Add("events", evnets);
            return properties;
        }

        internal bool Post()
        {
            // An empty queue counts as sent, and no request is made.
            if (Events.Count == 0) return true;

            var collection = GetBody();
            // Clearing first keeps fields from an earlier post from going out again.
            _request.Parameters.Clear();
            _request.AddParameters(collection);

            var response = _request.GetResponse();
            // Only HTTP 200 counts as success, so any other status leaves the events to Clear's
            // failure path.
            return response.Status == HttpStatusCode.OK;
        }
    }
}
