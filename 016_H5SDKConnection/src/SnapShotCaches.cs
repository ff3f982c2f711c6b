/*
 * Keeps one shared set of quote caches and turns raw SDK quote payloads into observable Stock,
 * order-book and trade-detail objects. These caches are snapshot lists, per-market stock lists,
 * market info and plate info. The static constructor creates the single instance and hooks
 * InitName to QuoteService.OninitComplete, so long product names are written into the cached
 * stocks when that event delivers a table. copy(Stock, SpotData) is the main entry: under a lock
 * it maps the SpotData fields, or for markets listed in disContmarks resets most of them to zero.
 * It also calls the plain depth copy to rebuild OfferGroup and BidGroup. The tagged depth
 * overloads build labelled bid and ask levels and write the new values back into the previous
 * collection's items in place, while the transaction copies reverse trade order and mark each
 * trade's price move.
 */
using COM.Model;
using COM.XmlOperate;
using DB.Database;
using Alnonex.Framework.H5Common;
using Alnonex.Service.H5Sdk;
using TORREBEX.WPF.Core;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;

namespace H5SDK.Connection
{
    /// <summary>
    /// 行情数据缓存社的
    /// </summary>
    public class SnapShotCaches
    {
        #region 单例
        /// <summary>
        /// Set once by the static constructor and never reassigned, so every caller of Instance
        /// shares the same caches.
        /// </summary>
        private static SnapShotCaches _Instance;

        public static SnapShotCaches Instance
        {
            get { return SnapShotCaches._Instance; }
        }
        /// <summary>
        /// SpotInfoObj is held for the whole of copy(Stock, SpotData), and that method calls the
        /// plain depth copy, which takes FiveInfoObj, so on that path the two locks are always
        /// taken in this order.
        /// </summary>
        static object SpotInfoObj = new object();
        static object FiveInfoObj = new object();
        /// <summary>
        /// Runs once before the type is first used. It creates the instance and subscribes
        /// InitName, so only OninitComplete events raised after this type was first touched reach
        /// the caches.
        /// </summary>
        static SnapShotCaches()
        {
            _Instance = new SnapShotCaches();
            QuoteService.OninitComplete += _Instance.InitName;
        }
       
  
        #endregion

        #region 字段定义

        /// <summary>
        /// 全局行情数据缓存对象
        /// </summary>
        private ConcurrentDictionary<string, ObservableCollection<Stock>> allsnapshotList = new ConcurrentDictionary<string, ObservableCollection<Stock>>();

        /// <summary>
        /// 全局市场分区行情数据缓存对象
        /// </summary>
        private ConcurrentDictionary<string, ObservableCollection<Stock>> allmarketStockList = new ConcurrentDictionary<string, ObservableCollection<Stock>>();

        /// <summary>
        /// 全局市场信息集合
        /// </summary>
        private List<MarketInfo> allmarketList = new List<MarketInfo>();

        /// <summary>
        /// 全局板块信息统计
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> allplateDic = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// 全局商品信息
        /// </summary>
        private ObservableCollection<Stock> allstockInfoList = new ObservableCollection<Stock>();

        /// <summary>
        /// 行情数据缓存对象
        /// </summary>
        public ConcurrentDictionary<string, ObservableCollection<Stock>> m_snapshotList = new ConcurrentDictionary<string, ObservableCollection<Stock>>();

        /// <summary>
        /// 市场分区行情数据缓存对象
        /// </summary>
        public ConcurrentDictionary<string, ObservableCollection<Stock>> m_marketStockList = new ConcurrentDictionary<string, ObservableCollection<Stock>>();

        /// <summary>
        /// 市场信息集合
        /// </summary>
        public List<MarketInfo> m_marketList = new List<MarketInfo>();

        /// <summary>
        /// 板块信息统计
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> m_plateDic = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// 循环竞价的市场列表
        /// </summary>
        public List<string> MarketList = new List<string>();

        /// <summary>
        /// Market codes whose quotes take the reduced path in copy(Stock, SpotData). It stays null
        /// until the first such call builds it, and is not rebuilt afterwards, not even by
        /// ClearData.
        /// </summary>
        List<string> disContmarks;

        #endregion

        #region 属性
        /// <summary>
        /// The All* properties expose the private caches with setters. Assigning one replaces the
        /// whole collection, so references taken earlier keep pointing at the old one, while
        /// ClearData empties whichever collection is current.
        /// </summary>
        public ConcurrentDictionary<string, ObservableCollection<Stock>> AllsnapshotList
        {
            get { return allsnapshotList; }
            set { allsnapshotList = value; }
        }

        public ConcurrentDictionary<string, ObservableCollection<Stock>> AllmarketStockList
        {
            get { return allmarketStockList; }
            set { allmarketStockList = value; }
        }

        public List<MarketInfo> AllmarketList
        {
            get { return allmarketList; }
            set { allmarketList = value; }
        }

