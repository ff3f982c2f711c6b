namespace COM.TradeCore
{
    /// <summary>
    /// Adds an account check that CheckXHTYInput runs before the rest.
    /// </summary>
    public interface IXHTYCheckInput : ICheckInput
    {
        bool CheckTradeAccount(ref string result);
    }
}
