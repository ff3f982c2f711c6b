namespace COM.Model
{
    /// <summary>
    /// 操作员账户
    /// </summary>
    public class OperatorModel
    {
        /// <summary>
        /// 操作员账户
        /// </summary>
        public string Account { get; set; }

        /// <summary>
        /// 操作员密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 资金账户
        /// </summary>
        public string FundAccount { get; set; }

        /// <summary>
        /// 所有者名称
        /// </summary>
        public string HolderName { get; set; }

        /// <summary>
        /// 场外账户
        /// </summary>
        public string OtcAccount { get; set; }
    }
}
