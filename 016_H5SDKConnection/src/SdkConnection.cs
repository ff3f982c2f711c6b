/*
 * Loads field and status mappings from the XML display configuration into a single shared
 * instance, then builds the quote caches through GetMarketList. GetMarketList first registers the
 * configured MIC numbers in H5CommonData. It then asks H5ServiceCaller for the finance groups of
 * every server MIC. For each quote type it builds a stock list, stores it in SnapShotCaches under
 * "<mic>.<type code>" and fills it with snapshot quotes. All results go into the shared
 * SnapShotCaches.Instance, H5CommonData and XmlGrobal state, and the constructor's XML reads run
 * before any of this.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alnonex.Framework.H5Service;
using TORREBEX.WPF.Core;
using COM.XmlOperate;
using DB.Database;
using Alnonex.H5.SDK;
using Alnonex.Service.H5Sdk;
using COM.Model;
using System.Collections.ObjectModel;
using h5sdkAdapter = Alnonex.H5.SDK;
using Alnonex.Framework.H5Common;

namespace H5SDK.Connection
{
    public class SdkConnection
    {
        /// <summary>
        /// Created during type initialization, so an exception from the XML reads in the
        /// constructor surfaces as a TypeInitializationException on first use of SdkConnection.
        /// </summary>
        public static SdkConnection Instance = new SdkConnection();
        /// <summary>
        /// 买N档行情字段,买N档本地字段
        /// </summary>
        public Dictionary<int, string> IndexBuy = new Dictionary<int, string>();
        /// <summary>
        /// 退市买N档行情字段,买N档本地字段
        /// </summary>
        public Dictionary<int, string> DelistIndexBuy = new Dictionary<int, string>();
        /// <summary>
        /// Filled from the BuyAndSell display node with integer keys, in the same way as the buy
        /// and sell level dictionaries.
        /// </summary>
        public Dictionary<int, string> BS_Dic = new Dictionary<int, string>();
        /// <summary>
        /// 卖N档行情字段,卖N档本地字段
        /// </summary>
        public Dictionary<int, string> IndexSell = new Dictionary<int, string>();
        /// <summary>
        /// 退市卖N档行情字段,卖N档本地字段
        /// </summary>
        public Dictionary<int, string> DelistIndexSell = new Dictionary<int, string>();

        /// <summary>
        /// 市场Code字段含义
        /// </summary>
        public Dictionary<string, string> m_MarketCodeName = new Dictionary<string, string>();

        /// <summary>
        /// 交易状态对应中文解释
        /// </summary>
        public Dictionary<int, string> d_TradeStatus = new Dictionary<int, string>();

        /// <summary>
        /// H5数据库交易状态中文含义
        /// </summary>
        public Dictionary<string, string> TradeStatus = new Dictionary<string, string>();
        //H5行情本地字段转换
        public Dictionary<string, string> fieldNameDic = new Dictionary<string, string>
           {
                    { "SellOneAmount","offer_qty1"},//委卖(托)量一
                    { "BuyOneAmount","bid_qty1"},//委买(托)量一
                    { "SellAmount","offer_qty1"},//委卖(托)量
                    { "BuyAmount","bid_qty1"},//委买(托)量

                    { "SellPic","offer_price1"},//委卖(托)价
                    { "BuyPic","bid_price1"},//委买(托)价
                    { "SellOnePic","offer_price1"},//委卖(托)价一
                    { "BuyOnePic","bid_price1"},//委买(托)价一

                    { "CirculationShares","circulation_amount"},//流通股本
                    { "ProdName","prod_name"},//证券简称
                    { "ProdCode","prod_code"},//证券代码
                    { "OpenPrice","open_px"},// 开盘价
                    { "PreclosePrice","preclose_px"},//昨收价
                    { "PxChange","px_change"},//涨跌
                    { "PxChangeRate","px_change_rate"},//涨幅
                    { "LastPx","last_px"},// 最新价
                    { "WavgPx","wavg_px"},//均价
                    { "TotalShares","total_shares"},//总股本
                    { "MarketValue","market_value"},//总市值
                    { "CirculationValue","circulation_value"},//流通市值
                    { "PeRate","pe_rate"},//市盈率
                    { "DynPbRate","dyn_pb_rate"},//市盈动
                    { "BusinessAmount","business_amount"},//成交总量
                    { "BusinessBalance","business_balance"},//成交总额
                    { "CurrenytAmount","current_amount"},//现量
                    { "PrevSettle","prev_settlement"},//昨结算价
                    { "TotalAmount","total_amount"},//持仓量
                    { "SalePrice","sale_price"},// 行权价 
                    { "LastTransferDate","last_day"}// 最后交易日
              };

        //期权买N档
        public List<string> DlistBuyNoVty = new List<string> { "SellPic", "SellAmount", "SellOnePic", "SellTwoPic", "SellThreePic", "SellFourPic", "SellFivePic", "SellOneAmount", "SellTwoAmount", "SellThreeAmount", "SellFourAmount", "SellFiveAmount" };
        //期权卖N档
        public List<string> DlistSellNoVty = new List<string> { "BuyPic", "BuyAmount", "BuyOnePic", "BuyTwoPic", "BuyThreePic", "BuyFourPic", "BuyFivePic", "BuyOneAmount", "BuyTwoAmount", "BuyThreeAmount", "BuyFourAmount", "BuyFiveAmount" };
        
        /// <summary>
        /// 代理类型
        /// </summary>
        public Dictionary<string, Alnonex.H5.SDK.SDKProxyType> SDKProxyTypeDic = new Dictionary<string, Alnonex.H5.SDK.SDKProxyType>
            {
                    { "false",Alnonex.H5.SDK.SDKProxyType.SDKINVALIDPROXY},
                    { "http",Alnonex.H5.SDK.SDKProxyType.SDKHTTPPROXY},
                    { "socks4",Alnonex.H5.SDK.SDKProxyType.SDKSOCKET4PROXY},
                    { "socks5",Alnonex.H5.SDK.SDKProxyType.SDKSOCKET5PROXY}
            };

        /// <summary>
        /// Each loop parses the node key with Convert.ToInt32, so a non-numeric key throws
        /// FormatException. A key repeated in one node throws ArgumentException from
        /// Dictionary.Add, which aborts construction.
        /// </summary>
        public SdkConnection()
        { 
            foreach (KeyValuePair<string, string> item in XMLForTxtHelper.GetMainDictionary("MainDisplay/MarketUc/H5Connect/FiveBuy/Display"))
            {
                IndexBuy.Add(Convert.ToInt32(item.Key), item.Value);
            }
            foreach (KeyValuePair<string, string> item in XMLForTxtHelper.GetMainDictionary("MainDisplay/MarketUc/H5Connect/DelistFiveBuy/Display"))
            {
                DelistIndexBuy.Add(Convert.ToInt32(item.Key), item.Value);
            }
            foreach (KeyValuePair<string, string> item in XMLForTxtHelper.GetMainDictionary("MainDisplay/MarketUc/H5Connect/BuyAndSell/Display"))
            {
                BS_Dic.Add(Convert.ToInt32(item.Key), item.Value);
            }
            foreach (KeyValuePair<string, string> item in XMLForTxtHelper.GetMainDictionary("MainDisplay/MarketUc/H5Connect/FiveSell/Display"))
            {
                IndexSell.Add(Convert.ToInt32(item.Key), item.Value);
            }
            foreach (KeyValuePair<string, string> item in XMLForTxtHelper.GetMainDictionary("MainDisplay/MarketUc/H5Connect/DelistFiveSell/Display"))
            {
                DelistIndexSell.Add(Convert.ToInt32(item.Key), item.Value);
            }
            // Replaces the dictionary created by the field initializer with the returned one
            // instead of copying into it, and keeps its keys as strings.
            m_MarketCodeName = XMLForTxtHelper.GetMainDictionary("MainDisplay/MarketUc/H5Connect/MarketCodeName/Display");
            foreach (KeyValuePair<string, string> item in XMLForTxtHelper.GetMainDictionary("MainDisplay/MarketUc/H5Connect/MarketState/Display"))
            {
                d_TradeStatus.Add(Convert.ToInt32(item.Key), item.Value);
            }
            new XMLOperate().GetMarketMenuList();
        }
        /// <summary>
        /// Returns an empty string on success or the full exception text on failure, so callers can
        /// treat a non-empty result as an error. Work done before an exception stays in the caches.
        /// </summary>
        public string GetMarketList()
        {
            // Cleared before the rebuild so a repeated call does not stack data from an earlier
            // run on top of the new data.
            SnapShotCaches.Instance.ClearData();
            string msg = string.Empty;
            // H5_Mic may be null, in which case no MIC numbers are registered. Each entry pairs a
            // MIC with its number.
            if (XmlGrobal.H5_Mic != null)
            {
                foreach (var item in XmlGrobal.H5_Mic)
                {
                    AddMicToH5Common(item.Key,item.Value);
                }
            }
            // Collects the MIC of every market under every configured server; a MIC listed by two
            // servers appears twice.
            List<string> marketMicList = GetH5ServerMic();
            //<Mic>.<种类>个股，模板id
            List<string> allmarketID = new List<string>();
            
            try
            {
                // Assigned before the loop because IntialStockData looks up market names in
                // AllmarketList while the loop runs.
                SnapShotCaches.Instance.AllmarketList = H5ServiceCaller.GetFinanceGroup(marketMicList);
                foreach (MarketInfo marketInfo in SnapShotCaches.Instance.AllmarketList)
                {
                    string parentMic = marketInfo.FinanceMic;
                    Dictionary<string, string> tmpDic = new Dictionary<string, string>();
                    ObservableCollection<Stock> tmpStocks = new ObservableCollection<Stock>();
                    // A market with a null HQTypeGroup gets no entry in AllmarketStockList or
                    // AllplateDic.
                    if (marketInfo.HQTypeGroup != null)
                    {
                        foreach (HQType hqtype in marketInfo.HQTypeGroup)
                        {
                            //0.FZ
                            string mic = parentMic + "." + hqtype.HQTypeCode;
                            ObservableCollection<Stock> stocksInType = IntialStockData(mic);
                            // Types that return no stocks stay out of tmpDic, the snapshot cache
                            // and both stock lists.
                            if (stocksInType.Count > 0)
                            {
                                //有数据的才会订阅快照
                                allmarketID.Add(mic);
                                tmpDic.Add(mic, hqtype.HQTypeName);
                                // GetOrAdd keeps a collection already stored under this key. In
                                // that case stocksInType is not cached, although its stocks are
                                // still added to the lists below.
                                SnapShotCaches.Instance.AllsnapshotList.GetOrAdd(mic, stocksInType);
                                foreach (var s in stocksInType)
                                {
                                    //本市场股票集合
                                    tmpStocks.Add(s);
                                    //所有市场股票集合
                                    SnapShotCaches.Instance.AllstockInfoList.Add(s);


                                }
                            }
                            // Runs for every type after the cache entry is set. It fills the
                            // stored collection in place and returns at once for types that have
                            // no entry.
                            GetAllMarketSpotQuote(mic);
                        }
                        //市场/板块-（子）列表
                        SnapShotCaches.Instance.AllmarketStockList.GetOrAdd(parentMic, tmpStocks);

                        //市场板块Dic
                        SnapShotCaches.Instance.AllplateDic.Add(parentMic, tmpDic);
                    }
                    

                }
                // Reached only when every market has been processed without an exception; a
                // failure leaves the flag unchanged.
                XmlGrobal.H5InitSuccess = true;
                UcfContext.LogInfo("行情初始化成功!");

            }
            catch (Exception ex)
            {
                // The success log is skipped on this path, and the exception text is both logged
                // and returned.
                msg = ex.ToString();
                UcfContext.LogError(ex.ToString());
            }
            return msg;
        }

        /// <summary>
        /// 获取h5 server的mic列表
        /// </summary>
        /// <returns></returns>
        public List<string> GetH5ServerMic()
        {
            // Order follows the server list and then each server's market list.
            List<string> serverMic = new List<string>();
            foreach (var sessionItem in XmlGrobal.H5_Server)
            {
                foreach (var item in sessionItem.Markets)
                {
                    serverMic.Add(item.Mic);
                }
            }
            return serverMic;
        }

        /// <summary>
        /// 完成初始化工作，将在配置文件中而接口返回值不同有的mic，添加到h5commondata中的两个字典中
        /// </summary>
        public void AddMicToH5Common(string mic,int num)
        {
            // A pair is added only when neither the MIC nor the number is present in either
            // dictionary, which keeps the two as inverses of each other. For example, with "A"→1
            // already stored, the call ("A",2) and the call ("B",1) both add nothing.
            if (!(H5CommonData.MicMarketNoDic.ContainsKey(mic) || H5CommonData.MarketNoMicDic.ContainsKey(num)))
            {
                H5CommonData.MarketNoMicDic.Add(num, mic);
                H5CommonData.MicMarketNoDic.Add(mic, num);
            }
        }

        /// <summary>
        /// 初始化构建个股信息
        /// </summary>
        /// <returns>ObservableCollection<Stock>返回个股信息集</returns>
        private ObservableCollection<Stock> IntialStockData(string mic)
        {
            // Stocks keep the order returned by GetMarketDataList, and Order numbers them from 1
            // within this one type.
            List<SpotSecu> finDatas = H5ServiceCaller.GetMarketDataList(mic);
            List<Stock> tmpStocks = new List<Stock>();//股票缓存类
            int i = 1;
            foreach (var item in finDatas)
            {
                // Searches AllmarketList once per stock; MarketName is null when no market has a
                // matching FinanceMic.
                string marName = SnapShotCaches.Instance.AllmarketList.Where(q => q.FinanceMic == item.MarketMic).Select(q => q.FinanceName).FirstOrDefault();
                // SetFirstPinyin iterates ChiSpellingGroup with foreach, so a null group throws
                // NullReferenceException here, and the catch in GetMarketList handles it.
                tmpStocks.Add(new Stock { Order = i++, ProdCode = item.SecuCode, ProdName = item.ProdName, HqTypeCode = item.HqTypeCode, MarketName = marName, FirstPinyin = SetFirstPinyin(item.ChiSpellingGroup) });
            }
            return new ObservableCollection<Stock>(tmpStocks);
        }

        /// <summary>
        /// 设置证券信息List<首字母拼音>
        /// </summary>
        /// <param name="chispelGrop"></param>
        /// <returns></returns>
        public List<string> SetFirstPinyin(List<ChiSpelling> chispelGrop)
        {
            // Keeps the order of the input group; an empty group gives an empty list.
            List<string> tmpFirstPinyin = new List<string>();
            foreach (var item in chispelGrop)
            {
                tmpFirstPinyin.Add(item.chiSpelling);
            }
            return tmpFirstPinyin;
        }

        /// <summary>
        /// 获取所有分类股票快照数据
        /// </summary>
        /// <param name="mic">市场分类ID（本地）<Mic>.<种类>模板id</param>
        private void GetAllMarketSpotQuote(string mic)
        {
            //获取指定分类的数据
            ObservableCollection<Stock> tmpStocks = new ObservableCollection<Stock>();
            // Entries exist only for types whose stock list was non-empty, so empty types stop
            // here without calling the service.
            if (SnapShotCaches.Instance.AllsnapshotList.ContainsKey(mic))
            {
                tmpStocks = SnapShotCaches.Instance.AllsnapshotList[mic];
            }
            else
            {
                return;
            }

            // The market data list is fetched a second time here rather than reused from
            // IntialStockData; each cached stock takes the snapshot of its own code, and a stock
            // the snapshot list lacks keeps its values.
            List<SpotData> snapList = H5ServiceCaller.GetSpotQuoteList(H5ServiceCaller.GetMarketDataList(mic));
            // Matches on ProdCode with a linear search per stock, so the cost grows as stocks
            // times snapshots. When a code appears more than once in snapList, the first match is
            // used.
            for (int i = 0; i < tmpStocks.Count; i++)
            {
                SpotData snap = snapList.FirstOrDefault(q => q.ProdCode == tmpStocks[i].ProdCode);
                if (snap != null)
                {
                    // The cached Stock instance itself is passed, so the values copy writes land
                    // in the collection shared through AllsnapshotList and the stock lists built
                    // in GetMarketList.
                    SnapShotCaches.Instance.copy(tmpStocks[i], snap);
                }
            }
        }
    }
}
