/*
 * Wraps the quote SDK's static QuoteService in one static class so UI code can log in and fetch
 * spot, future, tick, trend and K-line data. It also manages push subscriptions, builds raw
 * request messages and relays server events. Login runs in a fixed order: proxy setup, event
 * hookup, endpoint init, then the SDK login against the servers read from H5SdkConfigManager. Most
 * wrappers catch any exception, log it through UcfContext and return a fallback, but the fallback
 * differs per method (null, an empty object or list, or the caller's own input), so callers must
 * check for each. The transaction-push, raw-message, logout and container-delete wrappers have no
 * catch and let SDK exceptions reach the caller. The only state the class holds itself is its two
 * static events, fed by handlers attached to QuoteService.
 */
using System;
using System.Collections.Generic;
using Alnonex.Framework.H5Common;
using Alnonex.Service.H5Sdk;
using TORREBEX.WPF.Core;
using Alnonex.H5.SDK;

namespace Alnonex.Framework.H5Service
{
    /// <summary>
    /// Every member is static and forwards to QuoteService, so calls made from anywhere in the
    /// process reach the same SDK state.
    /// </summary>
    public class H5ServiceCaller
    {
        /// <summary>
        /// Returns the SDK login result. Nothing here is caught, so a failure while reading the
        /// config, setting the proxy or initialising endpoints propagates to the caller. Calling it
        /// again re-runs every step, and RegisterEvents keeps that from stacking duplicate
        /// handlers.
        /// </summary>
        public static bool H5LoginIn(string appKey, string appSecret, string secret)
        {
            var servers = H5SdkConfigManager.GetH5Server();
            //代理应放置于登陆行情服务器之前，否则有影响。
            SetH5SdkProxyOption(secret);
            // Relays are attached before the next two calls, so events that QuoteService raises
            // during endpoint init or login already reach this class's subscribers.
            RegisterEvents();
            // Endpoints are set from the same server list that SDKLogin receives, so both steps
            // see one configuration.
            QuoteService.InitEndpoint(servers);
            return QuoteService.SDKLogin(servers, appKey, appSecret, 10000);
        }

        /// <summary>
        /// 设置SDK代理
        /// </summary>
        /// <param name="spt_PassWord">行情密码</param>
        public static void SetH5SdkProxyOption(string spt_PassWord)
        {
            // The password is passed on unchanged, with no null or empty check at this level.
            QuoteService.InitialSdkproxy(spt_PassWord);
        }

        /// <summary>
        /// 注销登录
        /// </summary>
        public static void H5LoginOut()
        {
            // There is no catch, so an SDK failure during logout reaches the caller. The relay
            // handlers stay attached to QuoteService events after logout.
            QuoteService.SDKLoginOutReq();
        }

        /// <summary>
        /// 现货报价。用于获取证券代码mic在10054端口的静态数据
        /// </summary>
        /// <param name="spotSecuList">证券代码，mic</param>
        /// <returns>静态数据</returns>
        public static List<SpotData> GetSpotQuoteList(List<SpotSecu> spotSecuList)
        {
            // This empty list is always replaced: by the SDK result on success, or by null in the
            // catch. A caller therefore never gets an empty list from a failure and must test for
            // null before iterating.
            var result = new List<SpotData>();
            try
            {
                result = QuoteService.GetSpotQuoteList(spotSecuList);
            }
            catch (Exception ex)
            {
                result = null;
                UcfContext.LogError(ex.ToString());
            }

            return result;
        }

        /// <summary>
        /// 获取Tick
        /// </summary>
        /// <param name="spotData">静态数据</param>
        /// <param name="searchDirection">查询方向</param>
        /// <param name="sharesPerHand">每手股数</param>
        /// <param name="dataCount">请求数量</param>
        public static void SetLatestTick(SpotData spotData, SearchDirection searchDirection, int sharesPerHand, int dataCount = 30)
        {
            //minTime为0，无无效位置，dataCount为每次请求个数，sharesPerHand手单位数
            try
            {
                // Passes 0 as minTime and the current minute of the hour (0 to 59) as the next
                // argument. With the default dataCount, a call at 10:37 sends 0, 37, the
                // direction, 30 and sharesPerHand. The method is void, so any result of the
                // request stays inside QuoteService.
                QuoteService.GetTickByDirection(spotData, 0, DateTime.Now.Minute, searchDirection, dataCount, sharesPerHand);//int sharesPerHand 打开明细界面时设置的股票的每手股数
            }
            catch (Exception ex)
            {
                // An exception whose message is exactly "Timeout" is logged at info level with the
                // product code; any other failure is written once at error level.
                if (ex.Message == "Timeout")
                {
                    // The timeout test matches the message text exactly, so a message with
                    // different case or extra words falls to the error branch instead.
                    UcfContext.LogInfo("股票:" + spotData.ProdCode + "的SetLatestTick请求超时");
                }
                else
                {
                    UcfContext.LogError(ex.ToString());
                }
            }
        }

