namespace COM.Model
{
    /// <summary>
    /// 客户资金账户状态信息
    /// </summary>
    public class StateInfo
    {
        /// <summary>
        /// 记录编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 市场编码
        /// </summary>
        public string MarketId { get; set; }

        /// <summary>
        /// 交易日期
        /// </summary>
        public string TransDate { get; set; }

        /// <summary>
        /// 月份（前端处理yyyyMM）
        /// </summary>
        public string Month { get; set; }

        /// <summary>
        /// 确认时间
        /// </summary>
        public string ConfirmTime { get; set; }

        /// <summary>
        /// 交割账户
        /// </summary>
        public string SettlementAccount { get; set; }

        /// <summary>
        /// 资金账户
        /// </summary>
        public string FundAccount { get; set; }

        /// <summary>
        /// 客户姓名
        /// </summary>
        public string ClientName { get; set; }

        /// <summary>
        /// 柜员号
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// 操作人员（一般为柜员）
        /// </summary>
        public string Operator { get; set; }

        /// <summary>
        /// 冻结内容
        /// </summary>
        public string Content { get; set; }
        /// <summary>
        /// IP地址
        /// </summary>
        public string IPAddress { get; set; }

        /// <summary>
        /// 确认人ID
        /// </summary>
        public string ConfirmUserId { get; set; }

        /// <summary>
        /// 确认人账号
        /// </summary>
        public string ConfirmUserAccount { get; set; }
    }
}
