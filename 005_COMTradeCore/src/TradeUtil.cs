using System;
using System.Collections.Generic;
using System.Data;
using Alnonex.Framework.H5Common;
using Alnonex.Framework.H5Service;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using Eirt.Trade.Query.ViewModel;
using H5SDK.Connection;
using TORREBEX.Communication;
using TORREBEX.WPF.Core;

namespace COM.TradeCore
{
    /// <summary>
    /// Names of the trading server's configuration services.
    /// </summary>
    public static class TradeConstant
    {
        /// <summary>
        /// Every goods the user may trade, with its exchange, delisting flag and trading price.
        /// </summary>
        public const string shortUrl_get_all_business = "get_all_business";
    }

    /// <summary>
    /// The trading server's configuration services, asked by short name.
    /// </summary>
    public class TradeApi
    {
        /// <summary>
        /// Asks in the background and calls back once the answer is there.
        /// </summary>
        public void AsynT2Api(string shortUrl, List<string> names, List<object> values, Action callback)
        {
            T2Exception error = null;
            T2Operate.AsyncSendT2(T2FuncPara.QueryGoodInfo, shortUrl, Names(names), Values(shortUrl, values), (msg, dt) => callback(), ref error);
        }

        public DataTable GetDynamicConfig(string shortUrl, List<object> values)
        {
            T2Exception error = null;
            string errorMsg = string.Empty;
            return T2Operate.SyncSendT2(T2FuncPara.QueryGoodInfo, shortUrl, Names(null), Values(shortUrl, values), ref error, ref errorMsg);
        }

        private static List<string> Names(List<string> names)
        {
            List<string> all = new List<string> { "user_id", "short_url" };
            if (names != null)
                all.AddRange(names);
            return all;
        }

        private static List<object> Values(string shortUrl, List<object> values)
        {
            List<object> all = new List<object> { GlobalData.UserId, shortUrl };
            if (values != null)
                all.AddRange(values);
            return all;
        }
    }

    /// <summary>
    /// Shared helpers of the trade pages: the user and market, the query lists opened by each page,
    /// quotes of the goods the pages are on.
    /// </summary>
    public class TradeUtil
    {
        private static readonly TradeUtil instance = new TradeUtil();
        private readonly Dictionary<string, object> inquers = new Dictionary<string, object>();
        private bool showStockName;

        public static TradeUtil Instance
        {
            get { return instance; }
        }

        public static TradeApi Trade { get; } = new TradeApi();

        /// <summary>
        /// Whether the trading server is reachable for the configuration services.
        /// </summary>
        public static bool BlanceService
        {
            get { return UcfContext.T2 != null && UcfContext.T2.Connected; }
        }

        public string CurUser
        {
            get { return GlobalData.UserId; }
        }

        /// <summary>
        /// Id under which the open pages register their query lists.
        /// </summary>
        public string WatchId { get; set; } = "trade";

        /// <summary>
        /// Raised with the goods of a delisting sell to show.
        /// </summary>
        public event Action<Stock, EventArgs> OnGetDelistSell;

        public void GetDelistSell(Stock stock)
        {
            OnGetDelistSell?.Invoke(stock, EventArgs.Empty);
        }

        public string GetScCode()
        {
            return GlobalData.MarketId;
        }

        public bool ShowStockName()
        {
            return showStockName;
        }

        public void SetShowStockNameStatus(string status)
        {
            showStockName = status == "true";
        }

        /// <summary>
        /// Opens the query list of the business type for the watcher and keeps it until RemoveInquer.
        /// </summary>
        public object AddNewInquer(string watchId, enumBizType bizType, bool isHis, bool autoLoad, bool isDetail)
        {
            TodayOrderViewModel vm = new TodayOrderViewModel(bizType);
            inquers[watchId + bizType] = vm;
            return vm;
        }

        public void RemoveInquer(string watchId, enumBizType bizType)
        {
            inquers.Remove(watchId + bizType);
        }

        /// <summary>
        /// The goods' latest quote from the quote server, applied to the goods (prices, five-level depth rows).
        /// </summary>
        public SpotData CatchStock(Stock stock, int market)
        {
            SpotData data = H5ServiceCaller.GetSpotQuoteOne(stock.ProdCode, market);
            if (data != null)
                SnapShotCaches.Instance.copy(stock, data);
            return data;
        }

        public void CatchStockAndSubHQ(Stock stock)
        {
            CatchStock(stock, stock.market);
            SubHQ(stock);
        }

        /// <summary>
        /// Subscribes the goods' quote once; each push is applied to the goods as CatchStock does.
        /// </summary>
        public void SubHQ(Stock stock)
        {
            if (stock.IsSubScribe)
                return;
            stock.IsSubScribe = true;
            H5ServiceCaller.AddSpotSubOne(stock.market, stock.ProdCode, data => SnapShotCaches.Instance.copy(stock, data));
        }
    }
}