        /// <summary>
        /// 获取分时图数据
        /// </summary>
        /// <param name="hqTypeCode">行情类型</param>
        /// <param name="prodCode">股票代码</param>
        /// <param name="date">请求日期</param>
        /// <param name="dateOffset">日期偏移量</param>
        /// <param name="crc">crc</param>
        /// <param name="minTime">最小时间</param>
        /// <param name="isExist">是否是本地请求</param>
        /// <returns>分时数据</returns>
        public static List<Trend> SetTrend(string hqTypeCode, string prodCode, uint date, uint dateOffset, uint crc, uint minTime = 0, bool isExist = false)
        {
            // On failure this empty list is returned, whereas SetMultTrend returns null for the
            // same kind of failure. On success, whatever SyncGetTrend returns is passed through,
            // null included.
            List<Trend> TrendList = new List<Trend>();

            try
            {
                // isExist is passed before minTime here, the reverse of this method's own
                // parameter order, so a change to either signature must keep the two aligned.
                TrendList = QuoteService.SyncGetTrend(hqTypeCode, prodCode, date, dateOffset, crc, isExist, minTime);
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }

            return TrendList;
        }

        /// <summary>
        /// 排序
        /// </summary>
        /// <param name="formatedMic">证券排序市场大类</param>
        /// <param name="prodGrp">证券</param>
        /// <param name="sortFieldName">排序字段</param>
        /// <param name="sortType">排序方式</param>
        /// <returns>排序后结果</returns>
        public static List<StockBase> SetDataGridSort(string formatedMic, List<StockBase> prodGrp, string sortFieldName, int sortType)
        {
            // This initial list is always overwritten, either by the sorted result or by prodGrp
            // in the catch.
            List<StockBase> prodGrpResult = new List<StockBase>();

            try
            {
                // On failure the input list is returned, so a caller that replaces its grid
                // source keeps its rows.
                prodGrpResult = QuoteService.SynGetSortGroup(formatedMic, prodGrp, sortFieldName, sortType);
            }
            catch (Exception ex)
            {
                prodGrpResult = prodGrp;
                UcfContext.LogError(ex.ToString());
            }

            return prodGrpResult;
        }

        /// <summary>
        /// 分时五日
        /// </summary>
        /// <param name="type">行情类型</param>
        /// <param name="code">代码</param>
        public static List<Trend> SetMultTrend(string type, string code)
        {
            // Starts as null, so any failure yields null rather than an empty list.
            List<Trend> TrendList = null;

            try
            {
                // Only type and code are sent; unlike SetTrend, there are no date, offset or crc
                // arguments.
                TrendList = QuoteService.SynGetDay5Trend(type, code);
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }

            return TrendList;
        }

        /// <summary>
        /// 获取一个现货证券报价
        /// </summary>
        /// <param name="stock_code">证券代码</param>
        /// <param name="market_no">mic</param>
        /// <returns>静态数据</returns>
        public static SpotData GetSpotQuoteOne(string stock_code, int market_no)
        {
            // The new SpotData is always replaced, by the SDK result or by null in the catch, so
            // callers must test for null.
            SpotData rSpotData = new SpotData();
            try
            {
                //SDK底层封装二维
                rSpotData = QuoteService.GetSpotQuote(new SpotSecu(stock_code, market_no));
            }
            catch (Exception ex)
            {
                rSpotData = null;
                // Uses the same exact "Timeout" text match as SetLatestTick: a timeout is logged
                // at info level with the stock code, and any other error is logged in full at
                // error level.
                if (ex.Message == "Timeout")
                {
                    UcfContext.LogInfo("股票:" + stock_code + "请求超时");
                }
                else
                {
                    UcfContext.LogError(ex.ToString());
                }
            }
            return rSpotData;
        }

