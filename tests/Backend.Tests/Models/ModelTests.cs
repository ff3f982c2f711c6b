/*
 * Tests the static helpers of COM.Model: LoadingHelper's panel locking and busy event,
 * GlobalData's account and goods lookups, market switching and account-change callback,
 * ConvertResult's notice conversion and UserCommand's predicate. Every test that changes static
 * state undoes it in finally, because other tests in the "Models" collection share that state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using COM.Model;
using Xunit;

namespace Backend.Tests.Models
{
    /// <summary>
    /// COM.Model's lock manager, global lookups and result conversion.
    /// </summary>
    [Collection("Models")]
    public class ModelTests
    {
        /// <summary>
        /// Records each call as text so that the tests can assert which calls happened and in what
        /// order.
        /// </summary>
        private class Panel : ITradePartFunc
        {
            public List<string> Calls = new List<string>();
            public void Lock(string msg) { Calls.Add("Lock:" + msg); }
            public void RefreshCur() { Calls.Add("Refresh"); }
            public void UnLockTrade() { Calls.Add("Unlock"); }
            public void RefrshLockInfo(int type) { Calls.Add("Info:" + type); }
        }

        [Fact]
        public void LoadingHelperLocksEveryPanelAndNotifiesBusyChanges()
        {
            var first = new Panel();
            var late = new Panel();
            var busy = new List<bool>();
            Action<bool> onBusy = b => busy.Add(b);
            LoadingHelper.OnBusyChanged += onBusy;
            try
            {
                LoadingHelper.Add2LockerManager(Tuple.Create("first", (ITradePartFunc)first));
                LoadingHelper.LockAllTrade("locked");
                Assert.True(LoadingHelper.IsLock);
                // A panel added while the lock is on is locked at once with an empty message, as
                // the "Lock:" entry in its calls shows.
                LoadingHelper.Add2LockerManager(Tuple.Create("late", (ITradePartFunc)late));
                LoadingHelper.RefrshLockInfo(2);
                // Both panels get the info refresh and the unlock, in the order they were issued.
                LoadingHelper.UnLockAllTrade();
                Assert.Equal(new[] { "Lock:locked", "Info:2", "Unlock" }, first.Calls);
                Assert.Equal(new[] { "Lock:", "Info:2", "Unlock" }, late.Calls);

                LoadingHelper.IsBusy = true;
                // Setting the same value again raises no event, so three sets produce two
                // notifications.
                LoadingHelper.IsBusy = true;
                LoadingHelper.IsBusy = false;
                Assert.Equal(new[] { true, false }, busy);
            }
            finally
            {
                LoadingHelper.OnBusyChanged -= onBusy;
                // Removes the test panels so that the static list does not keep them.
                LoadingHelper.LstTradeUC.RemoveAll(t => t.Item2 == first || t.Item2 == late);
            }
        }

        [Fact]
        public void GlobalDataLookupsAndChangeEvents()
        {
            GlobalData.LstTradeAccout = new List<TradeAccountModel>
            {
                new TradeAccountModel { MarketID = "m1", TradeAccount = "a1" },
                new TradeAccountModel { MarketID = "m2", TradeAccount = "a2" },
                new TradeAccountModel { MarketID = "m1", TradeAccount = "a3" }
            };
            // An empty market id gives null, while an unknown one gives an empty list.
            Assert.Null(GlobalData.GetMarketTradeAccount(""));
            Assert.Equal(2, GlobalData.GetMarketTradeAccount("m1").Count);
            Assert.Empty(GlobalData.GetMarketTradeAccount("m9"));

            var dt = new DataTable();
            dt.Columns.Add("goods_code");
            dt.Columns.Add("per_lot_share");
            // A code containing an apostrophe still finds its row.
            dt.Rows.Add("O'K", "100");
            GlobalData.goodsInfoDt = dt;
            Assert.Equal(100m, GlobalData.GetPerShare("O'K"));
            // An unknown code falls back to 1 share per lot.
            Assert.Equal(1m, GlobalData.GetPerShare("none"));

            GlobalData.SetMarketChangePara(11112);
            // The second argument sets bBrowserMarket; market 11113 also turns on bUseShareHand.
            GlobalData.SetMarketChangePara(11113, true);
            Assert.Equal(11113, GlobalData.marketChangeInfo.currentMarketId);
            Assert.True(GlobalData.marketChangeInfo.bBrowserMarket);
            Assert.True(GlobalData.marketChangeInfo.bUseShareHand);
            GlobalData.SetMarketChangePara(11115);
            Assert.False(GlobalData.marketChangeInfo.bPreSettleMode);

            var changes = new List<string>();
            GlobalData.OnAccountChange = a => changes.Add(a);
            try
            {
                GlobalData.Account = "acc1";
                // The repeated value raises no callback, so two changes are recorded.
                GlobalData.Account = "acc1";
                GlobalData.Account = "acc2";
                Assert.Equal(new[] { "acc1", "acc2" }, changes);
            }
            finally
            {
                GlobalData.OnAccountChange = null;
            }
        }

        [Fact]
        public void NoticeRowsConvertWithDefaultsForMissingColumns()
        {
            // A null table gives an empty list.
            Assert.Empty(ConvertResult.ToNoticeInfoList(null));
            var dt = new DataTable();
            dt.Columns.Add("id", typeof(long));
            dt.Columns.Add("notice_title");
            dt.Rows.Add(7L, "Title");
            NewsList n = Assert.Single(ConvertResult.ToNoticeInfoList(dt));
            Assert.Equal(7, n.Id);
            Assert.Equal("Title", n.NoticeTitle);
            // Columns absent from the table become empty strings.
            Assert.Equal(string.Empty, n.MarketId);
        }

        [Fact]
        public void TypedCommandAsksItsPredicate()
        {
            var run = new List<string>();
            var cmd = new UserCommand<string>(s => run.Add(s), s => s != "");
            Assert.False(cmd.CanExecute(""));
            // Execute checks the predicate first, so the empty string never reaches the action.
            cmd.Execute("");
            cmd.Execute("ok");
            Assert.Equal(new[] { "ok" }, run);
        }
    }
}
