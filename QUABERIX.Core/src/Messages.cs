using System;
using System.Collections.Generic;

namespace QUABERIX.Core
{
    /// <summary>
    /// A message an engine reports to the client; every message carries the time it stands for.
    /// </summary>
    public interface IMessage
    {
        DateTime Time { get; set; }
    }

    /// <summary>
    /// One line of the back test's log.
    /// </summary>
    public class LogMessage : IMessage
    {
        public DateTime Time { get; set; }
        public string Message { get; set; }

        public LogMessage()
        {
        }

        public LogMessage(DateTime time, string message)
        {
            Time = time;
            Message = message;
        }
    }

    /// <summary>
    /// The figures, positions and transactions of one back test day (or the risk figures of the run).
    /// </summary>
    public class DetailMessage : IMessage
    {
        public DateTime Time { get; set; }
        public StrategyDetailInfo Detail { get; set; }
    }

    /// <summary>
    /// The end of a back test: the strategy run, its daily details and the time it took.
    /// </summary>
    public class ResultMessage : IMessage
    {
        public DateTime Time { get; set; }
        public StrategyInfo StrategyInfo { get; set; }
        public List<StrategyDetailInfo> Details { get; set; }
        /// <summary>
        /// Seconds from the start of the back test to its end.
        /// </summary>
        public double CostTime { get; set; }
    }

    /// <summary>
    /// The profiler's report of a back test run with profiling on.
    /// </summary>
    public class ProfilerMessage : IMessage
    {
        public DateTime Time { get; set; }
        public string ProfilerResult { get; set; }

        public ProfilerMessage(DateTime time, string profilerResult)
        {
            Time = time;
            ProfilerResult = profilerResult;
        }
    }

    public enum DebugStatus
    {
        /// <summary>
        /// A debugger can attach to the strategy file.
        /// </summary>
        Bind,
        /// <summary>
        /// A debugger is attached.
        /// </summary>
        Success
    }

    /// <summary>
    /// The debugger state of a back test run with debugging on, for the strategy file at FilePath.
    /// </summary>
    public class DebugMessage : IMessage
    {
        public DateTime Time { get; set; }
        public DebugStatus Status { get; set; }
        public string FilePath { get; set; }

        public DebugMessage(DebugStatus status, string filePath)
        {
            Status = status;
            FilePath = filePath;
        }
    }
}