        /// <summary>
        /// 查询主推K线
        /// </summary>
        /// <param name="iMarketNo">市场号</param>
        /// <param name="sStockCode">股票代码</param>
        /// <param name="period">K线类型(日K各种周期时间间隔)</param>
        /// <param name="kmode">复权方式</param>
        /// <param name="kCount">请求数据个数</param>
        /// <returns></returns>
        public static KLine GetKline(int iMarketNo, string sStockCode, Peroid period, Kmode kmode, int kCount, SearchDirection sDirection = SearchDirection.DIRECTION_DEFAULT)
        {
            // On failure the empty KLine created here is returned, not null, unlike
            // GetKlineByRange.
            var retKLine = new KLine();

            try
            {
                // The market number is turned into a mic by H5CommonData.GetMarketMicByNo before
                // the call. An exception from that lookup is caught here too and also ends in an
                // empty KLine. The SDK takes the code first and the mic second.
                retKLine = QuoteService.GetKline(sStockCode, H5CommonData.GetMarketMicByNo(iMarketNo), period, kmode, kCount, sDirection);
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }

            return retKLine;
        }

        /// <summary>
        /// 时间范围查询K线
        /// </summary>
        /// <param name="startDate">查询时间范围起始时间</param>
        /// <param name="endDate">查询时间范围结束时间</param>
        /// <param name="iMarketNo">市场号</param>
        /// <param name="prodCode">股票代码</param>
        /// <param name="hqTypeCode">行情类型</param>
        /// <param name="peroid">K线类型</param>
        /// <returns></returns>
        public static KLine GetKlineByRange(int startDate, int endDate, int iMarketNo, string prodCode, string hqTypeCode, Peroid peroid)
        {
            // Starts as null, so any failure, including a timeout, returns null.
            KLine retKLine = null;

            try
            {
                retKLine = QuoteService.GetKlineByRange(startDate, endDate, H5CommonData.GetMarketMicByNo(iMarketNo), prodCode, hqTypeCode, peroid);
            }
            catch (Exception ex)
            {
                // Both branches log at error level. The timeout branch writes only a short message
                // with prodCode and no stack trace.
                if (ex.Message == "Timeout")
                {
                    UcfContext.LogError("根据时间范围取K线，超时！股票代码:" + prodCode);
                }
                else
                {
                    UcfContext.LogError(ex.ToString());
                }

            }

            return retKLine;
        }

