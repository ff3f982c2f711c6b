/*
 * Wraps a set of remote data resources as one public method each, with all requests going through
 * the HTTP machinery inherited from QUOTEApi. Each resource has a pair of members: a private
 * property that builds an Endpoint from Configuration.Domain plus a fixed relative path, and a
 * public method that does the request. The public method copies its arguments into a
 * NameValueCollection under snake_case query keys and leaves a second, path-parameter collection
 * empty. It then hands the endpoint, both collections and Method.GET to the inherited Excute and
 * returns that IResponse unchanged. The class holds no state of its own, so the methods can be
 * called in any order and do not depend on one another.
 */
using System.Collections.Specialized;
using OBDAVIK.OpenApiUty.Http;
using OBDAVIK.OpenApiUty.Configuration;
using OBDAVIK.OpenApiUty.Type;

namespace OBDAVIK.OpenApiUty.Client
{
    /// <summary>
    /// INFOApi only assembles requests. Sending them, using the optional OAuth2Client and
    /// interpreting responses all happen in QUOTEApi, which every method here reaches through
    /// Excute with Method.GET.
    /// </summary>
    public class INFOApi : QUOTEApi
    {
        /// <summary>
        /// Forwards factory, configuration and client unchanged to QUOTEApi and sets no field of
        /// its own. The client parameter defaults to null, so callers may pass only the factory and
        /// configuration. Every endpoint property later reads Configuration.Domain from whatever
        /// the base stores here.
        /// </summary>
        public INFOApi(IRequestFactory factory, IClientConfiguration configuration, OAuth2Client client = null) : base(factory, configuration, client)
        {
        }

