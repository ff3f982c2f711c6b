/*
 * Sends one T2 request to the trading server, either in the background with a callback or waiting
 * for the answer. Both paths first pass the request to T2Helper.AddCMDInfo and the info log, then
 * check UcfContext.T2.Connected. They then take a message for the function id from GetT2Esbmsg,
 * send it with the names and values, and give the message back through ReleaseT2Esbmsg. The answer
 * table goes to T2Helper.ChangeCMDDateTable.
 */
using System;
using System.Collections.Generic;
using System.Data;

using TORREBEX.Communication;
using TORREBEX.WPF.Core;

namespace COM.T2
{
    /// <summary> T2请求的发送：记日志，记入消息监控，经 UcfContext.T2 发送，报告服务端错误 </summary>
    public class T2Operate
    {
        /// <summary> 异步发送，应答（出错时为 null）交给 callback；发送失败时 error 不为 null </summary>
        public static void AsyncSendT2(int functionId, string description, List<string> namesList, List<object> valuesList,
            OnReceivedDataTableDelegate callback, ref T2Exception error)
        {
            T2Helper.AddCMDInfo(functionId, description, namesList, valuesList);
            UcfContext.LogInfo(TradeHelper.GetTradeInfoStr(functionId, description, namesList, valuesList));
            // When not connected, the callback is never called; the caller learns of it only
            // through error.
            if (!UcfContext.T2.Connected)
            {
                error = new T2Exception(-1, "T2 not connected");
                UcfContext.LogError(error.ToString());
                return;
            }
            // The lambda cannot set error, since C# does not let a lambda capture a ref parameter,
            // so nothing is reported through error after this point.
            UcfContext.T2.AsyncGetDataTable(UcfContext.T2.GetT2Esbmsg(functionId), namesList, valuesList, (esbMsg, dataTable) =>
            {
                T2Helper.ChangeCMDDateTable(functionId, dataTable);
                UcfContext.T2.ReleaseT2Esbmsg(esbMsg);
                if (callback != null)
                {
                    callback(esbMsg, dataTable);
                }
            });
        }

        /// <summary> 同步发送，返回应答；出错时返回 null，error 与 errorMsg 为服务端的错误 </summary>
        public static DataTable SyncSendT2(int functionId, string description, List<string> namesList, List<object> valuesList,
            ref T2Exception error, ref string errorMsg)
        {
            T2Helper.AddCMDInfo(functionId, description, namesList, valuesList);
            UcfContext.LogInfo(TradeHelper.GetTradeInfoStr(functionId, description, namesList, valuesList));
            // Both stay null when the connection check or GetT2Esbmsg throws; finally then passes
            // null to ReleaseT2Esbmsg and null is returned.
            IT2ESBMessage esbMsg = null;
            DataTable dataTable = null;
            try
            {
                if (!UcfContext.T2.Connected)
                {
                    throw new T2Exception(-1, "T2 not connected");
                }
                esbMsg = UcfContext.T2.GetT2Esbmsg(functionId);
                dataTable = UcfContext.T2.GetDataTable(esbMsg, namesList, valuesList);
            }
            catch (T2Exception ex)
            {
                error = ex;
                errorMsg = ex.Message;
                UcfContext.LogError(ex.ToString());
            }
            catch (Exception ex)
            {
                error = new T2Exception(-1, ex.Message);
                errorMsg = ex.Message;
                UcfContext.LogError(ex.ToString());
            }
            finally
            {
                UcfContext.T2.ReleaseT2Esbmsg(esbMsg);
            }
            // On success, error and errorMsg are left as passed in, so callers start them as null
            // and test error afterwards.
            T2Helper.ChangeCMDDateTable(functionId, dataTable);
            return dataTable;
        }
    }
}
