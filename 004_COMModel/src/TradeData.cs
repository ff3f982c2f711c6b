namespace COM.Model
{
    /// <summary>
    /// Steps of the order boxes and the time limit of a query, in seconds.
    /// </summary>
    public class TradeSet
    {
        public decimal PriceGap { get; set; } = 0.01m;
        public int VolumeGap { get; set; } = 1;
        public int QueryOverTime { get; set; } = 30;
    }

    /// <summary>
    /// Trade settings the order pages share.
    /// </summary>
    public static class TradeData
    {
        public static TradeSet cTradeSet = new TradeSet();
    }
}
