/*
 * Two small enumerations; each EntrustType member carries a Description attribute with display
 * text.
 */
using System.ComponentModel;

namespace OBDAVIK.OpenApiUty
{
    public enum StockGroupType
    {
        Bid,
        Offer
    }

    public enum EntrustType
    {
        [Description("买")]
        Buy,

        [Description("卖")]
        Sell
    }
}
