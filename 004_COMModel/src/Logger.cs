using TORREBEX.WPF.Core;

namespace COM
{
    public enum LogType
    {
        Error
    }

    /// <summary>
    /// Writes to the client's error log.
    /// </summary>
    public static class Logger
    {
        public static void Wirte(LogType type, string msg)
        {
            UcfContext.LogError(msg);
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
