/*
 * The contract a task uses to reach its host: reporting with a ReportType and up to two values,
 * logging, fetching registered objects by ObjectKey and asking to exit.
 */
using Alnonex.Framework.Data;

namespace BraveTra
{
    /// <summary>
    /// 任务宿主：任务通过它上报进度、状态和异常，写日志，取宿主登记的对象，请求退出进程
    /// </summary>
    public interface ITaskHost
    {
        void Report(ReportType type, object obj0, object obj1 = null);

        void DoRequestExitProcess();

        object GetObject(ObjectKey key);

        void TaskDllWriteLog(LogLevel logLevel, string operation, string message);

        /// <summary>
        /// 是否允许写LOG到调度器
        /// </summary>
        bool IsAllowLogToMgr { get; set; }
    }
}
