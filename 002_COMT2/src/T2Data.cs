/*
 * Holds fixed values shared by client requests: exchange ID, business type, entrust way, a
 * per-query row count and a set of descriptive remark strings. T2FunctionID exposes function IDs
 * through static getters that read T2FuncPara on every access, so callers always get T2FuncPara's
 * current values and never a copy taken earlier.
 */
using TORREBEX.Communication;
using COM.XmlOperate;

namespace COM.T2
{
    /// <summary>
    /// Holds only static members and is never instantiated in the code shown.
    /// </summary>
    public class T2Data
    {
        /// <summary>
        /// Starts as null and is static and writable, so any code in the process can set it.
        /// </summary>
        public static string otcexchTypeStr = null;

        #region 业务常量
        /// <summary>
        /// These const values are compiled into each calling assembly, so changing one here needs
        /// those callers rebuilt.
        /// </summary>
        public const string ExchangeID = "0"; //交易所ID
        public const string BizType = "pcClient"; //客户的业务类型
        public const string OpEntrustWay = "7"; //委托方式
        /// <summary>
        /// Each Remark and Ramrk constant is a fixed description label in Chinese, one per kind of
        /// query or operation.
        /// </summary>
        public const string TransDescInfo = "调货信息描述查询";
        /// <summary>
        /// Static rather than const, so it can be changed at runtime and every later read sees the
        /// new value.
        /// </summary>
        public static int OnceQueryAmount = 500; //一次查询的数量 
        public const string RemarkCanUseBalance = "可用资金查询";
        public const string RemarkBuy = "普通委托";
        public const string RemarkBuyfs = "发售委托";
        public const string RemarkIntime = "即期委托";
        public const string RemarkQueryGoodInfo = "委托商品信息查询";
        public const string RemarkQueryInfo = "用户最大交易量查询";
        public const string RemarkFinanceEvaluate = "融资评估";
        public const string RemarkFinanceMatch = "融资匹配";
        public const string RemarkSaveFinanceOrder = "融资下单";
        /// <summary>
        /// Names are used exactly as spelled; Ramrk and Remark constants are separate identifiers.
        /// </summary>
        public const string RamrkApply = "申购操作";
        public const string RemarkCanApply = "市场查询";
        public const string RemarkCancel = "撤单操作";
        public const string RemarkQueryCancel = "撤单查询";
        public const string RamrkCancelApply = "申购撤单操作";
        public const string RemarkQueryCancelApply = "申购撤单查询";
        public const string RemarkSubmitRation = "确认增发配售操作";
        public const string RemarkRation = "增发配售查询";
        public const string RamrkDelivery = "交收操作";
        public const string RemarkHold = "持仓查询";
        public const string RemarkAsset = "资金查询";
        public const string RemarkTodayEntrust = "当日委托查询";
        public const string RemarkTodayDeal = "当日成交查询";
        public const string RemarkMarketingData = "营销管理数据查询";
        public const string RemarkReplacementRecord = "置换记录查询"; 
        public const string RemarkReplacementCode = "可置换代码查询"; 
        public const string RemarkReplacementAmount = "可置换数量查询";
        public const string RemarkHistoryEntrust = "历史委托查询";
        public const string RemarkHistoryDeal = "历史成交查询";
        public const string RemarkStatement = "日结单查询";
        public const string RemarkMatch = "商品配号查询";
        public const string RemarkLuck = "中签查询";
        public const string RemarkDeliveryQuery = "交收查询";
        public const string RemarkQueryFinance = "融资成交信息查询";
        public const string RemarkQueryReceipt = "仓单查询";
        public const string RemarkFinanceMatchCancel = "融资匹配取消";
        public const string RemarkWhreceiptToStockAmount = "根据仓单查询可份额化数量";
        #endregion 业务常量
    }
    
    /// <summary>
    /// Declared with no access modifier, so it is internal to this assembly. Each getter returns
    /// the matching T2FuncPara value at the time it is read.
    /// </summary>
    class T2FunctionID
    {
        /// <summary>
        /// 登录系统
        /// </summary>
        public static int Login { get { return T2FuncPara.Login; } }
        /// <summary>
        /// 退出系统
        /// </summary>
        public static int Exit { get { return T2FuncPara.Exit; } }
        /// <summary>
        /// 心跳查询
        /// </summary>
        public static int HeartBeat { get { return T2FuncPara.HeartBeat; } }
        /// <summary>
        /// 更新session
        /// </summary>
        public static int UpdateSession { get { return T2FuncPara.UpdateSession; } }
        /// <summary>
        /// 操作员列表查询
        /// </summary>
        public static int QueryOperatorList { get { return T2FuncPara.QueryOperatorList; } }
        /// <summary>
        /// 公告列表查询
        /// </summary>
        public static int GetNoticeInfoList { get { return T2FuncPara.GetNoticeInfoList; } }
        /// <summary>
        /// 公告信息查询
        /// </summary>
        public static int GetNoticeInfoByCode { get { return T2FuncPara.GetNoticeInfoByCode; } }

        /// <summary>
        /// 商品系统信息查询
        /// </summary>
        public static int GetGenInfoList { get { return T2FuncPara.GetGenInfoList; } }

        /// <summary>
        /// 市场系统信息查询
        /// </summary>
        public static int GetMarketInfo { get { return T2FuncPara.GetMarketInfo; } }
        /// <summary>
        /// 公告查询
        /// </summary>
        public static int GetNotice { get { return T2FuncPara.GetNotice; } }
        /// <summary>
        /// 修改公告
        /// </summary>
        public static int ModifyNotice { get { return T2FuncPara.ModifyNotice; } }
        /// <summary>
        /// 角色信息查询
        /// </summary>
        public static int GetBizRole { get { return T2FuncPara.GetBizRole; } }
        /// <summary>
        /// 交易日查询
        /// </summary>
        public static int GetTradeDate { get { return T2FuncPara.GetTradeDate; } }
    }
}
