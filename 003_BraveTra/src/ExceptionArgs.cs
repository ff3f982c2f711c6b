/*
 * Carries an exception and a report text together as event data; the constructor stores both as
 * given, including nulls.
 */
using System;

namespace BraveTra
{
    /// <summary>
    /// 异常事件参数
    /// </summary>
    public class ExceptionArgs : EventArgs
    {
        public Exception Exception { get; set; }

        public string ReportInfo { get; set; }

        public ExceptionArgs(Exception ex, string reportInfo)
        {
            Exception = ex;
            ReportInfo = reportInfo;
        }
    }
}
