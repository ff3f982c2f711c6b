/*
 * Wraps three remote API clients behind static methods that read account positions, quotes,
 * orders, trades, balances, symbol lookups and company news, and that place or cancel orders. A
 * static constructor builds the clients once from app settings and fetches their tokens. Most
 * methods then follow one path: call a client, treat a non-200 status or any occurrence of
 * "error_no" in the raw body as failure, log it and return an empty or sentinel value. Otherwise
 * they parse the body with Json.NET and map its data node into the plain classes declared below.
 * The three client fields are the only shared state, so the methods need no call order beyond type
 * initialization.
 */
using OBDAVIK.OpenApiUty.Client;
using OBDAVIK.OpenApiUty.Configuration;
using OBDAVIK.OpenApiUty.Http;
using OBDAVIK.OpenApiUty.Type;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace OBDAVIK.OpenApiUty
{
    /// <summary>
    /// Every member is static, so the three clients are shared by all callers in the process.
    /// Failures reach callers in three ways: an empty result, a sentinel value, or an exception.
    /// Which one a caller gets depends on the method.
    /// </summary>
    public static class StockHelper
    {
        /// <summary>
        /// Client for account and order calls: positions, buyable quantity, order entry and
        /// withdrawal, and order, trade, history and balance queries.
        /// </summary>
        private static readonly SECUApi _secuApi;
        /// <summary>
        /// Client for the quote calls Real and Wizard; it is also handed to the INFOApi
        /// constructor.
        /// </summary>
        private static readonly QUOTEApi _quoteApi;
        /// <summary>
        /// Client for the three company news calls.
        /// </summary>
        private static readonly INFOApi _infoApi;

        /// <summary>
        /// Runs once, before the first use of any member. The SECUApi client is built and given its
        /// token, then the QUOTEApi client, then the INFOApi client. If any step throws, the
        /// exception is printed and every field not yet assigned stays null, so later calls through
        /// that field throw NullReferenceException. All three clients share the same key, secret,
        /// grant type, scope and redirect. SECUApi uses its own domain, while QUOTEApi and INFOApi
        /// share quoteDomain.
        /// </summary>
        static StockHelper()
        {
            try
            {
                // Addresses, key and secret come from the host program's app settings; the values
                // written here are the defaults.
                var secuDomain = Setting("OpenApi.SecuDomain", "http://203.0.113.10/");
                var tokenDomain = Setting("OpenApi.TokenDomain", "http://203.0.113.20");
                var quoteDomain = Setting("OpenApi.QuoteDomain", "https://open.hs.net");
                var key = Setting("OpenApi.Key", "<client-id>");
                var secret = Setting("OpenApi.Secret", "<client-secret>");
                _secuApi = new SECUApi(new RequestFactory(), new ClientConfiguration(secuDomain, key, secret, GrantType.ClientCredentials, "iuc,ta,info,trade,epay,trade_entrust", "http://127.0.0.1/"));

                // The token is fetched right after construction so that the first query already
                // carries it. QUOTEApi fetches its own token from a different page on the same
                // token domain.
                _secuApi.GetToken(tokenDomain, "auth_secu.html");
                _quoteApi = new QUOTEApi(new RequestFactory(), new ClientConfiguration(quoteDomain, key, secret, GrantType.ClientCredentials, "iuc,ta,info,trade,epay,trade_entrust", "http://127.0.0.1/"));

                _quoteApi.GetToken(tokenDomain, "auth_quote.html");
                // GetToken is not called on this client; it receives _quoteApi as its last
                // constructor argument.
                _infoApi = new INFOApi(new RequestFactory(), new ClientConfiguration(quoteDomain, key, secret, GrantType.ClientCredentials, "iuc,ta,info,trade,epay,trade_entrust", "http://127.0.0.1/"), _quoteApi);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// AppSettings yields null for a key that is absent, and ?? then supplies the default.
        /// </summary>
        private static string Setting(string name, string defaultValue)
        {
            return System.Configuration.ConfigurationManager.AppSettings[name] ?? defaultValue;
        }

        /// <summary>
        /// Returns an empty list on failure. Because the error test is a substring search of the
        /// raw body, a position whose field value happened to contain "error_no" would also be
        /// treated as failure. Parse or deserialization errors are not caught here and reach the
        /// caller.
        /// </summary>
        public static List<StockPosition> GetStockPosition(string stockCode)
        {
            var listStockPosition = new List<StockPosition>();
            var response = _secuApi.StockpositionQry("", "", stockCode, "", 9999);
            if (response.Status != HttpStatusCode.OK || response.Content.Contains("error_no"))
            {
                Log(response);
                return listStockPosition;
            }
            // Each element of the data array becomes a StockPosition, matched by property name.
            var data = JObject.Parse(response.Content);
            listStockPosition =
                    JsonConvert.DeserializeObject<List<StockPosition>>(data["data"].ToString());
            return listStockPosition;
        }

        /// <summary>
        /// Writes the status and the full response body to the console. It is the only failure
        /// report in the class, and it is public so callers can use it too.
        /// </summary>
        public static void Log(IResponse resp)
        {
            Console.WriteLine("Get Error Response : {0} {1}", resp.Status, resp.Content);
        }

        /// <summary>
        /// The response's snapshot holds a fields array of names and, under the stock code, a
        /// values array in the same order. Each property is filled by finding its name's index in
        /// fields and reading the value at that index. For example, with fields
        /// ["prod_name","last_px"] and values ["X","10.5"], last_px has index 1 and yields "10.5".
        /// An error reply gives an empty StockReal. Any exception gives null, including a name
        /// missing from fields, where FindIndex returns -1 and the indexer throws.
        /// </summary>
        public static StockReal GetStockReal(string stockCode)
        {
            try
            {
                var stockReal = new StockReal();
                // The concatenation produces one comma-separated list, "prod_name,bid_grp,...".
                // Its order does not matter for the mapping below, which relies only on the fields
                // array in the response.
                var response = _quoteApi.Real(stockCode,
                 "prod_name"
+ "," + "bid_grp"
+ "," + "offer_grp"
+ "," + "open_px"
+ "," + "high_px"
+ "," + "low_px"
+ "," + "last_px"
+ "," + "preclose_px"
+ "," + "business_balance"
+ "," + "business_amount"
+ "," + "w52_low_px"
+ "," + "w52_high_px"
+ "," + "px_change"
+ "," + "px_change_rate"
+ "," + "amount"
+ "," + "entrust_diff"
+ "," + "prev_amount"
+ "," + "settlement"
+ "," + "prev_settlement"
+ "," + "market_value"
+ "," + "dyn_pb_rate"
+ "," + "pe_rate"
+ "," + "entrust_rate"
+ "," + "turnover_ratio"
+ "," + "vol_ratio"
+ "," + "amplitude"
+ "," + "current_amount"
+ "," + "money_type"
+ "," + "trade_status"
+ "," + "chi_spelling_grp"
+ "," + "hq_type_code"
+ "," + "ipo_price"
+ "," + "issue_date"
+ "," + "up_px"
+ "," + "down_px"
+ "," + "business_amount_in"
+ "," + "business_amount_out"
+ "," + "eps"
+ "," + "bps");
                if (response.Status != HttpStatusCode.OK || response.Content.Contains("error_no"))
                {
                    Log(response);
                    return stockReal;
                }
                var data = JObject.Parse(response.Content);
                // ToList turns the JSON arrays into lists so that FindIndex and positional
                // indexing can be used.
                var fields = data["data"]["snapshot"]["fields"].ToList();
                // If the snapshot has no key equal to stockCode, this lookup throws and the method
                // returns null.
                var goodsInfoArray = data["data"]["snapshot"][stockCode].ToList();
                // Each lookup scans fields linearly. A value that is a JSON array or object comes
                // out as its JSON text through ToString.
                stockReal.data_timestamp =
                    goodsInfoArray[fields.FindIndex(token => token.ToString() == "data_timestamp")].ToString();
                stockReal.shares_per_hand =
                    goodsInfoArray[fields.FindIndex(token => token.ToString() == "shares_per_hand")].ToString();
                stockReal.prod_name = goodsInfoArray[fields.FindIndex(token => token.ToString() == "prod_name")].ToString();
                stockReal.bid_grp = goodsInfoArray[fields.FindIndex(token => token.ToString() == "bid_grp")].ToString();
                stockReal.offer_grp = goodsInfoArray[fields.FindIndex(token => token.ToString() == "offer_grp")].ToString();
                stockReal.open_px = goodsInfoArray[fields.FindIndex(token => token.ToString() == "open_px")].ToString();
                stockReal.high_px = goodsInfoArray[fields.FindIndex(token => token.ToString() == "high_px")].ToString();
                stockReal.low_px = goodsInfoArray[fields.FindIndex(token => token.ToString() == "low_px")].ToString();
                stockReal.last_px = goodsInfoArray[fields.FindIndex(token => token.ToString() == "last_px")].ToString();
                stockReal.preclose_px = goodsInfoArray[fields.FindIndex(token => token.ToString() == "preclose_px")].ToString();
                stockReal.business_balance =
                    goodsInfoArray[fields.FindIndex(token => token.ToString() == "business_balance")].ToString();
                stockReal.business_amount =
                    goodsInfoArray[fields.FindIndex(token => token.ToString() == "business_amount")].ToString();
                stockReal.w52_low_px = goodsInfoArray[fields.FindIndex(token => token.ToString() == "w52_low_px")].ToString();
                stockReal.w52_high_px = goodsInfoArray[fields.FindIndex(token => token.ToString() == "w52_high_px")].ToString();
                stockReal.px_change = goodsInfoArray[fields.FindIndex(token => token.ToString() == "px_change")].ToString();
                stockReal.px_change_rate = goodsInfoArray[fields.FindIndex(token => token.ToString() == "px_change_rate")].ToString();
                stockReal.amount = goodsInfoArray[fields.FindIndex(token => token.ToString() == "amount")].ToString();
                stockReal.entrust_diff = goodsInfoArray[fields.FindIndex(token => token.ToString() == "entrust_diff")].ToString();
                stockReal.prev_amount = goodsInfoArray[fields.FindIndex(token => token.ToString() == "prev_amount")].ToString();
                stockReal.settlement = goodsInfoArray[fields.FindIndex(token => token.ToString() == "settlement")].ToString();
                stockReal.prev_settlement =
                    goodsInfoArray[fields.FindIndex(token => token.ToString() == "prev_settlement")].ToString();
                stockReal.market_value = goodsInfoArray[fields.FindIndex(token => token.ToString() == "market_value")].ToString();
                stockReal.dyn_pb_rate = goodsInfoArray[fields.FindIndex(token => token.ToString() == "dyn_pb_rate")].ToString();
                stockReal.pe_rate = goodsInfoArray[fields.FindIndex(token => token.ToString() == "pe_rate")].ToString();
                stockReal.entrust_rate = goodsInfoArray[fields.FindIndex(token => token.ToString() == "entrust_rate")].ToString();
                stockReal.turnover_ratio = goodsInfoArray[fields.FindIndex(token => token.ToString() == "turnover_ratio")].ToString();
                stockReal.vol_ratio = goodsInfoArray[fields.FindIndex(token => token.ToString() == "vol_ratio")].ToString();
                stockReal.amplitude = goodsInfoArray[fields.FindIndex(token => token.ToString() == "amplitude")].ToString();
                stockReal.current_amount =
                    goodsInfoArray[fields.FindIndex(token => token.ToString() == "current_amount")].ToString();
                stockReal.money_type = goodsInfoArray[fields.FindIndex(token => token.ToString() == "money_type")].ToString();
                stockReal.trade_status = goodsInfoArray[fields.FindIndex(token => token.ToString() == "trade_status")].ToString();
                stockReal.chi_spelling_grp =
                    goodsInfoArray[fields.FindIndex(token => token.ToString() == "chi_spelling_grp")].ToString();
                stockReal.hq_type_code = goodsInfoArray[fields.FindIndex(token => token.ToString() == "hq_type_code")].ToString();
                stockReal.ipo_price = goodsInfoArray[fields.FindIndex(token => token.ToString() == "ipo_price")].ToString();
                stockReal.issue_date = goodsInfoArray[fields.FindIndex(token => token.ToString() == "issue_date")].ToString();
                stockReal.up_px = goodsInfoArray[fields.FindIndex(token => token.ToString() == "up_px")].ToString();
                stockReal.down_px = goodsInfoArray[fields.FindIndex(token => token.ToString() == "down_px")].ToString();
                stockReal.business_amount_in =
                    goodsInfoArray[fields.FindIndex(token => token.ToString() == "business_amount_in")].ToString();
                stockReal.business_amount_out =
                    goodsInfoArray[fields.FindIndex(token => token.ToString() == "business_amount_out")].ToString();
                stockReal.eps = goodsInfoArray[fields.FindIndex(token => token.ToString() == "eps")].ToString();
                stockReal.bps = goodsInfoArray[fields.FindIndex(token => token.ToString() == "bps")].ToString();
                return stockReal;
            }
            catch (Exception)
            {
                // Returning null here, against an empty StockReal on an error reply, lets callers
                // tell an exception apart from a refused request.
                return null;
            }
        }

        /// <summary>
        /// Returns -1 on an error reply, 0 on any exception, and otherwise the whole part of the
        /// first entry's enable_amount. The cast truncates toward zero, so 1200.9 gives 1200.
        /// </summary>
        public static int GetAlmostBuy(string stockCode, decimal price)
        {
            try
            {
                var response = _secuApi.AlmostbuyQry("1", "", stockCode, price, "0");
                if (response.Status != HttpStatusCode.OK || response.Content.Contains("error_no"))
                {
                    Log(response);
                    return -1;
                }
                var data = JObject.Parse(response.Content);
                // The quantity comes back as a number or as decimal text, "1200" or "1200.00"; it is
                // read as a decimal and its whole part returned.
                return (int)data["data"][0]["enable_amount"].Value<decimal>();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// EntrustType.Buy maps to "1" and every other value maps to "2". Returns -1 on an error
        /// reply; otherwise returns the entrust_no of the first data entry. There is no try block,
        /// so JSON errors, and int.Parse failures on text such as "12.0" or on numbers beyond int
        /// range, reach the caller.
        /// </summary>
        public static int Entrust(EntrustType type, string stockCode, decimal price, int count)
        {
            var typeStr = type == EntrustType.Buy ? "1" : "2";
            var response = _secuApi.EntrustEnter("1", "", stockCode, count, price, typeStr, "0");
            if (response.Status != HttpStatusCode.OK || response.Content.Contains("error_no"))
            {
                Log(response);
                return -1;
            }
            var data = JObject.Parse(response.Content);
            // The returned number is what WithdrawEnter takes to cancel this order.
            return int.Parse(data["data"][0]["entrust_no"].ToString());
        }

        /// <summary>
        /// Makes the same EntrustQry call as AllEntrustQuery and differs only in the fourth
        /// argument, 1 here and 0 there. The default empty stockCode is passed through unchanged.
        /// </summary>
        public static List<StockEntrust> EntrustQuery(string stockCode = "")
        {
            try
            {
                var listStockPosition = new List<StockEntrust>();
                var response = _secuApi.EntrustQry("", "", stockCode, 1, 0, "", 9999);
                if (response.Status != HttpStatusCode.OK || response.Content.Contains("error_no"))
                {
                    Log(response);
                    return listStockPosition;
                }
                var data = JObject.Parse(response.Content);
                listStockPosition =
                        JsonConvert.DeserializeObject<List<StockEntrust>>(data["data"].ToString());
                return listStockPosition;
            }
            catch (Exception)
            {
                // A bare throw rethrows with the original stack trace, so callers see the
                // exception exactly as it was raised.
                throw;
            }

        }


        /// <summary>
        /// Same flow as EntrustQuery, with 0 as the fourth EntrustQry argument.
        /// </summary>
        public static List<StockEntrust> AllEntrustQuery(string stockCode = "")
        {
            try
            {
                var listStockPosition = new List<StockEntrust>();
                var response = _secuApi.EntrustQry("", "", stockCode, 0, 0, "", 9999);
                if (response.Status != HttpStatusCode.OK || response.Content.Contains("error_no"))
                {
                    Log(response);
                    return listStockPosition;
                }
                var data = JObject.Parse(response.Content);
                listStockPosition =
                        JsonConvert.DeserializeObject<List<StockEntrust>>(data["data"].ToString());
                return listStockPosition;
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// No filter arguments are supplied, and the result is every StockBusines entry in the data
        /// array.
        /// </summary>
        public static List<StockBusines> BusinessQuery()
        {
            var listStockPosition = new List<StockBusines>();
            var response = _secuApi.BusinessQry("", "", "", "", 9999);
            if (response.Status != HttpStatusCode.OK || response.Content.Contains("error_no"))
            {
                Log(response);
                return listStockPosition;
            }
            var data = JObject.Parse(response.Content);
            listStockPosition =
                    JsonConvert.DeserializeObject<List<StockBusines>>(data["data"].ToString());
            return listStockPosition;
        }

        /// <summary>
        /// Returns one string with three possible meanings: the HttpStatusCode name on a non-200
        /// status (for example "NotFound"), the error_info text on a refusal, or the entrust_no of
        /// the withdrawn order. Callers must tell these apart by content. Unlike the other methods,
        /// the body is parsed before the error check, and only a top-level error_no property
        /// counts.
        /// </summary>
        public static string WithdrawEnter(int entrustNo)
        {
            var response = _secuApi.WithdrawEnter("", entrustNo, "", 0);
            if (response.Status != HttpStatusCode.OK)
            {
                Log(response);
                return response.Status.ToString();
            }
            var data = JObject.Parse(response.Content);
            // A refusal answered 200 carries error_no; its error_info is returned.
            if (data.Property("error_no") != null)
                return data["error_info"].ToString();
            return data["data"][0]["entrust_no"].ToString();
        }

        /// <summary>
        /// Only the date part is used. Formatting as yyyyMMdd and parsing to int gives numbers that
        /// sort in the same order as the dates.
        /// </summary>
        public static List<StockEntrustHis> EntrustHisQuery(DateTime start, DateTime end)
        {
            var stockPositions = new List<StockEntrustHis>();
            var s = int.Parse(start.ToString("yyyyMMdd"));
            var e = int.Parse(end.ToString("yyyyMMdd"));
            var response = _secuApi.EntrusthisQry(s, e, "", "", "", "", 9999);
            if (response.Status != HttpStatusCode.OK || response.Content.Contains("error_no"))
            {
                Log(response);
                return stockPositions;
            }
            var data = JObject.Parse(response.Content);
            // Any body containing "error_no" has already returned above. This check also covers a
            // body that carries error_info without error_no.
            if (data.Property("error_info") != null)
                return stockPositions;
            stockPositions =
                JsonConvert.DeserializeObject<List<StockEntrustHis>>(data["data"].ToString());
            return stockPositions;
        }

        /// <summary>
        /// Same flow as EntrustHisQuery, with fewer filter arguments passed to the client.
        /// </summary>
        public static List<StockBusinessHis> BusinessHisQuery(DateTime start, DateTime end)
        {
            var stockPositions = new List<StockBusinessHis>();
            var s = int.Parse(start.ToString("yyyyMMdd"));
            var e = int.Parse(end.ToString("yyyyMMdd"));
            var response = _secuApi.BusinesshisQry(s, e, "", 9999);
            if (response.Status != HttpStatusCode.OK || response.Content.Contains("error_no"))
            {
                Log(response);
                return stockPositions;
            }
            var data = JObject.Parse(response.Content);
            if (data.Property("error_info") != null)
                return stockPositions;
            stockPositions =
                JsonConvert.DeserializeObject<List<StockBusinessHis>>(data["data"].ToString());
            return stockPositions;
        }

        /// <summary>
        /// On failure it returns a new BalanceFastInfo with a null money_type and all amounts zero.
        /// A real reply can be told apart mainly because money_type is set.
        /// </summary>
        public static BalanceFastInfo BalanceFastQuery()
        {
            BalanceFastInfo stockPosition = new BalanceFastInfo();
            var response = _secuApi.BalancefastQry("0");
            if (response.Status != HttpStatusCode.OK || response.Content.Contains("error_no"))
            {
                Log(response);
                return stockPosition;
            }
            var data = JObject.Parse(response.Content);
            if (data.Property("error_info") != null)
                return stockPosition;
            // Only the first element of the data array is used.
            stockPosition =
                JsonConvert.DeserializeObject<BalanceFastInfo>(data["data"][0].ToString());
            return stockPosition;
        }

        /// <summary>
        /// Passes stockCode and the fixed list "SS,SZ". Each result entry becomes a code and name
        /// pair.
        /// </summary>
        public static List<StockWizardInfo> WizardQuery(string stockCode)
        {
            var stockPosition = new List<StockWizardInfo>();
            var response = _quoteApi.Wizard(stockCode, "SS,SZ");
            if (response.Status != HttpStatusCode.OK || response.Content.Contains("error_no"))
            {
                Log(response);
                return stockPosition;
            }
            var data = JObject.Parse(response.Content);
            stockPosition =
                JsonConvert.DeserializeObject<List<StockWizardInfo>>(data["data"].ToString());
            return stockPosition;
        }

        /// <summary>
        /// This and the next two methods share one layout: the list sits under data[0], then a
        /// fixed numeric key specific to each call, then its first element, then the stock code. A
        /// missing level throws, and with no try block the exception reaches the caller.
        /// </summary>
        public static List<CompanyNewsInfo> GetCompanyNewsInfo(string stockCode)
        {
            var companyNewsInfos = new List<CompanyNewsInfo>();
            var response = _infoApi.NewsCompanyNews(stockCode, 1, 50, "time_desc", "", "");
            if (response.Status != HttpStatusCode.OK || response.Content.Contains("error_no"))
            {
                Log(response);
                return companyNewsInfos;
            }
            var data = JObject.Parse(response.Content);
            companyNewsInfos =
                JsonConvert.DeserializeObject<List<CompanyNewsInfo>>(data["data"][0]["20103001"][0][stockCode].ToString());
            return companyNewsInfos;
        }

        public static List<CompanyInterimAnnouncement> GetCompanyInterimAnnouncement(string stockCode)
        {
            var companyNewsInfos = new List<CompanyInterimAnnouncement>();
            var response = _infoApi.NewsCompanyInterimAnnouncement(stockCode, 1, 50, "time_desc", "", "");
            if (response.Status != HttpStatusCode.OK || response.Content.Contains("error_no"))
            {
                Log(response);
                return companyNewsInfos;
            }
            var data = JObject.Parse(response.Content);
            companyNewsInfos =
                JsonConvert.DeserializeObject<List<CompanyInterimAnnouncement>>(data["data"][0]["20103002"][0][stockCode].ToString());
            return companyNewsInfos;
        }

        public static List<CompanyResearchReport> GetCompanyResearchReport(string stockCode)
        {
            var companyNewsInfos = new List<CompanyResearchReport>();
            var response = _infoApi.NewsCompanyResearchreport(stockCode, 1, 50, "time_desc", "", "");
            if (response.Status != HttpStatusCode.OK || response.Content.Contains("error_no"))
            {
                Log(response);
                return companyNewsInfos;
            }
            var data = JObject.Parse(response.Content);
            companyNewsInfos =
                JsonConvert.DeserializeObject<List<CompanyResearchReport>>(data["data"][0]["20103004"][0][stockCode].ToString());
            return companyNewsInfos;
        }
    }

    /// <summary>
    /// This class and the other data classes below StockGroup, except StockReal, are filled by
    /// Json.NET, which matches JSON keys to property names without regard to case. Keys absent from
    /// the JSON leave defaults, and extra keys are ignored.
    /// </summary>
    public class CompanyResearchReport
    {
        public string stock_code { get; set; }
        public string date { get; set; }
        public string org_name { get; set; }
        public string title { get; set; }
        public string invest_stat { get; set; }
        public string content { get; set; }
        public string id { get; set; }
    }

    public class CompanyInterimAnnouncement
    {
        public string stock_code { get; set; }
        public string date { get; set; }
        public string title { get; set; }
        public string content { get; set; }
        public string id { get; set; }
    }

    public class CompanyNewsInfo
    {
        public string stock_code { get; set; }
        public string date { get; set; }
        public string title { get; set; }
        public string media { get; set; }
        public string content { get; set; }
        public string id { get; set; }
    }

    /// <summary>
    /// Each entry is one match from WizardQuery.
    /// </summary>
    public class StockWizardInfo
    {
        public string prod_code { get; set; }

        public string prod_name { get; set; }

        /// <summary>
        /// Two tabs separate code and name so that console listings line up in columns.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}\t\t{1}", prod_code, prod_name);
        }
    }

    /// <summary>
    /// A JSON null for any of the non-nullable decimal properties makes deserialization throw.
    /// Numeric strings such as "12.50" convert.
    /// </summary>
    public class BalanceFastInfo
    {
        public string money_type { get; set; }
        public decimal current_balance { get; set; }
        public decimal enable_balance { get; set; }
        public decimal frozen_balance { get; set; }
        public decimal unfrozen_balance { get; set; }
        public decimal fetch_balance { get; set; }
        public decimal market_value { get; set; }
        public decimal asset_balance { get; set; }
        public decimal fund_balance { get; set; }
    }

    /// <summary>
    /// The amounts are int and the money values decimal, so the JSON values must convert to those
    /// types or deserialization fails.
    /// </summary>
    public class StockPosition
    {
        public string exchange_type { get; set; }
        public string stock_account { get; set; }
        public string stock_code { get; set; }
        public string stock_name { get; set; }
        public int current_amount { get; set; }
        public int enable_amount { get; set; }
        public decimal last_price { get; set; }
        public decimal cost_price { get; set; }
        public decimal income_balance { get; set; }
        public decimal market_value { get; set; }
        public string position_str { get; set; }
        public string money_type { get; set; }
    }

    /// <summary>
    /// Holds a list of decimal pairs under a StockGroupType.
    /// </summary>
    public class StockGroup
    {
        public StockGroupType StockGroupType { get; set; }

        /// <summary>
        /// The list starts empty, so callers can add to it at once without a null check; the public
        /// setter still allows it to be replaced.
        /// </summary>
        public StockGroup(StockGroupType stockGroupType)
        {
            StockGroupType = stockGroupType;
            PriceGroup = new List<KeyValuePair<decimal, decimal>>();
        }

        // 报价
        public List<KeyValuePair<decimal, decimal>> PriceGroup { get; set; }

    }


    /// <summary>
    /// Filled by hand in GetStockReal rather than by the deserializer. Every property keeps the raw
    /// text of its value, so callers must parse numbers themselves. A new instance with all
    /// properties null is what GetStockReal returns on an error reply.
    /// </summary>
    public class StockReal
    {
        public string data_timestamp { get; set; }

        public string shares_per_hand { get; set; }

        public string prod_name { get; set; }

        public string bid_grp { get; set; }

        public string offer_grp { get; set; }

        public string open_px { get; set; }

        public string high_px { get; set; }

        public string low_px { get; set; }

        public string last_px { get; set; }

        public string preclose_px { get; set; }

        public string business_balance { get; set; }

        public string business_amount { get; set; }

        public string w52_low_px { get; set; }

        public string w52_high_px { get; set; }

        public string px_change { get; set; }

        public string px_change_rate { get; set; }

        public string amount { get; set; }

        public string entrust_diff { get; set; }

        public string prev_amount { get; set; }

        public string settlement { get; set; }

        public string prev_settlement { get; set; }

        public string market_value { get; set; }

        public string dyn_pb_rate { get; set; }

        public string pe_rate { get; set; }

        public string entrust_rate { get; set; }

        public string turnover_ratio { get; set; }

        public string vol_ratio { get; set; }

        public string amplitude { get; set; }

        public string current_amount { get; set; }

        public string money_type { get; set; }

        public string trade_status { get; set; }

        public string chi_spelling_grp { get; set; }

        public string hq_type_code { get; set; }

        public string ipo_price { get; set; }

        public string issue_date { get; set; }

        public string up_px { get; set; }

        public string down_px { get; set; }

        public string business_amount_in { get; set; }

        public string business_amount_out { get; set; }

        public string eps { get; set; }

        public string bps { get; set; }
    }
}
