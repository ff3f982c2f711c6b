using System;
using System.Collections.Generic;
using System.Data;

namespace COM.Model.TradeModel
{
    //发送和接收消息单元
    public class WinT2MessageModel
    {
        //人工发送接口连接字符串参数
        public List<string> SendMsg { get; set; }
        //发送的详细参数
        public List<object> SendMsgValue { get; set; }
        //收到的消息接口数据
        public DataTable AcceptMsg { get; set; }
        //发送时间
        public DateTime Date { get; set; }
        //调用功能号
        public int FunctionID { get; set; }
        //功能描述
        public string Description { get; set; }
    }
}
