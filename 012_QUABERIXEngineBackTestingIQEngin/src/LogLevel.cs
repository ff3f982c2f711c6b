using QUABERIX.Core.Python;

namespace QUABERIX.Engine.BackTesting.IQEngine
{
    /// <summary>
    /// Values mirror the numeric levels sent from Python, so each number must stay as it is for the
    /// mapping to hold.
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// 严重错误
        /// </summary>
        CRITICAL = 15,
        /// <summary>
        /// 错误
        /// </summary>
        ERROR = 14,
        /// <summary>
        /// 警告
        /// </summary>
        WARNING = 13,
        /// <summary>
        /// 提示
        /// </summary>
        NOTICE = 12,
        /// <summary>
        /// 信息
        /// </summary>
        INFO = 11,
        /// <summary>
        /// 调试信息
        /// </summary>
        DEBUG = 10,
        /// <summary>
        /// 跟踪信息
        /// </summary>
        TRACE = 9,
        /// <summary>
        /// 未设置等级
        /// </summary>
        NOTSET = 0
    }
}
