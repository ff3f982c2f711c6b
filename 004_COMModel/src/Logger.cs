using TORREBEX.WPF.Core;

namespace COM
{
    public enum LogType
    {
        Info,
        Error
    }

    /// <summary>
    /// Writes to the client's log by kind.
    /// </summary>
    public static class Logger
    {
        public static void Wirte(LogType type, string msg)
        {
            if (type == LogType.Error)
                UcfContext.LogError(msg);
            else
                UcfContext.LogInfo(msg);
        }
    }

    /// <summary>
    /// Field names of the order lines.
    /// </summary>
    public static class Entrust
    {
        public const string ENTRUSTALL_FIELD_INDEX = "Index";
    }
}