        public Dictionary<string, Dictionary<string, string>> AllplateDic
        {
            get { return allplateDic; }
            set { allplateDic = value; }
        }

        public ObservableCollection<Stock> AllstockInfoList
        {
            get { return allstockInfoList; }
            set { allstockInfoList = value; }
        }

        /// <summary>
        /// 判断是否是循环竞价市场
        /// </summary>
        private void GetDicCountinuMarket()
        {
            // The list is filled only once, from XmlGrobal.marketBelongList items whose MenuID is
            // 11113, so entries added to that source later are not picked up.
            if (disContmarks == null)
            {
                disContmarks = new List<string>();
               foreach(var p in  COM.XmlOperate.XmlGrobal.marketBelongList.Where(q => q.MenuID == 11113))
               {
                   disContmarks.Add(p.MarketCode);
               }
            }
        }


        #endregion

        #region 取不到缓存加载
        /// <summary>
        /// Treats the caches as loaded as soon as the snapshot dictionary holds at least one key;
        /// the other caches are not checked.
        /// </summary>
        public bool GetMarketInitFlag()
        {
            bool ret = false;
            if (AllsnapshotList.Count > 0)
            {
                ret = true;
            }
            return ret;
        }
        #endregion

        /// <summary>
        /// Empties the nine collections in place rather than replacing them, so holders of these
        /// references see them empty. MarketList and disContmarks are left as they are.
        /// </summary>
        public void ClearData()
        {
            AllplateDic.Clear();
            AllsnapshotList.Clear();
            AllmarketStockList.Clear();
            AllmarketList.Clear();
            AllstockInfoList.Clear();
            m_snapshotList.Clear();
            m_marketStockList.Clear();
            m_marketList.Clear();
            m_plateDic.Clear();
        }

