using COM.Model;

namespace COM.Interface
{
    /// <summary>
    /// Sends or revokes one order of a batch for TradeHelper.doRevokeEntrust and refreshes the lists
    /// once the batch is done.
    /// </summary>
    public interface ITradeEntrust
    {
        bool DoEntrust(EntrustInfoModel entrustInfo, bool isSingle, out string errorMsg);
        bool DoRevokeEntrust(EntrustInfoModel entrustInfo, bool isSingle);
        void entrustRefresh();
        void revokeRefresh();
    }
}
