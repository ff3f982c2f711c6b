using System;
using System.IO;
using TORREBEX.Communication;

namespace TORREBEX.WPF.Core
{
    /// <summary>
    /// Writes dated lines to Log/yyyyMMdd.log beside the program.
    /// </summary>
    public class Logger
    {
        private static readonly object fileLock = new object();

        public void Error(string message)
        {
            Write("ERROR", message);
        }

        public void Info(string message)
        {
            Write("INFO", message);
        }

        private static void Write(string level, string message)
        {
            try
            {
                string dir = Path.Combine(AppContext.BaseDirectory, "Log");
                lock (fileLock)
                {
                    Directory.CreateDirectory(dir);
                    File.AppendAllText(Path.Combine(dir, DateTime.Now.ToString("yyyyMMdd") + ".log"),
                        DateTime.Now.ToString("HH:mm:ss.fff") + " " + level + " " + message + Environment.NewLine);
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }

    /// <summary>
    /// The client's shared context: its log, its plugin layer and its trading-server connection.
    /// </summary>
    public static class UcfContext
    {
        public static readonly Logger Logger = new Logger();

        public static readonly PluginOperate PluginOper = new PluginOperate();

        /// <summary>
        /// The trading-server connection; the start connects it with InitT2Connect and the client's t2sdk.ini.
        /// </summary>
        public static readonly IT2DataHandler T2 = new T2DataHandler();

        /// <summary>
        /// A subscriber for MC2 pushes on the trading server T2 is connected to; throws MC2Exception when it cannot connect.
        /// </summary>
        public static IMC2Subscriber GetSubscriber(string name, int timeout)
        {
            return new MC2Subscriber(name, timeout);
        }

        public static void LogError(string message, string title = null)
        {
            Logger.Error(title == null ? message : title + " " + message);
        }

        public static void LogInfo(string message, string title = null)
        {
            Logger.Info(title == null ? message : title + " " + message);
        }
    }
}
