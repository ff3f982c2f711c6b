/**********************************************
 * 
 * 适配器用于初始化H5SDKCSharp
 * 用户使用时先调用H5SDK.CreateH5SdkAdapter得到具体的适配器
 **********************************************/
namespace Alnonex.H5.SDK
{
    using h5sdkCSharp;
    using System;

    /// <summary>
    /// 会话的配置信息，包括服务器IP和端口等信息
    /// </summary>
    internal class SessionOptions : ISessionOptions
    {
        /// <summary>
        /// Holds session settings in two stores. Heartbeat, reconnect and server address values
        /// live in the native options object and are read and written through it. User name,
        /// password, IMEI, token and auth id are plain managed properties that Session reads at
        /// login, and Session writes the token and auth id back after a successful login. Setting a
        /// server IP or port throws H5SessionException with empty text on a nonzero native code,
        /// while the getters return native values directly.
        /// </summary>
        private CH5SessionOptions _mgrSessionOptions;

        internal SessionOptions(CH5SessionOptions mgrSessionOptions)
        {
            _mgrSessionOptions = mgrSessionOptions;
        }

        /// <summary>
        /// Releases the native options. After this, the native-backed properties and the server
        /// getters and setters must not be used.
        /// </summary>
        public void Dispose()
        {
            _mgrSessionOptions.Dispose();
        }

        /// <summary>
        /// Gives code in this assembly the wrapped native object itself.
        /// </summary>
        internal CH5SessionOptions MgrSessionOptions
        {
            get
            {
                return _mgrSessionOptions;
            }
        }

        public int HeartbeatTimeout
        {
            get { return this._mgrSessionOptions.GetHeartbeatTimeout(); }
            set { this._mgrSessionOptions.SetHeartbeatTimeout(value); }
        }

        /// <summary>
        /// Session.OnConnect multiplies this value by 1000 before the native login request.
        /// </summary>
        public int ReconnInterval
        {
            get { return this._mgrSessionOptions.GetReconnintvl(); }
            set { this._mgrSessionOptions.SetReconnintvl(value); }
        }

        public int ReconnRetries
        {
            get { return this._mgrSessionOptions.GetReconnretries(); }
            set { this._mgrSessionOptions.SetReconnretries(value); }
        }

        public int ServerCount
        {
            get { return this._mgrSessionOptions.GetServerCount(); }
        }

        /// <summary>
        /// Managed only. Session tries the user name and password first at login, then UserToken
        /// with AuthId.
        /// </summary>
        public string UserName
        {
            get;
            set;
        }


        public string Password
        {
            get;
            set;
        }

        public string Imei
        {
            get;
            set;
        }

        public string UserToken
        {
            get;
            set;
        }

        public string AuthId
        {
            get;
            set;
        }

        /// <summary>
        /// index selects the server slot and defaults to 0. Any nonzero native code throws with
        /// empty text.
        /// </summary>
        public void SetServerIp(string ip, int index = 0)
        {
            int ret = this._mgrSessionOptions.SetServerIp(ip, index);
            if (ret != 0)
            {
                throw new H5SessionException(ret, "");
            }
        }

        public void SetServerPort(UInt16 port, int index = 0)
        {
            int ret = this._mgrSessionOptions.SetServerPort(port, index);
            if (ret != 0)
            {
                throw new H5SessionException(ret, "");
            }
        }

        public string GetServerIp(int index = 0)
        {
            return this._mgrSessionOptions.GetServerIp(index);
        }

        public UInt16 GetServerPort(int index = 0)
        {
            return this._mgrSessionOptions.GetServerPort(index);
        }
    }
}
