/*
 * Records each outgoing command as a message model for the message window and keeps it in a
 * pending list. When a reply comes in, ChangeCMDDateTable attaches the reply table to the oldest
 * pending entry with the same function ID and drops that entry from the list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TORREBEX.Communication;
using TORREBEX.WPF.Core;
using COM.Model;
using COM.Interface;

namespace COM.T2
{
    public class T2Helper
    {
        static object lockObj = new object();
        /// <summary>
        /// Created on first use and shared by every caller.
        /// </summary>
        static List<COM.Model.TradeModel.WinT2MessageModel> lstT2CMD = null;

        //添加收发消息 模型
        public static void AddCMDInfo(int functionId, string descripe, List<string> funcPara, List<object> funcValue)
        {  
            // When the view model refuses, nothing is recorded, so a later reply with that
            // function ID finds no entry.
            if (WinT2MessageViewModel.CanAddModel())
	        {
                COM.Model.TradeModel.WinT2MessageModel msg = new COM.Model.TradeModel.WinT2MessageModel()
                {
                    FunctionID = functionId, Description = descripe, SendMsg = funcPara, SendMsgValue = funcValue, Date = DateTime.Now
                };
                // Made under lockObj, as ChangeCMDDateTable removes under it.
                lock (lockObj)
                {
                    if (lstT2CMD == null)
                    {
                        lstT2CMD = new List<COM.Model.TradeModel.WinT2MessageModel>();
                    }
                    lstT2CMD.Add(msg);
                }
                WinT2MessageViewModel.GetInstance(null).AddModel(msg);
	        }
        }
        //更新回复结果到 模型
        public static void ChangeCMDDateTable(int functionID, DataTable dt)
        {
            if (lstT2CMD != null)
            {
                lock (lockObj)
                {
                    // Matches the earliest pending entry; with two pending commands of ID 5, the
                    // first reply goes to the older one.
                    COM.Model.TradeModel.WinT2MessageModel msg = lstT2CMD.FirstOrDefault(a => a.FunctionID == functionID);
                    if (msg != null)
                    {
                        msg.AcceptMsg = dt;
                        lstT2CMD.Remove(msg);
                    }
                }
            }
        }
    }
}
