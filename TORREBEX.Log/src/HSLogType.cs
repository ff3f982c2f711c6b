namespace TORREBEX.Log
{
    /// <summary>
    /// Where an HsLogger writes.
    /// </summary>
    public enum HSLogType
    {
        /// <summary>
        /// A text file per day, named yyyyMMdd.log, in the log folder.
        /// </summary>
        RollFileLog
    }
}