        #region 复制对象
        /// <summary>
        /// Maps one SpotData onto an existing Stock and returns that same Stock. Any exception is
        /// logged and swallowed, so the returned Stock can be partly updated, with fields set
        /// before the failing statement already overwritten.
        /// </summary>
        public Stock copy(Stock stock, SpotData spotdata)
        {
            lock (SpotInfoObj)
            {
                try
                {
                    // Divisor applied to amplitude, order percent, change percent and turnover
                    // ratio before they are stored.
                    int dic = 100;

                    if (disContmarks == null)
                    {
                        GetDicCountinuMarket();
                    }
                    // Only the part of HqTypeCode before the first dot is matched, e.g. "ABC.X" is
                    // looked up as "ABC"; a code without a dot is matched whole.
                    if (disContmarks != null && disContmarks.Contains(stock.HqTypeCode.Split('.').First()))
                    {
                        // For these markets only open, high, low, previous close and last price
                        // come from the feed, with the settlement value stored as WavgPx.
                        // Everything else is reset to zero or C_Unkonw, so no value from an
                        // earlier snapshot survives.
                        stock.OpenPrice = spotdata.open;
                        stock.HighPrice = spotdata.high;
                        stock.LowPrice = spotdata.low;
                        stock.PreclosePrice = spotdata.preClose;
                        stock.WavgPx = spotdata.SettleMent;
                        stock.Amplitude = 0;
                        stock.BusinessAmount = 0;
                        stock.BusinessAmountIn = 0;
                        stock.BusinessAmountOut = 0;
                        stock.BusinessBalance = 0;
                        stock.tradeStatus = TradeStatus.C_Unkonw;
                        // Must run before LastPx is overwritten, because it compares the old last
                        // price with the new one. It gives 0 when either is zero or they are
                        // equal, 1 for a rise such as 10.00 to 10.05, and -1 for a fall.
                        if (stock.LastPx == 0 || spotdata.last == 0 || stock.LastPx == spotdata.last)
                        {
                            stock.ChangeCor = 0;
                        }
                        else if (stock.LastPx < spotdata.last)
                        {
                            stock.ChangeCor = 1;
                        }
                        else
                        {
                            stock.ChangeCor = -1;
                        }
                        stock.LastPx = spotdata.last;
                        stock.CirculationValue = 0;
                        stock.CirculationShares = 0;
                        stock.TotalShares = 0;
                        stock.Date = 0;
                        stock.CurrenytAmount = 0;
                        stock.DownPrice = 0;
                        stock.DynPbRate = 0;
                        stock.EntrustDiff = 0;
                        stock.EntrustRate = 0;
                        stock.MarketValue = 0;
                        // Levels are rebuilt with the plain depth copy, which writes the new
                        // prices and amounts into the current group's items before the group
                        // reference is replaced here.
                        stock.OfferGroup = copy(spotdata.offerInfos, stock.OfferGroup);
                        stock.BidGroup = copy(spotdata.bidInfos, stock.BidGroup);
                        stock.TolBuyAmount = 0;
                        stock.TolSellAmount = 0;
                        stock.FallCount = 0;
                        stock.RiseCount = 0;
                        stock.FlatCount = 0;
                        stock.Amount = 0;
                        stock.AmountDelta = 0;
                        stock.PrevAmount = 0;
                        stock.SettleMent = 0;
                        stock.PrevSettle = 0;
                        stock.PeRate = 0;
                        stock.PxChange = 0;
                        stock.PxChangeRate = 0;
                        stock.SharesPerHand = 0;
                        stock.TurnOverRatio = 0;
                        stock.UpPrice = 0;
                        stock.VolRatio = 0;
                        stock.TradeMins = 0;
                        stock.ClosePrice = 0;
                        // The per-level fields are reset only when there are exactly five levels.
                        // An empty feed list is padded to five by the depth copy, but a null list
                        // yields an empty group and leaves these fields untouched.
                        if (stock.BidGroup.Count == 5)
                        {

                            stock.BuyPic = 0;
                            stock.BuyAmount = 0;
                            stock.BuyOnePic = 0;
                            stock.BuyOneAmount = 0;
                            stock.BuyTwoPic = 0;
                            stock.BuyTwoAmount = 0;
                            stock.BuyThreePic = 0;
                            stock.BuyThreeAmount = 0;
                            stock.BuyFourPic = 0;
                            stock.BuyFourAmount = 0;
                            stock.BuyFivePic = 0;
                            stock.BuyFiveAmount = 0;
                        }

                        if (stock.OfferGroup.Count == 5)
                        {

                            stock.SellPic = 0;
                            stock.SellAmount = 0;
                            stock.SellOnePic = 0;
                            stock.SellOneAmount = 0;
                            stock.SellTwoPic = 0;
                            stock.SellTwoAmount = 0;
                            stock.SellThreePic = 0;
                            stock.SellThreeAmount = 0;
                            stock.SellFourPic = 0;
                            stock.SellFourAmount = 0;
                            stock.SellFivePic = 0;
                            stock.SellFiveAmount = 0;
                        }
                    }
                    else
                    {

                        // Full mapping for all other markets; here WavgPx comes from wavg, and
                        // SettleMent is filled rather than zeroed.
                        stock.WavgPx = spotdata.wavg;
                        stock.OpenPrice = spotdata.open;
                        stock.HighPrice = spotdata.high;
                        stock.LowPrice = spotdata.low;
                        stock.PreclosePrice = spotdata.preClose;
                        stock.SettleMent = spotdata.SettleMent;
                        // Amplitude, EntrustRate, PxChangeRate and TurnOverRatio are each divided
                        // by dic on the way in.
                        stock.Amplitude = spotdata.amplitude / dic;
                        stock.BusinessAmount = spotdata.vol;
                        stock.BusinessAmountIn = spotdata.invol;
                        stock.BusinessAmountOut = spotdata.outvol;
                        stock.BusinessBalance = spotdata.turnover;
                        stock.tradeStatus = spotdata.tradeStatus;

                        // Same comparison as in the reduced branch; it too has to run before
                        // LastPx is replaced below.
                        if (stock.LastPx == 0 || spotdata.last == 0 || stock.LastPx == spotdata.last)
                        {
                            stock.ChangeCor = 0;
                        }
                        else if (stock.LastPx < spotdata.last)
                        {
                            stock.ChangeCor = 1;
                        }
                        else
                        {
                            stock.ChangeCor = -1;
                        }

                        stock.LastPx = spotdata.last;
                        stock.CirculationValue = spotdata.circulationValue;
                        stock.CirculationShares = spotdata.circulationShares;
                        stock.TotalShares = spotdata.totalShares;
                        stock.Date = spotdata.dataTimeStamp;
                        stock.CurrenytAmount = spotdata.lastVol;
                        stock.DownPrice = spotdata.downpx;
                        stock.DynPbRate = spotdata.dynPb;
                        // Lot size used to convert orderDiff: the feed's sharesPerHand when
                        // bUseShareHand is on, otherwise 1, which leaves the raw difference. For
                        // example, orderDiff 5000 with 100 per lot gives 50.
                        int sharepre = GlobalData.marketChangeInfo.bUseShareHand ? spotdata.sharesPerHand : 1;
                        UcfContext.LogInfo(string.Format("商品{0}的手数为{1}", stock.ProdCode, sharepre));
                        // A zero or negative lot size skips the division, so EntrustDiff keeps
                        // whatever it held from the previous update.
                        if (sharepre > 0)
                        {
                            stock.EntrustDiff = spotdata.orderDiff / sharepre;
                        }
                        stock.EntrustRate = spotdata.orderPct / dic;
                        stock.MarketValue = spotdata.marketValue;
                        stock.OfferGroup = copy(spotdata.offerInfos, stock.OfferGroup);
                        stock.BidGroup = copy(spotdata.bidInfos, stock.BidGroup);
                        stock.TolBuyAmount = spotdata.tolBuyAmount;
                        stock.TolSellAmount = spotdata.tolSellAmount;
                        stock.FallCount = spotdata.fallCount;
                        stock.RiseCount = spotdata.riseCount;
                        // Flat count is derived, not read: memberCount 100 with fallCount 30 and
                        // riseCount 50 gives 20.
                        stock.FlatCount = spotdata.memberCount - spotdata.fallCount - spotdata.riseCount;
                        stock.Amount = spotdata.Amount;
                        stock.AmountDelta = spotdata.AmountDelta;
                        stock.PrevAmount = spotdata.PrevAmount;
                        stock.PrevSettle = spotdata.PrevSettle;
                        stock.PeRate = spotdata.pe;
                        stock.PxChange = spotdata.chg;
                        stock.PxChangeRate = spotdata.chgPct / dic;
                        stock.SharesPerHand = spotdata.sharesPerHand;
                        stock.TurnOverRatio = spotdata.turnoverRatio/dic;
                        stock.UpPrice = spotdata.uppx;
                        stock.VolRatio = spotdata.volRatio;
                        stock.TradeMins = spotdata.mins;
                        stock.ClosePrice = spotdata.close;
                        // Bid index 0 fills both BuyPic/BuyAmount and BuyOnePic/BuyOneAmount, and
                        // indexes 1 to 4 fill levels two to five. Nothing is written unless there
                        // are exactly five bid levels.
                        if (stock.BidGroup.Count == 5)
                        {

                            stock.BuyPic = stock.BidGroup[0].EntrustPx;

                            stock.BuyAmount = stock.BidGroup[0].EntrustAmount;
                            UcfContext.LogInfo(string.Format("商品{0}的买价为{1},买量为{2}", spotdata.ProdCode, stock.BuyPic, stock.BuyAmount));

                            stock.BuyOnePic = stock.BidGroup[0].EntrustPx;
                            stock.BuyOneAmount = stock.BidGroup[0].EntrustAmount;

                            stock.BuyTwoPic = stock.BidGroup[1].EntrustPx;
                            stock.BuyTwoAmount = stock.BidGroup[1].EntrustAmount;

                            stock.BuyThreePic = stock.BidGroup[2].EntrustPx;
                            stock.BuyThreeAmount = stock.BidGroup[2].EntrustAmount;

                            stock.BuyFourPic = stock.BidGroup[3].EntrustPx;
                            stock.BuyFourAmount = stock.BidGroup[3].EntrustAmount;

                            stock.BuyFivePic = stock.BidGroup[4].EntrustPx;
                            stock.BuyFiveAmount = stock.BidGroup[4].EntrustAmount;
                        }

                        // Offers use the same layout with index 0 as level one, because the plain
                        // depth copy keeps feed order and does not reverse the ask side.
                        if (stock.OfferGroup.Count == 5)
                        {
                            stock.SellPic = stock.OfferGroup[0].EntrustPx;
                            stock.SellAmount = stock.OfferGroup[0].EntrustAmount;
                            UcfContext.LogInfo(string.Format("商品{0}的卖价为{1},卖量为{2}", spotdata.ProdCode, stock.SellPic, stock.SellAmount));

                            stock.SellOnePic = stock.OfferGroup[0].EntrustPx;
                            stock.SellOneAmount = stock.OfferGroup[0].EntrustAmount;

                            stock.SellTwoPic = stock.OfferGroup[1].EntrustPx;
                            stock.SellTwoAmount = stock.OfferGroup[1].EntrustAmount;

                            stock.SellThreePic = stock.OfferGroup[2].EntrustPx;
                            stock.SellThreeAmount = stock.OfferGroup[2].EntrustAmount;

                            stock.SellFourPic = stock.OfferGroup[3].EntrustPx;
                            stock.SellFourAmount = stock.OfferGroup[3].EntrustAmount;

                            stock.SellFivePic = stock.OfferGroup[4].EntrustPx;
                            stock.SellFiveAmount = stock.OfferGroup[4].EntrustAmount;
                        }
                    }
                }
                catch (Exception e)
                {
                    UcfContext.LogError(e.ToString());
                }

                return stock;
            }
        }

