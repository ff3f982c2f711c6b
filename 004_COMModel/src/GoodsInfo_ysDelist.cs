namespace COM.Model
{
    /// <summary>
    /// What the goods list of the trading server adds: quote type, exchange, delisting flag and
    /// trading price.
    /// </summary>
    public partial class GoodsInfo_ys
    {
        public string hqType { get; set; }

        public string exch_code { get; set; }

        public int delist_flag { get; set; }

        public decimal jybd_price { get; set; }
    }
}
