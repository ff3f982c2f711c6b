/*
 * Integer values of these enums go to the quote server unchanged: QuoteService casts them to byte
 * or uint when it fills tick, K-line and candle-mode request fields.
 */
namespace Alnonex.Framework.H5Common
{
    /// <summary>
    /// 查询方向（与行情协议的方向取值一致，0为默认）
    /// </summary>
    public enum SearchDirection
    {
        DIRECTION_DEFAULT = 0,
        DIRECTION_FORWARD = 1,
        DIRECTION_BACKWARD = 2
    }

    /// <summary>
    /// K线周期（与行情协议的周期取值一致）
    /// </summary>
    public enum Peroid
    {
        /// <summary>
        /// Values start at 1 and there is no zero member, so PEROID_DAY goes out as 6.
        /// </summary>
        PEROID_1MIN = 1,
        PEROID_5MIN = 2,
        PEROID_15MIN = 3,
        PEROID_30MIN = 4,
        PEROID_60MIN = 5,
        PEROID_DAY = 6,
        PEROID_WEEK = 7,
        PEROID_MONTH = 8,
        PEROID_YEAR = 9
    }

    /// <summary>
    /// 复权方式：不复权、前复权、后复权
    /// </summary>
    public enum Kmode
    {
        CANDLE_ORIGINAL = 0,
        CANDLE_FORWARD = 1,
        CANDLE_BACKWARD = 2
    }
}
