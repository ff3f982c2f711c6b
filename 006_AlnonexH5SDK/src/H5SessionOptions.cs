/*
 * Declares the settings a session uses: heartbeat and reconnect timing, credentials for user-name
 * or token login, and server addresses set and read by index. Each index parameter defaults to 0,
 * so a single-server setup can omit it. Also defines the proxy kinds.
 */
using System;
using static Alnonex.H5.SDK.H5SDK;

namespace Alnonex.H5.SDK
{
    public interface ISessionOptions : IDisposable
    {
        int HeartbeatTimeout { get; set; }

        int ReconnInterval { get; set; }

        int ReconnRetries { get; set; }

        string UserName { get; set; }

        string Password { get; set; }

        string Imei { get; set; }

        string UserToken { get; set; }

        string AuthId { get; set; }

        /// <param name="ip">ip</param>
        /// <param name="index">index</param>
        void SetServerIp(string ip, int index = 0);

        /// <param name="port">port</param>
        /// <param name="index">index</param>
        void SetServerPort(ushort port, int index = 0);

        /// <param name="index">index</param>
        /// <returns>string</returns>
        string GetServerIp(int index = 0);

        /// <param name="index">index</param>
        /// <returns>ushort</returns>
        ushort GetServerPort(int index = 0);

        int ServerCount { get; }
    };

    public enum SDKProxyType
    {
        /// <summary>
        /// Zero value, so a default-initialised SDKProxyType is this invalid kind.
        /// </summary>
        SDKINVALIDPROXY  = 0,

        SDKHTTPPROXY     = 1,

        SDKSOCKET4PROXY  = 2,

        SDKSOCKET5PROXY  = 3
    };
}
