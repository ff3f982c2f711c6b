/*
 * Places orders through T2Operate.SyncSendT2 for user u1002. It checks that today's orders and the
 * cancellable orders, read page by page, add up to the full lists, that an order can be cancelled
 * only once, and that ExcelHelper writes a tab-separated export. Pages are requested by start
 * position. The cancellable-order page size is the static T2Data.OnceQueryAmount, which one test
 * changes and restores. Orders accumulate on the shared server across tests, so the checks look
 * for containment rather than exact totals.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using EIRT.Controls.BizHelper;
using Eirt.Trade.HangCtrl;
using EntrustAll.Model;
using TORREBEX.Communication;
using Xunit;

namespace Backend.Tests.T2
{
    [Collection("T2")]
    public class EntrustAllTests
    {
        /// <summary>
        /// Submits one order of 100 at 88.8 for 600002 on account 880003 with the given entrust_bs,
        /// and returns its entrust_no. A null error after the call marks success.
        /// </summary>
        private static string Entrust(string bs)
        {
            T2Exception error = null;
            string msg = string.Empty;
            DataTable dt = T2Operate.SyncSendT2(T2FuncPara.SubmitEntrust, "委托下单",
                new List<string> { "user_id", "trade_account", "goods_code", "entrust_bs", "entrust_price", "entrust_amount" },
                new List<object> { "u1002", "880003", "600002", bs, 88.8m, 100 }, ref error, ref msg);
            Assert.Null(error);
            return dt.Rows[0]["entrust_no"].ToString();
        }

        /// <summary>The order numbers of one page of cancellable orders.</summary>
        private static List<string> QueryCancel(int index)
        {
            BlockingCollection<DataTable> answers = new BlockingCollection<DataTable>();
            // The answer arrives through the callback, so it is collected in a blocking queue and
            // awaited for up to five seconds.
            Assert.True(T2Func.QueryCancel((msg, dt) => answers.Add(dt), "26", index));
            Assert.True(answers.TryTake(out DataTable table, 5000));
            return table.Rows.Cast<DataRow>().Select(dr => dr["entrust_no"].ToString()).ToList();
        }

        /// <summary>
        /// index is an object so that a non-numeric position can be sent. A failed request yields
        /// null and leaves the server's text in msg.
        /// </summary>
        private static List<string> QueryToday(object index, int count, ref string msg)
        {
            T2Exception error = null;
            DataTable dt = T2Operate.SyncSendT2(T2FuncPara.QueryTodayOrder, "查询当日委托",
                new List<string> { "user_id", "position_str", "request_num", "delist_flag" },
                new List<object> { GlobalData.UserId, index, count, "" }, ref error, ref msg);
            return dt?.Rows.Cast<DataRow>().Select(dr => dr["entrust_no"].ToString()).ToList();
        }

        [Fact]
        public void TodayOrdersComePageByPage()
        {
            T2FuncPara.ReadT2Para(XmlGrobal.pathT2Para);
            GlobalData.UserId = "u1002";
            string[] orders = { Entrust("1"), Entrust("2"), Entrust("1") };
            string msg = string.Empty;
            // request_num 1000 takes every order in one reply. The loop then asks for pages of two
            // from positions 0, 2, 4 and so on; for example, five orders give pages of 2, 2 and 1.
            List<string> all = QueryToday(0, 1000, ref msg), paged = new List<string>();
            for (int index = 0; index < all.Count; index += 2)
                paged.AddRange(QueryToday(index, 2, ref msg));
            Assert.Equal(all, paged);
            // Assert.Subset takes the superset first. The three new orders must all be among
            // today's orders, which may also hold orders from other tests.
            Assert.Subset(all.ToHashSet(), orders.ToHashSet());

            // A request the server fails on is answered with its error, and the connection still answers.
            Assert.Null(QueryToday("abc", 2, ref msg));
            Assert.Contains("abc", msg);
            Assert.Equal(all, QueryToday(0, 1000, ref msg));
        }

        [Fact]
        public void CancellableOrdersComePageByPageAndAreCancelledOnce()
        {
            T2FuncPara.ReadT2Para(XmlGrobal.pathT2Para);
            GlobalData.UserId = "u1002";
            string[] orders = { Entrust("1"), Entrust("2"), Entrust("1") };
            // OnceQueryAmount is static and shared, so the original value is restored in finally
            // even when an assertion fails.
            int pageSize = T2Data.OnceQueryAmount;
            try
            {
                T2Data.OnceQueryAmount = 2;
                List<string> all = new List<string>();
                for (int index = 0; ; index += T2Data.OnceQueryAmount)
                {
                    List<string> page = QueryCancel(index);
                    all.AddRange(page);
                    // A short page ends the loop. When the total is a multiple of two, one more
                    // empty page is fetched.
                    if (page.Count < T2Data.OnceQueryAmount)
                        break;
                }
                Assert.Equal(2, QueryCancel(0).Count);
                // The sell order appears exactly once across the pages, so paging neither repeats
                // it nor loses it.
                Assert.Single(all, no => no == orders[1]);

                Assert.True(T2Func.SubmitCancel("880003", orders[1], out string result));
                // A second cancel of the same order fails and returns a non-empty explanation in
                // result.
                Assert.False(T2Func.SubmitCancel("880003", orders[1], out result));
                Assert.NotEmpty(result);
                // One page of up to 1000 now covers every cancellable order.
                T2Data.OnceQueryAmount = 1000;
                Assert.DoesNotContain(orders[1], QueryCancel(0));
            }
            finally
            {
                T2Data.OnceQueryAmount = pageSize;
            }
        }

        [Fact]
        public void CancelOrdersAreExportedWithAHeaderLine()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xls");
            var lst = new List<CancelModel> { new CancelModel { OrderNo = "1001", StockCode = "600001", OrderAmount = 200 } };
            // Exports one row for the cancel-order grid into a new temporary file.
            Assert.True(ExcelHelper.GetExprotLst(T2FuncPara.QueryCancelOrder, "dgvHangCancelOrder", lst, file, out string result));
            Assert.Equal("成功导出数据1行!", result);
            string[] lines = File.ReadAllLines(file);
            // The file is plain tab-separated text: a header line of property names, then one line
            // per row.
            Assert.Equal(2, lines.Length);
            Assert.Contains("OrderNo", lines[0].Split('\t'));
            Assert.Contains("1001", lines[1].Split('\t'));
            // An empty list with function 0 is refused.
            Assert.False(ExcelHelper.GetExprotLst(0, "dgvHangCancelOrder", new List<CancelModel>(), file, out result));
        }
    }
}
