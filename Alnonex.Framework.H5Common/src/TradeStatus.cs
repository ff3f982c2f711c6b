namespace Alnonex.Framework.H5Common
{
    /// <summary>
    /// Trading status of a product in a quote snapshot (the quote server's trade_status codes:
    /// START, PRETR, OCALL, TRADE, BREAK, HALT, POSTR, ENDTR).
    /// </summary>
    public enum TradeStatus
    {
        C_Unkonw,
        C_Start,
        C_PreTrade,
        C_OpenCall,
        C_Trade,
        C_Break,
        C_Halt,
        C_PostTrade,
        C_EndTrade
    }
}