        /// <summary>
        /// 行情五档复制
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="fiveInfos"></param>
        /// <param name="PreFiveInfos"></param>
        /// <returns></returns>
        public ObservableCollection<T> copy<T>(List<BidOfferInfo> fiveInfos, int tag, ObservableCollection<T> PreFiveInfos, decimal perShare, bool isfirst=false,bool reveseSell=true) where T : EntrustInfo, new()
        {
            // Builds one side of the book from fiveInfos: tag 1 makes bid levels, tag 0 makes ask
            // levels, and any other tag yields an empty list. The new levels are compared with
            // PreFiveInfos to set AmountDiff and PriceDiff, written back into PreFiveInfos' items,
            // and the new list is returned.
            ObservableCollection<T> tempList = new ObservableCollection<T>();
            int prefiveshare = 1;
            if (perShare != 0)
            {
                prefiveshare = Convert.ToInt32(perShare);
            }
            // A null feed list returns an empty collection and leaves PreFiveInfos as it was.
            if (fiveInfos == null)
            {
                return tempList;
            }
            // An empty list is padded in place with five default entries, so the caller's own list
            // grows to five and every later step sees five zero-priced levels.
            if (fiveInfos.Count == 0)
            {
                fiveInfos.Add(new BidOfferInfo());
                fiveInfos.Add(new BidOfferInfo());
                fiveInfos.Add(new BidOfferInfo());
                fiveInfos.Add(new BidOfferInfo());
                fiveInfos.Add(new BidOfferInfo());
            }
            // True only when the current market id is 11115 and browser mode is off. When
            // EirtConfig.PickFlag is set, this decides whether a level gets the 摘 marker.
            bool isDelistHang = GlobalData.marketChangeInfo.currentMarketId == 11115 && !GlobalData.marketChangeInfo.bBrowserMarket;
            for (int i = 0; i < fiveInfos.Count; i++)
            {
                T temp = new T();
                // EntrustIndex records the feed position before any reversal, so in a reversed ask
                // list the item with index 0 ends up last.
                temp.EntrustPx = fiveInfos[i].Price;
                temp.EntrustIndex = i;
                temp.EntrustAmount = fiveInfos[i].Amount ;


                // HangStr starts empty for every level, so only the rules below can give it a
                // marker.
                temp.HangStr = "";
                if (tag == 1)
                {
                    if (GlobalData.marketChangeInfo.currentMarketId == 11115 || GlobalData.marketChangeInfo.currentMarketId == 11112)
                    {
          
                        temp.HangFlag = true;

                        if (GlobalData.marketChangeInfo.currentMarketId == 11112)
                        {
                            // Label tables are looked up with key i + 1, so feed index 0 reads key
                            // 1. The table needs a key for every level in fiveInfos.
                            temp.EntrustStr = SdkConnection.Instance.IndexBuy[i + 1];
                        }
                        else if (GlobalData.marketChangeInfo.currentMarketId == 11115)
                        {
                            temp.EntrustStr = SdkConnection.Instance.DelistIndexBuy[i + 1];
                        }

                        // A level with price 0 never gets a marker. Otherwise, with PickFlag set
                        // only isDelistHang adds 摘; without PickFlag the first level gets 摘 and
                        // deeper levels get 查.
                        if (temp.EntrustPx == 0)
                        {
                            temp.HangStr = "";
                        }
                        else
                        {
                            if (EirtConfig.PickFlag)
                            {
                                if (isDelistHang)
                                    temp.HangStr = "摘";
                            }
                            else
                            {
                                if (i == 0)
                                    temp.HangStr = "摘";
                                else
                                    temp.HangStr = "查";
                            }
                        }

                    }
                    else
                    {
                        temp.HangFlag = false;
                        // All other markets get HangFlag false and the ordinary buy labels.
                        temp.EntrustStr = SdkConnection.Instance.IndexBuy[i + 1];
                        if (isDelistHang)
                        {
                            temp.HangFlag = true;
                            if (temp.EntrustAmount > 0)
                                temp.HangStr = "摘";
                        }
                    }
                    // Bid levels are appended, so list order matches feed order.
                    tempList.Add(temp);
                }
                else if (tag == 0)
                {
                    // The ask side applies the same rules as the bid side, using the sell label
                    // tables.
                    if (GlobalData.marketChangeInfo.currentMarketId == 11115 || GlobalData.marketChangeInfo.currentMarketId == 11112)
                    {
                        
                        temp.HangFlag = true;
                        if (GlobalData.marketChangeInfo.currentMarketId == 11112)
                        {
                            temp.EntrustStr = SdkConnection.Instance.IndexSell[i + 1];
                        }
                        else if (GlobalData.marketChangeInfo.currentMarketId == 11115)
                        {
                            temp.EntrustStr = SdkConnection.Instance.DelistIndexSell[i + 1];
                        }

                        if (temp.EntrustPx == 0)
                        {
                            temp.HangStr = "";
                        }
                        else
                        {
                            if (EirtConfig.PickFlag)
                            {
                                if (isDelistHang)
                                    temp.HangStr = "摘";
                            }
                            else
                            {
                                if (i == 0)
                                    temp.HangStr = "摘";
                                else
                                    temp.HangStr = "查";
                            }
                        }

                    }
                    else
                    {

                        temp.HangFlag = false;
                        temp.EntrustStr = SdkConnection.Instance.IndexSell[i + 1];
                        if (isDelistHang)
                        {
                            temp.HangFlag = true;
                            if (temp.EntrustAmount > 0)
                                temp.HangStr = "摘";
                        }
                        
                    }

                    // With reveseSell (the default) each ask level is inserted at the front, so
                    // five levels come out with level five first and level one last. With it false
                    // they stay in feed order.
                    if (reveseSell)
                    {
                        tempList.Insert(0, temp);
                    }
                    else
                    {
                        tempList.Add(temp);
                    }
                }
            }
            // Without a previous collection, the new list stands in for it. Only the local
            // parameter changes, and comparing the list with itself gives every AmountDiff and
            // PriceDiff 0.
            if (PreFiveInfos == null || PreFiveInfos.Count == 0)
            {
                PreFiveInfos = tempList;
            }
            // Diffs are computed only when both lists have the same length and isfirst is false.
            // Otherwise the new items keep the AmountDiff and PriceDiff that new T() gave them.
            if (PreFiveInfos.Count == tempList.Count && !isfirst)
            {
                for (int n = 0; n < tempList.Count; n++)
                {
                    // A level whose price moved gets AmountDiff 0. At an unchanged price it gets
                    // the amount change, e.g. 300 before and 500 now gives 200.
                    if (tempList[n].EntrustPx != PreFiveInfos[n].EntrustPx)
                    {
                        tempList[n].AmountDiff = 0;
                    }
                    else
                    {
                        tempList[n].AmountDiff = Convert.ToInt32(tempList[n].EntrustAmount - PreFiveInfos[n].EntrustAmount);
                    }
                    // PriceDiff is set only at index 4 on the ask side and index 0 on the bid
                    // side, which with five reversed asks is level one on both sides. For example,
                    // 10.00 to 10.02 gives 0.02.
                    if ((tag == 0 && n == 4) || (tag == 1 && n == 0))
                    {
                        tempList[n].PriceDiff = tempList[n].EntrustPx - PreFiveInfos[n].EntrustPx;
                    }
                }
            }
            // Copies every displayed field into the existing items of PreFiveInfos, so objects
            // already holding the old collection see the new values. When the lengths differ, only
            // the shared prefix is written.
            for (int n = 0; n < tempList.Count && n < PreFiveInfos.Count; n++)
            {
                PreFiveInfos[n].EntrustStr = tempList[n].EntrustStr;
                PreFiveInfos[n].AmountDiff = tempList[n].AmountDiff;
                PreFiveInfos[n].EntrustAmount = tempList[n].EntrustAmount;
                PreFiveInfos[n].EntrustCount = tempList[n].EntrustCount;
                PreFiveInfos[n].EntrustIndex = tempList[n].EntrustIndex;
                PreFiveInfos[n].EntrustPx = tempList[n].EntrustPx;
                PreFiveInfos[n].PriceDiff = tempList[n].PriceDiff;

                PreFiveInfos[n].HangStr = tempList[n].HangStr;
                PreFiveInfos[n].HangFlag = tempList[n].HangFlag;
            }
            // Returns the new list; the caller's PreFiveInfos reference is not replaced, so the
            // caller decides which collection to keep.
            return tempList;
        }

