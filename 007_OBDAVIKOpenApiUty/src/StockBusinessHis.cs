/*
 * Json.NET data class for one record keyed like StockBusines, but with init_date and serial_no
 * added, occur_amount in place of business_amount, and no real_type or real_status. The amount and
 * balance fields are decimal here, so a reply that carries them as non-numeric text fails to
 * deserialize.
 */
using Newtonsoft.Json;

namespace OBDAVIK.OpenApiUty
{
    public class StockBusinessHis
    {
        /// <summary>
        /// Like the other int fields, this takes only whole numbers; text with separators cannot be
        /// read into it.
        /// </summary>
        [JsonProperty("init_date")]
        public int init_date { get; set; }

        [JsonProperty("serial_no")]
        public int serial_no { get; set; }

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

        [JsonProperty("business_price")]
        public decimal business_price { get; set; }

        [JsonProperty("business_time")]
        public int business_time { get; set; }

        [JsonProperty("entrust_no")]
        public int entrust_no { get; set; }

        [JsonProperty("occur_amount")]
        public decimal occur_amount { get; set; }

        [JsonProperty("business_balance")]
        public decimal business_balance { get; set; }

        [JsonProperty("position_str")]
        public string position_str { get; set; }

    }
}
