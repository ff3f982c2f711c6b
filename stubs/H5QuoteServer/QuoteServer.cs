// Quote-server stand-in: accepts SDK connections on 127.0.0.1 and answers each request frame
// (format in stubs/h5sdk/H5Message.cs) through the handler registered for its function id.
// Every answer carries the request's ids and sync number with error number/text in its head
// (0/"" on success). Functions here: 1001 login (SDK login by app key and secret first, then user
// login by name/password or token/auth id, followed by a 1009 push of the user's authority),
// 1002 logout, 1003 heartbeat, 1004 server info, 1005 register user, 1006 batch. Business functions
// are added by registering more handlers in AddFunctions (a partial method) and may push to a
// connection with Connection.Send. Functions other than login, heartbeat and register need a
// logged-in user.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using h5sdkCSharp;

namespace H5QuoteServer
{
    /// <summary>One SDK connection and its login state.</summary>
    internal sealed class Connection
    {
        public TcpClient Client;
        public AppKeyData App;
        public UserData User;

        public void Send(H5Message message)
        {
            try
            {
                message.WriteFrame(Client.GetStream());
            }
            catch (Exception)
            {
                Client.Close();
            }
        }
    }

    internal sealed partial class QuoteServer
    {
        public const int ErrUnauthorized = 1010, ErrWrongPassword = 1011, ErrBadToken = 1012, ErrUserExists = 1013,
            ErrUnknownFunction = 1020, ErrServer = 1099;

        private readonly QuoteData _data;
        private readonly Dictionary<int, Func<Connection, H5Message, H5Message>> _functions = new Dictionary<int, Func<Connection, H5Message, H5Message>>();
        private readonly HashSet<int> _withoutUser = new HashSet<int> { H5Wire.MsgLogin, H5Wire.MsgHeartbeat, H5Wire.MsgRegister };
        private readonly List<Connection> _connections = new List<Connection>();
        private int _maxOnline;

        public QuoteServer(QuoteData data)
        {
            _data = data;
            _functions[H5Wire.MsgLogin] = Login;
            _functions[H5Wire.MsgLogout] = Logout;
            _functions[H5Wire.MsgHeartbeat] = (c, req) => req.CreateAnswer();
            _functions[H5Wire.MsgServerInfo] = ServerInfo;
            _functions[H5Wire.MsgRegister] = Register;
            _functions[H5Wire.MsgBatch] = Batch;
            AddFunctions(_functions);
        }

        /// <summary>Registers further (business) functions.</summary>
        partial void AddFunctions(Dictionary<int, Func<Connection, H5Message, H5Message>> functions);