        /// <summary>
        /// 行情五档复制
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="fiveInfos"></param>
        /// <param name="PreFiveInfos"></param>
        /// <returns></returns>
        public ObservableCollection<T> copy<T>(List<BidOfferInfo> fiveInfos, ObservableCollection<T> PreFiveInfos) where T : EntrustInfo, new()
        {

            // Plain depth copy used by copy(Stock, SpotData). It carries only price and amount per
            // level, in feed order, and sets no labels, markers or diffs.
            lock (FiveInfoObj)
            {

                ObservableCollection<T> tempList = new ObservableCollection<T>();
                if (fiveInfos == null)
                {
                    return tempList;
                }
                // Same in-place padding to five default entries as the tagged overloads, so an
                // empty feed still yields five levels.
                if (fiveInfos.Count == 0)
                {
                    fiveInfos.Add(new BidOfferInfo());
                    fiveInfos.Add(new BidOfferInfo());
                    fiveInfos.Add(new BidOfferInfo());
                    fiveInfos.Add(new BidOfferInfo());
                    fiveInfos.Add(new BidOfferInfo());
                }
                for (int i = 0; i < fiveInfos.Count; i++)
                {
                    T temp = new T();
                    temp.EntrustPx = fiveInfos[i].Price;
                    temp.EntrustAmount = fiveInfos[i].Amount;
                    tempList.Add(temp);
                }
                if (PreFiveInfos == null || PreFiveInfos.Count == 0)
                {
                    PreFiveInfos = tempList;
                }
                // Only price and amount are written back into the previous items; their other
                // fields keep their earlier values.
                for (int n = 0; n < tempList.Count && n < PreFiveInfos.Count; n++)
                {
                    PreFiveInfos[n].EntrustAmount = tempList[n].EntrustAmount;
                    PreFiveInfos[n].EntrustPx = tempList[n].EntrustPx;
                }

                return tempList;
            }
        }

