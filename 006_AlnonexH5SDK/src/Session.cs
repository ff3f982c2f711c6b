/*
 * Adapts a native session to ISession and also serves as the native layer's callback object. Start
 * registers the callbacks. After AsyncConnect, OnConnect requests an SDK login, OnSdkLogin moves
 * the actual login onto a task, and _sdkCallback_OnLogin logs in from Options, saves the returned
 * token, raises OnStartEvent and clears IsBusy. OnClose and OnCore reset the state flags and
 * reconnect unless Disconnect set IsDisconnectFlag. Sending and connecting throw
 * H5SessionException on a nonzero native code, while address, login and configuration calls return
 * codes or answers.
 */
namespace Alnonex.H5.SDK
{
    using System;
    using h5sdkCSharp;

    /// <summary>
    /// 会话类，一个会话建立一个和H5网关的连接，并登录一个用户
    /// </summary>
    internal class Session : CH5ISdkCallbackInterface, ISession
    {
        /// <summary>
        /// Native session that every operation is forwarded to.
        /// </summary>
        private CH5Session _mgrSession;

        /// <summary>
        /// A FirstSwitchIndex of -1 means no index was requested before Start. Both flags start
        /// false, so SwitchConnectIndex only records its index and automatic reconnects stay
        /// enabled.
        /// </summary>
        internal Session(CH5Session mgrSession, SessionOptions options)
        {
            this._mgrSession = mgrSession;
            Options = options;
            FirstSwitchIndex = -1;
            IsStartFlag = false;
            IsDisconnectFlag = false;
        }

        /// <summary>
        /// Set by OnConnect and cleared by Start, OnClose and OnCore.
        /// </summary>
        public bool Connected
        {
            get;
            internal set;
        }

        /// <summary>
        /// True only after the start-up login in _sdkCallback_OnLogin gets an answer without error.
        /// It is cleared together with Connected.
        /// </summary>
        public bool Logon
        {
            get;
            internal set;
        }

        public string PeerIP
        {
            get;
            internal set;
        }

        /// <summary>
        /// Set by OnConnect, which casts the native int port to UInt16.
        /// </summary>
        public UInt16 PeerPort
        {
            get;
            internal set;
        }

        public ISessionOptions Options
        {
            get;
            private set;
        }

        /// <summary>
        /// Set by Start. It is cleared once the start-up login ends, whether it succeeds or not, or
        /// when OnClose or OnCore runs, so it tells whether start-up is still in progress.
        /// </summary>
        public bool IsBusy
        {
            get;
            private set;
        }
        #region 事件

        /// <summary>
        /// 会话登录完成的回调
        /// </summary>
        public event OnStartEventHandler OnStartEvent;

        /// <summary>
        /// 应答消息到达的通知事件
        /// </summary>
        public event OnReceivedEventHandler OnReceivedEvent;

        /// <summary>
        /// 会话异常连接关闭的通知事件
        /// </summary>
        public event OnCloseEventHandler OnCloseEvent;

        /// <summary>
        /// 会话异常的通知事件
        /// </summary>
        public event OnErrorEventHandler OnErrorEvent;

        /// <summary>
        /// 异步连接事件回调通知
        /// </summary>
        public event OnCoreEventHandler OnCoreEvent;

        #endregion

        #region ISession 成员
        /// <summary>
        /// 释放会话及其持有的资源
        /// </summary>
        public void Dispose()
        {
            this._mgrSession.Dispose();
        }

        /// <summary>
        /// 开始异步连接服务器，并设置回调对象
        /// </summary>
        public void Start()
        {
            // Start only registers this object for callbacks and marks the session busy; the
            // connection itself is opened by AsyncConnect. From here on, SwitchConnectIndex
            // forwards to the native session instead of storing the index.
            int ret = _mgrSession.SetCallback(this);
            this.Connected = false;
            this.Logon = false;
            this.IsBusy = true;
            this.IsStartFlag = true;
        }

        /// <summary>
        /// 创建一个指定业务、指定功能、指定包类型的通信消息对象
        /// </summary>
        /// <param name="businessId"></param>
        /// <param name="functionId"></param>
        /// <param name="packetType"></param>
        /// <returns></returns>
        public IHsCommMessage CreateMessage(int businessId, int functionId, int packetType)
        {
            // Returns null when the native layer yields no message.
            CH5IHsCommMessage message = this._mgrSession.CreateMessage(businessId, functionId, packetType);
            if (message != null)
            {
                return new HsCommMessage(message);
            }
            return null;
        }

