/*
 * Json.NET data class for one record whose JSON keys match these properties through JsonProperty,
 * so renaming a C# property leaves the wire key unchanged. Prices and balances are decimal to keep
 * exact decimal values, times and the entrust and business numbers are int, and amounts and codes
 * are strings kept as sent.
 */
using Newtonsoft.Json;

namespace OBDAVIK.OpenApiUty
{
    public class StockBusines
    {
        [JsonProperty("exchange_type")]
        public string exchange_type { get; set; }

        [JsonProperty("stock_account")]
        public string stock_account { get; set; }

        [JsonProperty("stock_code")]
        public string stock_code { get; set; }

        [JsonProperty("entrust_bs")]
        public string entrust_bs { get; set; }

        [JsonProperty("business_price")]
        public decimal business_price { get; set; }

        [JsonProperty("business_amount")]
        public string business_amount { get; set; }

        /// <summary>
        /// A JSON number outside the Int32 range, here or in the other int fields, makes
        /// deserialization throw.
        /// </summary>
        [JsonProperty("business_time")]
        public int business_time { get; set; }

        [JsonProperty("real_type")]
        public string real_type { get; set; }

        [JsonProperty("real_status")]
        public string real_status { get; set; }

        [JsonProperty("entrust_no")]
        public int entrust_no { get; set; }

        [JsonProperty("business_balance")]
        public decimal business_balance { get; set; }

        [JsonProperty("stock_name")]
        public string stock_name { get; set; }

        [JsonProperty("business_no")]
        public int business_no { get; set; }

        [JsonProperty("position_str")]
        public string position_str { get; set; }
    }
}