        /// <summary>
        /// The getter builds a new Endpoint on every read instead of caching one. Each request
        /// therefore uses the Domain value Configuration reports at that moment, joined with this
        /// fixed relative path.
        /// </summary>
        private Endpoint NewsBondInfoServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/news/bond_info");
            }

        }

        /// <summary>
        /// Sends five query keys in this order: page_no, page_count, order, start_id, id. There is
        /// no product code, so the request is not narrowed to one security. A null order, startId
        /// or id throws NullReferenceException at its ToString call, before Excute runs. An empty
        /// string is still added as a key with an empty value.
        /// </summary>
        public IResponse NewsBondInfo(int pageNo, int pageCount, string order, string startId, string id)
        {
            // The path collection stays empty because none of the relative paths in this class
            // contain placeholders. It is still created because Excute takes both collections.
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            // An int becomes its decimal digits with no range check; for example, pageNo 3 is
            // stored as "3", and 0 or a negative number is sent just as given.
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            queryParameters.Add("start_id", startId.ToString());
            queryParameters.Add("id", id.ToString());
            // The IResponse from Excute is returned untouched; this method does no status check,
            // retry or parsing.
            return this.Excute(NewsBondInfoServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read, using the current Configuration.Domain and the
        /// company_announcement path under info/v2/news.
        /// </summary>
        private Endpoint NewsCompanyAnnouncementServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/news/company_announcement");
            }

        }

        /// <summary>
        /// Same paging and cursor keys as NewsBondInfo, with prod_code added first, for six keys in
        /// all. Every argument is added without a null check, so a null prodCode, order, startId or
        /// id throws before any request is made.
        /// </summary>
        public IResponse NewsCompanyAnnouncement(string prodCode, int pageNo, int pageCount, string order, string startId, string id)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("prod_code", prodCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            queryParameters.Add("start_id", startId.ToString());
            queryParameters.Add("id", id.ToString());
            return this.Excute(NewsCompanyAnnouncementServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for the company_interim_announcement resource under
        /// info/v2/news.
        /// </summary>
        private Endpoint NewsCompanyInterimAnnouncementServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/news/company_interim_announcement");
            }

        }

        /// <summary>
        /// Builds six keys at most. prod_code, page_no, page_count and order are always added,
        /// while start_id and id are added only when non-empty. A null prodCode or order still
        /// throws at ToString, because only the two cursor strings are guarded.
        /// </summary>
        public IResponse NewsCompanyInterimAnnouncement(string prodCode, int pageNo, int pageCount, string order, string startId, string id)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("prod_code", prodCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            // The guard skips start_id when it is null or "", so the key is absent rather than
            // empty and no exception is thrown. For example, startId "" with id "42" leaves five
            // keys, the last being id "42".
            if(!string.IsNullOrEmpty(startId))
                queryParameters.Add("start_id", startId.ToString());
            // This guard is independent of the one above. Passing null for both startId and id
            // sends only the four leading keys.
            if(!string.IsNullOrEmpty(id))
                queryParameters.Add("id", id.ToString());
            return this.Excute(NewsCompanyInterimAnnouncementServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for company_news under info/v2/news.
        /// </summary>
        private Endpoint NewsCompanyNewsServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/news/company_news");
            }

        }

        /// <summary>
        /// Follows the same optional-cursor pattern as NewsCompanyInterimAnnouncement. prodCode,
        /// the paging ints and order are always sent, while start_id and id appear only when the
        /// caller supplies non-empty strings.
        /// </summary>
        public IResponse NewsCompanyNews(string prodCode, int pageNo, int pageCount, string order, string startId, string id)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("prod_code", prodCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            // When startId is null or empty, the start_id key is omitted instead of being sent
            // blank; a non-empty value such as "100" is added as given.
            if(!string.IsNullOrEmpty(startId))
                queryParameters.Add("start_id", startId.ToString());
            // Same rule for id. Omitting both cursor keys gives a plain page request made only of
            // prod_code, page_no, page_count and order.
            if(!string.IsNullOrEmpty(id))
                queryParameters.Add("id", id.ToString());
            return this.Excute(NewsCompanyNewsServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for company_regular_announcement under info/v2/news.
        /// </summary>
        private Endpoint NewsCompanyRegularAnnouncementServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/news/company_regular_announcement");
            }

        }

        /// <summary>
        /// Unlike the interim, news and research report methods, this one adds start_id and id
        /// unconditionally. Callers must pass non-null strings for them: "" is sent as an empty
        /// value and null throws NullReferenceException at ToString.
        /// </summary>
        public IResponse NewsCompanyRegularAnnouncement(string prodCode, int pageNo, int pageCount, string order, string startId, string id)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("prod_code", prodCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            queryParameters.Add("start_id", startId.ToString());
            queryParameters.Add("id", id.ToString());
            return this.Excute(NewsCompanyRegularAnnouncementServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for company_researchreport under info/v2/news.
        /// </summary>
        private Endpoint NewsCompanyResearchreportServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/news/company_researchreport");
            }

        }

        /// <summary>
        /// Uses the optional-cursor pattern: six keys when both startId and id are non-empty, and
        /// four when both are null or empty. prodCode and order are added without a check.
        /// </summary>
        public IResponse NewsCompanyResearchreport(string prodCode, int pageNo, int pageCount, string order, string startId, string id)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("prod_code", prodCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            // A null or empty startId leaves start_id out of the collection entirely.
            if(!string.IsNullOrEmpty(startId))
                queryParameters.Add("start_id", startId.ToString());
            // A null or empty id leaves id out. Each guard is evaluated on its own, so any
            // combination of the two keys can result.
            if(!string.IsNullOrEmpty(id))
                queryParameters.Add("id", id.ToString());
            return this.Excute(NewsCompanyResearchreportServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for equity_info under info/v2/news.
        /// </summary>
        private Endpoint NewsEquityInfoServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/news/equity_info");
            }

        }

        /// <summary>
        /// Uses the same five-key layout as NewsBondInfo, with no product code and the cursor
        /// strings added unconditionally. A null string argument therefore throws before Excute is
        /// reached.
        /// </summary>
        public IResponse NewsEquityInfo(int pageNo, int pageCount, string order, string startId, string id)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            queryParameters.Add("start_id", startId.ToString());
            queryParameters.Add("id", id.ToString());
            return this.Excute(NewsEquityInfoServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for financial_news under info/v2/news.
        /// </summary>
        private Endpoint NewsFinancialNewsServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/news/financial_news");
            }

        }

        /// <summary>
        /// Five keys: page_no, page_count, order, start_id, id. For example, pageNo 1 and pageCount
        /// 20 are stored as "1" and "20", and empty cursor strings are sent as empty values rather
        /// than dropped.
        /// </summary>
        public IResponse NewsFinancialNews(int pageNo, int pageCount, string order, string startId, string id)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            queryParameters.Add("start_id", startId.ToString());
            queryParameters.Add("id", id.ToString());
            return this.Excute(NewsFinancialNewsServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for fund_info under info/v2/news.
        /// </summary>
        private Endpoint NewsFundInfoServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/news/fund_info");
            }

        }

        /// <summary>
        /// Five keys with no product filter. order, startId and id must not be null, because each
        /// is passed through ToString with no guard.
        /// </summary>
        public IResponse NewsFundInfo(int pageNo, int pageCount, string order, string startId, string id)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            queryParameters.Add("start_id", startId.ToString());
            queryParameters.Add("id", id.ToString());
            return this.Excute(NewsFundInfoServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for hkf10_company_announcement under info/v2/news.
        /// </summary>
        private Endpoint NewsHkf10CompanyAnnouncementServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/news/hkf10_company_announcement");
            }

        }

        /// <summary>
        /// Takes no product code parameter, so only the paging, order and cursor keys are sent. All
        /// five are added unconditionally.
        /// </summary>
        public IResponse NewsHkf10CompanyAnnouncement(int pageNo, int pageCount, string order, string startId, string id)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            queryParameters.Add("start_id", startId.ToString());
            queryParameters.Add("id", id.ToString());
            return this.Excute(NewsHkf10CompanyAnnouncementServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for hkf10_company_news under info/v2/news.
        /// </summary>
        private Endpoint NewsHkf10CompanyNewsServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/news/hkf10_company_news");
            }

        }

        /// <summary>
        /// Like the other product-less news methods, it sends page_no, page_count, order, start_id
        /// and id. A null string among them throws before the request is built.
        /// </summary>
        public IResponse NewsHkf10CompanyNews(int pageNo, int pageCount, string order, string startId, string id)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            queryParameters.Add("start_id", startId.ToString());
            queryParameters.Add("id", id.ToString());
            return this.Excute(NewsHkf10CompanyNewsServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for hkf10_industry_news under info/v2/news.
        /// </summary>
        private Endpoint NewsHkf10IndustryNewsServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/news/hkf10_industry_news");
            }

        }

        /// <summary>
        /// Among the hkf10 news methods, this is the one that takes prodCode, sent first as
        /// prod_code. The cursor strings are not guarded, so all six keys are always present.
        /// </summary>
        public IResponse NewsHkf10IndustryNews(string prodCode, int pageNo, int pageCount, string order, string startId, string id)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("prod_code", prodCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            queryParameters.Add("start_id", startId.ToString());
            queryParameters.Add("id", id.ToString());
            return this.Excute(NewsHkf10IndustryNewsServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for the indurstry_info path under info/v2/news; the spelling in
        /// the path string is used exactly as written.
        /// </summary>
        private Endpoint NewsIndurstryInfoServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/news/indurstry_info");
            }

        }

        /// <summary>
        /// Five keys with no product code. The cursor values are added even when empty, which
        /// differs from the three guarded company methods.
        /// </summary>
        public IResponse NewsIndurstryInfo(int pageNo, int pageCount, string order, string startId, string id)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            queryParameters.Add("start_id", startId.ToString());
            queryParameters.Add("id", id.ToString());
            return this.Excute(NewsIndurstryInfoServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for macro_information under info/v2/news.
        /// </summary>
        private Endpoint NewsMacroInformationServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/news/macro_information");
            }

        }

        /// <summary>
        /// Sends the paging, order and cursor keys only. pageCount is not clamped, so for example 0
        /// goes out as "0".
        /// </summary>
        public IResponse NewsMacroInformation(int pageNo, int pageCount, string order, string startId, string id)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            queryParameters.Add("start_id", startId.ToString());
            queryParameters.Add("id", id.ToString());
            return this.Excute(NewsMacroInformationServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for market_research under info/v2/news.
        /// </summary>
        private Endpoint NewsMarketResearchServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/news/market_research");
            }

        }

        /// <summary>
        /// Same five-key layout as the other product-less news methods. null for order, startId or
        /// id throws NullReferenceException at ToString.
        /// </summary>
        public IResponse NewsMarketResearch(int pageNo, int pageCount, string order, string startId, string id)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            queryParameters.Add("start_id", startId.ToString());
            queryParameters.Add("id", id.ToString());
            return this.Excute(NewsMarketResearchServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read. The v1 quantize/fixdate group starts here, using info/v1 rather
        /// than the v2 prefix of the news and query groups.
        /// </summary>
        private Endpoint QuantizeFixdateBalanceAbilityServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v1/quantize/fixdate/balance_ability");
            }

        }

        /// <summary>
        /// Sends three keys: en_prod_code, fields and date. There are no paging or order keys. The
        /// date int is sent as its decimal digits without validation, and fields is passed
        /// verbatim, so any list separator inside it is up to the caller.
        /// </summary>
        public IResponse QuantizeFixdateBalanceAbility(string enProdCode, string fields, int date)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            // A null enProdCode or fields throws here or on the next line; date is an int and
            // cannot be null.
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("fields", fields.ToString());
            queryParameters.Add("date", date.ToString());
            return this.Excute(QuantizeFixdateBalanceAbilityServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for fixdate/cashflow_statement.
        /// </summary>
        private Endpoint QuantizeFixdateCashflowStatementServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v1/quantize/fixdate/cashflow_statement");
            }

        }

        /// <summary>
        /// Same three-key request as QuantizeFixdateBalanceAbility: en_prod_code, fields, date.
        /// This one has no if_merged key, unlike the quarterly q_cashflow_statement variant below.
        /// </summary>
        public IResponse QuantizeFixdateCashflowStatement(string enProdCode, string fields, int date)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("fields", fields.ToString());
            queryParameters.Add("date", date.ToString());
            return this.Excute(QuantizeFixdateCashflowStatementServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for fixdate/equity_quality.
        /// </summary>
        private Endpoint QuantizeFixdateEquityQualityServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v1/quantize/fixdate/equity_quality");
            }

        }

        /// <summary>
        /// Builds en_prod_code, fields and date in that order and issues a single GET; there is no
        /// paging, so one call covers the whole request.
        /// </summary>
        public IResponse QuantizeFixdateEquityQuality(string enProdCode, string fields, int date)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("fields", fields.ToString());
            queryParameters.Add("date", date.ToString());
            return this.Excute(QuantizeFixdateEquityQualityServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for fixdate/financial_index.
        /// </summary>
        private Endpoint QuantizeFixdateFinancialIndexServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v1/quantize/fixdate/financial_index");
            }

        }

        /// <summary>
        /// Three keys. Compare QuantizeFixdateQFinancialIndex, which has the same parameters and a
        /// different path.
        /// </summary>
        public IResponse QuantizeFixdateFinancialIndex(string enProdCode, string fields, int date)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("fields", fields.ToString());
            queryParameters.Add("date", date.ToString());
            return this.Excute(QuantizeFixdateFinancialIndexServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for fixdate/grow_ability.
        /// </summary>
        private Endpoint QuantizeFixdateGrowAbilityServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v1/quantize/fixdate/grow_ability");
            }

        }

        /// <summary>
        /// Sends en_prod_code, fields and date. For example, date 20200101 is stored as the string
        /// "20200101" with no reformatting.
        /// </summary>
        public IResponse QuantizeFixdateGrowAbility(string enProdCode, string fields, int date)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("fields", fields.ToString());
            queryParameters.Add("date", date.ToString());
            return this.Excute(QuantizeFixdateGrowAbilityServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for fixdate/income_ability.
        /// </summary>
        private Endpoint QuantizeFixdateIncomeAbilityServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v1/quantize/fixdate/income_ability");
            }

        }

        /// <summary>
        /// Three-key request with no optional parameters; every argument is sent as given.
        /// </summary>
        public IResponse QuantizeFixdateIncomeAbility(string enProdCode, string fields, int date)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("fields", fields.ToString());
            queryParameters.Add("date", date.ToString());
            return this.Excute(QuantizeFixdateIncomeAbilityServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for fixdate/operating_ability.
        /// </summary>
        private Endpoint QuantizeFixdateOperatingAbilityServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v1/quantize/fixdate/operating_ability");
            }

        }

        /// <summary>
        /// Same shape as the other fixdate ability methods. A null enProdCode or fields throws
        /// before Excute runs.
        /// </summary>
        public IResponse QuantizeFixdateOperatingAbility(string enProdCode, string fields, int date)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("fields", fields.ToString());
            queryParameters.Add("date", date.ToString());
            return this.Excute(QuantizeFixdateOperatingAbilityServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for fixdate/q_cashflow_statement.
        /// </summary>
        private Endpoint QuantizeFixdateQCashflowStatementServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v1/quantize/fixdate/q_cashflow_statement");
            }

        }

        /// <summary>
        /// Adds a fourth key, if_merged, after the three fixdate keys. It is an int, so for example
        /// 1 is sent as "1"; the value is not limited to any set.
        /// </summary>
        public IResponse QuantizeFixdateQCashflowStatement(string enProdCode, string fields, int date, int ifMerged)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("fields", fields.ToString());
            queryParameters.Add("date", date.ToString());
            // Inserted last, so the collection order is en_prod_code, fields, date, if_merged.
            queryParameters.Add("if_merged", ifMerged.ToString());
            return this.Excute(QuantizeFixdateQCashflowStatementServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for fixdate/q_financial_index.
        /// </summary>
        private Endpoint QuantizeFixdateQFinancialIndexServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v1/quantize/fixdate/q_financial_index");
            }

        }

        /// <summary>
        /// Unlike its q_cashflow_statement and q_income_statement neighbours, this method takes no
        /// ifMerged and sends only three keys.
        /// </summary>
        public IResponse QuantizeFixdateQFinancialIndex(string enProdCode, string fields, int date)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("fields", fields.ToString());
            queryParameters.Add("date", date.ToString());
            return this.Excute(QuantizeFixdateQFinancialIndexServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for fixdate/q_income_statement.
        /// </summary>
        private Endpoint QuantizeFixdateQIncomeStatementServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v1/quantize/fixdate/q_income_statement");
            }

        }

        /// <summary>
        /// Four keys: en_prod_code, fields, date and the int if_merged. It matches
        /// QuantizeFixdateQCashflowStatement except for the path.
        /// </summary>
        public IResponse QuantizeFixdateQIncomeStatement(string enProdCode, string fields, int date, int ifMerged)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("fields", fields.ToString());
            queryParameters.Add("date", date.ToString());
            queryParameters.Add("if_merged", ifMerged.ToString());
            return this.Excute(QuantizeFixdateQIncomeStatementServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for fixdate/shares_struc.
        /// </summary>
        private Endpoint QuantizeFixdateSharesStrucServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v1/quantize/fixdate/shares_struc");
            }

        }

        /// <summary>
        /// Three-key fixdate request; fields is sent unchanged and its format is not checked here.
        /// </summary>
        public IResponse QuantizeFixdateSharesStruc(string enProdCode, string fields, int date)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("fields", fields.ToString());
            queryParameters.Add("date", date.ToString());
            return this.Excute(QuantizeFixdateSharesStrucServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read. The v1 quantize/unfixdate group starts here; it takes a date
        /// range instead of a single date.
        /// </summary>
        private Endpoint QuantizeUnfixdateBalanceStatementServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v1/quantize/unfixdate/balance_statement");
            }

        }

        /// <summary>
        /// Sends six keys: en_prod_code, fields, start_date, end_date, if_adjusted, if_merged.
        /// There is no check that startDate is not after endDate, so both ints go out as given.
        /// ifAdjusted is a string and throws if null, while ifMerged is an int rendered as digits.
        /// </summary>
        public IResponse QuantizeUnfixdateBalanceStatement(string enProdCode, string fields, int startDate, int endDate, string ifAdjusted, int ifMerged)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("fields", fields.ToString());
            queryParameters.Add("start_date", startDate.ToString());
            queryParameters.Add("end_date", endDate.ToString());
            // ifAdjusted is passed as text, so whatever token the caller supplies is sent
            // verbatim.
            queryParameters.Add("if_adjusted", ifAdjusted.ToString());
            queryParameters.Add("if_merged", ifMerged.ToString());
            return this.Excute(QuantizeUnfixdateBalanceStatementServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for unfixdate/cashflow_statement.
        /// </summary>
        private Endpoint QuantizeUnfixdateCashflowStatementServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v1/quantize/unfixdate/cashflow_statement");
            }

        }

        /// <summary>
        /// Same six-key range request and parameter order as QuantizeUnfixdateBalanceStatement. For
        /// example, startDate 20190101 with endDate 20191231 become start_date "20190101" and
        /// end_date "20191231".
        /// </summary>
        public IResponse QuantizeUnfixdateCashflowStatement(string enProdCode, string fields, int startDate, int endDate, string ifAdjusted, int ifMerged)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("fields", fields.ToString());
            queryParameters.Add("start_date", startDate.ToString());
            queryParameters.Add("end_date", endDate.ToString());
            queryParameters.Add("if_adjusted", ifAdjusted.ToString());
            queryParameters.Add("if_merged", ifMerged.ToString());
            return this.Excute(QuantizeUnfixdateCashflowStatementServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for unfixdate/income_statement.
        /// </summary>
        private Endpoint QuantizeUnfixdateIncomeStatementServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v1/quantize/unfixdate/income_statement");
            }

        }

        /// <summary>
        /// The first two parameters are fields and then enProdCode, the reverse of the two other
        /// unfixdate methods. Both are strings, so swapped positional arguments still compile and
        /// each value is sent under the other's key. Named arguments avoid this.
        /// </summary>
        public IResponse QuantizeUnfixdateIncomeStatement(string fields, string enProdCode, int startDate, int endDate, string ifAdjusted, int ifMerged)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            // Keys are added in parameter order, so fields comes before en_prod_code in this
            // collection.
            queryParameters.Add("fields", fields.ToString());
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("start_date", startDate.ToString());
            queryParameters.Add("end_date", endDate.ToString());
            queryParameters.Add("if_adjusted", ifAdjusted.ToString());
            queryParameters.Add("if_merged", ifMerged.ToString());
            return this.Excute(QuantizeUnfixdateIncomeStatementServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read. The info/v2/query ec_ group starts here.
        /// </summary>
        private Endpoint QueryEcCancelStServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/ec_cancel_st");
            }

        }

        /// <summary>
        /// Sends four keys: en_prod_code, page_no, page_count, order. Unlike the news methods it
        /// has no start_id or id, so paging relies only on page_no and page_count.
        /// </summary>
        public IResponse QueryEcCancelSt(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            // order is required in practice: it is added unconditionally, so null throws and "" is
            // sent as an empty value.
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryEcCancelStServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for the ec_distruibution path, whose spelling is used exactly as
        /// written.
        /// </summary>
        private Endpoint QueryEcDistruibutionServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/ec_distruibution");
            }

        }

        /// <summary>
        /// Four-key paged request tied to one product through en_prod_code; pageNo and pageCount
        /// are not range-checked.
        /// </summary>
        public IResponse QueryEcDistruibution(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryEcDistruibutionServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for ec_financial_disclosure.
        /// </summary>
        private Endpoint QueryEcFinancialDisclosureServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/ec_financial_disclosure");
            }

        }

        /// <summary>
        /// Same layout as QueryEcCancelSt. For example, pageNo 2 and pageCount 50 are stored as "2"
        /// and "50" alongside the product code and order.
        /// </summary>
        public IResponse QueryEcFinancialDisclosure(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryEcFinancialDisclosureServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for ec_implement_st.
        /// </summary>
        private Endpoint QueryEcImplementStServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/ec_implement_st");
            }

        }

        /// <summary>
        /// Four keys. A null enProdCode throws before the paging values are added, so no partial
        /// request reaches Excute.
        /// </summary>
        public IResponse QueryEcImplementSt(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryEcImplementStServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for ec_listing_resume.
        /// </summary>
        private Endpoint QueryEcListingResumeServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/ec_listing_resume");
            }

        }

        /// <summary>
        /// Builds en_prod_code, page_no, page_count and order, then issues a GET through Excute.
        /// </summary>
        public IResponse QueryEcListingResume(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryEcListingResumeServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for ec_listing_suspension.
        /// </summary>
        private Endpoint QueryEcListingSuspensionServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/ec_listing_suspension");
            }

        }

        /// <summary>
        /// Same four-key paged pattern; the returned IResponse is not inspected here.
        /// </summary>
        public IResponse QueryEcListingSuspension(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryEcListingSuspensionServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for ec_listing_termination.
        /// </summary>
        private Endpoint QueryEcListingTerminationServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/ec_listing_termination");
            }

        }

        /// <summary>
        /// Four keys with no optional parameters; every argument is added.
        /// </summary>
        public IResponse QueryEcListingTermination(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryEcListingTerminationServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for ec_newest_multinfo.
        /// </summary>
        private Endpoint QueryEcNewestMultinfoServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/ec_newest_multinfo");
            }

        }

        /// <summary>
        /// Although it is paged like its ec_ siblings, all four keys are required, and order has no
        /// default.
        /// </summary>
        public IResponse QueryEcNewestMultinfo(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryEcNewestMultinfoServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for ec_sharefloat.
        /// </summary>
        private Endpoint QueryEcSharefloatServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/ec_sharefloat");
            }

        }

        /// <summary>
        /// Sends the product code with page_no, page_count and order. A negative pageNo is sent as
        /// is, since nothing here clamps it.
        /// </summary>
        public IResponse QueryEcSharefloat(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryEcSharefloatServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for ec_shareholders_meeting, the last of the ec_ paths.
        /// </summary>
        private Endpoint QueryEcShareholdersMeetingServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/ec_shareholders_meeting");
            }

        }

        /// <summary>
        /// Four-key paged request, identical in shape to the other ec_ methods apart from its
        /// endpoint.
        /// </summary>
        public IResponse QueryEcShareholdersMeeting(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryEcShareholdersMeetingServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read. The info/v2/query f10_ group starts here.
        /// </summary>
        private Endpoint QueryF10BalanceStatementServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/f10_balance_statement");
            }

        }

        /// <summary>
        /// Paged f10 request with four keys: en_prod_code, page_no, page_count, order.
        /// </summary>
        public IResponse QueryF10BalanceStatement(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryF10BalanceStatementServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for f10_cashflow_statement.
        /// </summary>
        private Endpoint QueryF10CashflowStatementServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/f10_cashflow_statement");
            }

        }

        /// <summary>
        /// Same four keys as QueryF10BalanceStatement; only the endpoint differs.
        /// </summary>
        public IResponse QueryF10CashflowStatement(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryF10CashflowStatementServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for f10_company_profile.
        /// </summary>
        private Endpoint QueryF10CompanyProfileServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/f10_company_profile");
            }

        }

        /// <summary>
        /// Sends a single key, en_prod_code, with no paging or order. A null enProdCode throws
        /// NullReferenceException at ToString.
        /// </summary>
        public IResponse QueryF10CompanyProfile(string enProdCode)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            return this.Excute(QueryF10CompanyProfileServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for f10_distribution.
        /// </summary>
        private Endpoint QueryF10DistributionServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/f10_distribution");
            }

        }

        /// <summary>
        /// Paged four-key request; pageCount is the page size as given, with no upper bound checked
        /// here.
        /// </summary>
        public IResponse QueryF10Distribution(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryF10DistributionServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for f10_equity_structure.
        /// </summary>
        private Endpoint QueryF10EquityStructureServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/f10_equity_structure");
            }

        }

        /// <summary>
        /// Single-key request: only en_prod_code is sent, so the call has no paging.
        /// </summary>
        public IResponse QueryF10EquityStructure(string enProdCode)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            return this.Excute(QueryF10EquityStructureServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for f10_financial_statement.
        /// </summary>
        private Endpoint QueryF10FinancialStatementServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/f10_financial_statement");
            }

        }

        /// <summary>
        /// Sends en_prod_code alone. The paged per-statement variants above take pageNo, pageCount
        /// and order instead.
        /// </summary>
        public IResponse QueryF10FinancialStatement(string enProdCode)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            return this.Excute(QueryF10FinancialStatementServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for f10_fund_holdings.
        /// </summary>
        private Endpoint QueryF10FundHoldingsServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/f10_fund_holdings");
            }

        }

        /// <summary>
        /// Four keys. An empty order string is still added and sent as an empty value.
        /// </summary>
        public IResponse QueryF10FundHoldings(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryF10FundHoldingsServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for f10_headlines.
        /// </summary>
        private Endpoint QueryF10HeadlinesServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/f10_headlines");
            }

        }

        /// <summary>
        /// Only en_prod_code is placed in the query collection.
        /// </summary>
        public IResponse QueryF10Headlines(string enProdCode)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            return this.Excute(QueryF10HeadlinesServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for f10_income_statement.
        /// </summary>
        private Endpoint QueryF10IncomeStatementServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/f10_income_statement");
            }

        }

        /// <summary>
        /// Same paged layout as the f10 balance and cashflow statement methods.
        /// </summary>
        public IResponse QueryF10IncomeStatement(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryF10IncomeStatementServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for f10_indicators_overview.
        /// </summary>
        private Endpoint QueryF10IndicatorsOverviewServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/f10_indicators_overview");
            }

        }

        /// <summary>
        /// One key, en_prod_code; there are no other parameters to supply.
        /// </summary>
        public IResponse QueryF10IndicatorsOverview(string enProdCode)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            return this.Excute(QueryF10IndicatorsOverviewServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for f10_leader_in.
        /// </summary>
        private Endpoint QueryF10LeaderInServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/f10_leader_in");
            }

        }

        /// <summary>
        /// Single-key request. It pairs with QueryF10LeaderOut, which has the same shape and a
        /// different path.
        /// </summary>
        public IResponse QueryF10LeaderIn(string enProdCode)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            return this.Excute(QueryF10LeaderInServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for f10_leader_out.
        /// </summary>
        private Endpoint QueryF10LeaderOutServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/f10_leader_out");
            }

        }

        /// <summary>
        /// Sends only en_prod_code through Excute with Method.GET.
        /// </summary>
        public IResponse QueryF10LeaderOut(string enProdCode)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            return this.Excute(QueryF10LeaderOutServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for f10_main_business_by_area.
        /// </summary>
        private Endpoint QueryF10MainBusinessByAreaServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/f10_main_business_by_area");
            }

        }

        /// <summary>
        /// Paged four-key request. The by_area, by_indurstry and by_product methods differ only in
        /// their endpoint.
        /// </summary>
        public IResponse QueryF10MainBusinessByArea(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryF10MainBusinessByAreaServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for the f10_main_business_by_indurstry path, spelled exactly as
        /// written.
        /// </summary>
        private Endpoint QueryF10MainBusinessByIndurstryServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/f10_main_business_by_indurstry");
            }

        }

        /// <summary>
        /// Four keys: en_prod_code, page_no, page_count, order, all added unconditionally.
        /// </summary>
        public IResponse QueryF10MainBusinessByIndurstry(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryF10MainBusinessByIndurstryServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for f10_main_business_by_product.
        /// </summary>
        private Endpoint QueryF10MainBusinessByProductServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/f10_main_business_by_product");
            }

        }

        /// <summary>
        /// Same shape as QueryF10MainBusinessByArea. A null order throws before Excute runs.
        /// </summary>
        public IResponse QueryF10MainBusinessByProduct(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryF10MainBusinessByProductServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for f10_secu_info.
        /// </summary>
        private Endpoint QueryF10SecuInfoServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/f10_secu_info");
            }

        }

        /// <summary>
        /// Single en_prod_code key with no paging.
        /// </summary>
        public IResponse QueryF10SecuInfo(string enProdCode)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            return this.Excute(QueryF10SecuInfoServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for f10_shareholders.
        /// </summary>
        private Endpoint QueryF10ShareholdersServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/f10_shareholders");
            }

        }

        /// <summary>
        /// Paged four-key request. For example, pageNo 1 and pageCount 10 become "1" and "10".
        /// </summary>
        public IResponse QueryF10Shareholders(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryF10ShareholdersServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for f10_shares_floating_schedule.
        /// </summary>
        private Endpoint QueryF10SharesFloatingScheduleServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/f10_shares_floating_schedule");
            }

        }

        /// <summary>
        /// Four keys in the usual order. order is sent exactly as the caller wrote it.
        /// </summary>
        public IResponse QueryF10SharesFloatingSchedule(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryF10SharesFloatingScheduleServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for f10_top10_float_shareholders.
        /// </summary>
        private Endpoint QueryF10Top10FloatShareholdersServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/f10_top10_float_shareholders");
            }

        }

        /// <summary>
        /// Takes only enProdCode. No page size is sent, so how many rows come back is left to the
        /// resource.
        /// </summary>
        public IResponse QueryF10Top10FloatShareholders(string enProdCode)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            return this.Excute(QueryF10Top10FloatShareholdersServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for f10_top10_shareholders.
        /// </summary>
        private Endpoint QueryF10Top10ShareholdersServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/f10_top10_shareholders");
            }

        }

        /// <summary>
        /// Single-key request, the same shape as QueryF10Top10FloatShareholders.
        /// </summary>
        public IResponse QueryF10Top10Shareholders(string enProdCode)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            return this.Excute(QueryF10Top10ShareholdersServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read. The info/v2/query hkf10_ group starts here.
        /// </summary>
        private Endpoint QueryHkf10AhPremiumServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/hkf10_ah_premium");
            }

        }

        /// <summary>
        /// Paged four-key request: en_prod_code, page_no, page_count, order.
        /// </summary>
        public IResponse QueryHkf10AhPremium(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryHkf10AhPremiumServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for the hkf10_balance_abiality path, spelled as written.
        /// </summary>
        private Endpoint QueryHkf10BalanceAbialityServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/hkf10_balance_abiality");
            }

        }

        /// <summary>
        /// Four keys added unconditionally; there are no optional parameters.
        /// </summary>
        public IResponse QueryHkf10BalanceAbiality(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryHkf10BalanceAbialityServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for hkf10_balance_statement.
        /// </summary>
        private Endpoint QueryHkf10BalanceStatementServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/hkf10_balance_statement");
            }

        }

        /// <summary>
        /// Same layout as the f10 statement methods, under the hkf10 path.
        /// </summary>
        public IResponse QueryHkf10BalanceStatement(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryHkf10BalanceStatementServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for hkf10_capital_struc.
        /// </summary>
        private Endpoint QueryHkf10CapitalStrucServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/hkf10_capital_struc");
            }

        }

        /// <summary>
        /// Four-key paged request. pageNo 0 is sent as "0" without adjustment.
        /// </summary>
        public IResponse QueryHkf10CapitalStruc(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryHkf10CapitalStrucServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for hkf10_cashflow_statement.
        /// </summary>
        private Endpoint QueryHkf10CashflowStatementServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/hkf10_cashflow_statement");
            }

        }

        /// <summary>
        /// Sends the product code plus the paging and order keys through Excute.
        /// </summary>
        public IResponse QueryHkf10CashflowStatement(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryHkf10CashflowStatementServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for hkf10_company_info.
        /// </summary>
        private Endpoint QueryHkf10CompanyInfoServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/hkf10_company_info");
            }

        }

        /// <summary>
        /// Single key, en_prod_code; there is no paging for this resource in this method.
        /// </summary>
        public IResponse QueryHkf10CompanyInfo(string enProdCode)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            return this.Excute(QueryHkf10CompanyInfoServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for hkf10_director_equity.
        /// </summary>
        private Endpoint QueryHkf10DirectorEquityServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/hkf10_director_equity");
            }

        }

        /// <summary>
        /// Paged request. A null enProdCode or order throws before any request is made.
        /// </summary>
        public IResponse QueryHkf10DirectorEquity(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryHkf10DirectorEquityServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for hkf10_financial_index.
        /// </summary>
        private Endpoint QueryHkf10FinancialIndexServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/hkf10_financial_index");
            }

        }

        /// <summary>
        /// Four keys. Unlike the v1 fixdate financial_index method, it pages rather than taking
        /// fields and date.
        /// </summary>
        public IResponse QueryHkf10FinancialIndex(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryHkf10FinancialIndexServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for the hkf10_income_abiality path, spelled as written.
        /// </summary>
        private Endpoint QueryHkf10IncomeAbialityServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/hkf10_income_abiality");
            }

        }

        /// <summary>
        /// Same four-key paged shape as QueryHkf10BalanceAbiality.
        /// </summary>
        public IResponse QueryHkf10IncomeAbiality(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryHkf10IncomeAbialityServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for hkf10_income_statement.
        /// </summary>
        private Endpoint QueryHkf10IncomeStatementServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/hkf10_income_statement");
            }

        }

        /// <summary>
        /// Four keys. The statement variants for balance, cashflow and income differ only in their
        /// endpoint.
        /// </summary>
        public IResponse QueryHkf10IncomeStatement(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryHkf10IncomeStatementServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for hkf10_last_dividend.
        /// </summary>
        private Endpoint QueryHkf10LastDividendServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/hkf10_last_dividend");
            }

        }

        /// <summary>
        /// Despite its name, it takes paging and order like its siblings, and all four keys are
        /// sent.
        /// </summary>
        public IResponse QueryHkf10LastDividend(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryHkf10LastDividendServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for hkf10_leader_in.
        /// </summary>
        private Endpoint QueryHkf10LeaderInServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/hkf10_leader_in");
            }

        }

        /// <summary>
        /// Single en_prod_code key, mirroring QueryF10LeaderIn on the hkf10 path.
        /// </summary>
        public IResponse QueryHkf10LeaderIn(string enProdCode)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            return this.Excute(QueryHkf10LeaderInServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for hkf10_leader_out.
        /// </summary>
        private Endpoint QueryHkf10LeaderOutServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/hkf10_leader_out");
            }

        }

        /// <summary>
        /// Sends only en_prod_code; a null value throws at ToString.
        /// </summary>
        public IResponse QueryHkf10LeaderOut(string enProdCode)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            return this.Excute(QueryHkf10LeaderOutServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for hkf10_main_business_by_area.
        /// </summary>
        private Endpoint QueryHkf10MainBusinessByAreaServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/hkf10_main_business_by_area");
            }

        }

        /// <summary>
        /// Paged four-key request. There is no hkf10 by_indurstry counterpart among these methods,
        /// only by_area and by_product.
        /// </summary>
        public IResponse QueryHkf10MainBusinessByArea(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryHkf10MainBusinessByAreaServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for hkf10_main_business_by_product.
        /// </summary>
        private Endpoint QueryHkf10MainBusinessByProductServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/hkf10_main_business_by_product");
            }

        }

        /// <summary>
        /// Same keys and order as QueryHkf10MainBusinessByArea.
        /// </summary>
        public IResponse QueryHkf10MainBusinessByProduct(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryHkf10MainBusinessByProductServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for hkf10_newest_index.
        /// </summary>
        private Endpoint QueryHkf10NewestIndexServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/hkf10_newest_index");
            }

        }

        /// <summary>
        /// Four keys added unconditionally, including page_no and page_count.
        /// </summary>
        public IResponse QueryHkf10NewestIndex(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryHkf10NewestIndexServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read. The hkf10_notice_ paths start here.
        /// </summary>
        private Endpoint QueryHkf10NoticeBuybackServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/hkf10_notice_buyback");
            }

        }

        /// <summary>
        /// Paged four-key request for one product code.
        /// </summary>
        public IResponse QueryHkf10NoticeBuyback(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryHkf10NoticeBuybackServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for hkf10_notice_dividend.
        /// </summary>
        private Endpoint QueryHkf10NoticeDividendServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/hkf10_notice_dividend");
            }

        }

        /// <summary>
        /// Same layout as the other notice methods; an empty order is sent as an empty value.
        /// </summary>
        public IResponse QueryHkf10NoticeDividend(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryHkf10NoticeDividendServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for hkf10_notice_information.
        /// </summary>
        private Endpoint QueryHkf10NoticeInformationServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/hkf10_notice_information");
            }

        }

        /// <summary>
        /// Four keys: en_prod_code, page_no, page_count, order.
        /// </summary>
        public IResponse QueryHkf10NoticeInformation(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryHkf10NoticeInformationServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for hkf10_notice_issueinfo.
        /// </summary>
        private Endpoint QueryHkf10NoticeIssueinfoServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/hkf10_notice_issueinfo");
            }

        }

        /// <summary>
        /// Paged request whose arguments are added exactly as given, without range or null checks.
        /// </summary>
        public IResponse QueryHkf10NoticeIssueinfo(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryHkf10NoticeIssueinfoServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for hkf10_notice_split, the last notice path.
        /// </summary>
        private Endpoint QueryHkf10NoticeSplitServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/hkf10_notice_split");
            }

        }

        /// <summary>
        /// Four-key paged request, identical in form to the other notice methods.
        /// </summary>
        public IResponse QueryHkf10NoticeSplit(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryHkf10NoticeSplitServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for the hkf10_operating_abiality path, spelled as written.
        /// </summary>
        private Endpoint QueryHkf10OperatingAbialityServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/hkf10_operating_abiality");
            }

        }

        /// <summary>
        /// Same paged four-key shape; returns Excute's IResponse directly.
        /// </summary>
        public IResponse QueryHkf10OperatingAbiality(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryHkf10OperatingAbialityServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for hkf10_operating_prospect.
        /// </summary>
        private Endpoint QueryHkf10OperatingProspectServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/hkf10_operating_prospect");
            }

        }

        /// <summary>
        /// Four keys. It pairs with QueryHkf10OperatingRetrospection, which has the same parameters
        /// and a different path.
        /// </summary>
        public IResponse QueryHkf10OperatingProspect(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryHkf10OperatingProspectServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for hkf10_operating_retrospection.
        /// </summary>
        private Endpoint QueryHkf10OperatingRetrospectionServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/hkf10_operating_retrospection");
            }

        }

        /// <summary>
        /// Paged request with en_prod_code, page_no, page_count and order.
        /// </summary>
        public IResponse QueryHkf10OperatingRetrospection(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryHkf10OperatingRetrospectionServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read. The hkf10_relation_ paths start here.
        /// </summary>
        private Endpoint QueryHkf10RelationCbbcServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/hkf10_relation_cbbc");
            }

        }

        /// <summary>
        /// Four-key paged request; pageCount is sent unchanged, for example 100 as "100".
        /// </summary>
        public IResponse QueryHkf10RelationCbbc(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryHkf10RelationCbbcServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for hkf10_relation_secuwarrants.
        /// </summary>
        private Endpoint QueryHkf10RelationSecuwarrantsServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/hkf10_relation_secuwarrants");
            }

        }

        /// <summary>
        /// Same keys as QueryHkf10RelationCbbc; only the endpoint differs.
        /// </summary>
        public IResponse QueryHkf10RelationSecuwarrants(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryHkf10RelationSecuwarrantsServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for hkf10_relation_warrants.
        /// </summary>
        private Endpoint QueryHkf10RelationWarrantsServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/hkf10_relation_warrants");
            }

        }

        /// <summary>
        /// Paged four-key request with no optional parameters.
        /// </summary>
        public IResponse QueryHkf10RelationWarrants(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryHkf10RelationWarrantsServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for hkf10_secuinfo.
        /// </summary>
        private Endpoint QueryHkf10SecuinfoServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/hkf10_secuinfo");
            }

        }

        /// <summary>
        /// Single en_prod_code key; compare QueryF10SecuInfo, which takes the same argument on the
        /// f10 path.
        /// </summary>
        public IResponse QueryHkf10Secuinfo(string enProdCode)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            return this.Excute(QueryHkf10SecuinfoServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for hkf10_shareholder.
        /// </summary>
        private Endpoint QueryHkf10ShareholderServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/hkf10_shareholder");
            }

        }

        /// <summary>
        /// Four keys. Unlike QueryF10Top10Shareholders, this one pages and needs an order string.
        /// </summary>
        public IResponse QueryHkf10Shareholder(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryHkf10ShareholderServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for hkf10_shares_change.
        /// </summary>
        private Endpoint QueryHkf10SharesChangeServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/hkf10_shares_change");
            }

        }

        /// <summary>
        /// Paged request; a null order throws and an empty one is sent blank.
        /// </summary>
        public IResponse QueryHkf10SharesChange(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryHkf10SharesChangeServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }

        /// <summary>
        /// Fresh Endpoint per read for hkf10_shares_stru, the last endpoint in this class.
        /// </summary>
        private Endpoint QueryHkf10SharesStruServiceEndpoint
        {
            get
            {
                return new Endpoint(this.Configuration.Domain, "info/v2/query/hkf10_shares_stru");
            }

        }

        /// <summary>
        /// Sends en_prod_code, page_no, page_count and order through Excute with Method.GET, the
        /// same pattern as the other paged query methods.
        /// </summary>
        public IResponse QueryHkf10SharesStru(string enProdCode, int pageNo, int pageCount, string order)
        {
            NameValueCollection pathParameters = new NameValueCollection();
            NameValueCollection queryParameters = new NameValueCollection();
            queryParameters.Add("en_prod_code", enProdCode.ToString());
            queryParameters.Add("page_no", pageNo.ToString());
            queryParameters.Add("page_count", pageCount.ToString());
            queryParameters.Add("order", order.ToString());
            return this.Excute(QueryHkf10SharesStruServiceEndpoint, pathParameters, queryParameters, Method.GET);
        }
    }
}
