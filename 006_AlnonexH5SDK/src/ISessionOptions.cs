using h5sdkCSharp;

namespace Alnonex.H5.SDK
{
    /// <summary>
    /// 会话配置接口
    /// </summary>
    public interface ISessionOptions
    {
        /// <summary>
        /// 是否同步方式
        /// </summary>
        bool IsSynchronous { get; set; }
        /// <summary>
        /// 应答接口对应的类
        /// </summary>
        IAnswered AnswerObject { get; set; }
        /// <summary>
        /// 请求状态改变通知接口对应的类
        /// </summary>
        IAnsweredStateChanged AnswerStateObject { get; set; }
        /// <summary>
        /// TCP请求超时时间(单位：秒)
        /// </summary>
        int TCPTimeout { get; set; }
        /// <summary>
        /// HTTP请求超时时间(单位：秒)
        /// </summary>
        int HTTPTimeout { get; set; }
        /// <summary>
        /// 测速超时时间(单位：秒)
        /// </summary>
        int VelocimetryTimeout { get; set; }
    }
}
