using System.Collections.Generic;
using static Alnonex.H5.SDK.H5SDK;

namespace Alnonex.H5.SDK
{
    /// <summary>
    /// 测速过程中发生异常的错误码定义
    /// </summary>
    public enum VelocimetryErrorNo
    {
        /// <summary>
        /// 超时
        /// </summary>
        TIME_OUT = 1,

        /// <summary>
        /// 用户取消 
        /// </summary>
        USER_CANCEL = 2,

        /// <summary>
        /// 端口未打开
        /// </summary>
        PORT_NOT_OPEN = 3,

        /// <summary>
        /// 服务端关闭
        /// </summary>
        SERVER_CLOSE = 4
    };

    /// <summary>
    /// 定义一些回调函数
    /// 测速成功时的回调函数
    /// endpoint    测速地址  
    /// delay       延时  单位 毫秒
    /// load        负载  现在还没有  默认0
	/// return      无意义
    /// </summary>
    public delegate int OnVelocimetrySucceedEventHandler(Endpoint endpoint, int delay, int load);

    /// <summary>
    /// 测速失败时的回调函数
    /// endpoint    测速地址  
    /// errorNo     错误标识
	/// return      无意义
    /// </summary>
    public delegate int OnVelocimetryFailEventHandler(Endpoint endpoint, VelocimetryErrorNo errorNo);

    /// <summary>
    /// 全部测速完成的回调函数，不管成功或者是失败的
	/// return      无意义
    /// </summary>
    public delegate int OnVelocimetryCompleteEventHandler();

    /// <summary>
    /// 测速接口
    /// </summary>
    public interface IVelocimetry
    {
        /// <summary>
        /// 成功回调
        /// </summary>
        event OnVelocimetrySucceedEventHandler OnSucceedEvent;

        /// <summary>
        /// 失败回调
        /// </summary>
        event OnVelocimetryFailEventHandler OnFailEvent;

        /// <summary>
        /// 测速完成
        /// </summary>
        event OnVelocimetryCompleteEventHandler OnCompleteEvent;

        /// <summary>
        /// 开始测速 超时时间
        /// </summary>
        /// <param name="endpoints"></param>
        /// <param name="timeout"></param>
        void Start(List<Endpoint> endpoints, int timeout);

        /// <summary>
        /// 停止测速
        /// </summary>
        void Stop();
    }
}
