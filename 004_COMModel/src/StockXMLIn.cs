/*
 * Carries only a product code and a market type code, the same two identifying values that Stock
 * exposes under the same names.
 */
namespace COM.Model
{
    public class StockXMLIn
    {
        public string ProdCode { get; set; }

        public string HqTypeCode { get; set; }
    }
}
