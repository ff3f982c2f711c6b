/*
 * Login-time calls to a T2 service. The two check-code methods send function 314322 with a single
 * token parameter. One sends through T2Operate asynchronously and delivers the table to a
 * callback; the other waits and returns the code as a string. SyncGetIPOInfo needs an open
 * UcfContext.T2 connection; it queries function 305681 and replaces GlobalData.IPOPrice with a map
 * from goods code to issue price built from the returned rows.
 */
using System.Collections.Generic;
using System.Data;

using COM.Model;

using TORREBEX.Communication;
using TORREBEX.WPF.Core;

namespace COM.T2
{
    /// <summary> 登录界面上需要调用的业务类 </summary>
    public class LoginBiz
    {
        /// <summary> 异步验证码 </summary>
        public static bool GetLoginCheckCode(string token, OnReceivedDataTableDelegate callback)
        {
            // A null token passes this test and is sent; only the empty string is refused, and it
            // returns false.
            if (token!= "")
            {
                try
                {
           
                    List<string> namesList = new List<string> 
                    { 
                        "token"
                    };
                    List<object> dataList = new List<object> 
                    { 
                        token
                    };
                    T2Exception error = null;
                    T2Operate.AsyncSendT2(314322,
                                "获取登录验证码",
                                namesList,
                                dataList,
                                callback,
                                ref error);
                    // True means only that the request was handed off with no error reported; the
                    // data arrives later through callback.
                    if (error == null)
                    {
                        return true;
                    }
                }
                catch(System.Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                }
            }
            return false;
        }

        /// <param name="goosMode">外围发行10,而网下发行20结果一样</param>
        /// <returns>是否查询成功</returns>
        public static bool SyncGetIPOInfo(string tradeAccount, string code, string goosMode = "")
        {
            // Starts true, so an empty or null result table still counts as success and leaves
            // GlobalData.IPOPrice as it was.
            bool result = true;
            if (UcfContext.T2.Connected)
            {
                IT2ESBMessage esbMsg = null;
                const int functionId = 305681;
                List<string> namesList = new List<string>
                                             {
                                                 "trade_user_id", "trade_account", "goods_code", "goods_mode"
                                             };
                List<object> valuesList = new List<object>
                                              {
                                                  GlobalData.UserId, tradeAccount, code, "10"
                                              };
                // Names and values are paired by index, so the two lists must keep the same length
                // and order; GetTradeInfoStr prints only a mismatch note otherwise.
                T2Helper.AddCMDInfo(functionId, "委托商品信息查询", namesList, valuesList);
                try
                {
                    esbMsg = UcfContext.T2.GetT2Esbmsg(functionId);
                    esbMsg.SystemNo = 2;
                    DataTable ret = null;
                    UcfContext.LogInfo(TradeHelper.GetTradeInfoStr(functionId, "QueryInfo", namesList, valuesList));
                    ret = UcfContext.T2.GetDataTable(esbMsg, namesList, valuesList);
                    if (ret != null && ret.Rows.Count > 0)
                    {
                        var gcode = "";
                        decimal gprice = 0;
                        // The old map is replaced, not merged, before any row is read. Add throws
                        // on a repeated goods_code; the handlers below turn that into false, and
                        // the map then holds only the rows before the repeat.
                        GlobalData.IPOPrice = new Dictionary<string, decimal>();
                        for (int i = 0; i < ret.Rows.Count; i++)
                        {
                            gcode = ret.Rows[i]["goods_code"].ToString();
                            gprice = System.Convert.ToDecimal(ret.Rows[i]["issue_price_t"]);
                            GlobalData.IPOPrice.Add(gcode, gprice);
                        }
                    }
                }
                catch (T2Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                    result = false;
                }
                catch (System.Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                    result = false;
                }
                finally
                {
                    // Runs on every path, including when GetT2Esbmsg threw and esbMsg is still
                    // null.
                    UcfContext.T2.ReleaseT2Esbmsg(esbMsg);
                }
            }
            else
            {
                result = false;
            }
            return result;
        }
        /// <summary> 同步验证码 </summary>
        public static string SynGetLoginCheckCode(string token)
        {
            // Unlike the asynchronous version, this one sends the token with pcClient appended, so
            // "abc" is sent as "abcpcClient".
            token += "pcClient";

            List<string> namesList = new List<string> 
                { 
                    "token"
                };
            List<object> dataList = new List<object> 
                { 
                    token
                };

            T2Exception error = null;

            DataTable retDataTable = null;
            // ErrorMsg doubles as the return value. It starts empty, SyncSendT2 may fill it
            // through ref, and it is overwritten with the first row's check_code when the table
            // has a row and that column.
            string ErrorMsg = "";
            retDataTable = T2Operate.SyncSendT2(314322,
                        "获取登录验证码",
                        namesList,
                        dataList,
                        ref error,
                        ref ErrorMsg);

            if (retDataTable != null && retDataTable.Rows.Count >= 1)
            {
                if (retDataTable.Columns.Contains("check_code"))
                {
                    ErrorMsg = retDataTable.Rows[0]["check_code"].ToString();
                }
            }
            return ErrorMsg;
        }
    }
}
