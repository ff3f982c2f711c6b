namespace TORREBEX.BehaviorStat
{
    /// <summary>
    /// Whether a page-view record marks the page being opened or left; sent as the page event's mode.
    /// </summary>
    public enum PageMode
    {
        Start,
        Exit
    }
}