        /// <summary>
        /// 成交明细复制
        /// </summary>
        /// <param name="transactions"></param>
        /// <param name="perLotShare"></param>
        /// <returns></returns>
        public ObservableCollection<TransactionInfo> copy(List<Transaction> transactions,decimal perLotShare)
        {
            // Each Transaction becomes a TransactionInfo, and Insert(0) reverses the order so the
            // last input trade comes first.
            var tempList = new ObservableCollection<TransactionInfo>();
            if (transactions == null)
            {
                return tempList;
            }
            for (int i = 0; i < transactions.Count; i++)
            {
                var transaction = transactions[i];
                var temp = new TransactionInfo();
                temp.BusinessAmount = transaction.businessAmount;
                temp.BusinessDirection = transaction.businessDirection;
                temp.BusinessTime = transaction.businessTime;
                temp.HqPrice = transaction.hqPx;
                // Directions 0 and 1 take their text from BS_Dic; any other direction leaves
                // BusinessDictStr as new TransactionInfo() set it.
                if (transaction.businessDirection == 0)
                {
                    temp.BusinessDictStr = SdkConnection.Instance.BS_Dic[0];
                }
                else if (transaction.businessDirection == 1)
                {
                    temp.BusinessDictStr = SdkConnection.Instance.BS_Dic[1];
                }
                tempList.Insert(0, temp);
            }
            // Each entry is compared with the one before it in the reversed list, which is the
            // next trade in input order. Input prices 10, 11, 9 become 9, 11, 10 with flags 0, 1,
            // -1, and the first entry is always 0.
            for (int i = 0; i < tempList.Count; i++)
            {
                var transic = tempList[i];
                transic.PriceChgFlag = 0;
                if (i > 0)
                {
                    if (tempList[i].HqPrice > tempList[i - 1].HqPrice)
                    {
                        transic.PriceChgFlag = 1;
                    }
                    else if (tempList[i].HqPrice < tempList[i - 1].HqPrice)
                    {
                        transic.PriceChgFlag = -1;
                    }
                    else
                    {
                        transic.PriceChgFlag = 0;
                    }
                }

            }
            return tempList;
        }

