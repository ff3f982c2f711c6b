/*
 * Wraps one log entry as event data, so a task DLL's log can be forwarded to the scheduler.
 */
using System;
using BraveTra.Common.Log;

namespace BraveTra
{
    /// <summary>
    /// 日志上报事件参数
    /// </summary>
    public class ReportLogArgs : EventArgs
    {
        public LogEntity LogObj { get; set; }

        public ReportLogArgs(LogEntity logEntity)
        {
            LogObj = logEntity;
        }
    }
}
