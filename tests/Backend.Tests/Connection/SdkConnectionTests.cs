/*
 * Exercises the client's quote caches end to end. Each test calls Login, which starts a quote
 * server process, points the SDK config at its port and logs in. The test then drives
 * SdkConnection.Instance or SnapShotCaches.Instance and checks the process-wide singletons they
 * fill. Those caches, the config flags and the login are shared across the process, so tests
 * restore the global switches they change (market-change parameter, PickFlag, CurMainMenuID). They
 * also log out before the using block kills the server. The market number 1 passed below for SPOT
 * goods is the value the first test asserts in MicMarketNoDic.
 */
extern alias Connection;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using Alnonex.Framework.H5Common;
using Alnonex.Framework.H5Service;
using Alnonex.Service.H5Sdk;
using Backend.Tests.H5Sdk;
using COM.Model;
using COM.TradeCore;
using COM.XmlOperate;
using DB.Database;
using Connection::H5SDK.Connection;
using Xunit;

namespace Backend.Tests.Connection
{
    /// <summary>
    /// The market list and snapshot caches of H5SDK.Connection as the client uses them: config and
    /// texts loaded at start, logged in to the quote-server stand-in, then SdkConnection.Instance.
    /// </summary>
    [Collection("H5Sdk")]
    public class SdkConnectionTests
    {
        /// <summary>
        /// Replaces one goods name in the quote data in the last test; it is meant to be long
        /// enough for the rule that long names are restored from the goods table on init complete.
        /// </summary>
        private const string LongName = "黄金现货上海黄金交易所标准合约九九九九足金";

        /// <summary>Loads the config and texts as the client's start does, starts the stand-in and logs in.</summary>
        private static QuoteServerProcess Login(string dataFile = null)
        {
            // Config and texts are loaded before anything touches the SDK, and the server starts
            // before the config copy is written, because the copy needs the server's port.
            XmlGrobal.InitConfig();
            QuoteServerProcess server = new QuoteServerProcess(dataFile);
            // The shipped H5SdkConfig.xml names port 9605; each login writes its own GUID-named
            // copy in the temp folder with the server's real port instead, so the shipped file is
            // never edited.
            string config = Path.Combine(Path.GetTempPath(), "h5sdkconfig-" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(config, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Config", "H5SdkConfig.xml")).Replace("Port=\"9605\"", "Port=\"" + server.Port + "\""));
            // Set before H5LoginIn so that the login uses the rewritten copy.
            H5SdkConfigManager.ConfigFile = config;
            Assert.True(H5ServiceCaller.H5LoginIn(QuoteServerProcess.AppKey, QuoteServerProcess.AppSecret, ""));
            // The caller owns the returned process; disposing it kills the server, so each test
            // logs out inside its using block first.
            return server;
        }