        /// <summary>
        /// 同步发送消息，等待应答直到超时返回
        /// </summary>
        /// <param name="request"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public IHsCommMessage SyncCall(IHsCommMessage request, int timeout = 10000)
        {
            // The answer object is made here and filled by the native call. On failure it is
            // disposed before throwing; on success the returned wrapper owns it. The request must
            // be an HsCommMessage, because its native message is read through the cast.
            CH5IHsCommMessage ansMsg = new CH5IHsCommMessage();
            int ret = this._mgrSession.SyncCall((request as HsCommMessage).MgrHsCommMessage, ansMsg, timeout);
            if (ret != 0)
            {
                ansMsg.Dispose();
                throw new H5SessionException(ret, H5SdkAdapter.GetErrorString(ret));
            }
            return new HsCommMessage(ansMsg);
        }

        /// <summary>
        /// 非阻塞发送消息，通过回调返回应答
        /// </summary>
        /// <param name="request"></param>
        public void AsyncSend(IHsCommMessage request)
        {
            // Only the send result is checked here; the answer arrives later through OnReceived.
            int ret = this._mgrSession.AsyncSend((request as HsCommMessage).MgrHsCommMessage);
            if (ret != 0)
            {
                throw new H5SessionException(ret, H5SdkAdapter.GetErrorString(ret));
            }
        }

        public IHsComMessageFactory GetMessageFactory()
        {
            CH5IHsComMessageFactory factory = this._mgrSession.GetMessageFactory();
            if (factory != null)
            {
                return new HsComMessageFactory(factory);
            }
            return null;
        }

        /// <summary>
        /// 异步连接服务器
        /// </summary>
        public void AsyncConnect()
        {
            // Clearing the flag turns automatic reconnect back on after an earlier Disconnect.
            IsDisconnectFlag = false;
            int ret = this._mgrSession.AsyncConnect();
            if (ret != 0)
            {
                throw new H5SessionException(ret, H5SdkAdapter.GetErrorString(ret));
            }
        }

        /// <summary>
        /// Reconnect path used by OnClose and OnCore. After Disconnect it does nothing, so a
        /// deliberate disconnect is not undone, and unlike AsyncConnect it never clears the flag.
        /// </summary>
        public void InnerAsyncConnect()
        {
            if (IsDisconnectFlag) return;
            int ret = this._mgrSession.AsyncConnect();
            if (ret != 0)
            {
                throw new H5SessionException(ret, H5SdkAdapter.GetErrorString(ret));
            }
        }

        public void AsyncConnect(String ip, UInt16 port)
        {
            IsDisconnectFlag = false;
            // Same as AsyncConnect, but it passes an explicit address to the native connect.
            int ret = this._mgrSession.AsyncConnectEx(ip, port);
            if (ret != 0)
            {
                throw new H5SessionException(ret, H5SdkAdapter.GetErrorString(ret));
            }
        }

        /// <summary>
        /// 获取消息模型的特征字
        /// </summary>
        /// <param name="businessId"></param>
        /// <param name="functionId"></param>
        /// <param name="packetType"></param>
        /// <returns></returns>
        public long GetTemplateFeature(int businessId, int functionId, int packetType)
        {
            return this._mgrSession.GetTemplateFeature(businessId, functionId, packetType);
        }

        /// <summary>
        /// 创建批量多请求消息
        /// </summary>
        /// <returns></returns>
        public IHsCommMessage CreateBatchMessage()
        {
            CH5IHsCommMessage batchMessage = this._mgrSession.CreateBatchMessage();
            if (batchMessage != null)
            {
                return new HsCommMessage(batchMessage);
            }
            return null;
        }

        /// <summary>
        /// 添加一个要批量发送的请求到批量多请求消息
        /// </summary>
        /// <param name="request"></param>
        /// <param name="batchMsg"></param>
        /// <returns></returns>
        public int AddMessagetoBatch(IHsCommMessage request, IHsCommMessage batchMsg)
        {
            // Both messages must be HsCommMessage instances. The native result code is returned
            // unchanged.
            return this._mgrSession.AddMessagetoBatch((request as HsCommMessage).MgrHsCommMessage, (batchMsg as HsCommMessage).MgrHsCommMessage);
        }

