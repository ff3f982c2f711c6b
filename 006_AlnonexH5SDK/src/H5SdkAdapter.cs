/*
 * Front object of the SDK: it holds the app key and secret, creates session options, sessions and
 * speed testers through the native interface, and starts or stops the sessions it has created.
 * CreateSession gives each native session the app key and secret and records the wrapper in
 * _sessions, the list that StartAllSessions and StopAllSessions walk. Starting sets up callbacks,
 * starts each session and applies any pending connect index, then starts all native sessions
 * together and, unless asked to be asynchronous, waits for each to stop being busy and counts
 * those logged on. StopAllSessions disposes every tracked session and empties the list, so
 * sessions must be created again before another start.
 */
using System;
using System.Collections.ObjectModel;
using h5sdkCSharp;


namespace Alnonex.H5.SDK
{
    /// <summary>
    /// H5SdkAdapter的实现类
    /// </summary>
    class H5SdkAdapter : IH5SdkAdapter
    {
        //单例对象
        public static H5SdkAdapter Instance { get; set; }

        /// <summary>
        /// Passed to every native session in CreateSession through SetAppInfo, together with
        /// _appSecret.
        /// </summary>
        private readonly string _appKey;
        private readonly string _appSecret;

        //会话集合
        private Collection<Session> _sessions = new Collection<Session>();

        public H5SdkAdapter(string appKey,string appSecret)
        {
            _appKey = appKey;
            _appSecret = appSecret;
            // Read once at construction and kept; later reads of Version do not query the native
            // layer again.
            Version = CPH5Interface.H5GetSdkVersion();
        }

        public string Version
        {
            get;
            private set;
        }

        /// <summary>
        /// 使用本适配器启动所有会话
        /// </summary>
        /// <param name="isAsync">是否异步方式</param>
        /// <returns></returns>
        public int StartAllSessions(bool isAsync = false)
        {
            // InitCommCore throws H5SessionException when callback setup fails, so in that case no
            // session is started.
            InitCommCore();
            foreach (Session ses in _sessions)
            {
                ses.Start();
                // A FirstSwitchIndex above -1 is applied once after Start and then reset to -1, so
                // a later start does not switch again.
                if (ses.FirstSwitchIndex > -1)
                {
                    ses.SwitchConnectIndex(ses.FirstSwitchIndex);
                    ses.FirstSwitchIndex = -1;
                }
            }

            // Any non-zero native result returns -1 at once, after every session's Start has
            // already run and without waiting.
            int rtn = CPH5Interface.H5StartAllSessions();
            if (rtn != 0)
            {
                return -1;
            }

            // The result starts at the number of sessions; in synchronous mode each one not logged
            // on subtracts 1, e.g. 3 sessions with one failed login give 2. In async mode the full
            // count comes back without waiting.
            rtn = _sessions.Count;
            if (!isAsync)
            {
                foreach (Session ses in _sessions)
                {
                    int i = 0;
                    // Polls every 200 ms while the session is busy, at most 999999 polls per
                    // session; sessions are waited for one after another.
                    while (ses.IsBusy && i++ < 999999)
                    {
                        System.Threading.Thread.Sleep(200);
                    }
                }
                foreach (Session ses in _sessions)
                {
                    if (!ses.Logon)
                    {
                        rtn--;
                    }
                }
            }
            return rtn;
        }

        /// <summary>
        /// 使用本适配器停止所有会话
        /// </summary>
        /// <returns></returns>
        public int StopAllSessions()
        {
            // The native stop result is returned as is; every session is disposed and removed
            // whatever its value.
            int ret = CPH5Interface.H5StopAllSessions();
         
            foreach (Session ses in _sessions)
            {
                ses.Dispose();
            }
            _sessions.Clear();

            return ret;
        }

        /// <summary>
        /// 创建会话配置对象
        /// </summary>
        /// <returns></returns>
        public ISessionOptions CreateSessionOptions()
        {
            CH5SessionOptions mgrSessionOptions = CPH5Interface.H5CreateSessionOptions();
            if (mgrSessionOptions != null)
            {
                return new SessionOptions(mgrSessionOptions);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 创建会话
        /// </summary>
        /// <returns></returns>
        public ISession CreateSession(ISessionOptions sessionOptions)
        {
            // The options must be the SessionOptions class of this library, e.g. from
            // CreateSessionOptions; for any other ISessionOptions the as-cast gives null and
            // reading MgrSessionOptions throws NullReferenceException.
            CH5Session mgrSession = CPH5Interface.H5CreateSession((sessionOptions as SessionOptions).MgrSessionOptions);
            if (mgrSession != null)
            {
                // App credentials are set here, so a session created through this adapter carries
                // them.
                mgrSession.SetAppInfo(_appKey, _appSecret);
                //将Session对象实例添加到容器集合中
                Session localSession = new Session(mgrSession, sessionOptions as SessionOptions);
                _sessions.Add(localSession);
                return localSession;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 创建速度探测器
        /// </summary>
        /// <returns></returns>
        public IVelocimetry CreateVelocimetry()
        {
            CH5Velocimetry mgrVelocimetry = CPH5Interface.H5CreateVelocimetry();
            if (mgrVelocimetry != null)
            {
                return new Velocimetry(mgrVelocimetry);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 根据错误号取得错误描述信息
        /// </summary>
        /// <param name="errorNo"></param>
        /// <returns></returns>
        public string GetErrorStringByErrorNo(int errorNo)
        {
            return CPH5Interface.H5GetErrorStringByErrorNo(errorNo);
        }

        /// <summary>
        /// 初始化通信核心
        /// </summary>
        void InitCommCore()
        {
            int rtn = CPH5Interface.H5StartSetCallback();
            if (rtn != 0)
            {
                throw new H5SessionException(rtn, "开始设置所有会话的回调接口失败");
            }
        }

        /// <summary>
        /// 设置SDK配置对象的数据目录
        /// </summary>
        /// <param name="path"></param>
        public void SetH5DataPath(string path)
        {
            CPH5Interface.H5SetH5DataPath(path);
        }

        /// <summary>
        /// 设置SDK配置对象的日志目录
        /// </summary>
        /// <param name="path"></param>
        public void SetH5LogPath(string path)
        {
            CPH5Interface.H5SetH5LogPath(path);
        }

        /// <summary>
        /// 设置SDK配置对象的系统参数文件路径
        /// </summary>
        /// <param name="path"></param>
        public void SetH5SdkParamPath(string path)
        {
            CPH5Interface.H5SetSdkParamPath(path);
        }

        /// <summary>
        /// 设置SDK配置对象的网络代理信息
        /// </summary>
        /// <param name="type"></param>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        public void SetH5SdkProxyOption(SDKProxyType type, string ip, ushort port, string username, string password)
        {
            CPH5Interface.H5SetProxyOptions((int)type, ip, port, username, password);
        }

        #region 其它

        /// <summary>
        /// Static counterpart of GetErrorStringByErrorNo, usable from code that holds no adapter
        /// instance.
        /// </summary>
        internal static string GetErrorString(int errorNo)
        {
            return CPH5Interface.H5GetErrorStringByErrorNo(errorNo);
        }

        #endregion
    }
}