        /// <summary>
        /// GetMarketList returns an empty string on success and fills every cache from the server's
        /// data; a second call must leave the same counts.
        /// </summary>
        [Fact]
        public void GetMarketListRegistersMarketsAndFillsTheCaches()
        {
            using (Login())
            {
                // Cleared first so the check below proves this call set it, not an earlier test in
                // the same process.
                XmlGrobal.H5InitSuccess = false;
                Assert.Equal(string.Empty, SdkConnection.Instance.GetMarketList());
                SnapShotCaches caches = SnapShotCaches.Instance;

                Assert.True(XmlGrobal.H5InitSuccess);
                Assert.Equal("现货市场", caches.AllmarketList.Single(m => m.FinanceMic == "SPOT").FinanceName);
                // AllplateDic is keyed by market code, then plate code, and gives the plate name.
                Assert.Equal("贵金属", caches.AllplateDic["SPOT"]["SPOT.GD"]);
                // Snapshots per plate keep the order of the server's data.
                Assert.Equal(new[] { "AG01", "AU01", "600003" }, caches.AllsnapshotList["SPOT.GD"].Select(s => s.ProdCode));
                Assert.Equal(7, caches.AllmarketStockList["SPOT"].Count);
                int goods = caches.AllstockInfoList.Count;
                // The flat goods list holds exactly as many entries as all per-market lists
                // together.
                Assert.Equal(caches.AllmarketStockList.Values.Sum(l => l.Count), goods);
                Stock ag = caches.AllsnapshotList["SPOT.GD"][0];
                Assert.Equal("白银现货", ag.ProdName);
                Assert.Equal("现货市场", ag.MarketName);
                Assert.Equal(new[] { "BYXH" }, ag.FirstPinyin);
                Assert.Equal(5.86m, ag.PreclosePrice);
                Assert.True(ag.LastPx > 0);
                // SPOT maps to market number 1, the value the later tests pass for SPOT goods.
                Assert.Equal(1, H5CommonData.MicMarketNoDic["SPOT"]);

                // A second load starts from cleared caches.
                Assert.Equal(string.Empty, SdkConnection.Instance.GetMarketList());
                // Same counts after the second call: the caches were emptied before refilling, not
                // appended to.
                Assert.Equal(7, caches.AllmarketStockList["SPOT"].Count);
                Assert.Equal(goods, caches.AllstockInfoList.Count);
                H5ServiceCaller.H5LoginOut();
            }
        }

        /// <summary>
        /// copy(Stock, SpotData) moves one snapshot into a Stock. For a cycle-auction market it
        /// keeps last, previous close and settlement, zeroes volume and the level-one price and
        /// amount fields, and still fills the order book rows.
        /// </summary>
        [Fact]
        public void CopyAppliesASnapshotAndZeroesTheCycleMarketsFields()
        {
            using (Login())
            {
                // IndexBuy[1] is the level-one buy label that the depth rows use.
                Assert.Equal("买一", SdkConnection.Instance.IndexBuy[1]);
                // FUTR is a continuous market, SPOT a cycle-auction one (MenuID 11113 in TradeSetting.xml).
                SpotData fu = H5ServiceCaller.GetSpotQuoteOne("CU2606", H5CommonData.MicMarketNoDic["FUTR"]);
                Stock future = new Stock { ProdCode = "CU2606", HqTypeCode = "FUTR.FU" };
                // Starting from a Stock whose LastPx is still 0, the direction flag ChangeCor
                // stays 0.
                SnapShotCaches.Instance.copy(future, fu);
                Assert.Equal(0, future.ChangeCor);
                Assert.Equal(fu.last, future.LastPx);
                Assert.Equal(fu.vol, future.BusinessAmount);
                // chgPct arrives as a percentage and is stored as a fraction, e.g. 2.5 becomes
                // 0.025.
                Assert.Equal(fu.chgPct / 100, future.PxChangeRate);
                // Goods neither rising nor falling, e.g. 30 members with 10 falling and 12 rising
                // give 8 flat.
                Assert.Equal(fu.memberCount - fu.fallCount - fu.riseCount, future.FlatCount);
                Assert.Equal(fu.bidInfos[0].Price, future.BuyPic);
                Assert.Equal(fu.bidInfos[4].Amount, future.BuyFiveAmount);
                Assert.Equal(fu.offerInfos[2].Price, future.SellThreePic);
                // A previous price one above the new last makes the next copy mark a fall, -1.
                future.LastPx = fu.last + 1;
                SnapShotCaches.Instance.copy(future, fu);
                Assert.Equal(-1, future.ChangeCor);
                // A book that had fewer levels than the new snapshot takes all five.
                Stock thin = new Stock { ProdCode = "CU2606", HqTypeCode = "FUTR.FU", BidGroup = new ObservableCollection<EntrustInfo> { new EntrustInfo() } };
                // Even when the existing BidGroup has one row, all five bid levels reach the flat
                // fields.
                SnapShotCaches.Instance.copy(thin, fu);
                Assert.Equal(fu.bidInfos[4].Amount, thin.BuyFiveAmount);

                // Market number 1 is SPOT, as the first test shows.
                SpotData au = H5ServiceCaller.GetSpotQuoteOne("AU01", 1);
                // A previous price one below last makes the copy mark a rise, 1.
                Stock spot = new Stock { ProdCode = "AU01", HqTypeCode = "SPOT.GD", LastPx = au.last - 1 };
                SnapShotCaches.Instance.copy(spot, au);
                Assert.Equal(1, spot.ChangeCor);
                Assert.Equal(au.last, spot.LastPx);
                Assert.Equal(au.preClose, spot.PreclosePrice);
                // WavgPx takes the settlement price.
                Assert.Equal(au.SettleMent, spot.WavgPx);
                // Volume and the level-one price and amount read 0 for this market, yet OfferGroup
                // still carries the book's prices.
                Assert.Equal(0, spot.BusinessAmount);
                Assert.Equal(0, spot.BuyPic);
                Assert.Equal(0, spot.SellOneAmount);
                Assert.Equal(au.offerInfos[0].Price, spot.OfferGroup[0].EntrustPx);
                H5ServiceCaller.H5LoginOut();
            }
        }

