/*
 * Holds the field names under which T2 results carry minimum-limit and batch buy and sell amounts.
 * Each comes as a pair: a price form ending in _h and a plain quantity form. Two trade-mode codes
 * follow.
 */
namespace Galriro.SpotSale.T2
{
    /// <summary>
    /// All members are const strings, so callers match the mode codes here, like Mode_Hang in
    /// T2FuncCons, as exact text, and the values are copied into callers at compile time.
    /// </summary>
    public class T2OutCons
    {
        /// <summary>最小限量:牌价
        /// </summary>
        public const string minAmountH = "min_limit_amount_h";
        /// <summary>最小限量:数量
        /// </summary>
        public const string minAmount = "min_limit_amount";
        /// <summary>买可批量:牌价
        /// </summary>
        public const string enableBuyAmountH = "enable_buy_h";
        /// <summary>买可批量:数量
        /// </summary>
        public const string enableBuyAmount = "enable_buy";
        /// <summary>卖可批量:牌价
        /// </summary>
        public const string enableSellAmountH = "enable_sell_h";
        /// <summary>卖可批量:数量
        /// </summary>
        public const string enableSellAmount = "enable_sell";


        /// <summary>时间点
        /// </summary>
        public const string FSMode = "7";
        /// <summary>拍卖
        /// </summary>
        public const string JQMode = "6";
    }
}
