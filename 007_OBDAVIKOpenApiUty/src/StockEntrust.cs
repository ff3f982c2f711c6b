/*
 * Json.NET data class for one entrust record whose JSON keys match these properties through
 * JsonProperty. entrust_price is decimal; the dates, times, and entrust and report numbers are
 * int; both amounts and every flag and status code are strings kept as sent. Renaming a C#
 * property is harmless while its attribute stays, because the attribute fixes the JSON key.
 */
using Newtonsoft.Json;

namespace OBDAVIK.OpenApiUty
{
    public class StockEntrust
    {
        [JsonProperty("entrust_no")]
        public int entrust_no { get; set; }

        [JsonProperty("exchange_type")]
        public string exchange_type { get; set; }

        [JsonProperty("stock_account")]
        public string stock_account { get; set; }

        [JsonProperty("stock_code")]
        public string stock_code { get; set; }

        [JsonProperty("entrust_bs")]
        public string entrust_bs { get; set; }

        [JsonProperty("entrust_price")]
        public decimal entrust_price { get; set; }

        /// <summary>
        /// entrust_amount and business_amount stay strings here, while StockEntrustHis reads the
        /// same keys as decimal, so these values must be converted before any arithmetic.
        /// </summary>
        [JsonProperty("entrust_amount")]
        public string entrust_amount { get; set; }

        [JsonProperty("business_amount")]
        public string business_amount { get; set; }

        [JsonProperty("report_no")]
        public int report_no { get; set; }

        [JsonProperty("report_time")]
        public int report_time { get; set; }

        [JsonProperty("entrust_type")]
        public string entrust_type { get; set; }

        [JsonProperty("entrust_status")]
        public string entrust_status { get; set; }

        [JsonProperty("entrust_time")]
        public int entrust_time { get; set; }

        [JsonProperty("entrust_date")]
        public int entrust_date { get; set; }

        [JsonProperty("entrust_prop")]
        public string entrust_prop { get; set; }

        [JsonProperty("stock_name")]
        public string stock_name { get; set; }

        [JsonProperty("withdraw_flag")]
        public string withdraw_flag { get; set; }

        [JsonProperty("position_str")]
        public string position_str { get; set; }

    }
}
