namespace COM.TradeCore
{
    /// <summary>
    /// The goods code the trade pages are on, shared with the quote views.
    /// </summary>
    public class HWHandler
    {
        private static readonly HWHandler instance = new HWHandler();

        public static HWHandler Instance
        {
            get { return instance; }
        }

        public string StockCode { get; set; }
    }
}
