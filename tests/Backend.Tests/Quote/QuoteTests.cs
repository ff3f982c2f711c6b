/*
 * Exercises the quote service through H5ServiceCaller, as the client calls it, against a local
 * quote server process that each test starts. Login writes a temporary copy of the shipped
 * H5SdkConfig.xml pointing at that process and logs in. Each test logs out before the server is
 * disposed. Pushes arrive on other threads, so callbacks put them into BlockingCollections: Take
 * waits up to 10 s for one item, and Drain waits briefly, then discards whatever has arrived.
 * Because H5ServiceCaller and H5SdkConfigManager are static, the class runs in the "H5Sdk"
 * collection.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Alnonex.Framework.H5Common;
using Alnonex.Framework.H5Service;
using Alnonex.H5.SDK;
using Alnonex.Service.H5Sdk;
using Backend.Tests.H5Sdk;
using Xunit;

namespace Backend.Tests.Quote
{
    /// <summary>The quote service through H5ServiceCaller, as the client calls it, against the quote-server stand-in.</summary>
    [Collection("H5Sdk")]
    public class QuoteTests
    {
        /// <summary>
        /// The market numbers the server uses for spot and futures goods.
        /// </summary>
        private const int Spot = 1, Futures = 3;

        /// <summary>Starts the stand-in, points the shipped server settings at it and logs in.</summary>
        private static QuoteServerProcess Login()
        {
            QuoteServerProcess server = new QuoteServerProcess();
            string config = Path.Combine(Path.GetTempPath(), "h5sdkconfig-" + Guid.NewGuid().ToString("N") + ".xml");
            // Only the literal Port="9605" attribute is replaced with the process's port; every
            // other setting stays as shipped.
            File.WriteAllText(config, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Config", "H5SdkConfig.xml")).Replace("Port=\"9605\"", "Port=\"" + server.Port + "\""));
            H5SdkConfigManager.ConfigFile = config;
            Assert.True(H5ServiceCaller.H5LoginIn(QuoteServerProcess.AppKey, QuoteServerProcess.AppSecret, ""));
            return server;
        }

        private static T Take<T>(BlockingCollection<T> pushes)
        {
            T item;
            // Fails the test with "no push" when nothing arrives within 10000 ms.
            Assert.True(pushes.TryTake(out item, 10000), "no push");
            return item;
        }

        private static void Drain<T>(BlockingCollection<T> pushes)
        {
            // The 700 ms pause lets pushes that are already in flight arrive before the queue is
            // emptied.
            Thread.Sleep(700);
            T item;
            // TryTake without a timeout returns false at once when the queue is empty, which ends
            // the loop.
            while (pushes.TryTake(out item)) { }
        }

        [Fact]
        public void LoginServerInfoAndAddressLogoutAndWrongKey()
        {
            List<string> events = new List<string>();
            EventHandler onServer = (s, e) => events.Add("server");
            H5ServiceCaller.OnServerInfoChanged += onServer;
            BlockingCollection<string> names = new BlockingCollection<string>();
            // The init callback gets the goods table and adds one "code name" entry per row.
            InitCompleteHandler onInit = dt => { foreach (System.Data.DataRow row in dt.Rows) names.Add(row["goods_code"] + " " + row["goods_name"]); return true; };
            QuoteService.OninitComplete += onInit;
            using (QuoteServerProcess server = Login())
            {
                string ip, error;
                ushort port;
                Assert.True(H5ServiceCaller.GetServerIpAndPort(out ip, out port, out error));
                Assert.Equal("127.0.0.1", ip);
                Assert.Equal(server.Port, port);
                ServerInfo info = H5ServiceCaller.GetServerInfo(ip, port.ToString());
                Assert.Equal("H5QuoteServer", info.ServerName);
                Assert.True(info.CurrOnlineCount >= 1);
                Assert.Contains("server", events);
                string name;
                // Other rows may come first, so entries are taken until the AG01 row shows up.
                do name = Take(names); while (name != "AG01 白银现货");

                H5ServiceCaller.H5LoginOut();
                // After logout the address lookup fails and reports the disconnect text.
                Assert.False(H5ServiceCaller.GetServerIpAndPort(out ip, out port, out error));
                Assert.Equal("行情服务器连接断开", error);
                // Server info after logout is still an object, but its ServerName is null.
                Assert.Null(H5ServiceCaller.GetServerInfo("127.0.0.1", server.Port.ToString()).ServerName);

                // An unknown app key fails the login and leaves connectStatic false.
                Assert.False(H5ServiceCaller.H5LoginIn("no-such-app", QuoteServerProcess.AppSecret, ""));
                Assert.False(QuoteService.connectStatic);
            }
            // Removes the handlers from the static events.
            H5ServiceCaller.OnServerInfoChanged -= onServer;
            QuoteService.OninitComplete -= onInit;
        }

        [Fact]
        public void SnapshotListAndOne()
        {
            using (Login())
            {
                List<SpotData> list = H5ServiceCaller.GetSpotQuoteList(new List<SpotSecu> { new SpotSecu("AG01", Spot), new SpotSecu("SB01", Spot) });
                // The list follows the order of the request.
                Assert.Equal(new[] { "AG01", "SB01" }, list.Select(d => d.ProdCode));
                SpotData ag = list[0];
                Assert.Equal("白银现货", ag.ProdName);
                Assert.Equal(5.86m, ag.preClose);
                Assert.True(ag.last > 0 && ag.high >= ag.last && ag.low <= ag.last);
                Assert.Equal(100, ag.sharesPerHand);
                Assert.Equal(TradeStatus.C_Trade, ag.tradeStatus);
                Assert.Equal(5, ag.bidInfos.Count);
                // Bids lie below the last price, offers above it, and the bids fall from level to
                // level.
                Assert.True(ag.bidInfos[0].Price < ag.last && ag.offerInfos[0].Price > ag.last && ag.bidInfos[1].Price < ag.bidInfos[0].Price);
                // The total buy amount is the sum of the five bid amounts.
                Assert.Equal(ag.bidInfos.Sum(b => b.Amount), ag.tolBuyAmount);

                SpotData one = H5ServiceCaller.GetSpotQuoteOne("AU01", Spot);
                Assert.Equal("AU01", one.ProdCode);
                Assert.Equal(Spot, one.MarketNo);
                // An unknown code gives null; a list request with unknown market 99 gives null for
                // the whole list.
                Assert.Null(H5ServiceCaller.GetSpotQuoteOne("NONE", Spot));
                Assert.Null(H5ServiceCaller.GetSpotQuoteList(new List<SpotSecu> { new SpotSecu("AG01", 99) }));
                H5ServiceCaller.H5LoginOut();
            }
        }

        [Fact]
        public void SpotSubscriptionsReplaceAddAndCancel()
        {
            using (Login())
            {
                BlockingCollection<string> first = new BlockingCollection<string>(), second = new BlockingCollection<string>();
                Action<SpotData> a = d => first.Add(d.ProdCode), b = d => second.Add(d.ProdCode);
                // OverSpotSubOne replaces the earlier subscription, so AU01 stops pushing once
                // AG01 is subscribed.
                H5ServiceCaller.OverSpotSubOne(Spot, "AU01", a);
                H5ServiceCaller.OverSpotSubOne(Spot, "AG01", a);
                // Discards pushes queued before the replacement took effect, so the next push is
                // AG01.
                Drain(first);
                Assert.Equal("AG01", Take(first));
                H5ServiceCaller.AddSpotSubOne(Spot, "SB01", a);
                // A second callback on the same code is added alongside the first: both a and b
                // get SB01.
                H5ServiceCaller.AddSpotSubOne(Spot, "SB01", b);
                Assert.Equal("SB01", Take(second));
                HashSet<string> seen = new HashSet<string>();
                while (seen.Count < 2) seen.Add(Take(first));
                // The replaced AU01 subscription sends nothing more to a.
                Assert.DoesNotContain("AU01", seen);

                // CancelSpotSubOne2: only this callback goes; SB01 still pushes to the other.
                H5ServiceCaller.CancelSpotSubOne2(Spot, "SB01", b);
                Drain(second);
                Drain(first);
                Assert.Equal(0, second.Count);
                // Within four pushes, SB01 still reaches a.
                Assert.Contains("SB01", Enumerable.Range(0, 4).Select(i => Take(first)));

                // CancelSpotSub1 keeps the last pushed quote in the container; CancelSpotSubOne removes it.
                SpotData cached = H5ServiceCaller.GetSpotQuoteOne("AG01", Spot);
                H5ServiceCaller.CancelSpotSub1(Spot, "AG01", a);
                // The 1.2 s wait lets any last push land before the container is compared.
                Thread.Sleep(1200);
                // Two lookups return the same object because the cancelled code's last quote stays
                // in the container.
                Assert.Same(H5ServiceCaller.GetSpotQuoteOne("AG01", Spot), H5ServiceCaller.GetSpotQuoteOne("AG01", Spot));
                H5ServiceCaller.CancelSpotSubOne(Spot, "SB01", a);
                Drain(first);
                Thread.Sleep(1200);
                Assert.Equal(0, first.Count);
                // After CancelSpotSubOne, each lookup fetches a fresh snapshot, so the two objects
                // differ.
                Assert.NotSame(H5ServiceCaller.GetSpotQuoteOne("SB01", Spot), H5ServiceCaller.GetSpotQuoteOne("SB01", Spot));
                Assert.NotNull(cached);

                H5ServiceCaller.AddSpotSubOne(Spot, "CF01", a);
                Take(first);
                H5ServiceCaller.DeleteAllSpotSubDic("SPOT");
                // Clears the SPOT subscriptions and cancels the remaining one; the test only needs
                // both calls to finish.
                H5ServiceCaller.CancelSpotSubList(new List<SpotSecu> { new SpotSecu("CF01", Spot) }, a);
                H5ServiceCaller.H5LoginOut();
            }
        }

        [Fact]
        public void TradeDetailsAndLatestTick()
        {
            using (Login())
            {
                BlockingCollection<SpotData> trades = new BlockingCollection<SpotData>();
                Action<SpotData> onTrade = d => trades.Add(d);
                // A trade-detail subscription pushes quotes that carry exactly one transaction.
                H5ServiceCaller.OverSpotTransOne(Spot, "AU01", onTrade);
                SpotData push = Take(trades);
                Assert.Equal("AU01", push.ProdCode);
                Assert.True(push.transactions.Single().hqPx > 0);
                H5ServiceCaller.CancelTransOne(Spot, "AU01", onTrade);
                Drain(trades);
                Thread.Sleep(1200);
                // No trade pushes arrive after the cancel, the drain and the wait.
                Assert.Equal(0, trades.Count);

                SpotData au = H5ServiceCaller.GetSpotQuoteOne("AU01", Spot);
                // SetLatestTick fills the transactions of the object passed in; here it asks for
                // 5.
                H5ServiceCaller.SetLatestTick(au, SearchDirection.DIRECTION_DEFAULT, au.sharesPerHand, 5);
                Assert.Equal(5, au.transactions.Count);
                // Each amount is between 1 and 20 and each direction is at most 1.
                Assert.All(au.transactions, t => Assert.True(t.businessAmount >= 1 && t.businessAmount <= 20 && t.businessDirection <= 1));
                H5ServiceCaller.H5LoginOut();
            }
        }

        [Fact]
        public void TrendFiveDayTrendKLineAndKLineByRange()
        {
            using (Login())
            {
                SpotData ag = H5ServiceCaller.GetSpotQuoteOne("AG01", Spot);
                // With these arguments the trend is today's: at least 30 points, starting at
                // minute 930.
                List<Trend> today = H5ServiceCaller.SetTrend("SPOT.GD", "AG01", 0, 0, 0);
                Assert.True(today.Count >= 30);
                Assert.Equal(930u, today[0].MinTime);
                // The stand-in adds a minute point as time goes on, so the later full trend holds the earlier filtered one.
                List<uint> fromTen = H5ServiceCaller.SetTrend("SPOT.GD", "AG01", 0, 0, 0, 1000).Select(t => t.MinTime).ToList();
                // The trend is fetched again after the filtered one, so it may be longer; only its
                // first points from 1000 on are compared.
                Assert.Equal(fromTen, H5ServiceCaller.SetTrend("SPOT.GD", "AG01", 0, 0, 0).Select(t => t.MinTime).Where(m => m >= 1000).Take(fromTen.Count));
                List<Trend> before = H5ServiceCaller.SetTrend("SPOT.GD", "AG01", 0, 1, 0);
                Assert.True(before[0].Date < today[0].Date);
                // A trend one day back ends at today's previous close.
                Assert.Equal(ag.preClose, before.Last().Price);
                // An unknown code gives an empty list, not null.
                Assert.Empty(H5ServiceCaller.SetTrend("SPOT.GD", "NONE", 0, 0, 0));

                List<Trend> five = H5ServiceCaller.SetMultTrend("SPOT.GD", "AG01");
                // The five-day trend spans five distinct dates, and the last one is today.
                Assert.Equal(5, five.Select(t => t.Date).Distinct().Count());
                Assert.Equal(today[0].Date, five.Last().Date);

                KLine days = H5ServiceCaller.GetKline(Spot, "AG01", Peroid.PEROID_DAY, Kmode.CANDLE_ORIGINAL, 10);
                Assert.Equal(10, days.Candles.Count);
                Assert.Equal(today[0].Date, (uint)days.Candles.Last().DateTime);
                // With 10 daily candles, index 9 is today, so index 8 is the previous day, whose
                // close is today's preClose.
                Assert.Equal(ag.preClose, days.Candles[8].Close);
                Assert.All(days.Candles, c => Assert.True(c.Low <= c.Open && c.Open <= c.High && c.Low <= c.Close && c.Close <= c.High));
                // Searching forward for one monthly candle gives the earliest one, which comes
                // before the first of the 10 daily candles.
                KLine first = H5ServiceCaller.GetKline(Spot, "AG01", Peroid.PEROID_MONTH, Kmode.CANDLE_FORWARD, 1, SearchDirection.DIRECTION_FORWARD);
                Assert.True(first.Candles.Single().DateTime < days.Candles[0].DateTime);
                KLine minutes = H5ServiceCaller.GetKline(Spot, "AG01", Peroid.PEROID_5MIN, Kmode.CANDLE_ORIGINAL, 100);
                // Minute candles encode the date and the time as yyyymmdd × 10000 + hhmm, so the
                // second 5-minute candle ends at 935.
                Assert.Equal(today[0].Date * 10000L + 935, minutes.Candles[1].DateTime);

                int start = (int)days.Candles[2].DateTime, end = (int)days.Candles[5].DateTime;
                KLine range = H5ServiceCaller.GetKlineByRange(start, end, Spot, "AG01", "SPOT.GD", Peroid.PEROID_DAY);
                // The range is inclusive at both ends, so candles 2 to 5 give four candles.
                Assert.Equal(days.Candles.Skip(2).Take(4).Select(c => c.DateTime), range.Candles.Select(c => c.DateTime));
                // An unknown market gives a K-line with no candles, not null.
                Assert.Empty(H5ServiceCaller.GetKline(99, "AG01", Peroid.PEROID_DAY, Kmode.CANDLE_ORIGINAL, 10).Candles);
                H5ServiceCaller.H5LoginOut();
            }
        }

        [Fact]
        public void SortByQuoteField()
        {
            using (Login())
            {
                // An empty list sorts the whole SPOT market; 1 sorts in descending order, here by
                // previous close.
                List<StockBase> desc = H5ServiceCaller.SetDataGridSort("SPOT", new List<StockBase>(), "preclose_px", 1);
                Assert.Equal(new[] { "AU01", "600003", "600002", "CF01", "600001", "SB01", "AG01" }, desc.Select(s => s.ProdCode));
                // 0 sorts in ascending order, and only the given codes are returned.
                List<StockBase> asc = H5ServiceCaller.SetDataGridSort("SPOT", new List<StockBase> { new StockBase { ProdCode = "AU01" }, new StockBase { ProdCode = "AG01" } }, "prod_code", 0);
                Assert.Equal(new[] { "AG01", "AU01" }, asc.Select(s => s.ProdCode));
                // An unknown field gives an empty list.
                Assert.Empty(H5ServiceCaller.SetDataGridSort("SPOT", new List<StockBase>(), "no_field", 0));
                H5ServiceCaller.H5LoginOut();
            }
        }

        [Fact]
        public void FinanceGroupsMarketDataListAndKeyboardWizard()
        {
            using (Login())
            {
                List<MarketInfo> markets = H5ServiceCaller.GetFinanceGroup(new List<int> { Spot, Futures });
                // Groups follow the order of the request; market 2 gives HANG.
                Assert.Equal(new[] { "SPOT", "FUTR" }, markets.Select(m => m.FinanceMic));
                Assert.Equal("HANG", H5ServiceCaller.GetFinanceGroup(new List<int> { 2 }).Single().FinanceMic);
                Assert.Equal(new[] { "GD", "NP" }, markets[0].HQTypeGroup.Select(t => t.HQTypeCode));
                Assert.Equal("贵金属", markets[0].HQTypeGroup[0].HQTypeName);

                List<SpotSecu> gold = H5ServiceCaller.GetMarketDataList(new List<string> { "SPOT.GD", "FUTR.FU" });
                // Codes of the two type groups come back one group after the other: three spot
                // codes, then two futures codes with market number 3.
                Assert.Equal(new[] { "AG01", "AU01", "600003", "AG2606", "CU2606" }, gold.Select(s => s.SecuCode));
                Assert.Equal("BYXH", gold[0].ChiSpellingGroup.Single().chiSpelling);
                Assert.Equal("SPOT.GD", gold[0].HqTypeCode);
                Assert.Equal(Futures, gold[3].MarketNo);

                // The keyboard wizard matches spelling initials regardless of case across the
                // listed markets; "by" finds AG01 and AG2606.
                Assert.Equal(new[] { "AG01", "AG2606" }, H5ServiceCaller.GetKeybordWizard("by", 10, new List<string> { "SPOT", "FUTR" }).Select(s => s.SecuCode));
                Assert.Equal(new[] { "AU01" }, H5ServiceCaller.GetKeybordWizard("AU", 10, new List<string> { "SPOT" }).Select(s => s.SecuCode));
                // The count argument caps the matches: "A" gives a single entry when limited to 1.
                Assert.Single(H5ServiceCaller.GetKeybordWizard("A", 1, new List<string> { "SPOT" }));
                H5ServiceCaller.H5LoginOut();
            }
        }

        [Fact]
        public void MessageFileAndLicenceFile()
        {
            using (Login())
            {
                MsgFile welcome = H5ServiceCaller.GetMsgFile("SPOT", H5TagDef.H5SDK_ENUM_FT_WELCOME_FILE, "welcome.txt", 0, 0);
                Assert.Equal("欢迎使用现货行情服务\n", welcome.Content);
                // Length is the size of the raw data in bytes.
                Assert.Equal((uint)welcome.Data.Length, welcome.Length);
                // Passing the known length and CRC still returns the same content.
                Assert.Equal(welcome.Content, H5ServiceCaller.GetMsgFile("SPOT", 4, "welcome.txt", welcome.Length, welcome.Crc).Content);
                // A CRC that differs from the file's gives neither content nor data.
                MsgFile changed = H5ServiceCaller.GetMsgFile("SPOT", 4, "welcome.txt", 0, welcome.Crc + 1);
                Assert.Null(changed.Content);
                Assert.Null(changed.Data);
                // With the extra arguments 5000 and an empty string, the content is null.
                Assert.Null(H5ServiceCaller.GetMsgFile("SPOT", 4, "welcome.txt", 0, 0, 5000, "").Content);
                Assert.Null(H5ServiceCaller.GetMsgFile("SPOT", 4, "missing.txt", 0, 0).Content);

                Assert.StartsWith("client_license.dat", H5ServiceCaller.GetLicenseFile());
                H5ServiceCaller.H5LoginOut();
            }
        }

        [Fact]
        public void RawRequestsAndUserAuthEvent()
        {
            BlockingCollection<string> auth = new BlockingCollection<string>();
            // The sender of the event is the H5SessionItem whose auth string changed.
            EventHandler onAuth = (s, e) => auth.Add(((H5SessionItem)s).AuthString);
            H5ServiceCaller.OnUserAuthChanged += onAuth;
            using (QuoteServerProcess server = Login())
            {
                IHsCommMessage change = H5ServiceCaller.CreateRequest(H5TagDef.BIZ_H5PROTO, H5TagDef.H5SDK_MSG_CHANGE_USER_INFO, H5TagDef.REQUEST, "SPOT");
                change.GetItem(H5TagDef.H5SDK_TAG_AUTH_STRING).SetString("level1,level2", 0);
                // ErrorNo 0 means the server accepted the change.
                Assert.Equal(0u, H5ServiceCaller.SynGetResponse(change, "SPOT").ErrorNo);
                string pushed;
                // Earlier auth pushes may come first, so items are taken until the new string
                // appears.
                do pushed = Take(auth); while (pushed != "level1,level2");

                string port = server.Port.ToString();
                IHsCommMessage info = H5ServiceCaller.CreateRequest(H5TagDef.BIZ_H5PROTO, H5TagDef.H5SDK_SERVER_INFO, H5TagDef.REQUEST, "127.0.0.1", port);
                Assert.Equal("H5QuoteServer", H5ServiceCaller.SynGetResponse(info, "127.0.0.1", port).GetItem(H5TagDef.H5SDK_TAG_SERVER_NAME).GetString(0));
                // A request to port 1, where nothing listens, is not created and gives null.
                Assert.Null(H5ServiceCaller.CreateRequest(H5TagDef.BIZ_H5PROTO, H5TagDef.H5SDK_SERVER_INFO, H5TagDef.REQUEST, "127.0.0.1", "1"));
                H5ServiceCaller.H5LoginOut();
            }
            H5ServiceCaller.OnUserAuthChanged -= onAuth;
        }

        [Fact]
        public void FuturesQuotesAndSubscriptions()
        {
            using (Login())
            {
                List<FutureData> list = H5ServiceCaller.GetFutureQuoteList(new List<FutureSecu> { new FutureSecu("AG2606", Futures, false), new FutureSecu("CU2606", Futures, true) });
                Assert.Equal(new[] { "AG2606", "CU2606" }, list.Select(f => f.ProdCode));
                Assert.Equal(5890m, list[0].PrevSettle);
                // The first future reports its previous settlement and previous amount.
                Assert.Equal(120000m, list[0].PrevAmount);
                FutureData cu = H5ServiceCaller.GetFutureQuoteOne("CU2606", Futures);
                Assert.Equal(Futures, cu.MarketNo);
                // An unknown market gives null.
                Assert.Null(H5ServiceCaller.GetFutureQuoteOne("CU2606", 99));

                BlockingCollection<string> pushes = new BlockingCollection<string>();
                Action<IEnumerable<FutureData>> onPush = batch => { foreach (FutureData f in batch) pushes.Add(f.ProdCode); };
                H5ServiceCaller.OverFutureSubList(new List<FutureSecu> { new FutureSecu("AG2606", Futures, false) }, onPush);
                Assert.Equal("AG2606", Take(pushes));
                H5ServiceCaller.AddFutureSubOne(Futures, "CU2606", onPush);
                HashSet<string> seen = new HashSet<string>();
                while (seen.Count < 2) seen.Add(Take(pushes));
                // Replacing the subscription with an empty list ends all futures pushes, which the
                // drain and the wait then confirm.
                H5ServiceCaller.OverFutureSubList(new List<FutureSecu>(), onPush);
                Drain(pushes);
                Thread.Sleep(1200);
                Assert.Equal(0, pushes.Count);
                H5ServiceCaller.H5LoginOut();
            }
        }
    }
}
