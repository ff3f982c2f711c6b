namespace TORREBEX.BehaviorStat
{
    /// <summary>
    /// HTTP verb of a Request; WebRequestHelper sends its name as the method.
    /// </summary>
    internal enum Method
    {
        GET,
        POST
    }
}
