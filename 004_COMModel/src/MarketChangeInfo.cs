/*
 * Bundles three mode flags and the current integer market id into one object.
 */
namespace COM.Model
{
    public class MarketChangeInfo
    {
        public bool bPreSettleMode { get; set; }        //是否是清算模式

        public bool bUseShareHand { get; set; }         //是否是手

        public int currentMarketId { get; set; }        //当前市场id

        public bool bBrowserMarket { get; set; }        //是否是浏览市场
    }
}
