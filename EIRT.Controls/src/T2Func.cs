using System.Collections.Generic;
using System.Data;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using TORREBEX.Communication;

namespace Eirt.Trade.HangCtrl
{
    /// <summary>
    /// The trading-server calls of the listing pages: cancellable orders page by page, and cancel.
    /// </summary>
    public static class T2Func
    {
        /// <summary>
        /// Asks for T2Data.OnceQueryAmount cancellable orders of the given kind from the offset;
        /// the answer comes to callback. False when the request could not be sent.
        /// </summary>
        public static bool QueryCancel(OnReceivedDataTableDelegate callback, string queryKind, int index)
        {
            T2Exception error = null;
            T2Operate.AsyncSendT2(T2FuncPara.QueryCancelOrder, "查询可撤单",
                new List<string> { "user_id", "query_kind", "position_str", "request_num" },
                new List<object> { GlobalData.UserId, queryKind, index, T2Data.OnceQueryAmount },
                callback, ref error);
            return error == null;
        }

        /// <summary>
        /// Cancels one order; result holds the server's message.
        /// </summary>
        public static bool SubmitCancel(string tradeAccount, string orderNo, out string result)
        {
            T2Exception error = null;
            string errorMsg = string.Empty;
            DataTable dt = T2Operate.SyncSendT2(T2FuncPara.SubmitCancel, "撤单",
                new List<string> { "user_id", "trade_account", "entrust_no" },
                new List<object> { GlobalData.UserId, tradeAccount, orderNo },
                ref error, ref errorMsg);
            if (error != null || dt == null)
            {
                result = errorMsg;
                return false;
            }
            result = "委托编号：" + orderNo;
            return true;
        }
    }
}
