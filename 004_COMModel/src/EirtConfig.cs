namespace COM.Model
{
    /// <summary>
    /// Mutable public statics rather than constants, so any of these defaults can be overwritten at
    /// run time and every reader sees the change.
    /// </summary>
    public static class EirtConfig
    {

        /// <summary>
        /// No initializer, so this stays null until assigned.
        /// </summary>
        public static string IsMC;

        /// <summary>
        /// Default captions and messages; they can be reassigned like the other fields.
        /// </summary>
        public static string MsgInfo = "提示";

        public static string MsgError = "警告";

        public static string T2ReturnNull = "返回值为null";

        public static string T2Disconnect = "网络连接中断";

        public static string NotSelect = "请选择一条记录！";

        /// <summary>
        /// Integer switches below use 0 for off, as the heartbeat comment spells out.
        /// </summary>
        public static int H5ServerInterval = 5;

		//H5 自由流通计数器（0：关闭心跳 1:开启心跳）
		public static int licenseFlag = 0;
        /// <summary>
        /// H5下行通知
        /// </summary>
        public static int HeartInterval = 10;
        /// <summary>
        /// 5挡
        /// </summary>
        public static int FivePostionCount = 5;
        /// <summary>
        /// H5 登录清空次数
        /// </summary>
        public static int LoginClearCount = 3;

        /// <summary>
        /// 批量申报时间间隔
        /// </summary>
        public static int BatchTimeSpan = 1000;

        /// <summary>
        /// 新版1.5版本，挂单追单是否显示
        /// </summary>
        public static bool ShowFollow = false;

        public static bool PickFlag = true;

        /// <summary>
        /// 是否加密
        /// </summary>
        public static bool IsEncrypt = false;

        /// <summary>
        /// 脱密显示
        /// </summary>
        public static string StrEncrypt = "***";

        /// <summary>
        /// 是否排序，true 代表排序，false代表非排序
        /// </summary>
        public static bool PushSort = false;

        /// <summary>
        /// 排序间隔，H5为10秒，org为8秒
        /// </summary>
        public static int SortSpan = 8;

        /// <summary>
        /// 点击申报价格 上/下-N分
        /// </summary>
        public static bool IsShowUpDown = false;

        /// <summary>
        /// 委托查询交易每页显示数量
        /// </summary>
        public static int PageSize = 50;
        /// <summary>
        /// （表格控件）交易报单查询 委托查询 成交查询 持仓查询界面最大查询数量
        /// </summary>
        public static int MaxQueryAmount = 1000;

        /// <summary>
        /// 是否启用板块数据
        /// </summary>
        public static bool UseBlock = false;

        /// <summary>
        /// T2接口是否获取合同名称  true 是  false 否
        /// </summary>
        public static bool GetT2Name = false;

        /// <summary>
        /// 在UpdateVM收到买报价，卖报价，最新价，涨跌额，涨跌幅，最小价差，成交总量，成交总额，涨停价，跌停价 11项之前，都把
        /// 所有行情标签显示--
        /// </summary>
        public static bool IsShowLeftMenu = true;

        /// <summary>
        /// 行情修改界面可以设置为黑色，默认颜色可以是黑色或者灰色
        /// </summary>
        public static bool IsShowBlackCap = false;

        /// <summary>
        /// 承诺页面url
        /// </summary>
        public static string chengNuoURL = "";

        /// <summary>
        /// 商城页面url
        /// </summary>
        public static string shangChengURL = "";

        /// <summary>
        /// 标记是否显示多个账户
        /// </summary>
        public static int IsShowManyAccount = 0;

        /// <summary>
        /// Same 0/1 integer switch convention as the fields around it.
        /// </summary>
        public static int IsShowOneKeyPick = 0;
        /// <summary>
        /// 是否提示“未阅读过承诺页面，不可撤单”提示
        /// </summary>
        public static int IsShowNoticeReadDialog = 0;

        /// <summary>
        /// Starts at the same value as FivePostionCount; the two are separate fields and can drift
        /// apart.
        /// </summary>
        public static int PutGear = 5;
    }
}
