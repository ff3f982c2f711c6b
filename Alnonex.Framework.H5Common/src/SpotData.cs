/*
 * Snapshot model built by QuoteService.ToSpotData for both request answers and pushed updates.
 * SpotData holds the quote fields and the bid and offer levels. FutureData adds no members:
 * OnQuotePush parses each pushed record as a FutureData for future callbacks and, when spot
 * callbacks exist, parses it again as a separate SpotData. Transaction lists are filled only by
 * the tick request and the transaction push, never by snapshots.
 */
using System.Collections.Generic;

namespace Alnonex.Framework.H5Common
{
    /// <summary>
    /// 现货快照：价格、成交、盘口（买卖档位）、统计与逐笔成交
    /// </summary>
    public class SpotData : StockBase
    {
        public SpotData()
        {
            // The three lists start empty so readers can enumerate them even when nothing fills
            // them; ToSpotData replaces the two level lists.
            bidInfos = new List<BidOfferInfo>();
            offerInfos = new List<BidOfferInfo>();
            transactions = new List<Transaction>();
        }

        /// <summary>
        /// MarketMic is the part of HqTypeCode before the first dot. MarketNo is 0 when that mic is
        /// not registered in H5CommonData.MicMarketNoDic.
        /// </summary>
        public int MarketNo { get; set; }
        public string MarketMic { get; set; }
        public long dataTimeStamp { get; set; }
        /// <summary>
        /// C_Unkonw when the server's status code is empty or not one of the known codes.
        /// </summary>
        public TradeStatus tradeStatus { get; set; }
        public decimal preClose { get; set; }
        public decimal open { get; set; }
        public decimal high { get; set; }
        public decimal low { get; set; }
        public decimal last { get; set; }
        public decimal close { get; set; }
        public decimal wavg { get; set; }
        public decimal uppx { get; set; }
        public decimal downpx { get; set; }
        public decimal chg { get; set; }
        public decimal chgPct { get; set; }
        public decimal amplitude { get; set; }
        public decimal vol { get; set; }
        public decimal turnover { get; set; }
        public decimal lastVol { get; set; }
        public decimal invol { get; set; }
        public decimal outvol { get; set; }
        public decimal tolBuyAmount { get; set; }
        public decimal tolSellAmount { get; set; }
        public decimal orderDiff { get; set; }
        public decimal orderPct { get; set; }
        public decimal volRatio { get; set; }
        public decimal turnoverRatio { get; set; }
        public decimal pe { get; set; }
        public decimal dynPb { get; set; }
        public decimal totalShares { get; set; }
        public decimal circulationShares { get; set; }
        public decimal marketValue { get; set; }
        public decimal circulationValue { get; set; }
        /// <summary>
        /// Converted to int from the server's unsigned field. GetTickByDirection takes its own
        /// sharesPerHand argument instead of reading this one.
        /// </summary>
        public int sharesPerHand { get; set; }
        public int mins { get; set; }
        public int riseCount { get; set; }
        public int fallCount { get; set; }
        public int memberCount { get; set; }
        public decimal SettleMent { get; set; }
        public decimal PrevSettle { get; set; }
        public decimal Amount { get; set; }
        public decimal PrevAmount { get; set; }
        /// <summary>
        /// Read directly as a double, unlike the other numeric fields, which are converted to
        /// decimal.
        /// </summary>
        public double AmountDelta { get; set; }
        /// <summary>
        /// 买档（买一在前）
        /// </summary>
        public List<BidOfferInfo> bidInfos { get; set; }
        /// <summary>
        /// 卖档（卖一在前）
        /// </summary>
        public List<BidOfferInfo> offerInfos { get; set; }
        /// <summary>
        /// 逐笔成交（时间先后）
        /// </summary>
        public List<Transaction> transactions { get; set; }
    }

    /// <summary>
    /// 期货快照
    /// </summary>
    public class FutureData : SpotData
    {
    }

    /// <summary>
    /// 买卖档位：价格与委托量
    /// </summary>
    public class BidOfferInfo
    {
        public decimal Price { get; set; }

        /// <summary>
        /// A long rather than a decimal, read with GetInt64 from the total entrust amount tag.
        /// </summary>
        public long Amount { get; set; }
    }

    /// <summary>
    /// 逐笔成交：时间（HHmmss）、价格、数量、方向（0买 1卖）
    /// </summary>
    public class Transaction
    {
        public long businessTime { get; set; }

        public decimal hqPx { get; set; }

        public decimal businessAmount { get; set; }

        public int businessDirection { get; set; }
    }
}
