namespace TORREBEX.Log
{
    /// <summary>
    /// Message levels in rising order. A logger drops messages below its set level, so All (or
    /// any lower value) keeps everything.
    /// </summary>
    public enum HSLogLevel
    {
        All = 0,
        Info = 1,
        Warn = 2,
        Error = 3
    }
}
