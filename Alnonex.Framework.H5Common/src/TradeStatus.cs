namespace Alnonex.Framework.H5Common
{
    /// <summary>
    /// Trading status of a product in a quote snapshot.
    /// </summary>
    public enum TradeStatus
    {
        C_Unkonw
    }
}
