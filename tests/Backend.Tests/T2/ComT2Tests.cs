using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using COM.Model;
using COM.T2;
using Xunit;

namespace Backend.Tests.T2
{
    [Collection("T2")]
    public class ComT2Tests
    {
        [Fact]
        public void LoginCheckCodeAsynchronous()
        {
            // The callback writes this, possibly on another thread. done.Set signals that it is
            // ready, and Wait(10000) fails the test instead of hanging when no answer comes.
            DataTable answer = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                Assert.True(LoginBiz.GetLoginCheckCode("tok-1001", (msg, table) => { answer = table; done.Set(); }));
                Assert.True(done.Wait(10000));
            }
            Assert.Matches("^[0-9]{6}$", answer.Rows[0]["check_code"].ToString());
        }

        [Fact]
        public void LoginCheckCodeSynchronousAndTheServersError()
        {
            Assert.Matches("^[0-9]{6}$", LoginBiz.SynGetLoginCheckCode("tok-1001"));
            // The synchronous form returns the server's error text in place of a code, so both
            // outcomes arrive as plain strings.
            Assert.Equal("token invalid", LoginBiz.SynGetLoginCheckCode("tok-unknown"));
        }

        [Fact]
        public void GoodsQueryFillsIpoPrices()
        {
            // The query is made for GlobalData.UserId. With the unknown user "nobody" below, it
            // returns false.
            GlobalData.UserId = "u1001";
            Assert.True(LoginBiz.SyncGetIPOInfo("880001", "600002"));
            // Assert.Single shows that IPOPrice holds only the code just queried.
            KeyValuePair<string, decimal> price = Assert.Single(GlobalData.IPOPrice);
            Assert.Equal(("600002", 88.8m), (price.Key, price.Value));
            Assert.True(LoginBiz.SyncGetIPOInfo("880001", "600003", "20"));
            // After a second query, with the extra argument "20", the dictionary again has one
            // entry, 600003 at 230. Each query therefore replaces the earlier prices instead of
            // adding to them.
            price = Assert.Single(GlobalData.IPOPrice);
            Assert.Equal(("600003", 230m), (price.Key, price.Value));

            GlobalData.UserId = "nobody";
            Assert.False(LoginBiz.SyncGetIPOInfo("880001", "600002"));
        }

        [Fact]
        public void SubscriptionDeliversFilteredRowsUntilCancelled()
        {
            const string topic = "exchange.uft.entrust.status";
            GlobalData.UserId = "u1001";
            BlockingCollection<DataTable> received = new BlockingCollection<DataTable>();
            Assert.NotNull(MCHelper.InitMCSubscriber(topic, (id, data, append) => received.Add(MCHelper.GetPublishedMsg(id, data, append))));

            // Only the second message matches GlobalData.UserId. The u1002 message must be
            // dropped, so the first table taken is entrust 2.
            T2ClientFixture.Publish(topic, ("user_id", "u1002"), ("entrust_no", "1"), ("withdraw_no", ""));
            T2ClientFixture.Publish(topic, ("user_id", "u1001"), ("entrust_no", "2"), ("withdraw_no", "9"));
            Assert.True(received.TryTake(out DataTable table, 10000));
            // The delivered table has only entrust_no and withdraw_no, in that order. user_id and
            // topic, although published as fields, are not columns.
            Assert.Equal(new[] { "entrust_no", "withdraw_no" }, new[] { table.Columns[0].ColumnName, table.Columns[1].ColumnName });
            Assert.Equal(2, table.Columns.Count);
            Assert.Equal("2", table.Rows[0]["entrust_no"]);

            MCHelper.CancelTopic(topic);
            T2ClientFixture.Publish(topic, ("user_id", "u1001"), ("entrust_no", "3"), ("withdraw_no", ""));
            // After CancelTopic nothing arrives within a second, which is how the test tells that
            // delivery stopped.
            Assert.False(received.TryTake(out table, 1000));
        }

        [Fact]
        public void NoticeSubscriptionReplaysEarlierNoticesAndCancelAllStopsIt()
        {
            const string topic = "notice.update.notify.message";
            // This is published before the subscriber exists, and the subscription must still
            // deliver it.
            T2ClientFixture.Publish(topic, ("market_id", "11112"), ("notice_code", "N1"), ("notice_type", "1"), ("notice_title", "open"));
            BlockingCollection<DataTable> received = new BlockingCollection<DataTable>();
            MCHelper.InitMCSubscriber(topic, (id, data, append) => received.Add(MCHelper.GetPublishedMsg(id, data, append)));
            Assert.True(received.TryTake(out DataTable table, 10000));
            Assert.Equal("N1", table.Rows[0]["notice_code"]);

            MCHelper.CancelAllTopic();
            T2ClientFixture.Publish(topic, ("market_id", "11112"), ("notice_code", "N2"), ("notice_type", "1"), ("notice_title", "close"));
            Assert.False(received.TryTake(out table, 1000));
        }

        [Fact]
        public void DesRoundTrip()
        {
            // The ciphertext is upper-case hex, and a Chinese plaintext with spaces survives the
            // round trip with the same eight-character key.
            string secret = Des.Encrypt("交易密码 pass-1", "k3y-8byt");
            Assert.Matches("^[0-9A-F]+$", secret);
            Assert.Equal("交易密码 pass-1", Des.Decrypt(secret, "k3y-8byt"));
        }
    }
}
