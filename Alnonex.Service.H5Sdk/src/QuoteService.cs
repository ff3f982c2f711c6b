/*
 * Manages one SDK session per configured quote server and routes each request by market: SessionOf
 * picks the first session whose server lists the mic's market part, and falls back to the main
 * session. Login order is GetH5Server, InitEndpoint, optionally InitialSdkproxy, then SDKLogin,
 * which blocks until every session settles or the timeout passes. Subscriptions are callback lists
 * keyed "market|code" under subLock. A push updates the spot cache and fires callbacks outside the
 * lock. Each successful logon resends that session's subscriptions and then raises OninitComplete
 * with the code table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Alnonex.Framework.H5Common;
using Alnonex.H5.SDK;
using TORREBEX.WPF.Core;

namespace Alnonex.Service.H5Sdk
{
    /// <summary>
    /// 行情初始化完成：参数为商品代码（goods_code）与名称（goods_name）表
    /// </summary>
    public delegate bool InitCompleteHandler(DataTable dt);

    /// <summary>
    /// 一台行情服务器的会话
    /// </summary>
    public class H5SessionItem
    {
        public H5ServerConfig Server { get; set; }

        public ISession Session { get; set; }

        /// <summary>
        /// 服务器推送的用户权限
        /// </summary>
        public string AuthString { get; set; }

        /// <summary>
        /// Set by the start, error and close handlers while SDKLogin polls it from its own thread,
        /// hence volatile. It is never reset, because each login builds new items.
        /// </summary>
        internal volatile bool Settled;
    }

    /// <summary>
    /// 行情服务：经H5 SDK适配器登录行情服务器（每台服务器一个会话，请求按mic选会话），
    /// 提供快照、订阅（主推回调）、分时、K线、排序、码表、键盘精灵、文件与服务器信息
    /// </summary>
    public static class QuoteService
    {
        /// <summary>
        /// Default SyncCall timeout in milliseconds for Call and GetLicenseNoFile.
        /// </summary>
        private const int Timeout = 10000;

        private static IH5SdkAdapter adapter;
        private static List<H5SessionItem> sessionItems = new List<H5SessionItem>();
        /// <summary>
        /// Keyed by H5ServerConfig reference, so SDKLogin finds addresses only when it is given the
        /// same objects that went to InitEndpoint. A server without an entry gets a session with no
        /// addresses.
        /// </summary>
        private static Dictionary<H5ServerConfig, List<Endpoint>> endpoints = new Dictionary<H5ServerConfig, List<Endpoint>>();
        private static string proxyPassword = "";

        /// <summary>
        /// One lock guards the three callback maps and the snapshot cache. Pushes, subscription
        /// changes and Resubscribe all take it, and callbacks run after it is released.
        /// </summary>
        private static readonly object subLock = new object();
        // 二维容器：市场mic -> 证券代码 -> 最新快照（主推更新）
        private static readonly Dictionary<string, Dictionary<string, SpotData>> spotSubDic = new Dictionary<string, Dictionary<string, SpotData>>();
        /// <summary>
        /// Keys are "market|code" built by Key, where market is the mic before its first dot, so
        /// subscriptions through "A.B" and "A" for the same code share one entry.
        /// </summary>
        private static readonly Dictionary<string, List<Action<SpotData>>> spotCallbacks = new Dictionary<string, List<Action<SpotData>>>();
        private static readonly Dictionary<string, List<Action<SpotData>>> transCallbacks = new Dictionary<string, List<Action<SpotData>>>();
        /// <summary>
        /// Futures share the snapshot subscription with spot keys. QuoteKeys merges both maps, so a
        /// key stays subscribed on the server while either map holds it.
        /// </summary>
        private static readonly Dictionary<string, List<Action<IEnumerable<FutureData>>>> futureCallbacks = new Dictionary<string, List<Action<IEnumerable<FutureData>>>>();

        /// <summary>
        /// 行情连接是否正常
        /// </summary>
        public static bool connectStatic;

        /// <summary>
        /// 主会话（第一台服务器）
        /// </summary>
        public static H5SessionItem connectSession;

        /// <summary>
        /// 用户权限改变（服务器推送），sender为会话
        /// </summary>
        public static event EventHandler OnUserAuthChanged;

        /// <summary>
        /// 服务器初始化完成（会话登录成功，含断线重连后），sender为会话
        /// </summary>
        public static event EventHandler OnServerInitialized;

        /// <summary>
        /// 服务器初始化后码表加载完成
        /// </summary>
        public static event InitCompleteHandler OninitComplete;

        /// <summary>
        /// Registers the code-page provider so Encoding.GetEncoding can resolve names such as
        /// "gbk", which GetLicenseNoFile uses.
        /// </summary>
        static QuoteService()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        #region 登录

        /// <summary>
        /// SDK代理：类型与地址取自配置，密码为行情密码；登录时设置
        /// </summary>
        public static void InitialSdkproxy(string password)
        {
            // A null password becomes empty; it reaches the adapter only on the next SDKLogin.
            proxyPassword = password ?? "";
        }

        /// <summary>
        /// 各服务器的站点（地址）列表
        /// </summary>
        public static void InitEndpoint(List<H5ServerConfig> servers)
        {
            // Replaces the whole map, so endpoints of servers not in this list are dropped.
            endpoints = new Dictionary<H5ServerConfig, List<Endpoint>>();
            foreach (H5ServerConfig server in servers)
            {
                // Each configured address becomes an Endpoint, in configuration order.
                endpoints[server] = server.Addresses.Select(a => new Endpoint { IP = a.Key, Port = a.Value }).ToList();
            }
        }

        /// <summary>
        /// 以appKey、appSecret创建SDK适配器，每台服务器建一个会话并登录；在timeout毫秒内有会话登录成功返回true
        /// </summary>
        public static bool SDKLogin(List<H5ServerConfig> servers, string appKey, string appSecret, int timeout)
        {
            // Any previous adapter and its sessions are stopped first, so a repeated login starts
            // with no sessions and with connectStatic false.
            StopSessions();
            adapter = H5SDK.CreateH5SdkAdapter(appKey, appSecret);
            // Proxy type, address and user come from the last GetH5Server call, and the password
            // comes from InitialSdkproxy.
            adapter.SetH5SdkProxyOption(H5SdkConfigManager.ProxyType, H5SdkConfigManager.ProxyIp ?? "", H5SdkConfigManager.ProxyPort, H5SdkConfigManager.ProxyUser ?? "", proxyPassword);
            List<H5SessionItem> items = new List<H5SessionItem>();
            foreach (H5ServerConfig server in servers)
            {
                ISessionOptions options = adapter.CreateSessionOptions();
                List<Endpoint> list = endpoints.ContainsKey(server) ? endpoints[server] : new List<Endpoint>();
                // Each address goes in at its list index: the first configured address is slot 0
                // and the rest follow in order.
                for (int i = 0; i < list.Count; i++)
                {
                    options.SetServerIp(list[i].IP, i);
                    options.SetServerPort(list[i].Port, i);
                }
                options.HeartbeatTimeout = server.HeartbeatTimeout;
                options.ReconnInterval = server.ReconnInterval;
                options.ReconnRetries = server.ReconnRetries;
                options.UserName = server.UserName;
                options.Password = server.Password;
                H5SessionItem item = new H5SessionItem { Server = server };
                item.Session = adapter.CreateSession(options);
                // Handlers capture the item rather than using the session argument, so each event
                // updates its own H5SessionItem.
                item.Session.OnStartEvent += s => Session_OnStart(item);
                // An error only marks the item settled so the wait can end; it leaves
                // connectStatic alone.
                item.Session.OnErrorEvent += (s, code) => item.Settled = true;
                item.Session.OnCloseEvent += (s, code) => Session_OnClose(item);
                item.Session.OnReceivedEvent += (s, msg) => Session_OnReceived(item, msg);
                items.Add(item);
            }
            // Both are published before StartAllSessions, so the start handler can compare against
            // connectSession and SessionOf can route while subscriptions are replayed.
            sessionItems = items;
            connectSession = items.FirstOrDefault();
            adapter.StartAllSessions(true);
            // Polls every 50 ms. With a timeout of 3000 and one server that never answers, the
            // loop ends after about 3 s, and the result then depends on the other sessions' Logon.
            DateTime end = DateTime.Now.AddMilliseconds(timeout);
            while (DateTime.Now < end && !items.All(i => i.Settled))
            {
                Thread.Sleep(50);
            }
            // One logged-on session is enough, so a partial login returns true while other servers
            // stay down.
            bool logon = items.Any(i => i.Session.Logon);
            UcfContext.LogInfo("行情服务器登录" + (logon ? "成功" : "失败"));
            return logon;
        }

        /// <summary>
        /// 注销登录并停止所有会话
        /// </summary>
        public static void SDKLoginOutReq()
        {
            // Logs out only the sessions that report Logon, then stops all of them.
            foreach (H5SessionItem item in sessionItems)
            {
                if (item.Session.Logon)
                {
                    item.Session.Logout();
                }
            }
            StopSessions();
        }

        private static void StopSessions()
        {
            // Clearing connectSession and sessionItems makes later market-routed requests throw
            // from SessionOf until the next login.
            connectStatic = false;
            if (adapter != null)
            {
                adapter.StopAllSessions();
                adapter = null;
            }
            sessionItems = new List<H5SessionItem>();
            connectSession = null;
        }

        private static void Session_OnStart(H5SessionItem item)
        {
            // A start event without Logon settles the item as failed and raises nothing.
            if (!item.Session.Logon)
            {
                item.Settled = true;
                return;
            }
            // Only the first server's session drives connectStatic.
            if (item == connectSession)
            {
                connectStatic = true;
            }
            if (OnServerInitialized != null)
            {
                OnServerInitialized(item, EventArgs.Empty);
            }
            // 重新登录后恢复订阅，再加载码表
            Task.Run(() =>
            {
                // Runs on the thread pool so the event handler returns without waiting on several
                // synchronous calls. Resubscribe goes first so pushes resume before the code table
                // loads, and errors are only logged.
                try
                {
                    Resubscribe(item);
                    RaiseInitComplete(item);
                }
                catch (Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                }
            });
            // Set last, so SDKLogin returns only after the OnServerInitialized handlers have run,
            // while resubscription and the code-table load may still be in progress.
            item.Settled = true;
        }

        private static void Session_OnClose(H5SessionItem item)
        {
            // A close also settles the item, so SDKLogin stops waiting on a server that dropped.
            // connectStatic goes false only for the main session.
            item.Settled = true;
            if (item == connectSession)
            {
                connectStatic = false;
            }
        }

        private static void RaiseInitComplete(H5SessionItem item)
        {
            // Copied to a local so an unsubscribe between the check and the call cannot leave it
            // null. With no handler, no code-table requests are made.
            InitCompleteHandler handler = OninitComplete;
            if (handler == null)
            {
                return;
            }
            DataTable dt = new DataTable();
            dt.Columns.Add("goods_code");
            dt.Columns.Add("goods_name");
            // Asks for all markets of this session's server, then requests each table as
            // "mic.type"; e.g. market "A" with type "B" requests "A.B". Rows keep server order,
            // and duplicates are not removed.
            foreach (MarketInfo market in GetMarketInfos(item.Server.Markets.Select(m => m.Mic).ToList()))
            {
                foreach (HQType type in market.HQTypeGroup)
                {
                    foreach (SpotSecu secu in GetMarketDataList(market.FinanceMic + "." + type.HQTypeCode))
                    {
                        dt.Rows.Add(secu.SecuCode, secu.ProdName);
                    }
                }
            }
            handler(dt);
        }

        #endregion

        #region 请求

        private static string MarketOf(string mic)
        {
            // "A.B" gives "A", a mic without a dot is returned whole, and null stays null.
            return mic == null ? null : mic.Split('.')[0];
        }

        private static H5SessionItem SessionOf(string mic)
        {
            string market = MarketOf(mic);
            // When several servers list the same market, the first one wins. An unknown or null
            // market falls back to the main session, so such requests go to the first server.
            H5SessionItem item = sessionItems.FirstOrDefault(i => i.Server.Markets.Any(m => m.Mic == market)) ?? connectSession;
            if (item == null)
            {
                throw new InvalidOperationException("行情服务器未登录");
            }
            return item;
        }

        private static H5SessionItem SessionOf(string ip, string port)
        {
            // Matches only connected sessions and compares the port as text, so "80" matches port
            // 80 but "080" does not.
            return sessionItems.FirstOrDefault(i => i.Session.Connected && i.Session.PeerIP == ip && i.Session.PeerPort.ToString() == port);
        }

        /// <summary>
        /// 同步请求：超时抛出消息为"Timeout"的异常，服务器错误抛出H5Exception
        /// </summary>
        private static IHsCommMessage Call(H5SessionItem item, int functionId, Action<IHsCommMessage> fill, int timeout = Timeout)
        {
            // Every request uses the H5 protocol business id and the REQUEST packet type; fill
            // adds the function's fields before the synchronous call.
            IHsCommMessage request = item.Session.CreateMessage(H5TagDef.BIZ_H5PROTO, functionId, H5TagDef.REQUEST);
            fill(request);
            IHsCommMessage answer = item.Session.SyncCall(request, timeout);
            // Any nonzero error number becomes an H5Exception carrying the server's code and text,
            // so callers never receive a failed answer.
            if (answer.ErrorNo != 0)
            {
                throw new H5Exception((int)answer.ErrorNo, answer.ErrorInfo);
            }
            return answer;
        }

        private static IHsCommMessage Call(string mic, int functionId, Action<IHsCommMessage> fill, int timeout = Timeout)
        {
            return Call(SessionOf(mic), functionId, fill, timeout);
        }

        private static void AddProd(IGroup group, string code, string mic)
        {
            IRecord r = group.AddRecord();
            r.GetItem(H5TagDef.H5SDK_TAG_PROD_CODE).SetString(code, 0);
            r.GetItem(H5TagDef.H5SDK_TAG_HQ_TYPE_CODE).SetString(mic, 0);
        }

        private static IEnumerable<IRecord> Records(IGroup group)
        {
            // A null group yields nothing, so a group missing from an answer reads as an empty
            // list.
            for (int i = 0; group != null && i < group.RecordCount; i++)
            {
                yield return group.GetRecord(i);
            }
        }

        private static IEnumerable<IRecord> Records(IHsCommMessage message, int groupTag)
        {
            return Records(message.GetGroup(groupTag));
        }

        private static string Str(IRecord r, int tag)
        {
            return r.GetItem(tag).GetString(0);
        }

        private static decimal Dec(IRecord r, int tag)
        {
            // Values pass through double, so they carry only double precision.
            return (decimal)r.GetItem(tag).GetDouble(0);
        }

        /// <summary>
        /// Returns the SDK's unsigned value; callers cast it to int where the model field is an
        /// int.
        /// </summary>
        private static uint Int(IRecord r, int tag)
        {
            return r.GetItem(tag).GetInt32(0);
        }

        private static int MarketNoOf(string mic)
        {
            int no;
            // Returns 0 for a null mic or for a market AddMarket never registered, instead of
            // throwing.
            return mic != null && H5CommonData.MicMarketNoDic.TryGetValue(MarketOf(mic), out no) ? no : 0;
        }

        #endregion

        #region 快照

        /// <summary>
        /// 交易状态代码，下标即TradeStatus的值
        /// </summary>
        private static readonly string[] TradeStatusCodes = { "", "START", "PRETR", "OCALL", "TRADE", "BREAK", "HALT", "POSTR", "ENDTR" };

        private static T ToSpotData<T>(IRecord r) where T : SpotData, new()
        {
            T d = new T();
            d.ProdCode = Str(r, H5TagDef.H5SDK_TAG_PROD_CODE);
            d.ProdName = Str(r, H5TagDef.H5SDK_TAG_PROD_NAME);
            d.HqTypeCode = Str(r, H5TagDef.H5SDK_TAG_HQ_TYPE_CODE);
            // Market fields are derived from the type code: HqTypeCode "A.B" gives MarketMic "A"
            // and the number registered for "A", or 0.
            d.MarketMic = MarketOf(d.HqTypeCode);
            d.MarketNo = MarketNoOf(d.MarketMic);
            d.dataTimeStamp = (long)r.GetItem(H5TagDef.H5SDK_TAG_DATA_TIMESTAMP).GetInt64(0);
            // IndexOf gives -1 for an unknown code and 0 for an empty one, and both map to
            // C_Unkonw. "TRADE" has index 4 and maps to C_Trade.
            int status = Array.IndexOf(TradeStatusCodes, Str(r, H5TagDef.H5SDK_TAG_TRADE_STATUS));
            d.tradeStatus = status > 0 ? (TradeStatus)status : TradeStatus.C_Unkonw;
            d.preClose = Dec(r, H5TagDef.H5SDK_TAG_PRECLOSE_PX);
            d.open = Dec(r, H5TagDef.H5SDK_TAG_OPEN_PX);
            d.high = Dec(r, H5TagDef.H5SDK_TAG_HIGH_PX);
            d.low = Dec(r, H5TagDef.H5SDK_TAG_LOW_PX);
            d.last = Dec(r, H5TagDef.H5SDK_TAG_LAST_PX);
            d.close = Dec(r, H5TagDef.H5SDK_TAG_CLOSE_PX);
            d.wavg = Dec(r, H5TagDef.H5SDK_TAG_WAVG_PX);
            d.uppx = Dec(r, H5TagDef.H5SDK_TAG_UP_PRICE);
            d.downpx = Dec(r, H5TagDef.H5SDK_TAG_DOWN_PRICE);
            d.chg = Dec(r, H5TagDef.H5SDK_TAG_PX_CHANGE);
            d.chgPct = Dec(r, H5TagDef.H5SDK_TAG_PX_CHANGE_RATE);
            d.amplitude = Dec(r, H5TagDef.H5SDK_TAG_AMPLITUDE);
            d.vol = Dec(r, H5TagDef.H5SDK_TAG_BUSINESS_AMOUNT);
            d.turnover = Dec(r, H5TagDef.H5SDK_TAG_BUSINESS_BALANCE);
            d.lastVol = Dec(r, H5TagDef.H5SDK_TAG_CURRENT_AMOUNT);
            d.invol = Dec(r, H5TagDef.H5SDK_TAG_BUSINESS_AMOUNT_IN);
            d.outvol = Dec(r, H5TagDef.H5SDK_TAG_BUSINESS_AMOUNT_OUT);
            d.tolBuyAmount = Dec(r, H5TagDef.H5SDK_TAG_TOTAL_BUY_AMOUNT);
            d.tolSellAmount = Dec(r, H5TagDef.H5SDK_TAG_TOTAL_SELL_AMOUNT);
            d.orderDiff = Dec(r, H5TagDef.H5SDK_TAG_ENTRUST_DIFF);
            d.orderPct = Dec(r, H5TagDef.H5SDK_TAG_ENTRUST_RATE);
            d.volRatio = Dec(r, H5TagDef.H5SDK_TAG_VOL_RATIO);
            d.turnoverRatio = Dec(r, H5TagDef.H5SDK_TAG_TURNOVER_RATIO);
            d.pe = Dec(r, H5TagDef.H5SDK_TAG_PE_RATE);
            d.dynPb = Dec(r, H5TagDef.HSSDK_TAG_DYN_PB_RATE);
            d.totalShares = Dec(r, H5TagDef.H5SDK_TAG_TOTAL_SHARES);
            d.circulationShares = Dec(r, H5TagDef.HSSDK_TAG_CIRCULATION_AMOUNT);
            d.marketValue = Dec(r, H5TagDef.HSSDK_TAG_MARKET_VALUE);
            d.circulationValue = Dec(r, H5TagDef.HSSDK_TAG_CIRCULATION_VALUE);
            d.sharesPerHand = (int)Int(r, H5TagDef.HSSDK_TAG_SHARES_PER_HAND);
            d.mins = (int)Int(r, H5TagDef.H5SDK_TAG_TRADE_MINS);
            d.riseCount = (int)Int(r, H5TagDef.HSSDK_TAG_RISE_COUNT);
            d.fallCount = (int)Int(r, H5TagDef.HSSDK_TAG_FALL_COUNT);
            d.memberCount = (int)Int(r, H5TagDef.HSSDK_TAG_MEMBER_COUNT);
            d.SettleMent = Dec(r, H5TagDef.HSSDK_TAG_SETTLEMENT);
            d.PrevSettle = Dec(r, H5TagDef.HSSDK_TAG_PREV_SETTLEMENT);
            d.Amount = Dec(r, H5TagDef.H5SDK_TAG_AMOUNT);
            d.PrevAmount = Dec(r, H5TagDef.HSSDK_TAG_PREV_AMOUNT);
            d.AmountDelta = r.GetItem(H5TagDef.HSSDK_TAG_AMOUNT_DELTA).GetDouble(0);
            // Levels keep the server's group order; nothing is sorted here.
            d.bidInfos = ToLevels(r.GetGroup(H5TagDef.H5SDK_TAG_BID_GRP));
            d.offerInfos = ToLevels(r.GetGroup(H5TagDef.H5SDK_TAG_OFFER_GRP));
            return d;
        }

        private static List<BidOfferInfo> ToLevels(IGroup group)
        {
            return Records(group).Select(l => new BidOfferInfo
            {
                Price = Dec(l, H5TagDef.H5SDK_TAG_ENTRUST_PX),
                Amount = (long)l.GetItem(H5TagDef.H5SDK_TAG_TOTAL_ENTRUST_AMOUNT).GetInt64(0)
            }).ToList();
        }

        private static List<T> GetQuoteList<T>(IEnumerable<SpotSecu> secuList) where T : SpotData, new()
        {
            List<T> result = new List<T>();
            // Sends one snapshot request per distinct MarketMic, so three codes in two markets
            // make two calls. Results are appended market by market, so output order may differ
            // from input order.
            foreach (var market in secuList.GroupBy(s => s.MarketMic))
            {
                IHsCommMessage answer = Call(market.Key, H5TagDef.H5SDK_MSG_SNAPSHOT, request =>
                {
                    IGroup prods = request.SetGroup(H5TagDef.H5SDK_TAG_PROD_GRP);
                    foreach (SpotSecu secu in market)
                    {
                        // The market mic is sent as each product's type code.
                        AddProd(prods, secu.SecuCode, market.Key);
                    }
                });
                result.AddRange(Records(answer, H5TagDef.H5SDK_TAG_PROD_GRP).Select(ToSpotData<T>));
            }
            return result;
        }

        /// <summary>
        /// 现货快照（按市场分批请求）
        /// </summary>
        public static List<SpotData> GetSpotQuoteList(List<SpotSecu> spotSecuList)
        {
            return GetQuoteList<SpotData>(spotSecuList);
        }

        /// <summary>
        /// 期货快照
        /// </summary>
        public static List<FutureData> GetFutureQuoteList(List<FutureSecu> futureSecuList)
        {
            return GetQuoteList<FutureData>(futureSecuList);
        }

        /// <summary>
        /// 一个现货快照：已在二维容器中（订阅中）的取容器内最新值，否则请求服务器
        /// </summary>
        public static SpotData GetSpotQuote(SpotSecu spotSecu)
        {
            lock (subLock)
            {
                Dictionary<string, SpotData> market;
                SpotData data;
                // A cached snapshot exists only for securities with spot callbacks that have
                // already received a push. The cached object itself is returned, and the server is
                // asked only on a miss.
                if (spotSubDic.TryGetValue(spotSecu.MarketMic, out market) && market.TryGetValue(spotSecu.SecuCode, out data))
                {
                    return data;
                }
            }
            // Called outside the lock so the synchronous request does not hold up pushes; an empty
            // answer gives null.
            return GetSpotQuoteList(new List<SpotSecu> { spotSecu }).FirstOrDefault();
        }

        #endregion

        #region 订阅

        private static string Key(string mic, string code)
        {
            // Key("A.B", "600000") gives "A|600000". SendSub splits it on "|" again, so a code
            // must not contain "|" for the split to recover it.
            return MarketOf(mic) + "|" + code;
        }

        private static void SendSub(uint subType, int functionId, IEnumerable<string> keys)
        {
            // Keys are grouped by the session that serves their market, giving one subscribe call
            // per session.
            foreach (var bySession in keys.GroupBy(k => SessionOf(k.Split('|')[0])))
            {
                SendSub(bySession.Key, subType, functionId, bySession);
            }
        }

        /// <summary>
        /// 覆盖订阅：每个会话都发送，没有证券的会话清空其订阅
        /// </summary>
        private static void SendOver(int functionId, IEnumerable<string> keys)
        {
            foreach (H5SessionItem item in sessionItems)
            {
                // Every session gets a call, even with an empty list, so a session whose
                // securities were all dropped has its server-side subscription cleared.
                SendSub(item, H5TagDef.HSUB_ENUM_SUB_OVER, functionId, keys.Where(k => SessionOf(k.Split('|')[0]) == item).ToList());
            }
        }

        private static void SendSub(H5SessionItem item, uint subType, int functionId, IEnumerable<string> keys)
        {
            Call(item, functionId, request =>
            {
                request.GetItem(H5TagDef.H5SDK_TAG_SUB_TYPE).SetInt32(subType, 0);
                IGroup prods = request.SetGroup(H5TagDef.H5SDK_TAG_PROD_GRP);
                foreach (string key in keys)
                {
                    // The key keeps only the market part, so the market goes out as the type code,
                    // not a full "market.type".
                    AddProd(prods, key.Split('|')[1], key.Split('|')[0]);
                }
            });
        }

        private static void AddCallbacks<T>(Dictionary<string, List<T>> callbacks, IEnumerable<string> keys, T callBack)
        {
            foreach (string key in keys)
            {
                List<T> list;
                if (!callbacks.TryGetValue(key, out list))
                {
                    callbacks[key] = list = new List<T>();
                }
                // Registering the same delegate twice for a key is ignored, so a callback fires
                // once per push for each security.
                if (!list.Contains(callBack))
                {
                    list.Add(callBack);
                }
            }
        }

        /// <summary>
        /// 快照订阅的证券（现货与期货）
        /// </summary>
        private static HashSet<string> QuoteKeys()
        {
            // Union of spot and future keys, so an override of one kind resends the other kind
            // unchanged.
            return new HashSet<string>(spotCallbacks.Keys.Concat(futureCallbacks.Keys));
        }

        /// <summary>
        /// 按订阅内容覆盖服务器上的快照订阅；之后服务器上没有的证券从二维容器删除由调用方决定
        /// </summary>
        private static void OverQuoteSub()
        {
            SendOver(H5TagDef.H5SDK_MSG_SUBSCRIBE, QuoteKeys());
        }

        /// <summary>
        /// 覆盖订阅现货：原有现货订阅全部换成本列表
        /// </summary>
        public static void OverSpotSubList(IEnumerable<SpotSecu> listSpotSecu, Action<SpotData> callBackFunc)
        {
            lock (subLock)
            {
                // Clearing first drops every old spot callback, while future keys stay in the
                // override. spotSubDic is not touched, so old cached snapshots remain until they
                // are removed.
                spotCallbacks.Clear();
                AddCallbacks(spotCallbacks, listSpotSecu.Select(s => Key(s.MarketMic, s.SecuCode)), callBackFunc);
                // Sent while the lock is still held, so a push waiting on subLock sees either the
                // old or the new callbacks, never a half-built map.
                OverQuoteSub();
            }
        }

        /// <summary>
        /// 追加订阅现货
        /// </summary>
        public static void AddSpotSubList(IEnumerable<SpotSecu> listSpotSecu, Action<SpotData> callBackFunc)
        {
            lock (subLock)
            {
                List<string> keys = listSpotSecu.Select(s => Key(s.MarketMic, s.SecuCode)).ToList();
                AddCallbacks(spotCallbacks, keys, callBackFunc);
                // Sends an additive subscribe for just these keys; keys already subscribed are
                // sent again.
                SendSub(H5TagDef.HSUB_ENUM_SUB, H5TagDef.H5SDK_MSG_SUBSCRIBE, keys);
            }
        }

        /// <summary>
        /// 取消订阅：onlyCallback时只去掉该回调，证券没有回调后才退订；removeFromDic时从二维容器删除
        /// </summary>
        private static void CancelSpotSub(IEnumerable<SpotSecu> listSpotSecu, Action<SpotData> callBackFunc, bool onlyCallback, bool removeFromDic)
        {
            lock (subLock)
            {
                List<string> unsub = new List<string>();
                foreach (SpotSecu secu in listSpotSecu)
                {
                    string key = Key(secu.MarketMic, secu.SecuCode);
                    List<Action<SpotData>> list;
                    // With onlyCallback, only this delegate is removed. Otherwise the whole key
                    // goes, whatever callbacks it had.
                    if (spotCallbacks.TryGetValue(key, out list) && onlyCallback)
                    {
                        list.Remove(callBackFunc);
                    }
                    // list is non-null only when the key was found. With onlyCallback, two
                    // callbacks become one and the subscription stays; removing the last one drops
                    // the key.
                    if (list != null && (!onlyCallback || list.Count == 0))
                    {
                        spotCallbacks.Remove(key);
                        // A key still used by a future callback stays subscribed on the server.
                        if (!futureCallbacks.ContainsKey(key))
                        {
                            unsub.Add(key);
                        }
                    }
                    Dictionary<string, SpotData> market;
                    // Cache removal does not depend on the callback state and also happens for
                    // keys that were never subscribed.
                    if (removeFromDic && spotSubDic.TryGetValue(secu.MarketMic, out market))
                    {
                        market.Remove(secu.SecuCode);
                    }
                }
                if (unsub.Count > 0)
                {
                    // Released keys go out in one unsubscribe per serving session.
                    SendSub(H5TagDef.HSUB_ENUM_UNSUB, H5TagDef.H5SDK_MSG_SUBSCRIBE, unsub);
                }
            }
        }

        /// <summary>
        /// 取消订阅：从主推中删除，并从二维容器中删除
        /// </summary>
        public static void CancelSpotSubList(IEnumerable<SpotSecu> listSpotSecu, Action<SpotData> callBackFunc)
        {
            CancelSpotSub(listSpotSecu, callBackFunc, false, true);
        }

        /// <summary>
        /// 取消订阅：从主推中删除，不从二维容器中删除
        /// </summary>
        public static void CancelSpotSubList1(IEnumerable<SpotSecu> listSpotSecu, Action<SpotData> callBackFunc)
        {
            CancelSpotSub(listSpotSecu, callBackFunc, false, false);
        }

        /// <summary>
        /// 取消该回调的订阅：证券没有其他回调时才退订并从二维容器删除
        /// </summary>
        public static void CancelSpotSubList2(IEnumerable<SpotSecu> listSpotSecu, Action<SpotData> callBackFunc)
        {
            lock (subLock)
            {
                // Materialised once because it is enumerated twice. CancelSpotSub takes the same
                // lock again, which Monitor allows on the same thread.
                List<SpotSecu> secus = listSpotSecu.ToList();
                CancelSpotSub(secus, callBackFunc, true, false);
                foreach (SpotSecu secu in secus)
                {
                    Dictionary<string, SpotData> market;
                    // Drops the cached snapshot only when no spot callback is left for the key, so
                    // remaining listeners still see cached values.
                    if (!spotCallbacks.ContainsKey(Key(secu.MarketMic, secu.SecuCode)) && spotSubDic.TryGetValue(secu.MarketMic, out market))
                    {
                        market.Remove(secu.SecuCode);
                    }
                }
            }
        }

        /// <summary>
        /// 删除一个市场的二维容器
        /// </summary>
        public static void DeleteAllSpotSubDic(string market)
        {
            lock (subLock)
            {
                // The argument must be the market part as OnQuotePush stores it, e.g. "A" rather
                // than "A.B".
                spotSubDic.Remove(market);
            }
        }

        /// <summary>
        /// 覆盖订阅期货
        /// </summary>
        public static void OverFutureSubList(IEnumerable<FutureSecu> listFutureSecu, Action<IEnumerable<FutureData>> callBackFunc)
        {
            lock (subLock)
            {
                // Replaces all future callbacks; spot keys are resent unchanged through the shared
                // override.
                futureCallbacks.Clear();
                AddCallbacks(futureCallbacks, listFutureSecu.Select(s => Key(s.MarketMic, s.SecuCode)), callBackFunc);
                OverQuoteSub();
            }
        }

        /// <summary>
        /// 追加订阅期货
        /// </summary>
        public static void AddFutureSubList(IEnumerable<FutureSecu> listFutureSecu, Action<IEnumerable<FutureData>> callBackFunc)
        {
            lock (subLock)
            {
                List<string> keys = listFutureSecu.Select(s => Key(s.MarketMic, s.SecuCode)).ToList();
                AddCallbacks(futureCallbacks, keys, callBackFunc);
                SendSub(H5TagDef.HSUB_ENUM_SUB, H5TagDef.H5SDK_MSG_SUBSCRIBE, keys);
            }
        }

        /// <summary>
        /// 覆盖订阅逐笔成交
        /// </summary>
        public static void OverSpotTransList(IEnumerable<SpotSecu> listSpotSecu, Action<SpotData> callBackFunc)
        {
            lock (subLock)
            {
                // Transactions have their own server subscription, so this override uses the
                // transaction function and leaves snapshot keys alone.
                transCallbacks.Clear();
                List<string> keys = listSpotSecu.Select(s => Key(s.MarketMic, s.SecuCode)).ToList();
                AddCallbacks(transCallbacks, keys, callBackFunc);
                SendOver(H5TagDef.H5SDK_MSG_SUBSCRIBE_L2_TRANSCATION, keys);
            }
        }

        /// <summary>
        /// 追加订阅逐笔成交
        /// </summary>
        public static void AddSpotTransList(IEnumerable<SpotSecu> listSpotSecu, Action<SpotData> callBackFunc)
        {
            lock (subLock)
            {
                List<string> keys = listSpotSecu.Select(s => Key(s.MarketMic, s.SecuCode)).ToList();
                AddCallbacks(transCallbacks, keys, callBackFunc);
                SendSub(H5TagDef.HSUB_ENUM_SUB, H5TagDef.H5SDK_MSG_SUBSCRIBE_L2_TRANSCATION, keys);
            }
        }

        /// <summary>
        /// 取消逐笔成交订阅：去掉该回调，证券没有回调后退订
        /// </summary>
        public static void CancelSpotTrans(IEnumerable<SpotSecu> listSpotSecu, Action<SpotData> callBackFunc)
        {
            lock (subLock)
            {
                List<string> unsub = new List<string>();
                foreach (SpotSecu secu in listSpotSecu)
                {
                    string key = Key(secu.MarketMic, secu.SecuCode);
                    List<Action<SpotData>> list;
                    // A key is unsubscribed only when its list held this delegate and is now
                    // empty. An unregistered delegate changes nothing.
                    if (transCallbacks.TryGetValue(key, out list) && list.Remove(callBackFunc) && list.Count == 0)
                    {
                        transCallbacks.Remove(key);
                        unsub.Add(key);
                    }
                }
                if (unsub.Count > 0)
                {
                    SendSub(H5TagDef.HSUB_ENUM_UNSUB, H5TagDef.H5SDK_MSG_SUBSCRIBE_L2_TRANSCATION, unsub);
                }
            }
        }

        /// <summary>
        /// 重新登录后把本会话的订阅重新发给服务器
        /// </summary>
        private static void Resubscribe(H5SessionItem item)
        {
            lock (subLock)
            {
                // Keys are matched to sessions by routing them again, so a key whose market falls
                // back to the main session is resent on that session's logon.
                List<string> quotes = QuoteKeys().Where(k => SessionOf(k.Split('|')[0]) == item).ToList();
                List<string> trans = transCallbacks.Keys.Where(k => SessionOf(k.Split('|')[0]) == item).ToList();
                // These are additive subscribes. An empty list sends nothing, so a session with no
                // keys makes no call.
                if (quotes.Count > 0)
                {
                    SendSub(H5TagDef.HSUB_ENUM_SUB, H5TagDef.H5SDK_MSG_SUBSCRIBE, quotes);
                }
                if (trans.Count > 0)
                {
                    SendSub(H5TagDef.HSUB_ENUM_SUB, H5TagDef.H5SDK_MSG_SUBSCRIBE_L2_TRANSCATION, trans);
                }
            }
        }

        /// <summary>
        /// 服务器推送：快照（更新二维容器并回调）、逐笔成交、用户权限
        /// </summary>
        private static void Session_OnReceived(H5SessionItem item, IHsCommMessage msg)
        {
            try
            {
                // Answers to synchronous calls are not handled here; only PUSH packets are
                // dispatched.
                if (msg.PacketType != H5TagDef.PUSH)
                {
                    return;
                }
                switch ((int)msg.FunctionID)
                {
                    case H5TagDef.H5SDK_MSG_SUBSCRIBE:
                        OnQuotePush(msg);
                        break;
                    case H5TagDef.H5SDK_MSG_SUBSCRIBE_L2_TRANSCATION:
                        OnTransPush(msg);
                        break;
                    case H5TagDef.H5SDK_MSG_PUSH_USER_AUTH:
                        // The auth string is stored on the session item before the event fires, so
                        // handlers can read it from the sender.
                        item.AuthString = msg.GetItem(H5TagDef.H5SDK_TAG_AUTH_STRING).GetString(0);
                        if (OnUserAuthChanged != null)
                        {
                            OnUserAuthChanged(item, EventArgs.Empty);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed so that a bad packet does not propagate out
                // of the receive handler.
                UcfContext.LogError(ex.ToString());
            }
        }

        private static void OnQuotePush(IHsCommMessage msg)
        {
            // Calls are collected under the lock and run after it is released, so callbacks run
            // without subLock held and may call the subscription methods.
            List<KeyValuePair<Action<SpotData>, SpotData>> spotCalls = new List<KeyValuePair<Action<SpotData>, SpotData>>();
            Dictionary<Action<IEnumerable<FutureData>>, List<FutureData>> futureCalls = new Dictionary<Action<IEnumerable<FutureData>>, List<FutureData>>();
            lock (subLock)
            {
                foreach (IRecord r in Records(msg, H5TagDef.H5SDK_TAG_PROD_GRP))
                {
                    // Each record is parsed as FutureData for future callbacks. A separate
                    // SpotData is built only when spot callbacks exist, so the cached spot object
                    // is never the one handed to future callbacks.
                    FutureData data = ToSpotData<FutureData>(r);
                    string key = Key(data.MarketMic, data.ProdCode);
                    List<Action<SpotData>> spots;
                    if (spotCallbacks.TryGetValue(key, out spots))
                    {
                        SpotData spot = ToSpotData<SpotData>(r);
                        Dictionary<string, SpotData> market;
                        if (!spotSubDic.TryGetValue(spot.MarketMic, out market))
                        {
                            spotSubDic[spot.MarketMic] = market = new Dictionary<string, SpotData>();
                        }
                        // The cache holds the newest push per code as a new object; a snapshot
                        // obtained earlier from GetSpotQuote is not updated.
                        market[spot.ProdCode] = spot;
                        spotCalls.AddRange(spots.Select(c => new KeyValuePair<Action<SpotData>, SpotData>(c, spot)));
                    }
                    List<Action<IEnumerable<FutureData>>> futures;
                    if (futureCallbacks.TryGetValue(key, out futures))
                    {
                        foreach (var c in futures)
                        {
                            if (!futureCalls.ContainsKey(c))
                            {
                                futureCalls[c] = new List<FutureData>();
                            }
                            // Futures are batched, so each future callback gets one list of its
                            // securities from this push; two subscribed contracts in one packet
                            // give one call with two items.
                            futureCalls[c].Add(data);
                        }
                    }
                }
            }
            foreach (var call in spotCalls)
            {
                call.Key(call.Value);
            }
            foreach (var call in futureCalls)
            {
                call.Key(call.Value);
            }
        }

        private static void OnTransPush(IHsCommMessage msg)
        {
            // A transaction push carries one security, and its SpotData holds only the code,
            // market and trades.
            string code = msg.GetItem(H5TagDef.H5SDK_TAG_PROD_CODE).GetString(0);
            string mic = MarketOf(msg.GetItem(H5TagDef.H5SDK_TAG_HQ_TYPE_CODE).GetString(0));
            SpotData data = new SpotData { ProdCode = code, MarketMic = mic, MarketNo = MarketNoOf(mic) };
            // Shares per hand is 0 here, so pushed amounts stay in the server's units.
            data.transactions = ToTransactions(msg.GetGroup(H5TagDef.H5SDK_TAG_TRANSCATION_GRP), 0);
            List<Action<SpotData>> calls;
            lock (subLock)
            {
                // The list is copied inside the lock, so a concurrent cancel cannot disturb the
                // iteration afterwards.
                calls = transCallbacks.TryGetValue(Key(mic, code), out calls) ? calls.ToList() : new List<Action<SpotData>>();
            }
            foreach (var call in calls)
            {
                call(data);
            }
        }

        private static List<Transaction> ToTransactions(IGroup group, int sharesPerHand)
        {
            // A positive sharesPerHand divides each amount: 1500 with 100 per hand gives 15. Zero
            // or less keeps the raw amount.
            return Records(group).Select(r => new Transaction
            {
                businessTime = Int(r, H5TagDef.H5SDK_TAG_BUSINESS_TIME),
                hqPx = Dec(r, H5TagDef.H5SDK_TAG_HQ_PRICE),
                businessAmount = sharesPerHand > 0 ? Dec(r, H5TagDef.H5SDK_TAG_BUSINESS_AMOUNT) / sharesPerHand : Dec(r, H5TagDef.H5SDK_TAG_BUSINESS_AMOUNT),
                businessDirection = (int)Int(r, H5TagDef.HSSDK_TAG_BUSINESS_DIRECTION)
            }).ToList();
        }

        #endregion

        #region 逐笔、分时、K线、排序

        /// <summary>
        /// 按方向取逐笔成交，结果（时间先后，数量按每手股数折成手）放入spotData.transactions
        /// </summary>
        public static void GetTickByDirection(SpotData spotData, int startPos, int minTime, SearchDirection direction, int dataCount, int sharesPerHand)
        {
            // An explicit MarketMic is used first; otherwise the market number is looked up, which
            // throws when it is unregistered.
            string mic = spotData.MarketMic ?? H5CommonData.GetMarketMicByNo(spotData.MarketNo);
            IHsCommMessage answer = Call(mic, H5TagDef.H5SDK_MSG_TICK_DIRECTION, request =>
            {
                request.GetItem(H5TagDef.H5SDK_TAG_PROD_CODE).SetString(spotData.ProdCode, 0);
                request.GetItem(H5TagDef.H5SDK_TAG_HQ_TYPE_CODE).SetString(mic, 0);
                request.GetItem(H5TagDef.H5SDK_TAG_START_POS).SetInt32((uint)startPos, 0);
                // The enum's value, 0 to 2, is sent as a single byte.
                request.GetItem(H5TagDef.H5SDK_TAG_DIRECTION).SetInt8((byte)direction, 0);
                request.GetItem(H5TagDef.H5SDK_TAG_DATA_COUNT).SetInt32((uint)dataCount, 0);
            });
            // Replaces the list instead of appending, so earlier transactions on the object are
            // dropped.
            spotData.transactions = ToTransactions(answer.GetGroup(H5TagDef.H5SDK_TAG_TRANSCATION_GRP), sharesPerHand);
        }

        private static List<Trend> ToTrends(IHsCommMessage answer)
        {
            // Both the single-day and five-day trend requests use this, since their answers share
            // the trend group.
            return Records(answer, H5TagDef.H5SDK_TAG_TREND_GRP).Select(r => new Trend
            {
                Date = Int(r, H5TagDef.H5SDK_TAG_DATE),
                MinTime = Int(r, H5TagDef.H5SDK_TAG_MIN_TIME),
                Price = Dec(r, H5TagDef.H5SDK_TAG_HQ_PRICE),
                AvgPrice = Dec(r, H5TagDef.H5SDK_TAG_WAVG_PX),
                BusinessAmount = Dec(r, H5TagDef.H5SDK_TAG_BUSINESS_AMOUNT),
                BusinessBalance = Dec(r, H5TagDef.H5SDK_TAG_BUSINESS_BALANCE)
            }).ToList();
        }

        /// <summary>
        /// 分时：date为0取当日（或指定日期），dateOffset为往前的交易日数，只取minTime及以后的点
        /// </summary>
        public static List<Trend> SyncGetTrend(string hqTypeCode, string prodCode, uint date, uint dateOffset, uint crc, bool isExist, uint minTime)
        {
            // hqTypeCode both routes the call by its market part and goes out as the type code.
            IHsCommMessage answer = Call(hqTypeCode, H5TagDef.H5SDK_MSG_TREND, request =>
            {
                request.GetItem(H5TagDef.H5SDK_TAG_PROD_CODE).SetString(prodCode, 0);
                request.GetItem(H5TagDef.H5SDK_TAG_HQ_TYPE_CODE).SetString(hqTypeCode, 0);
                request.GetItem(H5TagDef.H5SDK_TAG_DATE).SetInt32(date, 0);
                request.GetItem(H5TagDef.H5SDK_TAG_DATE_OFFSET).SetInt32(dateOffset, 0);
                request.GetItem(H5TagDef.H5SDK_TAG_CRC).SetInt32(crc, 0);
                request.GetItem(H5TagDef.H5SDK_TAG_MIN_TIME).SetInt32(minTime, 0);
            });
            return ToTrends(answer);
        }

        /// <summary>
        /// 五日分时（日期先后）
        /// </summary>
        public static List<Trend> SynGetDay5Trend(string type, string code)
        {
            // The five-day trend takes only the code and type, and routing uses the type's market
            // part.
            IHsCommMessage answer = Call(type, H5TagDef.H5SDK_MSG_DAY5_TREND, request =>
            {
                request.GetItem(H5TagDef.H5SDK_TAG_PROD_CODE).SetString(code, 0);
                request.GetItem(H5TagDef.H5SDK_TAG_HQ_TYPE_CODE).SetString(type, 0);
            });
            return ToTrends(answer);
        }

        private static KLine ToKLine(IHsCommMessage answer, string code, string mic, Peroid period)
        {
            KLine kline = new KLine { ProdCode = code, MarketMic = mic, Peroid = period };
            // Candles keep answer order, and a missing candle group gives an empty list.
            kline.Candles = Records(answer, H5TagDef.H5SDK_TAG_CANDLE_GRP).Select(r => new Candle
            {
                DateTime = (long)r.GetItem(H5TagDef.H5SDK_TAG_DATE).GetInt64(0),
                Open = Dec(r, H5TagDef.H5SDK_TAG_OPEN_PX),
                High = Dec(r, H5TagDef.H5SDK_TAG_HIGH_PX),
                Low = Dec(r, H5TagDef.H5SDK_TAG_LOW_PX),
                Close = Dec(r, H5TagDef.H5SDK_TAG_CLOSE_PX),
                BusinessAmount = Dec(r, H5TagDef.H5SDK_TAG_BUSINESS_AMOUNT),
                BusinessBalance = Dec(r, H5TagDef.H5SDK_TAG_BUSINESS_BALANCE)
            }).ToList();
            return kline;
        }

        /// <summary>
        /// 最近kCount根K线（方向向前时取最早的）
        /// </summary>
        public static KLine GetKline(string code, string mic, Peroid period, Kmode kmode, int kCount, SearchDirection direction)
        {
            IHsCommMessage answer = Call(mic, H5TagDef.H5SDK_MSG_CANDLE_BY_OFFSET, request =>
            {
                request.GetItem(H5TagDef.H5SDK_TAG_PROD_CODE).SetString(code, 0);
                request.GetItem(H5TagDef.H5SDK_TAG_HQ_TYPE_CODE).SetString(mic, 0);
                // The period goes out as its enum value (PEROID_DAY as 6), and kmode and direction
                // go out as single bytes.
                request.GetItem(H5TagDef.H5SDK_TAG_CANDLE_PEROID).SetInt32((uint)period, 0);
                request.GetItem(H5TagDef.H5SDK_TAG_CANDLE_MODE).SetInt8((byte)kmode, 0);
                request.GetItem(H5TagDef.H5SDK_TAG_DATA_COUNT).SetInt32((uint)kCount, 0);
                request.GetItem(H5TagDef.H5SDK_TAG_DIRECTION).SetInt8((byte)direction, 0);
            });
            return ToKLine(answer, code, mic, period);
        }

        /// <summary>
        /// 日期范围（yyyyMMdd，含两端）内的K线
        /// </summary>
        public static KLine GetKlineByRange(int startDate, int endDate, string mic, string prodCode, string hqTypeCode, Peroid peroid)
        {
            IHsCommMessage answer = Call(mic, H5TagDef.H5SDK_MSG_CANDLE_BY_RANGE, request =>
            {
                request.GetItem(H5TagDef.H5SDK_TAG_PROD_CODE).SetString(prodCode, 0);
                // mic becomes the type code when hqTypeCode is null or empty, while routing always
                // uses mic.
                request.GetItem(H5TagDef.H5SDK_TAG_HQ_TYPE_CODE).SetString(string.IsNullOrEmpty(hqTypeCode) ? mic : hqTypeCode, 0);
                request.GetItem(H5TagDef.H5SDK_TAG_CANDLE_PEROID).SetInt32((uint)peroid, 0);
                request.GetItem(H5TagDef.H5SDK_TAG_START_DATE).SetInt32((uint)startDate, 0);
                request.GetItem(H5TagDef.H5SDK_TAG_END_DATE).SetInt32((uint)endDate, 0);
            });
            return ToKLine(answer, prodCode, mic, peroid);
        }

        /// <summary>
        /// 按行情字段排序：prodGrp为空时排序整个市场（类型）；sortType 0升序 1降序
        /// </summary>
        public static List<StockBase> SynGetSortGroup(string formatedMic, List<StockBase> prodGrp, string sortFieldName, int sortType)
        {
            IHsCommMessage answer = Call(formatedMic, H5TagDef.H5SDK_MSG_SORT, request =>
            {
                request.GetItem(H5TagDef.H5SDK_TAG_HQ_TYPE_CODE).SetString(formatedMic, 0);
                request.GetItem(H5TagDef.H5SDK_TAG_SORT_FIELD_NAME).SetString(sortFieldName, 0);
                request.GetItem(H5TagDef.H5SDK_TAG_SORT_TYPE).SetInt8((byte)sortType, 0);
                // A null or empty list sends no product group at all.
                if (prodGrp != null && prodGrp.Count > 0)
                {
                    IGroup prods = request.SetGroup(H5TagDef.H5SDK_TAG_SORT_PROD_GRP);
                    foreach (StockBase stock in prodGrp)
                    {
                        // A stock without HqTypeCode uses formatedMic as its type.
                        AddProd(prods, stock.ProdCode, stock.HqTypeCode ?? formatedMic);
                    }
                }
            });
            // Results keep the server's sorted order and carry only code, name and type.
            return Records(answer, H5TagDef.H5SDK_TAG_SORT_PROD_GRP).Select(r => new StockBase
            {
                ProdCode = Str(r, H5TagDef.H5SDK_TAG_PROD_CODE),
                ProdName = Str(r, H5TagDef.H5SDK_TAG_PROD_NAME),
                HqTypeCode = Str(r, H5TagDef.H5SDK_TAG_HQ_TYPE_CODE)
            }).ToList();
        }

        #endregion

        #region 码表、键盘精灵、文件、服务器

        /// <summary>
        /// 市场大类信息（含行情类型）
        /// </summary>
        public static List<MarketInfo> GetMarketInfos(List<string> marketMicList)
        {
            List<MarketInfo> result = new List<MarketInfo>();
            // Mics are grouped by the session that serves them, so each server gets one
            // market-types request holding all of its mics.
            foreach (var bySession in marketMicList.GroupBy(SessionOf))
            {
                IHsCommMessage answer = Call(bySession.Key, H5TagDef.H5SDK_MSG_MARKET_TYPES, request =>
                {
                    IGroup mics = request.SetGroup(H5TagDef.H5SDK_FINANCE_MIC_GRP);
                    foreach (string mic in bySession)
                    {
                        mics.AddRecord().GetItem(H5TagDef.H5SDK_TAG_FINANCE_MIC).SetString(mic, 0);
                    }
                });
                // Each market record's nested type group becomes HQTypeGroup. Result order follows
                // the session grouping and then server order.
                result.AddRange(Records(answer, H5TagDef.H5SDK_TAG_FINANCE_GRP).Select(r => new MarketInfo
                {
                    FinanceMic = Str(r, H5TagDef.H5SDK_TAG_FINANCE_MIC),
                    FinanceName = Str(r, H5TagDef.H5SDK_TAG_FINANCE_NAME),
                    MarketDate = Int(r, H5TagDef.H5SDK_TAG_MARKET_DATE),
                    HQTypeGroup = Records(r.GetGroup(H5TagDef.H5SDK_TAG_TYPE_GRP)).Select(t => new HQType
                    {
                        HQTypeCode = Str(t, H5TagDef.H5SDK_TAG_HQ_TYPE_CODE),
                        HQTypeName = Str(t, H5TagDef.H5SDK_TAG_HQ_TYPE_NAME)
                    }).ToList()
                }));
            }
            return result;
        }

        private static List<SpotSecu> ToSecuList(IHsCommMessage answer)
        {
            return Records(answer, H5TagDef.H5SDK_TAG_PROD_GRP).Select(r =>
            {
                string type = Str(r, H5TagDef.H5SDK_TAG_HQ_TYPE_CODE);
                // MarketNo comes from the registered mic, or 0 if it is unknown. MarketMic is set
                // explicitly, so this SpotSecu never needs the market-number lookup.
                SpotSecu secu = new SpotSecu(Str(r, H5TagDef.H5SDK_TAG_PROD_CODE), MarketNoOf(type))
                {
                    MarketMic = MarketOf(type),
                    ProdName = Str(r, H5TagDef.H5SDK_TAG_PROD_NAME),
                    HqTypeCode = type
                };
                secu.ChiSpellingGroup = Records(r.GetGroup(H5TagDef.H5SDK_TAG_CHI_SPELLING_GRP))
                    .Select(c => new ChiSpelling { chiSpelling = Str(c, H5TagDef.H5SDK_TAG_CHI_SPELLING) }).ToList();
                return secu;
            }).ToList();
        }

        /// <summary>
        /// 码表：mic为"市场.类型"（或市场）下的全部证券
        /// </summary>
        public static List<SpotSecu> GetMarketDataList(string mic)
        {
            // Routed by the market part of mic, while the full mic, e.g. "A.B", goes out as the
            // type code.
            IHsCommMessage answer = Call(mic, H5TagDef.H5SDK_MSG_MARKET_REFERENCE, request =>
            {
                request.GetItem(H5TagDef.H5SDK_TAG_HQ_TYPE_CODE).SetString(mic, 0);
            });
            return ToSecuList(answer);
        }

        /// <summary>
        /// 键盘精灵：代码或拼音前缀匹配，最多maxValue个
        /// </summary>
        public static List<SpotSecu> GetKeybordWizard(string prodCode, int maxValue, List<string> marketMicList)
        {
            List<SpotSecu> result = new List<SpotSecu>();
            // Each session is asked for up to maxValue matches, then the merged list is cut to
            // maxValue, so results from earlier session groups come first.
            foreach (var bySession in marketMicList.GroupBy(SessionOf))
            {
                IHsCommMessage answer = Call(bySession.Key, H5TagDef.H5SDK_KEYBOARD_WIZARD, request =>
                {
                    request.GetItem(H5TagDef.H5SDK_TAG_PROD_CODE).SetString(prodCode, 0);
                    request.GetItem(H5TagDef.H5SDK_TAG_MAX_VALUE).SetInt32((uint)maxValue, 0);
                    IGroup mics = request.SetGroup(H5TagDef.H5SDK_FINANCE_MIC_GRP);
                    foreach (string mic in bySession)
                    {
                        mics.AddRecord().GetItem(H5TagDef.H5SDK_TAG_FINANCE_MIC).SetString(mic, 0);
                    }
                });
                result.AddRange(ToSecuList(answer));
            }
            return result.Take(maxValue).ToList();
        }

        /// <summary>
        /// 服务器文件：length或crc不为0且与返回文件不一致时不返回内容；codeType为空时不解码
        /// </summary>
        public static MsgFile GetMsgFile(string mic, uint fileType, string reqFileName, uint length, uint crc, int timeOut, string codeType)
        {
            IHsCommMessage answer = Call(mic, H5TagDef.H5SDK_MSG_FILE, request =>
            {
                request.GetItem(H5TagDef.H5SDK_TAG_HQ_FILE_TYPE).SetInt32(fileType, 0);
                request.GetItem(H5TagDef.H5SDK_TAG_HQ_FILE_NAME).SetString(reqFileName, 0);
                // Always requests from offset 0.
                request.GetItem(H5TagDef.H5SDK_TAG_FILE_OFFSET).SetInt32(0, 0);
                request.GetItem(H5TagDef.H5SDK_TAG_FILE_LENGTH).SetInt32(length, 0);
                request.GetItem(H5TagDef.H5SDK_TAG_CRC).SetInt32(crc, 0);
            }, timeOut);
            MsgFile file = new MsgFile
            {
                FileName = reqFileName,
                FileType = fileType,
                Length = answer.GetItem(H5TagDef.H5SDK_TAG_FILE_LENGTH).GetInt32(0),
                Crc = answer.GetItem(H5TagDef.H5SDK_TAG_CRC).GetInt32(0)
            };
            // A length or crc the caller gives that differs from the server's means no contents
            // are taken. With length 1024 and a server length of 2048, only the name, type, length
            // and crc come back; passing 0 for both always takes the data.
            if ((length != 0 && length != file.Length) || (crc != 0 && crc != file.Crc))
            {
                return file;
            }
            // A missing payload becomes an empty array, so the decoding below always has input.
            file.Data = answer.GetItem(H5TagDef.H5SDK_TAG_ORGINAL_DATA).GetRawData(0) ?? new byte[0];
            if (!string.IsNullOrEmpty(codeType))
            {
                // codeType is an encoding name, and GetEncoding throws for a name it does not
                // know.
                file.Content = Encoding.GetEncoding(codeType).GetString(file.Data);
            }
            return file;
        }

        /// <summary>
        /// 主会话服务器上的授权文件内容（gbk解码）
        /// </summary>
        public static string GetLicenseNoFile(uint fileType, string fileName, uint length, uint crc)
        {
            // Routes by the first market of the main session's server. With no session, the null
            // mic leads SessionOf to throw. A skipped file or one without content returns an empty
            // string.
            return GetMsgFile(connectSession == null ? null : connectSession.Server.Markets.Select(m => m.Mic).FirstOrDefault(), fileType, fileName, length, crc, Timeout, "gbk").Content ?? "";
        }

        /// <summary>
        /// 已连接在ip:port上的会话所取的服务器状态
        /// </summary>
        public static ServerInfo GetServerInfo(string ip, string port, int timeOut)
        {
            // Unlike the other requests, this one picks a session by its peer address rather than
            // by market and needs that session to be connected.
            H5SessionItem item = SessionOf(ip, port);
            if (item == null)
            {
                throw new InvalidOperationException("未连接行情服务器" + ip + ":" + port);
            }
            // The request has no fields, and timeOut replaces the default.
            IHsCommMessage answer = Call(item, H5TagDef.H5SDK_SERVER_INFO, request => { }, timeOut);
            return new ServerInfo
            {
                ServerName = answer.GetItem(H5TagDef.H5SDK_TAG_SERVER_NAME).GetString(0),
                ServerTime = answer.GetItem(H5TagDef.H5SDK_TAG_SERVER_TIME).GetInt32(0),
                CurrOnlineCount = answer.GetItem(H5TagDef.H5SDK_TAG_CURR_ONLINE_COUNT).GetInt32(0),
                MaxOnlineCount = answer.GetItem(H5TagDef.H5SDK_TAG_MAX_ONLINE_COUNT).GetInt32(0)
            };
        }

        #endregion

        #region 原始报文

        /// <summary>
        /// 在服务mic的会话上创建报文
        /// </summary>
        public static IHsCommMessage CreateRequest(int businessId, int functionId, int packetType, string mic)
        {
            // Only creates the message; nothing is sent until a SynGetResponse overload is called.
            return SessionOf(mic).Session.CreateMessage(businessId, functionId, packetType);
        }

        /// <summary>
        /// 在连接ip:port的会话上创建报文；没有该会话时返回null
        /// </summary>
        public static IHsCommMessage CreateRequest(int businessId, int functionId, int packetType, string ip, string port)
        {
            H5SessionItem item = SessionOf(ip, port);
            return item == null ? null : item.Session.CreateMessage(businessId, functionId, packetType);
        }

        /// <summary>
        /// 同步取应答；会话未连接时返回null
        /// </summary>
        public static IHsCommMessage SynGetResponse(IHsCommMessage request, string mic, int timeout)
        {
            H5SessionItem item = SessionOf(mic);
            // Routing throws when no session exists at all, while a routed but disconnected
            // session gives null.
            return item.Session.Connected ? item.Session.SyncCall(request, timeout) : null;
        }

        /// <summary>
        /// 同步取应答（按ip/port选会话）；没有该会话时返回null
        /// </summary>
        public static IHsCommMessage SynGetResponse(IHsCommMessage request, string ip, string port, int timeout)
        {
            H5SessionItem item = SessionOf(ip, port);
            // The lookup accepts only connected sessions, so a dropped connection also gives null.
            return item == null ? null : item.Session.SyncCall(request, timeout);
        }

        #endregion
    }
}