        /// <summary>
        /// CatchStock fetches one snapshot and fills the Stock's five-level books in quote order.
        /// After SubHQ, an applied push installs new book collections instead of editing the old
        /// ones, which the reference check relies on.
        /// </summary>
        [Fact]
        public void CatchStockFillsTheGoodsFiveLevelsAndItsPushesKeepThemCurrent()
        {
            using (Login())
            {
                Stock ag = new Stock { ProdCode = "AG01", HqTypeCode = "SPOT.GD", market = 1 };
                SpotData quote = TradeUtil.Instance.CatchStock(ag, ag.market);
                Assert.Equal(quote.offerInfos.Select(o => (o.Price, o.Amount)), ag.OfferGroup.Select(r => (r.EntrustPx, r.EntrustAmount)));
                Assert.Equal(quote.bidInfos.Select(b => (b.Price, b.Amount)), ag.BidGroup.Select(r => (r.EntrustPx, r.EntrustAmount)));
                // Kept for a reference comparison: a push that was applied leaves a different
                // collection in BidGroup.
                ObservableCollection<EntrustInfo> bids = ag.BidGroup;
                TradeUtil.Instance.SubHQ(ag);
                QuoteServerProcess.WaitFor(() => ag.BidGroup != bids, "no push applied to the goods");
                Assert.Equal(5, ag.OfferGroup.Count);
                // Cancels the subscription SubHQ made.
                H5ServiceCaller.CancelSpotSubOne(ag.market, "AG01", null);
                H5ServiceCaller.H5LoginOut();
            }
        }

