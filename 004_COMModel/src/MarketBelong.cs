namespace COM.Model
{
    /// <summary>
    /// Links a market code to its menu ID and plate name.
    /// </summary>
    public class MarketBelong
    {
        /// <summary>
        /// 版块名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///市场菜单Id
        /// </summary>
        public int MenuID { get; set; }

        /// <summary>
        /// 市场代码
        /// </summary>
        public string MarketCode { get; set; }

        /// <summary>
        /// 版块名称
        /// </summary>
        public string PlateName { get; set; }
    }
}