        public int Start(int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    Connection c = new Connection { Client = listener.AcceptTcpClient() };
                    new Thread(() => Serve(c)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        private void Serve(Connection c)
        {
            lock (_connections)
            {
                _connections.Add(c);
                _maxOnline = Math.Max(_maxOnline, _connections.Count);
            }
            try
            {
                H5Message request;
                while ((request = H5Message.ReadFrame(c.Client.GetStream())) != null)
                {
                    H5Message answer = Handle(c, request);
                    if (answer != null) c.Send(answer);
                }
            }
            catch (Exception)
            {
            }
            lock (_connections) _connections.Remove(c);
            c.Client.Close();
        }

        /// <summary>The answer to one request, errors included.</summary>
        private H5Message Handle(Connection c, H5Message request)
        {
            int function = (int)request.FunctionId;
            Func<Connection, H5Message, H5Message> handler;
            if (!_functions.TryGetValue(function, out handler)) return Error(request, ErrUnknownFunction, "unknown function " + function);
            if (c.App == null && function != H5Wire.MsgLogin && function != H5Wire.MsgHeartbeat) return Error(request, ErrUnauthorized, "SDK not logged in");
            if (c.User == null && !_withoutUser.Contains(function)) return Error(request, ErrUnauthorized, "user not logged in");
            try
            {
                return handler(c, request);
            }
            catch (Exception ex)
            {
                return Error(request, ErrServer, ex.Message);
            }
        }

        public static H5Message Error(H5Message request, int errorNo, string errorInfo)
        {
            H5Message answer = request.CreateAnswer();
            answer.SetError(errorNo, errorInfo);
            return answer;
        }

        private static string Text(H5Message request, int tag)
        {
            return request.Body.Item(tag).GetString(0) ?? "";
        }

        private H5Message Login(Connection c, H5Message request)
        {
            if (request.Body.Find(H5Wire.TagAppKey) != null) return SdkLogin(c, request);
            if (c.App == null) return Error(request, ErrUnauthorized, "SDK not logged in");
            string name = Text(request, H5Wire.TagUserName), token = Text(request, H5Wire.TagToken);
            UserData user;
            lock (_data)
            {
                user = name != ""
                    ? _data.Users.Find(u => u.Name == name && u.Password == Text(request, H5Wire.TagPassword))
                    : _data.Users.Find(u => token != "" && u.Token == token && u.AuthId == Text(request, H5Wire.TagAuthId));
            }
            if (user == null)
            {
                return name != "" ? Error(request, ErrWrongPassword, "wrong user name or password") : Error(request, ErrBadToken, "invalid token");
            }
            c.User = user;
            H5Message answer = request.CreateAnswer();
            answer.Body.Set(H5Wire.TagUserName, user.Name);
            answer.Body.Set(H5Wire.TagToken, user.Token ?? "");
            answer.Body.Set(H5Wire.TagAuthId, user.AuthId ?? "");
            answer.Body.Set(H5Wire.TagAuthString, user.Auth ?? "");
            c.Send(answer);
            H5Message push = new H5Message(H5Wire.BizProto, H5Wire.MsgPushUserAuth, H5Wire.Push);
            push.Body.Set(H5Wire.TagUserName, user.Name);
            push.Body.Set(H5Wire.TagAuthString, user.Auth ?? "");
            c.Send(push);
            return null;
        }

        /// <summary>Checks the app key and secret; the answer carries the message template.</summary>
        private H5Message SdkLogin(Connection c, H5Message request)
        {
            string key = Text(request, H5Wire.TagAppKey);
            AppKeyData app = _data.AppKeys.Find(a => a.Key == key);
            if (app == null) return Error(request, ErrUnauthorized, "unknown app key " + key);
            if (app.Secret != Text(request, H5Wire.TagAppSecret)) return Error(request, ErrUnauthorized, "wrong app secret");
            c.App = app;
            H5Message answer = request.CreateAnswer();
            answer.Body.Set(H5Wire.TagServerName, _data.ServerName ?? "");
            H5Group fields = answer.Body.SetGroup(H5Wire.TagFieldGroup);
            foreach (FieldData f in _data.Fields)
            {
                H5Record r = fields.AddRecord();
                r.Set(H5Wire.TagFieldId, (uint)f.Id);
                r.Set(H5Wire.TagName, f.Name);
                H5Item types = r.Item(H5Wire.TagType);
                foreach (string t in (f.Type ?? "").Split(',')) types.Add((uint)TypeCode(t.Trim()));
            }
            H5Group functions = answer.Body.SetGroup(H5Wire.TagFunctionGroup);
            foreach (FunctionData f in _data.Functions)
            {
                H5Record r = functions.AddRecord();
                r.Set(H5Wire.TagFuncId, (uint)f.Id);
                r.Set(H5Wire.TagName, f.Name);
                r.Set(H5Wire.TagNote, f.Note ?? "");
            }
            return answer;
        }

        /// <summary>Template type code of a type name: the value types of the wire format, 8 for a group.</summary>
        private static int TypeCode(string name)
        {
            int i = Array.IndexOf(new[] { "int8", "int16", "int32", "int64", "double", "string", "raw", "group" }, name);
            return i < 0 ? 0 : i + 1;
        }

        private H5Message Logout(Connection c, H5Message request)
        {
            c.User = null;
            return request.CreateAnswer();
        }

        private H5Message ServerInfo(Connection c, H5Message request)
        {
            H5Message answer = request.CreateAnswer();
            answer.Body.Set(H5Wire.TagServerName, _data.ServerName ?? "");
            answer.Body.Set(H5Wire.TagServerTime, uint.Parse(DateTime.Now.ToString("HHmmss")));
            lock (_connections)
            {
                answer.Body.Set(H5Wire.TagCurrOnlineCount, (uint)_connections.Count);
                answer.Body.Set(H5Wire.TagMaxOnlineCount, (uint)_maxOnline);
            }
            return answer;
        }

        private H5Message Register(Connection c, H5Message request)
        {
            string name = Text(request, H5Wire.TagUserName), password = Text(request, H5Wire.TagPassword);
            if (name == "" || password == "") return Error(request, ErrWrongPassword, "user name and password are required");
            lock (_data)
            {
                if (_data.Users.Exists(u => u.Name == name)) return Error(request, ErrUserExists, "user " + name + " exists");
                _data.Users.Add(new UserData
                {
                    Name = name, Password = password, Token = Guid.NewGuid().ToString("N"), AuthId = name, Auth = ""
                });
            }
            H5Message answer = request.CreateAnswer();
            answer.Body.Set(H5Wire.TagUserName, name);
            answer.Body.Set(H5Wire.TagPassword, password);
            return answer;
        }

        /// <summary>Answers each request of the batch group; the answers go back in the same group, in order.</summary>
        private H5Message Batch(Connection c, H5Message request)
        {
            H5Message answer = request.CreateAnswer();
            H5Group answers = answer.Body.SetGroup(H5Wire.TagBatchGroup);
            H5Group requests = request.Body.Group(H5Wire.TagBatchGroup);
            if (requests == null) return answer;
            foreach (H5Record r in requests.Records)
            {
                byte[] raw = r.Item(H5Wire.TagOriginalData).GetRaw(0);
                H5Message sub = H5Message.Decode(raw, raw.Length);
                H5Message subAnswer = sub.FunctionId == H5Wire.MsgBatch || sub.FunctionId == H5Wire.MsgLogin
                    ? Error(sub, ErrUnknownFunction, "function " + sub.FunctionId + " not allowed in a batch")
                    : Handle(c, sub);
                answers.AddRecord().Set(H5Wire.TagOriginalData, subAnswer.Encode());
            }
            return answer;
        }
    }
}
