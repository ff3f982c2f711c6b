namespace COM.XmlOperate
{
    /// <summary>
    /// Business types: the Trade names of DisplayAllTrade.xml, the order query of the delist
    /// screen, and the menu ids of the two trade modes TradeSettings.SetTradeMode tells apart.
    /// </summary>
    public enum enumBizType
    {
        //挂牌
        Hang,
        //现货
        SpotSale,
        //摘牌当日委托查询
        q_T2DelisTodayOrders,
        //现货交易菜单
        MENUID_TRADE_SPOT_SALE = 11112,
        //循环交易菜单
        MENUID_TRADE_ROTATION_TRADE = 11113
    }

    /// <summary>
    /// One display text: its Apply key and its Content.
    /// </summary>
    public class DisplayModel
    {
        public string Apply { get; set; }
        public string Content { get; set; }
    }
}
