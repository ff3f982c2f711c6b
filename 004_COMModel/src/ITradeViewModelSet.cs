namespace COM.Model
{
    /// <summary>
    /// A trade screen's view model that GlobalData.RegesitorUpdateVm keeps for balance updates.
    /// </summary>
    public interface ITradeViewModelSet
    {
    }
}