        /// <summary>
        /// copy&lt;EntrustInfo&gt;(levels, side, previous, ...) builds depth rows, with side 1 for
        /// buy and 0 for sell. Labels and hang text depend on the global market-change parameter,
        /// PickFlag and CurMainMenuID, so each is set before use and restored after.
        /// </summary>
        [Fact]
        public void DepthRowsCarryLabelsFlagsAndDifferencesAndTradeRowsTheirDirection()
        {
            using (Login())
            {
                SnapShotCaches caches = SnapShotCaches.Instance;
                SpotData ag = H5ServiceCaller.GetSpotQuoteOne("AG01", 1);
                List<BidOfferInfo> bids = ag.bidInfos;
                // Under 11112 with PickFlag off, row 0 gets one hang text and the other four rows
                // another, and every row is flagged.
                GlobalData.SetMarketChangePara(11112);
                bool pick = EirtConfig.PickFlag;
                EirtConfig.PickFlag = false;
                ObservableCollection<EntrustInfo> buy = caches.copy<EntrustInfo>(bids, 1, null, 100m, true);
                Assert.Equal(new[] { "买一", "买二", "买三", "买四", "买五" }, buy.Select(r => r.EntrustStr));
                Assert.Equal(new[] { "摘", "查", "查", "查", "查" }, buy.Select(r => r.HangStr));
                Assert.All(buy, r => Assert.True(r.HangFlag));
                ObservableCollection<EntrustInfo> sell = caches.copy<EntrustInfo>(ag.offerInfos, 0, null, 100m, true);
                // The sell book comes out reversed: row 0 carries the level-five label and row 4
                // the best offer's price.
                Assert.Equal("卖五", sell[0].EntrustStr);
                Assert.Equal(ag.offerInfos[0].Price, sell[4].EntrustPx);

                // Every amount rises by 300, and only the top price moves, by 0.01.
                List<BidOfferInfo> next = bids.Select(b => new BidOfferInfo { Price = b.Price, Amount = b.Amount + 300 }).ToList();
                next[0].Price += 0.01m;
                // Passing the previous rows yields differences. Row 0 changed price, so it reports
                // PriceDiff 0.01 and AmountDiff 0 despite the extra 300; row 1 kept its price and
                // reports AmountDiff 300.
                ObservableCollection<EntrustInfo> moved = caches.copy(next, 1, buy, 100m);
                Assert.Equal(0, moved[0].AmountDiff);
                Assert.Equal(0.01m, moved[0].PriceDiff);
                Assert.Equal(300, moved[1].AmountDiff);
                // The previous collection itself is updated in place.
                Assert.Equal(next[1].Amount, buy[1].EntrustAmount);
                // A previous book with fewer levels than the new list.
                ObservableCollection<EntrustInfo> thin = new ObservableCollection<EntrustInfo> { new EntrustInfo() };
                // A one-row previous book is grown to five rows, and its existing row is
                // overwritten with level one.
                Assert.Equal(5, caches.copy(next, 1, thin, 100m).Count);
                Assert.Equal(next[0].Price, thin[0].EntrustPx);
                // The same growth happens with the overload that takes no price argument.
                Assert.Equal(5, caches.copy(next, 1, new ObservableCollection<EntrustInfo> { new EntrustInfo() }).Count);

                // The delisting market as the trading side sees it: its own labels, every priced row takeable.
                GlobalData.SetMarketChangePara(11115);
                EirtConfig.PickFlag = true;
                // With no levels at all, rows are still produced, and the unpriced first row gets
                // no hang text.
                ObservableCollection<EntrustInfo> delist = caches.copy<EntrustInfo>(new List<BidOfferInfo>(), 1, null, 100m, true);
                Assert.Equal(SdkConnection.Instance.DelistIndexBuy[1], delist[0].EntrustStr);
                Assert.Equal(string.Empty, delist[0].HangStr);
                Assert.Equal("摘", caches.copy<EntrustInfo>(bids, 1, null, 100m, true)[3].HangStr);
                // Restore the globals so later tests see the defaults.
                GlobalData.SetMarketChangePara(0);
                EirtConfig.PickFlag = pick;

                // Menu 11114 alone also switches the sell labels to the delisting set; the bottom
                // row carries level one.
                Database.CurMainMenuID = 11114;
                Assert.Equal(SdkConnection.Instance.DelistIndexSell[1], caches.copy<EntrustInfo>(ag.offerInfos, 0, null)[4].EntrustStr);
                Database.CurMainMenuID = 0;
                // With the two trailing flags false, row 0 carries the level-one sell label
                // instead of level five.
                Assert.Equal("卖一", caches.copy<EntrustInfo>(ag.offerInfos, 0, null, false, false)[0].EntrustStr);

                // Fills ag.transactions with six ticks from the server.
                H5ServiceCaller.SetLatestTick(ag, SearchDirection.DIRECTION_DEFAULT, ag.sharesPerHand, 6);
                // Trade rows come out newest first: row 0 takes the last tick's time, and row 5
                // takes the first tick's direction label from BS_Dic.
                ObservableCollection<TransactionInfo> trades = caches.copy(ag.transactions);
                Assert.Equal(6, trades.Count);
                Assert.Equal(ag.transactions.Last().businessTime, trades[0].BusinessTime);
                Assert.Equal(SdkConnection.Instance.BS_Dic[ag.transactions[0].businessDirection], trades[5].BusinessDictStr);
                for (int i = 1; i < trades.Count; i++)
                {
                    // PriceChgFlag is the sign of the change from the row above, e.g. 5.87 below a
                    // row at 5.86 gives 1.
                    Assert.Equal(Math.Sign(trades[i].HqPrice - trades[i - 1].HqPrice), trades[i].PriceChgFlag);
                }
                // The overload with a price argument yields the same prices.
                Assert.Equal(trades.Select(t => t.HqPrice), caches.copy(ag.transactions, 100m).Select(t => t.HqPrice));
                H5ServiceCaller.H5LoginOut();
            }
        }

