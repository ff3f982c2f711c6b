namespace COM.Model
{
    /// <summary>
    /// The goods' category and market number, as the delisting orders name them.
    /// </summary>
    public partial class Stock
    {
        public int categoryCode { get; set; }

        public int market { get; set; }
    }
}
