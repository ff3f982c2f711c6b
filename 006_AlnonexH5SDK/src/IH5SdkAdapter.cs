using System;

namespace Alnonex.H5.SDK
{
    /// <summary>
    /// H5Sdk适配器接口，该接口是SDK功能的核心
    /// </summary>
    public interface IH5SdkAdapter
    {
        /// <summary>
        /// 获取SDK版本号
        /// </summary>
        string Version { get; }
        /// <summary>
        /// 创建会话配置对象
        /// </summary>
        /// <returns></returns>
        ISessionOptions CreateSessionOptions();
        /// <summary>
        /// 创建会话
        /// </summary>
        /// <param name="sessionOptions">会话配置信息</param>
        /// <returns></returns>
        ISession CreateSession(ISessionOptions sessionOptions);
        /// <summary>
        /// 创建速度探测器
        /// </summary>
        /// <returns></returns>
        IVelocimetry CreateVelocimetry();
        /// <summary>
        /// 使用本适配器启动所有会话
        /// </summary>
        /// <param name="isAsync">是否异步方式</param>
        /// <returns></returns>
        int StartAllSessions(bool isAsync = false);
        /// <summary>
        /// 使用本适配器停止所有会话
        /// </summary>
        /// <returns></returns>
        int StopAllSessions();
        /// <summary>
        /// 设置SDK配置对象的数据目录
        /// </summary>
        /// <param name="path"></param>
        void SetH5DataPath(string path);
        /// <summary>
        /// 设置SDK配置对象的日志目录
        /// </summary>
        /// <param name="path"></param>
        void SetH5LogPath(string path);
        /// <summary>
        /// 设置SDK配置对象的系统参数文件路径
        /// </summary>
        /// <param name="path"></param>
        void SetH5SdkParamPath(string path);
        /// <summary>
        /// 设置SDK配置对象的网络代理信息
        /// </summary>
        /// <param name="type"></param>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        void SetH5SdkProxyOption(SDKProxyType type, string ip, ushort port, string username, string password);
    }
}