        /// <summary>
        /// Returns the FinanceName of the first cached market whose FinanceMic equals the code, or
        /// null when none matches or the list is empty.
        /// </summary>
        public string GetMarketName(string MarketCode)
        {
            string name = allmarketList.Where(q => q.FinanceMic == MarketCode).Select(q => q.FinanceName).FirstOrDefault();

            return name;
        }


        /// <summary>
        /// For each row whose goods_name has 21 or more characters, sets that name on the first
        /// cached stock with the same goods_code, then moves to the next row. Shorter names are
        /// skipped, and the method always returns true.
        /// </summary>
        private bool InitName(DataTable dt)
        {
            foreach (DataRow dr in dt.Rows)
            {
                bool isBreak = false;
                string prodcode = dr["goods_code"].ToString();
                string prodname = dr["goods_name"].ToString();
                if (prodname.Length >= 21)
                {
                    foreach (var dic in   allmarketStockList)
                    {
                        foreach (var stock in dic.Value)
                        {
                            if (stock.ProdCode == prodcode)
                            {
                                    stock.ProdName = prodname;
                                    isBreak = true;
                                    // The break ends the inner scan and isBreak ends the outer
                                    // one, so only one stock per code is renamed even if the code
                                    // appears under several markets.
                                    break;
                            }
                        }
                        if (isBreak)
                        {
                            break;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 行情五档复制
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="fiveInfos"></param>
        /// <param name="PreFiveInfos"></param>
        /// <returns></returns>
        public ObservableCollection<T> copy<T>(List<BidOfferInfo> fiveInfos, int tag, ObservableCollection<T> PreFiveInfos, bool isfirst = false, bool reveseSell = true) where T : EntrustInfo, new()
        {
            // Variant of the tagged depth copy that has no lot-size parameter. It chooses the
            // delisting label tables when Database.CurMainMenuID is 11114 rather than by current
            // market id. Null handling, padding, ask reversal, diffs and write-back work as in the
            // other overload.
            ObservableCollection<T> tempList = new ObservableCollection<T>();
            if (fiveInfos == null)
            {
                return tempList;
            }
            if (fiveInfos.Count == 0)
            {
                fiveInfos.Add(new BidOfferInfo());
                fiveInfos.Add(new BidOfferInfo());
                fiveInfos.Add(new BidOfferInfo());
                fiveInfos.Add(new BidOfferInfo());
                fiveInfos.Add(new BidOfferInfo());
            }
            for (int i = 0; i < fiveInfos.Count; i++)
            {
                T temp = new T();
                temp.EntrustPx = fiveInfos[i].Price;
                temp.EntrustIndex = i;
                temp.EntrustAmount = fiveInfos[i].Amount;

                if (tag == 1)
                {
                    if (Database.CurMainMenuID == 11114)
                    {

                        temp.HangFlag = true;
                        temp.EntrustStr = SdkConnection.Instance.DelistIndexBuy[i + 1];
                        // Here PickFlag alone puts 摘 on any level with a nonzero price, with no
                        // isDelistHang check. HangStr is not cleared first, so items outside this
                        // branch keep the value new T() gave them.
                        if (temp.EntrustPx == 0)
                        {
                            temp.HangStr = "";
                        }
                        else
                        {
                            if (EirtConfig.PickFlag)
                                temp.HangStr = "摘";
                            else
                            {
                                if (i == 0)
                                    temp.HangStr = "摘";
                                else
                                    temp.HangStr = "查";
                            }
                        }

                    }
                    else
                    {
                        temp.HangFlag = false;
                        temp.EntrustStr = SdkConnection.Instance.IndexBuy[i + 1];
                    }
                    tempList.Add(temp);
                }
                else if (tag == 0)
                {
                    if (Database.CurMainMenuID == 11114)
                    {

                        temp.HangFlag = true;
                        temp.EntrustStr = SdkConnection.Instance.DelistIndexSell[i + 1];
                        if (temp.EntrustPx == 0)
                        {
                            temp.HangStr = "";
                        }
                        else
                        {
                            if (EirtConfig.PickFlag)
                                temp.HangStr = "摘";
                            else
                            {
                                if (i == 0)
                                    temp.HangStr = "摘";
                                else
                                    temp.HangStr = "查";
                            }
                        }

                    }
                    else
                    {

                        temp.HangFlag = false;
                        temp.EntrustStr = SdkConnection.Instance.IndexSell[i + 1];

                    }
                    if (reveseSell)
                    {
                        tempList.Insert(0, temp);
                    }
                    else
                    {
                        tempList.Add(temp);
                    }
                }
            }
            if (PreFiveInfos == null || PreFiveInfos.Count == 0)
            {
                PreFiveInfos = tempList;
            }
            if (PreFiveInfos.Count == tempList.Count && !isfirst)
            {
                for (int n = 0; n < tempList.Count; n++)
                {
                    if (tempList[n].EntrustPx != PreFiveInfos[n].EntrustPx)
                    {
                        tempList[n].AmountDiff = 0;
                    }
                    else
                    {
                        tempList[n].AmountDiff = Convert.ToInt32(tempList[n].EntrustAmount - PreFiveInfos[n].EntrustAmount);
                    }
                    if ((tag == 0 && n == 4) || (tag == 1 && n == 0))
                    {
                        tempList[n].PriceDiff = tempList[n].EntrustPx - PreFiveInfos[n].EntrustPx;
                    }
                }
            }
            for (int n = 0; n < tempList.Count && n < PreFiveInfos.Count; n++)
            {
                PreFiveInfos[n].EntrustStr = tempList[n].EntrustStr;
                PreFiveInfos[n].AmountDiff = tempList[n].AmountDiff;
                PreFiveInfos[n].EntrustAmount = tempList[n].EntrustAmount;
                PreFiveInfos[n].EntrustCount = tempList[n].EntrustCount;
                PreFiveInfos[n].EntrustIndex = tempList[n].EntrustIndex;
                PreFiveInfos[n].EntrustPx = tempList[n].EntrustPx;
                PreFiveInfos[n].PriceDiff = tempList[n].PriceDiff;

                PreFiveInfos[n].HangStr = tempList[n].HangStr;
                PreFiveInfos[n].HangFlag = tempList[n].HangFlag;
            }
            return tempList;
        }

        /// <summary>
        /// 成交明细复制
        /// </summary>
        /// <param name="transactions"></param>
        /// <returns></returns>
        public ObservableCollection<TransactionInfo> copy(List<Transaction> transactions)
        {
            // Works like the trade copy above but without the lot-size argument: reversed order,
            // BS_Dic labels for directions 0 and 1, and PriceChgFlag set against the preceding
            // entry.
            var tempList = new ObservableCollection<TransactionInfo>();
            if (transactions == null)
            {
                return tempList;
            }
            for (int i = 0; i < transactions.Count; i++)
            {
                var transaction = transactions[i];
                var temp = new TransactionInfo();
                temp.BusinessAmount = transaction.businessAmount;
                temp.BusinessDirection = transaction.businessDirection;
                temp.BusinessTime = transaction.businessTime;
                temp.HqPrice = transaction.hqPx;
                if (transaction.businessDirection == 0)
                {
                    temp.BusinessDictStr = SdkConnection.Instance.BS_Dic[0];
                }
                else if (transaction.businessDirection == 1)
                {
                    temp.BusinessDictStr = SdkConnection.Instance.BS_Dic[1];
                }
                tempList.Insert(0, temp);
            }
            for (int i = 0; i < tempList.Count; i++)
            {
                var transic = tempList[i];
                transic.PriceChgFlag = 0;
                if (i > 0)
                {
                    if (tempList[i].HqPrice > tempList[i - 1].HqPrice)
                    {
                        transic.PriceChgFlag = 1;
                    }
                    else if (tempList[i].HqPrice < tempList[i - 1].HqPrice)
                    {
                        transic.PriceChgFlag = -1;
                    }
                    else
                    {
                        transic.PriceChgFlag = 0;
                    }
                }

            }
            return tempList;
        }
        #endregion
    }
}