        /// <summary>
        /// 批量订阅现货报价
        /// </summary>
        /// <param name="listSpotSecu">现货代码和市场号的集合</param>
        /// <param name="callBackFunc">回调函数</param>
        public static void OverSpotSubList(IEnumerable<SpotSecu> listSpotSecu, Action<SpotData> callBackFunc)
        {
            try
            {
                // The callback takes one SpotData per call, unlike the future subscriptions, whose
                // callback takes an IEnumerable of FutureData.
                QuoteService.OverSpotSubList(listSpotSecu, callBackFunc);
            }
            catch(Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// 订阅一个现货报价
        /// </summary>
        /// <param name="iMarketNo">市场号</param>
        /// <param name="sStockCode">股票代码</param>
        /// <param name="callBackFunc">回调函数</param>
        public static void OverSpotSubOne(int iMarketNo, string sStockCode, Action<SpotData> callBackFunc)
        {
            // SpotSecu takes the code first and the market number second, so OverSpotSubOne(1,
            // "ABC", cb) builds new SpotSecu("ABC", 1). OverSpotSubList already catches SDK errors
            // itself, so few errors reach this outer catch.
            try
            {
                //列表订阅
                OverSpotSubList(new List<SpotSecu>() { new SpotSecu(sStockCode, iMarketNo) }, callBackFunc);
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// 批量订阅现货报价（追加订阅）
        /// </summary>
        /// <param name="listSpotSecu">现货代码和市场号的集合</param>
        /// <param name="callBackFunc">回调函数</param>
        public static void AddSpotSubList(IEnumerable<SpotSecu> listSpotSecu, Action<SpotData> callBackFunc)
        {
            try
            {
                // Append form of the quote subscription, with the same single-SpotData callback
                // shape as OverSpotSubList.
                QuoteService.AddSpotSubList(listSpotSecu, callBackFunc);
            }
            catch(Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// 订阅一个现货报价（追加订阅）
        /// </summary>
        /// <param name="iMarketNo">市场号</param>
        /// <param name="sStockCode">股票代码</param>
        /// <param name="callBackFunc">回调函数</param>
        public static void AddSpotSubOne(int iMarketNo, string sStockCode, Action<SpotData> callBackFunc)
        {
            try
            {
                // Builds the one-item list with the same code-first SpotSecu order as
                // OverSpotSubOne.
                AddSpotSubList(new List<SpotSecu>() { new SpotSecu(sStockCode, iMarketNo) }, callBackFunc);
            }
            catch(Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// 取消批量订阅现货报价
        /// </summary>
        /// <param name="listSpotSecu">现货代码和市场号的集合</param>
        /// <param name="callBackFunc">回调函数</param>
        public static void CancelSpotSubList2(IEnumerable<SpotSecu> listSpotSecu, Action<SpotData> callBackFunc)
        {
            try
            {
                // CancelSpotSubOne2 routes here. Each of the three cancel variants maps to the
                // QuoteService method with the same suffix.
                QuoteService.CancelSpotSubList2(listSpotSecu, callBackFunc);
            }
            catch(Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// 取消批量订阅现货报价
        /// </summary>
        /// <param name="listSpotSecu">现货代码和市场号的集合</param>
        /// <param name="callBackFunc">回调函数</param>
        public static void CancelSpotSubList(IEnumerable<SpotSecu> listSpotSecu, Action<SpotData> callBackFunc)
        {
            try
            {
                // CancelSpotSubOne routes here; its notes say both the push entry and the
                // two-dimensional container entry are removed.
                QuoteService.CancelSpotSubList(listSpotSecu, callBackFunc);
            }
            catch(Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// 取消批量订阅现货报价
        /// </summary>
        /// <param name="listSpotSecu">现货代码和市场号的集合</param>
        /// <param name="callBackFunc">回调函数</param>
        public static void CancelSpotSubList1(IEnumerable<SpotSecu> listSpotSecu, Action<SpotData> callBackFunc)
        {
            try
            {
                // CancelSpotSub1 routes here; its notes say the push entry is removed but the
                // container entry is kept.
                QuoteService.CancelSpotSubList1(listSpotSecu, callBackFunc);
            }
            catch(Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// 取消订阅一个现货报价
        /// </summary>
        /// <param name="iMarketNo">市场号</param>
        /// <param name="sStockCode">股票代码</param>
        /// <param name="callBackFunc">回调函数</param>
        public static void CancelSpotSubOne2(int iMarketNo, string sStockCode, Action<SpotData> callBackFunc)
        {
            try
            {
                // Wraps one code and market into a list and uses variant 2 of the cancel.
                CancelSpotSubList2(new List<SpotSecu>() { new SpotSecu(sStockCode, iMarketNo) }, callBackFunc);
            }
            catch(Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// 取消订阅一个现货报价
        /// </summary>
        /// <param name="iMarketNo">市场号</param>
        /// <param name="sStockCode">股票代码</param>
        /// <param name="callBackFunc">回调函数</param>
        public static void CancelSpotSubOne(int iMarketNo, string sStockCode, Action<SpotData> callBackFunc)
        {
            //从主推里删除
            //从二维容器中删除
            try
            {
                // The single cancels keep the suffix of the list they call: CancelSpotSubOne calls
                // CancelSpotSubList, and CancelSpotSub1 calls CancelSpotSubList1.
                CancelSpotSubList(new List<SpotSecu>() { new SpotSecu(sStockCode, iMarketNo) }, callBackFunc);
            }
            catch(Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// 取消订阅一个现货报价
        /// </summary>
        /// <param name="iMarketNo">市场号</param>
        /// <param name="sStockCode">股票代码</param>
        /// <param name="callBackFunc">回调函数</param>
        public static void CancelSpotSub1(int iMarketNo, string sStockCode, Action<SpotData> callBackFunc)
        {
            //从主推里删除
            //不从二维容器中删除
            try
            {
                // Note the name CancelSpotSub1, not CancelSpotSubOne1, when searching for callers
                // of the keep-container variant.
                CancelSpotSubList1(new List<SpotSecu>() { new SpotSecu(sStockCode, iMarketNo) }, callBackFunc);
            }
            catch(Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// 批量订阅现货成交报价
        /// </summary>
        /// <param name="listSpotSecu">现货代码和市场号的集合</param>
        /// <param name="callBackFunc">回调函数</param>
        public static void AddSpotTransList(IEnumerable<SpotSecu> listSpotSecu, Action<SpotData> callBackFunc)
        {
            // The transaction wrappers have no try/catch, so any SDK exception goes to the caller,
            // unlike the quote subscription wrappers above.
            QuoteService.AddSpotTransList(listSpotSecu, callBackFunc);
        }

        /// <summary>
        /// 订阅一个现货成交报价(增加订阅)
        /// </summary>
        /// <param name="iMarketNo">市场号</param>
        /// <param name="sStockCode">股票代码</param>
        /// <param name="callBackFunc">回调函数</param>
        public static void AddSpotTransOne(int iMarketNo, string sStockCode, Action<SpotData> callBackFunc)
        {
            // Calls QuoteService directly instead of going through AddSpotTransList, with the same
            // code-first SpotSecu order.
            QuoteService.AddSpotTransList(new List<SpotSecu>() { new SpotSecu(sStockCode, iMarketNo) }, callBackFunc);
        }

        /// <summary>
        /// 批量订阅现货成交报价(新增订阅）
        /// </summary>
        /// <param name="listSpotSecu">现货代码和市场号的集合</param>
        /// <param name="callBackFunc">回调函数</param>
        public static void OverSpotTransList(IEnumerable<SpotSecu> listSpotSecu, Action<SpotData> callBackFunc)
        {
            // Over form of the transaction subscription. Cancel goes through CancelTransList or
            // CancelTransOne.
            QuoteService.OverSpotTransList(listSpotSecu, callBackFunc);
        }

        /// <summary>
        /// 订阅一个现货成交报价(新增订阅)
        /// </summary>
        /// <param name="iMarketNo">市场号</param>
        /// <param name="sStockCode">股票代码</param>
        /// <param name="callBackFunc">回调函数</param>
        public static void OverSpotTransOne(int iMarketNo, string sStockCode, Action<SpotData> callBackFunc)
        {
            // Builds the one-item list itself and calls the SDK directly, so an exception from it
            // is not caught.
            QuoteService.OverSpotTransList(new List<SpotSecu>() { new SpotSecu(sStockCode, iMarketNo) }, callBackFunc);
        }


        /// <summary>
        /// 取消批量订阅现货成交报价
        /// </summary>
        /// <param name="listSpotSecu">现货代码和市场号的集合</param>
        /// <param name="callBackFunc">回调函数</param>
        public static void CancelTransList(IEnumerable<SpotSecu> listSpotSecu, Action<SpotData> callBackFunc)
        {
            // Maps to QuoteService.CancelSpotTrans. Transactions have this single cancel form,
            // while quotes have three.
            QuoteService.CancelSpotTrans(listSpotSecu, callBackFunc);
        }

        /// <summary>
        /// 取消订阅一个现货成交报价
        /// </summary>
        /// <param name="iMarketNo">市场号</param>
        /// <param name="sStockCode">股票代码</param>
        /// <param name="callBackFunc">回调函数</param>
        public static void CancelTransOne(int iMarketNo, string sStockCode, Action<SpotData> callBackFunc)
        {
            // The one-item cancel uses the same code-first SpotSecu order as the transaction
            // subscribe wrappers.
            QuoteService.CancelSpotTrans(new List<SpotSecu>() { new SpotSecu(sStockCode, iMarketNo) }, callBackFunc);
        }

        /// <summary>
        /// 获取市场序号
        /// </summary>
        /// <param name="micList"></param>
        /// <returns></returns>
        public static List<SpotSecu> GetMarketDataList(List<string> micList)
        {
            // Entries from each mic are appended in micList order, and duplicates across mics are
            // kept as they are.
            List<SpotSecu> marketNoList = new List<SpotSecu>();

            try
            {
                foreach (string mic in micList)
                {
                    // Calls the string overload, which catches SDK errors itself and returns an
                    // empty list, so one failing mic does not stop the loop. The outer catch still
                    // fires if micList is null, or if a mic yields null, because AddRange(null)
                    // throws. In that case the list keeps whatever the earlier mics added.
                    marketNoList.AddRange(GetMarketDataList(mic));
                }
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }

            return marketNoList;
        }

        /// <summary>
        /// 获取市场序号
        /// </summary>
        /// <param name="mic"></param>
        /// <returns></returns>
        public static List<SpotSecu> GetMarketDataList(string mic)
        {
            // Returns an empty list on failure and passes the SDK result through on success.
            List<SpotSecu> marketDataList = new List<SpotSecu>();

            try
            {
                marketDataList = QuoteService.GetMarketDataList(mic);
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }

            return marketDataList;
        }

        /// <summary>
        /// 根据市场序号取市场大类的信息 
        /// </summary>
        /// <param name="marketNoList"></param>
        /// <returns></returns>
        public static List<MarketInfo> GetFinanceGroup(List<int> marketNoList)
        {
            // If a lookup throws partway, the mics mapped so far stay in the list and the query
            // still runs with them. For [1, 2, 3] failing at 2, only the mic for 1 is sent.
            var marketMicList = new List<string>();

            try
            {
                foreach (var id in marketNoList)
                {
                    marketMicList.Add(H5CommonData.GetMarketMicByNo(id));
                }
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }

            // This call is outside the try, so its exceptions reach the caller, unlike in the
            // string overload.
            return QuoteService.GetMarketInfos(marketMicList);
        }

        /// <summary>
        /// 根据市场大类取市场大类的信息 
        /// </summary>
        /// <param name="marketMicList">市场大类的列表</param>
        /// <returns></returns>
        public static List<MarketInfo> GetFinanceGroup(List<string> marketMicList)
        {
            // Returns an empty list on failure, and the SDK result otherwise.
            List<MarketInfo> rMarketInfo = new List<MarketInfo>();

            try
            {
                rMarketInfo = QuoteService.GetMarketInfos(marketMicList);
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }
            return rMarketInfo;
        }

        /// <summary>
        /// 远程请求字典配置文件与证券配置信息
        /// </summary>
        /// <param name="mic"></param>
        /// <param name="fileType"></param>
        /// <param name="reqFileName"></param>
        /// <param name="length">明确指定文件长度时，如果返回文件长度不一致，则不返回文件内容</param>
        /// <param name="crc">明确指定文件crc时，如果返回文件crc不一致，则不返回文件内容</param>
        /// <param name="timeOut"></param>
        /// <param name="codeType">文件内容不解码时，codeType = "" </param>
        /// <returns></returns>
        public static MsgFile GetMsgFile(string mic, uint fileType, string reqFileName, uint length, uint crc, int timeOut = 5000, string codeType = "gbk")
        {
            // On failure a new empty MsgFile is returned rather than null. The length and crc
            // checks in the parameter notes are left to the SDK.
            MsgFile rMsgFile = new MsgFile();

            try
            {
                rMsgFile = QuoteService.GetMsgFile(mic, fileType, reqFileName, length, crc, timeOut, codeType);
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }

            return rMsgFile;
        }

        /// <summary>
        /// 获取客户端授权文件
        /// </summary>
        /// <returns></returns>
        public static String GetLicenseFile()
        {
            // Returns string.Empty on failure, so callers test for empty rather than null.
            string retInfo = string.Empty;

            try
            {
                // Only the file name is given by name; the other arguments are fixed constants
                // passed as they stand.
                retInfo = QuoteService.GetLicenseNoFile(0, "client_license.dat", 0, 0);
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }

            return retInfo;
        }

        /// <summary>
        /// 键盘精灵数据
        /// </summary>
        /// <param name="prodCode"></param>
        /// <param name="maxValue"></param>
        /// <param name="marketMicList"></param>
        /// <returns></returns>
        public static List<SpotSecu> GetKeybordWizard(string prodCode, int maxValue, List<string> marketMicList)
        {
            // prodCode and maxValue are passed through unchanged, and an empty list comes back on
            // failure.
            List<SpotSecu> retValue = new List<SpotSecu>();

            try
            {
                retValue = QuoteService.GetKeybordWizard(prodCode, maxValue, marketMicList);
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }

            return retValue;
        }

        /// <summary>
        /// 获取服务器信息状态
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <param name="timeOut"></param>
        /// <returns></returns>
        public static ServerInfo GetServerInfo(string ip, string port, int timeOut = 5000)
        {
            // Returns a new ServerInfo on failure. The port is a string here, while
            // GetServerIpAndPort yields a ushort, so feeding one into the other needs ToString.
            ServerInfo rServerInfo = new ServerInfo();

            try
            {
                rServerInfo = QuoteService.GetServerInfo(ip, port, timeOut);
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }

            return rServerInfo;
        }

        /// <summary>
        /// 根据登录的服务器地址、端口号
        /// </summary>
        /// <param name="ip">登录的服务器ip</param>
        /// <param name="port">登录的服务器端口</param>
        /// <param name="errorInfo">错误信息</param>
        /// <returns></returns>
        public static bool GetServerIpAndPort(out string ip, out ushort port, out string errorInfo)
        {
            // All three out values are set before any branch, as C# requires, so on the
            // disconnected path the caller gets "", 0 and the message.
            ip = "";
            port = 0;
            errorInfo = "";
            bool flags = false;
            // Reads the SDK's static connection flag and session without sending any request, so
            // the result reflects only the state at the moment of the call.
            if (QuoteService.connectStatic == true)
            {
                ip = QuoteService.connectSession.Session.PeerIP;
                port = QuoteService.connectSession.Session.PeerPort;
                flags = true;
            }
            else
            {
                // Only errorInfo carries text on this path; ip and port keep their empty and zero
                // values.
                errorInfo = "行情服务器连接断开";
            }

            return flags;
        }

        /// <summary>
        /// 创建报文（根据mic）
        /// </summary>
        public static IHsCommMessage CreateRequest(int businessId, int functionId, int packetType, string mic)
        {
            // The raw message wrappers have no catch. Build the request here, then pass it to
            // SynGetResponse with the same mic.
            return QuoteService.CreateRequest(businessId, functionId, packetType, mic);
        }

        /// <summary>
        /// 创建报文（根据ip/port）
        /// </summary>
        public static IHsCommMessage CreateRequest(int businessId, int functionId, int packetType, string ip, string port)
        {
            // This is the ip/port variant; pair it with the SynGetResponse overload that also
            // takes ip and port.
            return QuoteService.CreateRequest(businessId, functionId, packetType, ip, port);
        }

        /// <summary>
        /// 同步获取返回（根据mic）
        /// </summary>
        /// <returns>返回可能是空，请根据返回值判断是否异常</returns>
        public static IHsCommMessage SynGetResponse(IHsCommMessage request, string mic, int timeout = 10000)
        {
            // The default wait is 10000, versus 5000 for GetMsgFile and GetServerInfo. Per the
            // notes, a null can come back, so the caller must test the result.
            return QuoteService.SynGetResponse(request, mic, timeout);
        }

        /// <summary>
        /// 同步获取返回（根据ip/port）
        /// </summary>
        /// <returns>返回可能是空，请根据返回值判断是否异常</returns>
        public static IHsCommMessage SynGetResponse(IHsCommMessage request, string ip, string port, int timeout = 10000)
        {
            // Same as the mic form, but the target is given as an ip and port string pair.
            return QuoteService.SynGetResponse(request, ip, port, timeout);
        }


        /// <summary>
        /// 删除二维容器
        /// </summary>
        /// <param name="market"></param>
        public static void DeleteAllSpotSubDic(string market)
        {
            // Passes the market through to QuoteService with no catch, so any SDK error reaches
            // the caller.
            QuoteService.DeleteAllSpotSubDic(market);
        }

        /// <summary>
        /// 用户权限改变
        /// </summary>
        public static event EventHandler OnUserAuthChanged;
        /// <summary>
        /// 服务器信息改变
        /// </summary>
        public static event EventHandler OnServerInfoChanged;

        /// <summary>
        /// 注册事件
        /// </summary>
        public static void RegisterEvents()
        {
            // Removing first and then adding means repeated calls, one per H5LoginIn, leave
            // exactly one handler per event. Removing a handler that was never attached has no
            // effect on a standard delegate event.
            QuoteService.OnUserAuthChanged -= QuoteService_OnUserAuthChanged;
            QuoteService.OnUserAuthChanged += QuoteService_OnUserAuthChanged;

            // QuoteService's OnServerInitialized is relayed to this class's OnServerInfoChanged,
            // so listeners subscribe under a different name from the SDK event.
            QuoteService.OnServerInitialized -= QuoteService_OnServerInfoChanged;
            QuoteService.OnServerInitialized += QuoteService_OnServerInfoChanged;
        }

        /// <summary>
        /// Forwards the original sender and args unchanged; the null test skips the call when no
        /// one has subscribed.
        /// </summary>
        private static void QuoteService_OnServerInfoChanged(object sender, EventArgs e)
        {
            if (OnServerInfoChanged != null && OnServerInfoChanged != null)
            {
                OnServerInfoChanged(sender, e);
            }
        }

        /// <summary>
        /// Same relay pattern for the user-auth event, with the original sender and args passed
        /// through.
        /// </summary>
        private static void QuoteService_OnUserAuthChanged(object sender, EventArgs e)
        {
            if (OnUserAuthChanged != null)
            {
                OnUserAuthChanged(sender, e);
            }
        }

        /// <summary>
        /// 期货报价
        /// </summary>
        /// <param name="futureSecuList">证券代码，mic</param>
        /// <returns>静态数据</returns>
        public static List<FutureData> GetFutureQuoteList(List<FutureSecu> futureSecuList)
        {
            // On failure the error is logged and the empty list is returned, so GetFutureQuoteOne
            // below then ends with null.
            List<FutureData> rst = new List<FutureData>();
            try
            {
                rst = QuoteService.GetFutureQuoteList(futureSecuList);
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }

            return rst;
        }

        /// <summary>
        /// 批量订阅期货报价
        /// </summary>
        /// <param name="listFutureSecu">期货代码和市场号的集合</param>
        /// <param name="callBackFunc">回调函数</param>
        public static void OverFutureSubList(IEnumerable<FutureSecu> listFutureSecu, Action<IEnumerable<FutureData>> callBackFunc)
        {
            try
            {
                // The callback receives a batch of FutureData per call rather than a single item.
                QuoteService.OverFutureSubList(listFutureSecu, callBackFunc);
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// 批量订阅期货报价（追加订阅）
        /// </summary>
        /// <param name="listFutureSecu">期货代码和市场号的集合</param>
        /// <param name="callBackFunc">回调函数</param>
        public static void AddFutureSubList(IEnumerable<FutureSecu> listFutureSecu, Action<IEnumerable<FutureData>> callBackFunc)
        {
            try
            {
                QuoteService.AddFutureSubList(listFutureSecu, callBackFunc);
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// 订阅一个期货报价（追加订阅）
        /// </summary>
        /// <param name="iMaretNo">市场号</param>
        /// <param name="sFutuCode">期货代码</param>
        /// <param name="callBackFunc">回调函数</param>
        public static void AddFutureSubOne(int iMaretNo, string sFutuCode, Action<IEnumerable<FutureData>> callBackFunc)
        {
            // FutureSecu takes the code, then the market number, then a fixed false. No catch is
            // needed here because AddFutureSubList logs its own failures.
            AddFutureSubList(new List<FutureSecu>() { new FutureSecu(sFutuCode, iMaretNo,false) }, callBackFunc);
        }

        /// <summary>
        /// 获取一个期货报价
        /// </summary>
        /// <param name="stock_code">证券代码</param>
        /// <param name="market_no">mic</param>
        /// <returns>静态数据</returns>
        public static FutureData GetFutureQuoteOne(string stock_code, int market_no)
        {
            // Builds a one-item request with the same fixed false flag as AddFutureSubOne.
            List<FutureSecu> obj = new List<FutureSecu>();
            obj.Add(new FutureSecu(stock_code, market_no,false));
            List<FutureData> rFutureData = new List<FutureData>();
            rFutureData = GetFutureQuoteList(obj);
            // Returns the first item whose code and market number both match. For a request of
            // ("AB", 3), an item ("AB", 4) is skipped and ("AB", 3) is returned. If no item
            // matches, including after a failure that left the list empty, the method returns
            // null.
            foreach (FutureData fd in rFutureData)
            {
                if (stock_code == fd.ProdCode && market_no == fd.MarketNo)
                {
                    return fd;
                }
            }
            return null;
        }

    }
}
