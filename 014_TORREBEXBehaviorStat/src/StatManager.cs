/*
 * Collects application, user, page and custom events into a RecordEvent for one session. Init sets
 * up the session: it creates a GUID, loads the runtime and client templates from DevInfo and
 * queues their clones. Later Send calls update one reusable template per event kind and queue a
 * clone, and Finish queues an exit runtime event. Because the templates persist between calls,
 * several fields left empty or null in a later call keep their earlier values.
 */
using System;

namespace TORREBEX.BehaviorStat
{
    public class StatManager
    {


        /// <summary>
        /// Receives every queued event and holds the app key, secret code, server URL and batch
        /// flag.
        /// </summary>
        private RecordEvent _record;
        private UserEvent _user;
        private PageEvent _page;
        private IncidentEvent _event;
        private ClientEvent _client;
        private RuntimeEvent _runtime;

        /// <summary>
        /// Empty until Init assigns a new GUID, so events queued before Init carry an empty session
        /// ID.
        /// </summary>
        private String _sessionId;

        /// <summary>
        /// 是否批量发送日志
        /// </summary>
        public bool IsSendBatch {
            get { return _record.IsSendBatch;}
            set { _record.IsSendBatch = value;}
        }

        /// <summary>
        /// 行为统计服务地址
        /// </summary>
        public string ServerUrl
        {
            get { return _record.ServerUrl; }
            set { _record.ServerUrl = value; }
        }

        public StatManager()
        {
            _sessionId = "";

            _record = new RecordEvent( "cn.gov.calvirix.log");
            _page = new PageEvent();
            _event = new IncidentEvent();
            _client = new ClientEvent();
            _runtime = new RuntimeEvent();
            _user = new UserEvent();
        }

        public bool Init(BSAppInfo key)
        {
            _record.Platform = "windesktop";
            if (key == null)
            {
                throw new ArgumentNullException("BSAppInfo");
            }
            _record.IsSendBatch = IsSendBatch;
            _record.AppKey = key.Key;
            _record.SecretCode = key.SecretCode;
            _sessionId = GetGuid();

            DevInfo info = new DevInfo();
            // Replaces the constructor's empty runtime template, so the DeviceId read later by the
            // Send methods comes from DevInfo.
            _runtime = info.GetAppRuntime(false);
            _runtime.Mode = "start";
            _runtime.SessionId = _sessionId;
            // A clone is queued so that the later Mode change to "exit" in Finish does not alter
            // this start event.
            _record.AddEvent(_runtime.Clone());

            _client = info.GetAppClient(false);
            _client.Channel = key.Channel;
            _client.Version = key.Version;
            _client.SessionId = _sessionId;
            _record.AddEvent(_client.Clone());
            // Init's result is whatever Clear reports after the start and client events are
            // queued.
            return _record.Clear();
        }

        public bool SendUserInfo(BSUserInfo info)
        {
            if (info == null) {
                throw new ArgumentNullException("BSUserInfo");
            }
            _user.SessionId = _sessionId;
            _user.Age = info.Age;

            if (!String.IsNullOrEmpty(info.Gender))
                _user.Gender = info.Gender;

            if (!String.IsNullOrEmpty(info.UserId))
                _user.UserId = info.UserId;

            if (!String.IsNullOrEmpty(info.UserName))
                _user.UserName = info.UserName;
            // Unlike the page and custom paths, a null Other here clears any value left from an
            // earlier call.
            if(info.Other!=null)
                _user.Other = info.Other;
            else
                _user.Other = null;
            _user.DeviceId = _runtime.DeviceId;

            return _record.AddEvent(_user.Clone());
        }

        public bool SendPageInfo(BSPageInfo info)
        {
            if (info == null)
            {
                throw new ArgumentNullException("BSUserInfo");
            }
            _page.SessionId = _sessionId;
            if (!String.IsNullOrEmpty(info.PageId))
                _page.PageId = info.PageId;
            
            if(info.Other != null)
                _page.Other = info.Other;

            _page.Mode = info.Mode;
            // UserId comes from the last SendUserInfo call, so calling SendUserInfo first links
            // page events to that user.
            _page.UserId = _user.UserId;
            _page.DeviceId = _runtime.DeviceId;

            return _record.AddEvent(_page.Clone());
            
        }

        public bool SendCustomInfo(BSCustomInfo info)
        {
            if (info == null)
            {
                throw new ArgumentNullException("BSUserInfo");
            }
            _event.SessionId= _sessionId;
            
            if (!String.IsNullOrEmpty(info.EventId))
                _event.EventId = info.EventId;

            _event.Duration = info.Duartion;
            if(info.Other != null)
                _event.Other = info.Other;

            _event.UserId = _user.UserId;
            _event.DeviceId = _runtime.DeviceId;

            return _record.AddEvent(_event.Clone());
        }

        public bool Finish()
        {
            _runtime.Mode = "exit";
            _runtime.UserId = _user.UserId;
            _record.AddEvent(_runtime.Clone());
            // Finish returns the result of Clear after queuing the exit event.
            return _record.Clear();
        }

        /// <summary>
        ///  生产GUID
        /// </summary>
        /// <returns></returns>
        private string GetGuid()
        {
            return Guid.NewGuid().ToString();
        }

    }
}
