// Stand-in for the native quote SDK's sessions, session options and speed test (the native halves of
// CH5Session, CH5SessionOptions and CH5Velocimetry). A session keeps one TCP connection to the quote
// server (stubs/H5QuoteServer) at an address of its list, in the frames of H5Message.cs:
//   connect -> OnConnect; AsyncSdkLogin sends login 1001 with app key and secret -> OnSdkLogin, or
//   OnError and a close when refused; user login 1001 (name/password or token/auth id), logout 1002,
//   heartbeat 1003 every third of the heartbeat timeout (the connection is dropped when nothing
//   arrives within it), register 1005, batch 1006.
// A dropped or refused connection gives OnClose; a connect that fails moves on to the next address
// and retries after the reconnect interval (seconds), until more than ReconnRetries attempts in a row
// failed. Answers to SyncCall (matched by sync number) go to the waiting caller; other answers and
// pushes go to OnReceived on the callback thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace h5sdkCSharp
{
    internal sealed class OptionsCore
    {
        public int HeartbeatTimeout = 30, ReconnInterval = 3, ReconnRetries = 3;
        public readonly List<KeyValuePair<string, ushort>> Servers = new List<KeyValuePair<string, ushort>>();

        /// <summary>Sets one part of the address at index; index == count adds an address.</summary>
        public int SetServer(int index, string ip, ushort? port)
        {
            if (index < 0 || index > Servers.Count) return Module1.ErrParam;
            if (index == Servers.Count) Servers.Add(new KeyValuePair<string, ushort>("127.0.0.1", 0));
            KeyValuePair<string, ushort> s = Servers[index];
            Servers[index] = new KeyValuePair<string, ushort>(ip ?? s.Key, port ?? s.Value);
            return 0;
        }
    }

    internal sealed class SessionCore
    {
        private readonly OptionsCore _options;
        private readonly object _lock = new object();
        private readonly ConcurrentDictionary<uint, TaskCompletionSource<H5Message>> _waiters = new ConcurrentDictionary<uint, TaskCompletionSource<H5Message>>();
        private List<KeyValuePair<string, ushort>> _addresses;
        private int _index, _failures, _generation, _syncNo;
        private TcpClient _client;
        private NetworkStream _stream;
        private Timer _heartbeat;
        private DateTime _lastReceived;
        private bool _closed, _userDisconnect;
        public CH5Session Owner;
        public CH5ISdkCallbackInterface Callback;
        public bool Started;
        public string AppKey, AppSecret;
        public H5Message Template = new H5Message();

        public SessionCore(OptionsCore options) { _options = options; }

        /// <summary>The session's address list, taken from the options on first use.</summary>
        public List<KeyValuePair<string, ushort>> Addresses
        {
            get
            {
                lock (_lock) return _addresses ?? (_addresses = new List<KeyValuePair<string, ushort>>(_options.Servers));
            }
        }

        public int SwitchIndex(int index)
        {
            if (index < 0 || index >= Addresses.Count) return Module1.ErrParam;
            _index = index;
            Drop();
            return 0;
        }

        /// <summary>Connects in the background to ip:port, or to the current address when ip is null.</summary>
        public int AsyncConnect(string ip, ushort port)
        {
            lock (_lock)
            {
                if (_closed) return Module1.ErrDisconnected;
                if (ip == null && Addresses.Count == 0) return Module1.ErrParam;
                if (_failures > _options.ReconnRetries) return Module1.ErrRetries;
                if (_client != null) return 0;
                Started = true;
                _userDisconnect = false;
                int generation = ++_generation;
                Thread t = new Thread(() => ConnectLoop(generation, ip, port)) { IsBackground = true, Name = "h5sdk connect" };
                t.Start();
                return 0;
            }
        }

        private void ConnectLoop(int generation, string ip, ushort port)
        {
            if (_failures > 0) Thread.Sleep(_options.ReconnInterval * 1000);
            while (true)
            {
                KeyValuePair<string, ushort> target;
                lock (_lock)
                {
                    if (_closed || generation != _generation) return;
                    target = ip != null ? new KeyValuePair<string, ushort>(ip, port) : Addresses[_index % Addresses.Count];
                }
                TcpClient client = new TcpClient();
                try
                {
                    if (!client.ConnectAsync(target.Key, target.Value).Wait(Math.Max(1, _options.HeartbeatTimeout) * 1000))
                    {
                        throw new TimeoutException();
                    }
                    lock (_lock)
                    {
                        if (_closed || generation != _generation) { client.Close(); return; }
                        _client = client;
                        _stream = client.GetStream();
                        _lastReceived = DateTime.UtcNow;
                    }
                    Module1.Log("connected to " + target.Key + ":" + target.Value);
                    IPEndPoint peer = (IPEndPoint)client.Client.RemoteEndPoint, local = (IPEndPoint)client.Client.LocalEndPoint;
                    Thread reader = new Thread(() => ReadLoop(generation, client)) { IsBackground = true, Name = "h5sdk reader" };
                    reader.Start();
                    Module1.Post(() => Callback.OnConnect(Owner, peer.Address.MapToIPv4().ToString(), peer.Port, local.Address.MapToIPv4().ToString(), local.Port));
                    return;
                }
                catch (Exception)
                {
                    client.Close();
                    Module1.Log("connect to " + target.Key + ":" + target.Value + " failed");
                    lock (_lock)
                    {
                        _failures++;
                        if (ip == null) _index = (_index + 1) % Addresses.Count;
                        if (_failures > _options.ReconnRetries)
                        {
                            Module1.Post(() => Callback.OnClose(Owner, Module1.ErrDisconnected));
                            return;
                        }
                    }
                    Thread.Sleep(_options.ReconnInterval * 1000);
                }
            }
        }

        private void ReadLoop(int generation, TcpClient client)
        {
            try
            {
                H5Message msg;
                while ((msg = H5Message.ReadFrame(client.GetStream())) != null)
                {
                    _lastReceived = DateTime.UtcNow;
                    Dispatch(msg);
                }
            }
            catch (Exception)
            {
            }
            bool user;
            lock (_lock)
            {
                client.Close();
                if (generation != _generation || _client != client) return;
                _client = null;
                _stream = null;
                if (_heartbeat != null) _heartbeat.Dispose();
                _heartbeat = null;
                user = _userDisconnect;
                if (!user) _failures++;
            }
            foreach (var w in _waiters) w.Value.TrySetResult(null);
            Module1.Log(user ? "disconnected" : "connection lost");
            Module1.Post(() => Callback.OnClose(Owner, user || _closed ? 0 : Module1.ErrDisconnected));
        }

        private void Dispatch(H5Message msg)
        {
            TaskCompletionSource<H5Message> waiter;
            if (msg.PacketType == H5Wire.Answer && _waiters.TryRemove(msg.SyncNo, out waiter))
            {
                waiter.TrySetResult(msg);
            }
            else if (msg.FunctionId != H5Wire.MsgHeartbeat)
            {
                CH5IHsCommMessage wrapper = new CH5IHsCommMessage(msg);
                Module1.Post(() => Callback.OnReceived(Owner, wrapper));
            }
        }

        /// <summary>Sends a request and waits for its answer; 0, or an error number.</summary>
        public int Call(H5Message request, int timeout, out H5Message answer)
        {
            answer = null;
            NetworkStream stream = _stream;
            if (stream == null) return Module1.ErrDisconnected;
            uint no = (uint)Interlocked.Increment(ref _syncNo);
            request.SyncNo = no;
            TaskCompletionSource<H5Message> waiter = new TaskCompletionSource<H5Message>(TaskCreationOptions.RunContinuationsAsynchronously);
            _waiters[no] = waiter;
            try
            {
                request.WriteFrame(stream);
            }
            catch (Exception)
            {
                _waiters.TryRemove(no, out waiter);
                return Module1.ErrDisconnected;
            }
            if (!waiter.Task.Wait(timeout))
            {
                _waiters.TryRemove(no, out waiter);
                return Module1.ErrTimeout;
            }
            answer = waiter.Task.Result;
            return answer == null ? Module1.ErrDisconnected : 0;
        }

        public int Send(H5Message message)
        {
            NetworkStream stream = _stream;
            if (stream == null) return Module1.ErrDisconnected;
            try
            {
                message.WriteFrame(stream);
                return 0;
            }
            catch (Exception)
            {
                return Module1.ErrDisconnected;
            }
        }

        /// <summary>Logs the SDK in with the app key and secret in the background.</summary>
        public int AsyncSdkLogin(int timeout)
        {
            Task.Run(() =>
            {
                H5Message request = new H5Message(H5Wire.BizProto, H5Wire.MsgLogin, H5Wire.Request);
                request.Body.Set(H5Wire.TagAppKey, AppKey ?? "");
                request.Body.Set(H5Wire.TagAppSecret, AppSecret ?? "");
                request.Body.Set(H5Wire.TagSdkVersion, Module1.Version);
                H5Message answer;
                int ret = Call(request, timeout > 0 ? timeout : 10000, out answer);
                if (ret == 0 && answer.ErrorNo != 0) ret = (int)answer.ErrorNo;
                if (ret == 0)
                {
                    Template = answer;
                    lock (_lock) _failures = 0;
                    StartHeartbeat();
                    Module1.Log("sdk login ok");
                    Module1.Post(() => Callback.OnSdkLogin(Owner));
                }
                else
                {
                    Module1.Log("sdk login failed: " + ret + " " + (answer != null ? answer.ErrorInfo : ""));
                    Module1.Post(() => Callback.OnError(Owner, ret));
                    lock (_lock) _failures = Math.Max(_failures, _options.ReconnRetries);
                    Drop();
                }
            });
            return 0;
        }

        private void StartHeartbeat()
        {
            int timeout = Math.Max(1, _options.HeartbeatTimeout) * 1000;
            lock (_lock)
            {
                if (_heartbeat != null) _heartbeat.Dispose();
                _heartbeat = new Timer(_ =>
                {
                    if ((DateTime.UtcNow - _lastReceived).TotalMilliseconds > timeout)
                    {
                        Module1.Log("heartbeat timeout");
                        Drop();
                    }
                    else
                    {
                        Send(new H5Message(H5Wire.BizProto, H5Wire.MsgHeartbeat, H5Wire.Request));
                    }
                }, null, timeout / 3, timeout / 3);
            }
        }

        /// <summary>Closes the connection; the reader then reports OnClose.</summary>
        public void Drop()
        {
            TcpClient client = _client;
            if (client != null) client.Close();
        }

        public int Disconnect()
        {
            lock (_lock)
            {
                if (_client == null) return Module1.ErrDisconnected;
                _userDisconnect = true;
            }
            Drop();
            return 0;
        }

        /// <summary>Ends the session for good: a last OnClose, no more reconnects.</summary>
        public void Close()
        {
            lock (_lock) _closed = true;
            Drop();
        }
    }

    public unsafe partial class CH5SessionOptions
    {
        public CH5SessionOptions(SessionOptions* options) { m_SessionOptions = options; }

        ~CH5SessionOptions() { Dispose(false); }

        protected virtual void Dispose(bool disposing)
        {
            H5Handle.Free(m_SessionOptions);
            m_SessionOptions = null;
        }

        private OptionsCore O { get { return (OptionsCore)H5Handle.Target(m_SessionOptions); } }

        public int GetHeartbeatTimeout() { return O.HeartbeatTimeout; }
        public void SetHeartbeatTimeout(int value) { O.HeartbeatTimeout = value; }
        public int GetReconnintvl() { return O.ReconnInterval; }
        public void SetReconnintvl(int value) { O.ReconnInterval = value; }
        public int GetReconnretries() { return O.ReconnRetries; }
        public void SetReconnretries(int value) { O.ReconnRetries = value; }
        public int GetServerCount() { return O.Servers.Count; }
        public int SetServerIp(string ip, int index) { return O.SetServer(index, ip, null); }
        public int SetServerPort(ushort port, int index) { return O.SetServer(index, null, port); }
        public string GetServerIp(int index) { return index >= 0 && index < O.Servers.Count ? O.Servers[index].Key : null; }
        public ushort GetServerPort(int index) { return index >= 0 && index < O.Servers.Count ? O.Servers[index].Value : (ushort)0; }
    }

    public unsafe partial class CH5Session
    {
        public CH5Session(Session* session)
        {
            m_Session = session;
            S.Owner = this;
        }

        ~CH5Session() { Dispose(false); }

        /// <summary>Frees the handle under the lock the connects take, so a reconnect from the callback
        /// thread never reads a freed handle.</summary>
        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                if (m_Session == null) return;
                S.Close();
                H5Handle.Free(m_Session);
                m_Session = null;
            }
        }

        private SessionCore S { get { return (SessionCore)H5Handle.Target(m_Session); } }

        public int SetCallback(CH5ISdkCallbackInterface callback)
        {
            m_callback = callback;
            callback.m_lpSession = this;
            S.Callback = callback;
            return 0;
        }

        public int SetAppInfo(string appKey, string appSecret)
        {
            S.AppKey = appKey;
            S.AppSecret = appSecret;
            return 0;
        }

        public int AsyncConnect() { lock (this) return m_Session == null ? Module1.ErrDisconnected : S.AsyncConnect(null, 0); }
        public int AsyncConnectEx(string ip, ushort port) { lock (this) return m_Session == null ? Module1.ErrDisconnected : S.AsyncConnect(ip, port); }
        public int AsyncSdkLogin(int timeout) { return S.AsyncSdkLogin(timeout); }
        public int Disconnect() { return S.Disconnect(); }

        public CH5IHsCommMessage CreateMessage(int businessId, int functionId, int packetType)
        {
            return new CH5IHsCommMessage(new H5Message(businessId, functionId, packetType));
        }

        public int SyncCall(CH5IHsCommMessage request, CH5IHsCommMessage answer, int timeout)
        {
            H5Message ans;
            int ret = S.Call(request.M, timeout, out ans);
            if (ret == 0) answer.SetIHsCommMessage(H5Handle.New<IHsCommMessage>(ans));
            return ret;
        }

        public int AsyncSend(CH5IHsCommMessage request) { return S.Send(request.M); }

        public CH5IHsComMessageFactory GetMessageFactory() { return new CH5IHsComMessageFactory(S.Template); }

        /// <summary>A key of the message template: business id, function id and packet type packed together.</summary>
        public long GetTemplateFeature(int businessId, int functionId, int packetType)
        {
            return ((long)businessId << 40) | ((long)(uint)functionId << 8) | (byte)packetType;
        }

        public CH5IHsCommMessage CreateBatchMessage()
        {
            return new CH5IHsCommMessage(new H5Message(H5Wire.BizProto, H5Wire.MsgBatch, H5Wire.Request));
        }

        /// <summary>Adds the request, encoded, as one record of the batch group.</summary>
        public int AddMessagetoBatch(CH5IHsCommMessage request, CH5IHsCommMessage batch)
        {
            H5Group group = batch.M.Body.Group(H5Wire.TagBatchGroup) ?? batch.M.Body.SetGroup(H5Wire.TagBatchGroup);
            group.AddRecord().Set(H5Wire.TagOriginalData, request.M.Encode());
            return 0;
        }

        public CH5AnsBatch GetBatchInfo(CH5IHsCommMessage batchAnswer)
        {
            H5Group group = batchAnswer.M.Body.Group(H5Wire.TagBatchGroup);
            if (group == null) return null;
            List<H5Message> answers = new List<H5Message>();
            foreach (H5Record r in group.Records)
            {
                byte[] raw = r.Item(H5Wire.TagOriginalData).GetRaw(0);
                answers.Add(H5Message.Decode(raw, raw.Length));
            }
            return new CH5AnsBatch(answers);
        }

        private AnswerCore UserCall(int function, Action<H5Record> fill, int timeout = 10000)
        {
            H5Message request = new H5Message(H5Wire.BizProto, function, H5Wire.Request);
            fill(request.Body);
            H5Message answer;
            int ret = S.Call(request, timeout, out answer);
            if (ret != 0) return new AnswerCore { Result = "fail", Error = H5Text(ret) };
            H5Record b = answer.Body;
            return new AnswerCore
            {
                UserName = b.Item(H5Wire.TagUserName).GetString(0), Password = b.Item(H5Wire.TagPassword).GetString(0),
                Token = b.Item(H5Wire.TagToken).GetString(0), AuthId = b.Item(H5Wire.TagAuthId).GetString(0),
                AuthString = b.Item(H5Wire.TagAuthString).GetString(0),
                Result = answer.ErrorNo == 0 ? "suc" : "fail", Error = answer.ErrorInfo
            };
        }

        private static string H5Text(int errorNo)
        {
            return new string(Module1.GetErrorStringByErrorNo(errorNo));
        }

        public CH5LoginAnsInfo LoginByUser(string userName, string password, string imei)
        {
            return new CH5LoginAnsInfo(H5Handle.New<LoginAnsInfo>(UserCall(H5Wire.MsgLogin, b =>
            {
                b.Set(H5Wire.TagUserName, userName ?? "");
                b.Set(H5Wire.TagPassword, password ?? "");
                b.Set(H5Wire.TagImei, imei ?? "");
            })));
        }

        public CH5LoginAnsInfo LoginByToken(string token, string authId, string imei)
        {
            return new CH5LoginAnsInfo(H5Handle.New<LoginAnsInfo>(UserCall(H5Wire.MsgLogin, b =>
            {
                b.Set(H5Wire.TagToken, token ?? "");
                b.Set(H5Wire.TagAuthId, authId ?? "");
                b.Set(H5Wire.TagImei, imei ?? "");
            })));
        }

        public CH5RegisterAnsInfo RegisterUser(string userName, string password, string phone, string email)
        {
            return new CH5RegisterAnsInfo(H5Handle.New<RegisterAnsInfo>(UserCall(H5Wire.MsgRegister, b =>
            {
                b.Set(H5Wire.TagUserName, userName ?? "");
                b.Set(H5Wire.TagPassword, password ?? "");
                b.Set(H5Wire.TagPhone, phone ?? "");
                b.Set(H5Wire.TagEmail, email ?? "");
            })));
        }

        public int Logout()
        {
            H5Message answer;
            int ret = S.Call(new H5Message(H5Wire.BizProto, H5Wire.MsgLogout, H5Wire.Request), 10000, out answer);
            return ret != 0 ? ret : (int)answer.ErrorNo;
        }

        public int SwitchConnectIndex(int index) { return S.SwitchIndex(index); }

        public int AddIpAndPort(string ip, ushort port)
        {
            lock (S.Addresses) S.Addresses.Add(new KeyValuePair<string, ushort>(ip, port));
            return 0;
        }

        public int ChangeIpAndPort(int index, string ip, ushort port)
        {
            lock (S.Addresses)
            {
                if (index < 0 || index >= S.Addresses.Count) return Module1.ErrParam;
                S.Addresses[index] = new KeyValuePair<string, ushort>(ip, port);
            }
            return 0;
        }

        public int GetIpAndPort(int index, ref string ip, ref ushort port)
        {
            lock (S.Addresses)
            {
                if (index < 0 || index >= S.Addresses.Count) return Module1.ErrParam;
                ip = S.Addresses[index].Key;
                port = S.Addresses[index].Value;
            }
            return 0;
        }

        public int GetAddressCount() { return S.Addresses.Count; }
    }

    /// <summary>Times a TCP connect to each endpoint in turn, on its own thread.</summary>
    internal sealed class VelocimetryCore
    {
        public volatile bool Stopped;
        public Thread Worker;
    }

    public unsafe partial class CH5Velocimetry
    {
        ~CH5Velocimetry() { Dispose(false); }

        protected virtual void Dispose(bool disposing)
        {
            H5Handle.Free(m_Velocimetry);
            m_Velocimetry = null;
        }

        private VelocimetryCore V { get { return (VelocimetryCore)H5Handle.Target(m_Velocimetry); } }

        /// <summary>Starts the test (timeout in seconds); results come through the callback.</summary>
        public int Start(CH5Endpoint[] endpoints, int count, CH5VelocimetryCallbackInterface callback, int timeout)
        {
            VelocimetryCore v = V;
            if (v.Worker != null && v.Worker.IsAlive) return Module1.ErrParam;
            v.Stopped = false;
            v.Worker = new Thread(() =>
            {
                for (int i = 0; i < count && i < endpoints.Length; i++)
                {
                    CH5Endpoint ep = endpoints[i];
                    if (v.Stopped)
                    {
                        callback.OnVelocimetryFail(ep, CH5VelocimetryErrorNo.USER_CANCEL);
                        continue;
                    }
                    Stopwatch watch = Stopwatch.StartNew();
                    using (TcpClient client = new TcpClient())
                    {
                        try
                        {
                            if (client.ConnectAsync(ep.ip, ep.port).Wait(timeout * 1000))
                            {
                                callback.OnVelocimetrySucceed(ep, (int)watch.ElapsedMilliseconds, 0);
                            }
                            else
                            {
                                callback.OnVelocimetryFail(ep, CH5VelocimetryErrorNo.TIME_OUT);
                            }
                        }
                        catch (Exception)
                        {
                            callback.OnVelocimetryFail(ep, CH5VelocimetryErrorNo.PORT_NOT_OPEN);
                        }
                    }
                }
                callback.OnVelocimetryComplete();
            }) { IsBackground = true, Name = "h5sdk velocimetry" };
            v.Worker.Start();
            return 0;
        }

        public void Stop() { V.Stopped = true; }
    }
}
