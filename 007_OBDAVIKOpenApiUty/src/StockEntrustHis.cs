/*
 * Json.NET data class for one entrust record with the same keys as StockEntrust, minus
 * entrust_prop and withdraw_flag. Here entrust_amount and business_amount are decimal, so they can
 * be summed or compared directly, and the dates, times and numbers are int.
 */
using Newtonsoft.Json;

namespace OBDAVIK.OpenApiUty
{
    public class StockEntrustHis
    {
        [JsonProperty("entrust_no")]
        public int entrust_no { get; set; }

        [JsonProperty("exchange_type")]
        public string exchange_type { get; set; }

        [JsonProperty("stock_account")]
        public string stock_account { get; set; }

        [JsonProperty("stock_code")]
        public string stock_code { get; set; }

        [JsonProperty("stock_name")]
        public string stock_name { get; set; }

        [JsonProperty("entrust_bs")]
        public string entrust_bs { get; set; }

        [JsonProperty("entrust_price")]
        public decimal entrust_price { get; set; }

        /// <summary>
        /// Json.NET reads a JSON number or numeric string into decimal; a JSON null makes it throw,
        /// because the property is not nullable.
        /// </summary>
        [JsonProperty("entrust_amount")]
        public decimal entrust_amount { get; set; }

        [JsonProperty("business_amount")]
        public decimal business_amount { get; set; }

        [JsonProperty("report_no")]
        public int report_no { get; set; }

        [JsonProperty("entrust_date")]
        public int entrust_date { get; set; }

        [JsonProperty("entrust_time")]
        public int entrust_time { get; set; }

        [JsonProperty("report_time")]
        public int report_time { get; set; }

        [JsonProperty("entrust_type")]
        public string entrust_type { get; set; }

        [JsonProperty("entrust_status")]
        public string entrust_status { get; set; }

        [JsonProperty("position_str")]
        public string position_str { get; set; }

    }
}
