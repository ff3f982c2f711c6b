/*
 * Holds a site's IP, port and opaque user data, either filled in by callers as input to a speed
 * test or built from a native endpoint that a speed-test callback reports.
 */
using System;
using h5sdkCSharp;

namespace Alnonex.H5.SDK
{
    /// <summary>
    /// 站点信息
    /// </summary>
    public class Endpoint
    {
        public Endpoint()
        {
        }

        /// <summary>
        /// Used by the speed-test callbacks to turn a native endpoint into this type.
        /// </summary>
        internal Endpoint(CH5Endpoint mgrEndpoint)
        {
            UserData = mgrEndpoint.userData;
            IP = mgrEndpoint.ip;
            Port = mgrEndpoint.port;
        }

        /// <summary>
        /// 用于透出的用户数据
        /// </summary>
        public byte[] UserData
        {
            get;
            set;
        }

        /// <summary>
        /// 站点IP地址
        /// </summary>
        public string IP
        {
            get;
            set;
        }

        /// <summary>
        /// 站点端口
        /// </summary>
        public UInt16 Port
        {
            get;
            set;
        }
    }
}
