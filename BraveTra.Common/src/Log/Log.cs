/*
 * Queued logging for the task host and task DLLs: callers build a LogEntity and enqueue it, and
 * one background thread started by the static constructor prints each entry to the console and
 * appends it to a per-day, per-task file. A pending counter is raised before each enqueue and
 * lowered after each write attempt, so IsLogQueueEmpty is true only when every queued entry has
 * been handled. TaskDllWriteLog also returns the entity, whose JSON can feed LogDataPacker.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using Alnonex.Framework.Data;

namespace BraveTra.Common.Log
{
    public enum LogRole
    {
        TaskHost,
        TaskDll
    }

    /// <summary>
    /// 日志实体，也是转交调度器的日志包内容
    /// </summary>
    public class LogEntity
    {
        public DateTime LogDateTime { get; set; }

        public LogLevel LogLevel { get; set; }

        public string PID { get; set; }

        public LogRole LogRole { get; set; }

        public string TaskUniqueID { get; set; }

        public string TaskDllName { get; set; }

        public string Operation { get; set; }

        public string Message { get; set; }

        public string ToJsonString()
        {
            return JsonConvertHelper.ObjectToJson(this);
        }
    }

    /// <summary>
    /// 队列日志：写日志只入队，后台线程输出到控制台并写入 Log\yyyyMMdd\任务ID.log
    /// </summary>
    public static class Log
    {
        private static readonly BlockingCollection<LogEntity> queue = new BlockingCollection<LogEntity>();
        /// <summary>
        /// Entries enqueued but not yet written; changed only through Interlocked.
        /// </summary>
        private static int pending;

        static Log()
        {
            // A background thread, so entries still queued at process exit are dropped; callers
            // that need them written can wait until IsLogQueueEmpty returns true.
            new Thread(WriteQueue) { IsBackground = true, Name = "Log" }.Start();
        }

        public static void TaskHostWriteLog(LogLevel logLevel, string taskID, string operation, string message)
        {
            Enqueue(NewEntity(logLevel, LogRole.TaskHost, taskID, "", operation, message));
        }

        public static LogEntity TaskDllWriteLog(LogLevel logLevel, string taskID, string taskDllName, string operation, string message)
        {
            LogEntity logEntity = NewEntity(logLevel, LogRole.TaskDll, taskID, taskDllName, operation, message);
            Enqueue(logEntity);
            return logEntity;
        }

        /// <summary>
        /// 队列中的日志都已写完
        /// </summary>
        public static bool IsLogQueueEmpty()
        {
            return Volatile.Read(ref pending) == 0;
        }

        private static LogEntity NewEntity(LogLevel logLevel, LogRole role, string taskID, string taskDllName, string operation, string message)
        {
            return new LogEntity()
            {
                LogDateTime = DateTime.Now,
                LogLevel = logLevel,
                PID = Environment.ProcessId.ToString(),
                LogRole = role,
                TaskUniqueID = taskID,
                TaskDllName = taskDllName,
                Operation = operation,
                Message = message
            };
        }

        private static void Enqueue(LogEntity logEntity)
        {
            // Incremented before Add so the counter cannot read zero while an entry sits in the
            // queue unwritten.
            Interlocked.Increment(ref pending);
            queue.Add(logEntity);
        }

        private static void WriteQueue()
        {
            // Blocks waiting for entries and does not end, since this class never marks the queue
            // complete.
            foreach (LogEntity e in queue.GetConsumingEnumerable())
            {
                try
                {
                    string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2} {3} {4}", e.LogDateTime, e.LogLevel, e.TaskUniqueID, e.Operation, e.Message);
                    ConsoleWrite.Instance.WriteLine(line);

                    // The folder comes from the entry's own time, not the write time, so an entry
                    // made just before midnight lands in that day's folder even if written after
                    // it.
                    string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", e.LogDateTime.ToString("yyyyMMdd"));
                    Directory.CreateDirectory(folder);
                    // The file is named by task ID plus .log, so a null ID gives ".log"; any IO
                    // error is swallowed by the catch and that entry is skipped.
                    File.AppendAllText(Path.Combine(folder, e.TaskUniqueID + ".log"), line + Environment.NewLine);
                }
                catch
                {
                }
                finally
                {
                    // In finally so the count drops even when writing throws.
                    Interlocked.Decrement(ref pending);
                }
            }
        }
    }
}
