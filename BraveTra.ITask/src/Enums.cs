/*
 * Enumerations shared by task DLLs and the task host: report kinds, control commands, keys of
 * objects the host registers, and log levels.
 */
namespace BraveTra
{
    /// <summary>
    /// 报告类型
    /// </summary>
    public enum ReportType
    {
        Progress,
        Exception,
        Status
    }

    /// <summary>
    /// 任务控制命令
    /// </summary>
    public enum ControlCmd
    {
        OnStart,
        OnUnLoad
    }

    /// <summary>
    /// TaskHost登记对象的键
    /// </summary>
    public enum ObjectKey
    {
        T2Socket,
        TaskName,
        ID,
        TaskGroupOrder,
        TaskOrder,
        TaskDllName,
        TaskConfigContent,
        TaskOperator
    }
}

namespace Alnonex.Framework.Data
{
    /// <summary>
    /// 日志级别
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// Log's writer prints the level by name, e.g. [Info].
        /// </summary>
        Info,
        Error
    }
}