        /// <summary>
        /// 解析一个批量多应答消息
        /// </summary>
        /// <param name="batchMsg"></param>
        /// <returns></returns>
        public IAnsBatch GetBatchInfo(IHsCommMessage batchMsg)
        {
            if (this._mgrSession == null)
                throw new ArgumentNullException();

            // The returned AnsBatch owns the native batch and releases it on Dispose. The result
            // is null when the native side returns none.
            CH5AnsBatch ansBatch = this._mgrSession.GetBatchInfo((batchMsg as HsCommMessage).MgrHsCommMessage);
            if (ansBatch != null)
            {
                return new AnsBatch(ansBatch);
            }
            return null;
        }

        /// <summary>
        /// 设置Appp
        /// </summary>
        /// <param name="app_key"></param>
        /// <param name="app_secret"></param>
        /// <returns></returns>
        internal int SetAppInfo(String app_key, String app_secret)
        {
            if (this._mgrSession == null)
                throw new ArgumentNullException();

            // Returns the native code unchanged rather than throwing.
            return this._mgrSession.SetAppInfo(app_key, app_secret);
        }

        /// <summary>
        /// 注册用户
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="phone"></param>
        /// <param name="email"></param>
        /// <returns></returns>
        public IRegisterAnsInfo RegisterUser(String userName, String password, String phone, String email)
        {
            if (this._mgrSession == null)
                throw new ArgumentNullException();

            // Returns null when the native layer gives no answer. A refused registration shows up
            // as HasError on the answer, not as an exception.
            CH5RegisterAnsInfo info = this._mgrSession.RegisterUser(userName, password, phone, email);
            if (info != null)
            {
                return new RegisterAnsInfo(info);
            }
            return null;
        }

        /// <summary>
        /// 使用用户名、密码登入
        /// </summary>
        /// <param name="userName">登录名</param>
        /// <param name="password">登录密码</param>
        /// <param name="imei">设备IMEI</param>
        /// <returns></returns>
        public ILoginAnsInfo LoginByUser(String userName, String password, String imei = null)
        {
            if (this._mgrSession == null)
                throw new ArgumentNullException();

            // As with registration, failure is reported through HasError on the answer, or as null
            // when there is no answer at all.
            CH5LoginAnsInfo info = this._mgrSession.LoginByUser(userName, password, imei);
            if (info != null)
            {
                return new LoginAnsInfo(info);
            }
            return null;
        }

        /// <summary>
        /// 使用Token登入
        /// </summary>
        /// <param name="token">先前会话的token</param>
        /// <param name="auth_id">先前会话的auth_id</param>
        /// <param name="imei"></param>
        /// <returns></returns>
        public ILoginAnsInfo LoginByToken(String token, String auth_id, String imei = null)
        {
            if (this._mgrSession == null)
                throw new ArgumentNullException();

            // The token and auth id are the values _sdkCallback_OnLogin stores in Options after a
            // successful login.
            CH5LoginAnsInfo info = this._mgrSession.LoginByToken(token, auth_id, imei);
            if (info != null)
            {
                return new LoginAnsInfo(info);
            }
            return null;
        }

        /// <summary>
        /// 服务器地址轮转
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public int SwitchConnectIndex(Int32 index)
        {
            // Before Start, the index is only stored and 0 is returned, without touching the
            // native session. For example, SwitchConnectIndex(2) before Start sets
            // FirstSwitchIndex to 2 and returns 0.
            if (!IsStartFlag)
            {
                FirstSwitchIndex = index;
                return 0;
            }

            if (this._mgrSession == null)
                throw new ArgumentNullException();

            return this._mgrSession.SwitchConnectIndex(index);
        }

        /// <summary>
        /// 增加Ip配置
        /// </summary>
        /// <param name="ipaddr"></param>
        /// <param name="port"></param>
        /// <returns></returns>
        public int AddIpAndPort(String ipaddr, UInt16 port)
        {
            if (this._mgrSession == null)
                throw new ArgumentNullException();

            // Address list edits return native codes rather than throwing.
            return this._mgrSession.AddIpAndPort(ipaddr, port);
        }

        /// <summary>
        /// 更改ip配置
        /// </summary>
        /// <param name="index"></param>
        /// <param name="ipaddr"></param>
        /// <param name="port"></param>
        /// <returns></returns>
        public int ChangeIpAndPort(Int32 index, String ipaddr, UInt16 port)
        {
            if (this._mgrSession == null)
                throw new ArgumentNullException();

            return this._mgrSession.ChangeIpAndPort(index, ipaddr, port);
        }

