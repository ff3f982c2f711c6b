namespace COM.Model
{
    /// <summary>
    /// 交易账户关键字段定义
    /// </summary>
    public class TradeAccountModel
    {
        /// <summary>
        /// 市场Id
        /// </summary>
        public string MarketID { get; set; }
        /// <summary>
        /// 操作员ID
        /// </summary>
        public string UserID { get; set; }
        /// <summary>
        /// 交易账户
        /// </summary>
        public string TradeAccount { get; set; }      

       /// <summary>
       /// 账户属性（账户类别）
       /// </summary>
        public string Prop { get; set; }

       /// <summary>
       /// 账户属性名称
       /// </summary>
        public string SettlementAccount { get; set; }

        /// <summary>
        /// Bound lists and combo boxes show the trade account number; a null TradeAccount yields
        /// null.
        /// </summary>
        public override string ToString()
        {
            return TradeAccount;
        }
    }
}
