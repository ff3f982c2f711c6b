using System;

namespace TORREBEX.Log
{
    public interface IHsLogger
    {
        /// <summary>
        /// Folder the log files go to; a relative one is taken from the program's folder.
        /// </summary>
        void SetLogDir(string logDir);

        /// <summary>
        /// Messages below level are dropped. writeConsole also echoes each kept line to the console.
        /// </summary>
        void SetIoLogLevel(HSLogLevel level, bool writeConsole);

        void LogInfo(string message, string method);

        void LogWarn(string message, string method);

        void LogError(string message, string method);

        void LogException(Exception e, string method, HSLogLevel level);
    }
}
