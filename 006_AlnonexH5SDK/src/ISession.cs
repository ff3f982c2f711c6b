using System;
using h5sdkCSharp;

namespace Alnonex.H5.SDK
{
    /// <summary>
    /// 会话接口
    /// </summary>
    public interface ISession : IResolver, IDisposable
    {
        /// <summary>
        /// True once this session has logged in. StartAllSessions counts a session as started only
        /// while this is true after the busy wait.
        /// </summary>
        bool Logon { get; }
        /// <summary>
        /// 登录ESB
        /// </summary>
        /// <returns></returns>
        int Login();
        /// <summary>
        /// 向中间件发送ESB请求
        /// </summary>
        /// <param name="message">消息对象</param>
        /// <returns></returns>
        int Send(IHsCommMessage message);
        /// <summary>
        /// 向中间件发送HTTP请求
        /// </summary>
        /// <param name="message">消息对象</param>
        /// <param name="timeout">HTTP请求超时设置</param>
        /// <returns></returns>
        int SendHTTPRequest(IHsCommMessage message, int timeout);
    }
}
