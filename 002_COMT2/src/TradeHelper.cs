/*
 * Static helpers for the trading screens: a divisibility test, two builders of log text that list
 * a call's parameter names and values, a picker of a format specifier matching a price's decimals,
 * and a batch routine that places or revokes orders. The batch routine asks the user to confirm
 * unless the mode is processEntrust. It then calls the supplied ITradeEntrust once per record and
 * asks whether to go on after each failure. For several records it also calls a refresh method and
 * shows a summary. It returns concatenated order numbers for placed orders and an empty string for
 * revokes.
 */
using System.Windows;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Collections.ObjectModel;

using COM.Interface;
using COM.Model;

using TORREBEX.WPF.Controls;
using System.Threading.Tasks;

namespace COM.T2
{
    public class TradeHelper
    {
        /// <summary>
        /// 判定是否整除
        /// </summary>
        /// <param name="source">分子</param>
        /// <param name="target">分母</param>
        /// <returns>是否整除</returns>
        public static bool IsTimes(int source, int target)
        {
            // A zero divisor returns false before the modulo, which would otherwise throw
            // DivideByZeroException. For example, 300 and 100 give true, 250 and 100 give false
            // (remainder 50), and 0 and 100 give true.
            if (target == 0)
            {
                return false;
            }
            if (source % target == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary> 生成交易信息字符串，仅为日志显示 </summary>
        public static string GetTradeInfoStr(int funcID, string funcName, IList<string> listPara, IList<object> listValue)
        {
            StringBuilder sb = new StringBuilder();
            // The output is a header line, a line of names and a line of values, each item
            // followed by '|'. Names trade_account and goods_code with values A1 and 600 give
            // "trade_account|goods_code|" and then "A1|600|"; a null value appends nothing, giving
            // "||".
            sb.Append(string.Format("FuncID[{0}],FuncName[{1}]:", funcID, funcName));
            sb.AppendLine();
            if (listPara.Count != listValue.Count)
            {
                sb.Append("Para Length not equal value length");
                return sb.ToString();
            }
            foreach (string t in listPara)
            {
                sb.Append(t);
                sb.Append('|');
            }
            sb.AppendLine();
            foreach (object t in listValue)
            {
                sb.Append(t);
                sb.Append('|');
            }
            return sb.ToString();
        }

        /// <summary> 生成交易信息字符串，仅为日志显示 </summary>
        public static string GetTradeInfoStr(int funcID, string funcName, IList listPara, object[] listValue)
        {
            StringBuilder sb = new StringBuilder();
            // Unlike the IList<string> overload, this one checks the lengths before writing the
            // header, so a mismatch yields the note alone, without the function ID or name.
            if (listPara.Count != listValue.Length)
            {
                sb.Append("Para Length not equal value length");
                return sb.ToString();
            }
            sb.Append(string.Format("FuncID[{0}],FuncName[{1}]:", funcID, funcName));
            sb.AppendLine();
            foreach (object t in listPara)
            {
                sb.Append(t);
                sb.Append('|');
            }
            sb.AppendLine();
            for (int i = 0; i < listValue.Length; i++)
            {
                sb.Append(listValue[i]);
                sb.Append('|');
            }
            return sb.ToString();
        }


        /// <summary>
        /// 金额显示格式化【按照金额保留样式显示，最多显示4位小数】
        /// </summary>
        /// <param name="price">金额</param>
        /// <returns>金额显示格式化</returns>
        public static string FormatDecimalDigits(decimal price)
        {
            // Returns a format specifier for ToString, not formatted text; F2 is the fallback for
            // exceptions and for unusual lengths.
            string retValue = "F2";
            try
            {
                string priceStr = price.ToString().Trim();
                string priceEnd = "";
                if (priceStr.Contains("."))
                {
                    priceEnd = priceStr.Substring(priceStr.IndexOf(".") + 1);
                }
                else
                {
                    return "F0";
                }
                int len = 0;
                len = priceEnd.Length;
                // decimal keeps trailing zeros, so the value's scale decides, not its size. 12.5m
                // gives F1, 12.50m gives F2, 3m gives F0, 1.2345m gives F4, and 1.23456m has five
                // decimals and falls to the default F2.
                switch (len)
                {
                    case 1:
                        retValue = "F1";
                        break;
                    case 2:
                        retValue = "F2";
                        break;
                    case 3:
                        retValue = "F3";
                        break;
                    case 4:
                        retValue = "F4";
                        break;
                    default:
                        retValue = "F2";
                        break;
                }
                return retValue;
            }
            catch (System.Exception)
            {
                return retValue;
            }
        }

        /// <summary>
        /// 执行撤单操作，可撤多笔记录【批量撤单】
        /// </summary>
        /// <param name="entrustInfo">可撤的委托列表</param>
        /// <param name="entrustMode">撤销方式</param>
        public static string doRevokeEntrust(ObservableCollection<EntrustInfoModel> entrustInfo, GlobalData.EntrustMode entrustMode, ITradeEntrust doEntrust)
        {
            string entrustResult = "";
            if (entrustInfo == null || entrustInfo.Count == 0)
            {
                return entrustResult;
            }

            int successCount = 0;
            int failCount = 0;

            bool isSuccess = false;

            // The prompt defaults to the revoke wording; only Common switches to the order
            // wording, so processEntrust keeps the revoke text.
            string mainMsg = "你确定要撤销吗？";
            if (entrustMode == GlobalData.EntrustMode.Common)
            {
                mainMsg = "你确定要下单吗？";
            }
            else if (entrustMode == GlobalData.EntrustMode.revokeEntrust)
            {
                mainMsg = "你确定要撤销吗？";
            }
            var retMsg = "";
            if (entrustInfo.Count <= 1)
            {
                var buySell = "";
                // Past the empty check, this branch means exactly one record. Direction "1" shows
                // as buy and "2" as sell; any other value leaves it blank.
                if (entrustInfo[0].EntrustDirection == "1")
                {
                    buySell = "买";
                }
                else if (entrustInfo[0].EntrustDirection == "2")
                {
                    buySell = "卖";
                }
                // The quantity shown is the unfilled part: EntrustAmount 1000 with BusinessAmount
                // 300 shows 700.
                var num = entrustInfo[0].EntrustAmount - entrustInfo[0].BusinessAmount;

                retMsg = "配货账号：" + entrustInfo[0].TradeAccount
                    + "\n\n商品代码：" + entrustInfo[0].ProdCode
                    + "\n\n商品名称：" + entrustInfo[0].ProdName
                    + "\n\n商品买/卖：" + buySell
                    + "\n\n下单价格：" + entrustInfo[0].EntrustPrice + "元" + "\n\n下单数量：" + num + "\n\n" + mainMsg;

            }
            else
            {
                retMsg = "有" + entrustInfo.Count + "笔委托待下达，" + mainMsg;
            }

            MessageBoxResult msgResult = MessageBoxResult.None;
            // processEntrust skips the confirmation and goes on as if OK had been chosen; every
            // other mode waits for the user.
            if (entrustMode == GlobalData.EntrustMode.processEntrust)
            {
                msgResult = MessageBoxResult.OK;
            }
            else
            {
                msgResult = HsMessageBox.Show(retMsg, "撤销确认", MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.OK, true);
            }
            // Cancel returns empty at once. A result that is neither Cancel nor OK skips both
            // branches and ends at the last return, also empty.
            if (msgResult == MessageBoxResult.Cancel)
            {
                return entrustResult;
            }
            else if (msgResult == MessageBoxResult.OK)
            {
                if (doEntrust == null)
                {
                    return entrustResult;
                }
                try
                {

                    if (entrustMode == GlobalData.EntrustMode.Common || entrustMode == GlobalData.EntrustMode.processEntrust)
                    {
                        //如果是普通下单方式
                        if (entrustInfo.Count == 1)
                        {

                            string errorMsg = "";
                            isSuccess = doEntrust.DoEntrust(entrustInfo[0], true, out errorMsg);

                            // On success the result is EntrustPreNo when it is set and otherwise
                            // "1"; on failure it stays empty. No refresh or summary follows for a
                            // single record.
                            if (isSuccess)
                            {
                                if (entrustInfo[0].EntrustPreNo == "")
                                {
                                    entrustResult += entrustInfo[0].EntrustNo;
                                    entrustResult = "1";
                                }
                                else
                                {
                                    entrustResult += entrustInfo[0].EntrustPreNo;
                                }
                            }

                            return entrustResult;
                        }
                        else if (entrustInfo.Count > 1)
                        {
                            // Records are sent one by one in list order. Each success appends its
                            // EntrustPreNo, or its EntrustNo when that is empty, with no
                            // separator, so successes numbered 101 and 102 give "101102".
                            foreach (var info in entrustInfo)
                            {
                                string errorMsg = "";
                                isSuccess = doEntrust.DoEntrust(info,
                                    false, out errorMsg);
                                if (isSuccess)
                                {
                                    successCount++;
                                    if (info.EntrustPreNo == "")
                                    {
                                        entrustResult += info.EntrustNo;
                                    }
                                    else
                                    {
                                        entrustResult += info.EntrustPreNo;
                                    }
                                }
                                else if (!isSuccess)
                                {
                                    failCount++;

                                    // Each failure shows the error text and asks Yes or No. No
                                    // stops the loop, and the later records are neither sent nor
                                    // counted in either total.
                                    var returnVal = HsMessageBox.Show(
                                            "委托失败" + "【" + errorMsg + "】" + "，是否继续下单？",
                                            "下单确认", MessageBoxButton.YesNo);

                                    if (returnVal == MessageBoxResult.No)
                                    {
                                        break;
                                    }
                                }
                            }
                            // The refresh and summary run however the loop ended: 3 successes,
                            // then 1 failure answered with No, reports 3 and 1.
                            doEntrust.entrustRefresh();
                            Application.Current.Dispatcher.Invoke(new System.Action(delegate
                            {
                                HsMessageBox.Show(Application.Current.MainWindow,
                                    "下单完成，成功" + successCount + "笔，失败" + failCount + "笔");
                            }));
                            return entrustResult;
                        }
                    }
                    else if (entrustMode == GlobalData.EntrustMode.revokeEntrust)
                    {

                        if (entrustInfo.Count == 1)
                        {
                            // A single revoke ignores the returned bool and yields the empty
                            // string whatever the outcome.
                            doEntrust.DoRevokeEntrust(entrustInfo[0], true);
                            return entrustResult;
                        }
                        else if (entrustInfo.Count > 1)
                        {
                            // Several revokes start a Task whose body marshals the whole loop back
                            // onto the UI dispatcher, because the loop shows dialogs. The method
                            // returns at once without waiting, so the result is empty, and
                            // outcomes surface only through the dialogs and revokeRefresh.
                            var task = Task.Factory.StartNew(() =>
                                {
                                    Application.Current.Dispatcher.Invoke(new System.Action(delegate
                                    {
                                        foreach (var info in entrustInfo)
                                        {
                                            isSuccess = doEntrust.DoRevokeEntrust(info,
                                                false);
                                            if (isSuccess)
                                            {
                                                successCount++;
                                            }
                                            else if (!isSuccess)
                                            {
                                                var returnVal = HsMessageBox.Show(
                                                    "委托编号：" + info.EntrustNo + "\n\n" + "撤销失败，是否继续撤单？",
                                                        "撤销确认", MessageBoxButton.YesNo);
                                                if (returnVal == MessageBoxResult.No)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }));
                                }).ContinueWith(t =>
                                                {
                                                    // ContinueWith runs after the task has finished, so
                                                    // the refresh and the completion message follow the
                                                    // whole revoke loop.
                                                    doEntrust.revokeRefresh();
                                                    Application.Current.Dispatcher.Invoke(new System.Action(delegate
                                                    {
                                                        HsMessageBox.Show(
                                                            Application.Current.MainWindow,
                                                            "撤销完成");
                                                    }));
                                                });
                        }
                        return entrustResult;
                    }
                }
                catch (System.Exception ex)
                {
                    // This handler catches exceptions thrown while the method is still running,
                    // such as from DoEntrust or the dialogs, shows them and returns empty. The
                    // revoke loop on the task runs after this try has been left.
                    HsMessageBox.Show("操作失败【" + ex.Message + "】", "撤销确认", MessageBoxButton.OK);
                    return entrustResult;
                }
                finally
                {

                }
                // Reached only after OK for a mode other than Common, processEntrust or
                // revokeEntrust.
                return entrustResult;
            }
            return entrustResult;
        }
    }
}