        /// <summary>
        /// 获取Ip配置
        /// </summary>
        /// <param name="index"></param>
        /// <param name="ipaddr"></param>
        /// <param name="port"></param>
        /// <returns></returns>
        public int GetIpAndPort(Int32 index, ref String ipaddr, ref UInt16 port)
        {
            if (this._mgrSession == null)
                throw new ArgumentNullException();

            // ipaddr and port are overwritten by the native call through ref.
            return this._mgrSession.GetIpAndPort(index, ref ipaddr, ref port);
        }

        /// <summary>
        /// 获取可配置Ip数量
        /// </summary>
        /// <returns></returns>
        public Int32 GetAddressCount()
        {
            if (this._mgrSession == null)
                throw new ArgumentNullException();

            return this._mgrSession.GetAddressCount();
        }

        /// <summary>
        /// 退出
        /// </summary>
        /// <returns></returns>
        public int Logout()
        {
            if (this._mgrSession == null)
                throw new ArgumentNullException();

            // Logon is left as it is here; only the callbacks change it.
            return this._mgrSession.Logout();
        }

        /// <summary>
        /// 断开连接
        /// </summary>
        /// <returns></returns>
        public int Disconnect()
        {
            if (this._mgrSession == null)
                throw new ArgumentNullException();

            // The flag is set before disconnecting, so if OnClose or OnCore follows,
            // InnerAsyncConnect skips the reconnect.
            IsDisconnectFlag = true;
            return this._mgrSession.Disconnect();
        }
        #endregion

        #region sdk callback 成员

        /// <summary>
        /// Runs on a task started by OnSdkLogin and performs the start-up login synchronously.
        /// </summary>
        private void _sdkCallback_OnLogin()
        {
            lock (this) //这里加锁保证线面程连接和登录等 对象是同步的
            {
                try
                {
                    ILoginAnsInfo info = null;
                    // Credentials are tried in order: user name with password, then token with
                    // auth id, then a login with an empty name and password. For example, with
                    // only UserToken and AuthId set, the token branch runs.
                    if (!String.IsNullOrEmpty(Options.UserName) && !String.IsNullOrEmpty(Options.Password))
                    {
                        info = this.LoginByUser(Options.UserName, Options.Password, Options.Imei);
                    }
                    else if (!String.IsNullOrEmpty(Options.UserToken) && !String.IsNullOrEmpty(Options.AuthId))
                    {
                        info = this.LoginByToken(Options.UserToken, Options.AuthId, Options.Imei);
                    }
                    else
                    {
                        info = this.LoginByUser(string.Empty, string.Empty, Options.Imei);
                    }
                    // A missing answer counts as failure, the same as an answer with HasError.
                    this.Logon = info != null && !info.HasError;
                    if (this.Logon)
                    {
                        // Storing the token lets a later login through this method use the token
                        // branch. That happens only when UserName or Password is empty, since the
                        // user name branch is checked first.
                        Options.UserToken = info.Token;
                        Options.AuthId = info.AuthId;
                    }
                    else if (this.OnErrorEvent != null)
                    {
                        // Raised synchronously inside the lock, unlike OnError, which hands the
                        // event to a task.
                        this.OnErrorEvent(this, H5SDK.ErrorCode.Unauthorized);
                    }

                    // Raised whether or not login succeeded, so handlers must check Logon.
                    if (this.OnStartEvent != null)
                    {
                        this.OnStartEvent(this);
                    }
                    // Cleared only after the OnStartEvent handlers return.
                    this.IsBusy = false;
                }
                catch (Exception ex)
                {
                    // Exceptions are only traced because they would otherwise be lost on the async
                    // thread; IsBusy is cleared so StartAllSessions stops waiting.
                    System.Diagnostics.Trace.WriteLine("An exception occurs in " + this.GetType().FullName + "._sdkCallback_OnLogin ", ex.ToString());
                    this.IsBusy = false;
                }
            }
        }
        public override void OnConnect(CH5Session mgrSession, String peerIp, int peerPort, String localIp, int localPort)
        {
            try
            {
                this.Connected = true;
                this.PeerIP = peerIp;
                this.PeerPort = (UInt16)peerPort;

                // Asks the native session to log in asynchronously, passing ReconnInterval times
                // 1000, e.g. 5 becomes 5000. Completion arrives as OnSdkLogin.
                this._mgrSession.AsyncSdkLogin(Options.ReconnInterval * 1000);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("An exception occurs in " + this.GetType().FullName + ".OnConnect  ", ex.ToString());
            }
        }

        public override void OnSdkLogin(CH5Session mgrSession)
        {
            try
            {
                // The login is moved to a thread-pool task so this native callback returns without
                // waiting for the login calls.
                var action = new Action(this._sdkCallback_OnLogin);
                System.Threading.Tasks.Task.Run(action);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("An exception occurs in " + this.GetType().FullName + ".OnSdkLogin   ", ex.ToString());
            }
        }

