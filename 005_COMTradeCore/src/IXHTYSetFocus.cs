namespace COM.TradeCore
{
    /// <summary>
    /// Adds focusing the account field when the account check fails.
    /// </summary>
    public interface IXHTYSetFocus : ISetTradeFocus
    {
        void SetTradeAccountFocus();
    }
}
