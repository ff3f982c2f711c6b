/*
 * Writes each message as one text line appended to a file named after the current day, and
 * optionally echoes it to the console. Settings and writes share one lock, so a level or folder
 * change takes effect for every later message and lines from different threads never mix within a
 * file. The constructor keeps nothing, so logType has no effect.
 */
using System;
using System.IO;

namespace TORREBEX.Log
{
    /// <summary>
    /// Daily rolling text log: one line per message (time, level, method, message) in
    /// Log\yyyyMMdd.log beside the program unless SetLogDir names another folder. Safe to call
    /// from several threads.
    /// </summary>
    public class HsLogger : IHsLogger
    {
        private readonly object sync = new object();
        private string logDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
        private HSLogLevel level = HSLogLevel.All;
        private bool writeConsole;

        public HsLogger(HSLogType logType)
        {
        }

        public void SetLogDir(string logDir)
        {
            // A null or empty argument keeps the current folder.
            if (string.IsNullOrEmpty(logDir))
                return;
            lock (sync)
            {
                // Path.Combine returns a rooted logDir unchanged, so an absolute folder is used as
                // given and a relative one lands under the program's folder.
                this.logDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, logDir);
            }
        }

        public void SetIoLogLevel(HSLogLevel level, bool writeConsole)
        {
            lock (sync)
            {
                this.level = level;
                this.writeConsole = writeConsole;
            }
        }

        public void LogInfo(string message, string method)
        {
            Write(HSLogLevel.Info, message, method);
        }

        public void LogWarn(string message, string method)
        {
            Write(HSLogLevel.Warn, message, method);
        }

        public void LogError(string message, string method)
        {
            Write(HSLogLevel.Error, message, method);
        }

        public void LogException(Exception e, string method, HSLogLevel level)
        {
            // A null exception still writes a line, with an empty message.
            Write(level, e == null ? string.Empty : e.ToString(), method);
        }

        private void Write(HSLogLevel messageLevel, string message, string method)
        {
            lock (sync)
            {
                // With the level set to Warn, an Info message (1) is dropped, while Warn (2) and
                // Error (3) are kept.
                if (messageLevel < level)
                    return;

                // The time is taken once, so the timestamp and the day in the file name agree even
                // at midnight.
                DateTime now = DateTime.Now;
                string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}: {3}{4}",
                    now, messageLevel, method, message, Environment.NewLine);
                if (writeConsole)
                    Console.Write(line);
                // A logging failure must never stop the caller.
                try
                {
                    Directory.CreateDirectory(logDir);
                    File.AppendAllText(Path.Combine(logDir, now.ToString("yyyyMMdd") + ".log"), line);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