        public override void OnReceived(CH5Session mgrSession, CH5IHsCommMessage mgrResponse)
        {
            try
            {
                // With subscribers, the wrapper is disposed after the handlers return only if
                // H5SDK.AutoRelease is set. Otherwise the handlers own the message and must
                // dispose it.
                if (this.OnReceivedEvent != null)
                {
                    HsCommMessage msg = new HsCommMessage(mgrResponse);
                    this.OnReceivedEvent(this, msg);
                    // With AutoRelease on, a handler that needs the data later must copy it before
                    // returning.
                    if (H5SDK.AutoRelease)
                    {
                        msg.Dispose();
                    }
                }
                else
                {
                    // 没人订阅了，则清空缓冲区，防止内存泄露
                    mgrResponse.Clear();
                    mgrResponse.Dispose();
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("An exception occurs in " + this.GetType().FullName + ".OnReceived    ", ex.ToString());
            }
        }

        public override void OnClose(CH5Session mgrSession, int reason)
        {
            try
            {
                // State is reset before any listener runs, so handlers see the session as down.
                this.Connected = false;
                this.Logon = false;
                this.IsBusy = false;

                if (this.OnCloseEvent != null)
                {
                    // The delegate and converted code are captured first, so the task runs the
                    // subscribers present at close time even if the event changes afterwards.
                    var handler = this.OnCloseEvent;
                    // For example, reason 1005 becomes Timeout and an unlisted reason becomes
                    // Unkown.
                    var code = Convert(reason);
                    System.Threading.Tasks.Task.Run(() => handler(this, code));
                }

                // Reconnection starts after listeners are notified, so a reconnect error caught
                // below does not skip the OnCloseEvent notification.
                this.InnerAsyncConnect();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("An exception occurs in " + this.GetType().FullName + ".OnClose     ", ex.ToString());
            }
        }

        public override void OnError(CH5Session mgrSession, int errorNo)
        {
            try
            {
                if (this.OnErrorEvent != null)
                {
                    var handler = this.OnErrorEvent;
                    var code = Convert(errorNo);
                    // The handler runs on a task, so this callback does not wait for it.
                    System.Threading.Tasks.Task.Run(() => handler(this, code));
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("An exception occurs in " + this.GetType().FullName + ".OnError     ", ex.ToString());
            }
        }

        public override void OnCore(CH5Session mgrSession)
        {
            try
            {
                // Same reset as OnClose, followed by a reconnect unless Disconnect turned
                // reconnects off.
                this.Connected = false;
                this.Logon = false;
                this.IsBusy = false;

                if (this.OnCoreEvent != null)
                {
                    var handler = this.OnCoreEvent;
                    System.Threading.Tasks.Task.Run(() => handler(this));
                }

                this.InnerAsyncConnect();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("An exception occurs in " + this.GetType().FullName + ".OnCore     ", ex.ToString());
            }
        }
        #endregion

        #region privates
        /// <summary>
        /// Maps native codes to ErrorCode: 0 to Successed, 1005 and -3 to Timeout, -1 to
        /// Disconnected, and 1010 to Unauthorized. Anything else stays Unkown.
        /// </summary>
        private H5SDK.ErrorCode Convert(int reason)
        {
            var result = H5SDK.ErrorCode.Unkown;
            switch (reason)
            {
                case 0:
                    result = H5SDK.ErrorCode.Successed;
                    break;
                case 1005:
                    result = H5SDK.ErrorCode.Timeout;
                    break;
                case -3:
                    result = H5SDK.ErrorCode.Timeout;
                    break;
                case -1:
                    result = H5SDK.ErrorCode.Disconnected;
                    break;
                case 1010:
                    result = H5SDK.ErrorCode.Unauthorized;
                    break;
            }
            return result;
        }
        #endregion

        /// <summary>
        /// The index requested before Start, or -1 when none was.
        /// </summary>
        public int FirstSwitchIndex { get; set; }
        /// <summary>
        /// Set by Start and never cleared in this class.
        /// </summary>
        public bool IsStartFlag { get; private set; }

        /// <summary>
        /// Set by Disconnect, cleared by both AsyncConnect overloads, and read by
        /// InnerAsyncConnect.
        /// </summary>
        private bool IsDisconnectFlag { get; set; } // 标志置为true，则下一次不进行重连
    }
}