        /// <summary>
        /// Runs the server on a data copy where one goods name is LongName and counts
        /// OninitComplete raises. It then checks the market-name lookups, the init flag, the
        /// restoring of long names on a second init, and that ClearData empties the caches.
        /// </summary>
        [Fact]
        public void MarketNameInitFlagClearDataAndLongNamesOnInitComplete()
        {
            string data = Path.Combine(Path.GetTempPath(), "quotedata-" + Guid.NewGuid().ToString("N") + ".json");
            // Only the quoted name is rewritten, so the rest matches quotedata.json.
            File.WriteAllText(data, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "quotedata.json")).Replace("\"黄金现货\"", "\"" + LongName + "\""));
            SnapShotCaches caches = SnapShotCaches.Instance;
            int raised = 0;
            InitCompleteHandler counter = dt => { Interlocked.Increment(ref raised); return true; };
            // OninitComplete is static, so the handler is removed at the end; otherwise other
            // tests' logins would keep incrementing this counter.
            QuoteService.OninitComplete += counter;
            using (Login(data))
            {
                // Init complete follows the login without blocking it, so the caches are read only
                // after the first raise.
                QuoteServerProcess.WaitFor(() => raised == 1, "no init complete after login");
                Assert.Equal(string.Empty, SdkConnection.Instance.GetMarketList());
                Assert.True(caches.GetMarketInitFlag());
                Assert.Equal("现货市场", caches.GetMarketName("SPOT"));
                // An unknown market code gives null rather than throwing.
                Assert.Null(caches.GetMarketName("NONE"));

                Stock au = caches.AllmarketStockList["SPOT"].Single(s => s.ProdCode == "AU01");
                Stock ag = caches.AllmarketStockList["SPOT"].Single(s => s.ProdCode == "AG01");
                Assert.Equal(LongName, au.ProdName);
                // Both names are edited so the second init shows which one it restores.
                au.ProdName = "黄金";
                ag.ProdName = "白银";
                // Logging in again initialises the server again; names of 21 characters and more come from the goods table.
                Assert.True(H5ServiceCaller.H5LoginIn(QuoteServerProcess.AppKey, QuoteServerProcess.AppSecret, ""));
                QuoteServerProcess.WaitFor(() => raised == 2, "no init complete after the second login");
                Assert.Equal(LongName, au.ProdName);
                // The short name keeps the edit while the long one was put back.
                Assert.Equal("白银", ag.ProdName);

                // ClearData empties the lists and resets the init flag, after which name lookups
                // return null again.
                caches.ClearData();
                Assert.False(caches.GetMarketInitFlag());
                Assert.Empty(caches.AllmarketList);
                Assert.Empty(caches.AllplateDic);
                Assert.Null(caches.GetMarketName("SPOT"));
                H5ServiceCaller.H5LoginOut();
            }
            QuoteService.OninitComplete -= counter;
        }
    }
}
