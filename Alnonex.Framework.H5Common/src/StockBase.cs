/*
 * Security identity types. StockBase carries the code, name and type used by sorting and is the
 * base of snapshots. SpotSecu locates a security for requests and subscriptions and resolves its
 * market mic lazily through H5CommonData. FutureSecu only forwards the code and the market number.
 */
using System.Collections.Generic;

namespace Alnonex.Framework.H5Common
{
    /// <summary>
    /// 证券基本信息：代码、名称、行情类型（Mic.类型）
    /// </summary>
    public class StockBase
    {
        public string ProdCode { get; set; }

        public string ProdName { get; set; }

        public string HqTypeCode { get; set; }
    }

    /// <summary>
    /// 证券代码与市场：按市场号或mic定位一个证券，码表返回时带名称、类型和拼音
    /// </summary>
    public class SpotSecu
    {
        private string marketMic;

        public SpotSecu()
        {
            ChiSpellingGroup = new List<ChiSpelling>();
        }

        public SpotSecu(string secuCode, int marketNo) : this()
        {
            SecuCode = secuCode;
            MarketNo = marketNo;
        }

        public string SecuCode { get; set; }

        public int MarketNo { get; set; }

        /// <summary>
        /// 市场mic；未设置时由市场号换算
        /// </summary>
        public string MarketMic
        {
            // An explicitly set mic wins. Otherwise the lookup throws KeyNotFoundException for an
            // unregistered market number, so such a SpotSecu fails as soon as QuoteService groups
            // or keys it.
            get { return marketMic ?? H5CommonData.GetMarketMicByNo(MarketNo); }
            set { marketMic = value; }
        }

        public string ProdName { get; set; }

        public string HqTypeCode { get; set; }

        public List<ChiSpelling> ChiSpellingGroup { get; set; }
    }

    /// <summary>
    /// 拼音简称
    /// </summary>
    public class ChiSpelling
    {
        public string chiSpelling { get; set; }
    }

    /// <summary>
    /// 期货代码与市场
    /// </summary>
    public class FutureSecu : SpotSecu
    {
        public FutureSecu(string futuCode, int marketNo, bool isMainContract) : base(futuCode, marketNo)
        {
        }
    }
}
