/*
 * Exposes quote/v1 market data services on top of OAuth2Client and supplies its OAuth2 pieces.
 * AuthForm, built from the configured redirect URI, acts as the authorization-code provider, and
 * the authorize and token endpoints are created on first use and then reused. Each service method
 * maps its arguments to snake_case query keys and sends a GET through the inherited Excute, so
 * each call carries the current token and may refresh it first. An existing client can be passed
 * in to reuse its tokens.
 */
using OBDAVIK.OpenApiUty.Http;
using OBDAVIK.OpenApiUty.Auth;
using OBDAVIK.OpenApiUty.Type;
using OBDAVIK.OpenApiUty.Configuration;
using System;
using System.Collections.Specialized;

namespace OBDAVIK.OpenApiUty.Client
{
    public class QUOTEApi:OAuth2Client
    {
		#region members 

        /// <summary>
        /// The only IAuth this client hands out; GetAuthCode in the base class drives it with the
        /// login link.
        /// </summary>
        private AuthForm _authForm;

        private Endpoint _authCodeServiceEndpoint;
        private Endpoint _accessTokenServiceEndpoint;
		#endregion

		#region constructor
		/// <summary>
		/// When client is given, its tokens and expiry are copied by the base constructor, so calls
		/// can proceed without a new grant.
		/// </summary>
		public QUOTEApi(IRequestFactory factory, IClientConfiguration configuration,OAuth2Client client=null)
            : base(factory, configuration,client)
		{
            // Created once per client from RedirectUri, so the redirect target cannot change for
            // the client's lifetime.
            _authForm = new AuthForm(configuration.RedirectUri);
        }

	
		#endregion
		
		#region overrides
        public override IAuth AuthProvider
		{
			get
			{
                return _authForm; 
			}
		}
		
		public override string Name
		{
			get
			{
                return "HsPublicApi";
			}
		}
        protected override Endpoint AuthCodeServiceEndpoint
		{ 
			get
			{
                // Cached after the first read, so a later change to Configuration.Domain does not
                // affect it. The service endpoints below are rebuilt on every call instead.
                return _authCodeServiceEndpoint ?? (_authCodeServiceEndpoint = new Endpoint(this.Configuration.Domain, "oauth2/oauth2/authorize")); 
			}
		}
        protected override Endpoint AccessTokenServiceEndpoint
		{ 
			get
			{
                // The POST target for every token request from QueryAccessToken, including
                // refreshes from GetCurrentToken; it is cached in the same way as the authorize
                // endpoint.
                return _accessTokenServiceEndpoint ?? (_accessTokenServiceEndpoint = new Endpoint(this.Configuration.Domain, "oauth2/oauth2/token")); 
			}
		}
		#endregion

		#region EndpointServices

		
		/// <summary>
		/// Like every service endpoint below, a new Endpoint on each read, joined to the current
		/// Configuration.Domain.
		/// </summary>
		private Endpoint BlockInfoServiceEndpoint
		{
			get 
			{
				return new Endpoint(this.Configuration.Domain, "quote/v1/block/info");
			}
		}

        /// <summary>
        /// financeMic must not be null: its ToString runs before the request, and a null value
        /// throws NullReferenceException.
        /// </summary>
        public IResponse BlockInfo(string financeMic)
		{
			var parameters = new NameValueCollection();
			
			
			parameters.Add("finance_mic", financeMic.ToString());
			
			return Excute(this.BlockInfoServiceEndpoint, new NameValueCollection(), parameters, Method.GET);
		}
		
		private Endpoint BlockQueryServiceEndpoint
		{
			get 
			{
				return new Endpoint(this.Configuration.Domain, "quote/v1/block/query");
			}
		}
        public IResponse BlockQuery(string prodCode)
		{
			var parameters = new NameValueCollection();
			
			
			parameters.Add("prod_code", prodCode.ToString());
			
			return Excute(this.BlockQueryServiceEndpoint, new NameValueCollection(), parameters, Method.GET);
		}
		
		private Endpoint BlockSortServiceEndpoint
		{
			get 
			{
				return new Endpoint(this.Configuration.Domain, "quote/v1/block/sort");
			}
		}
        /// <summary>
        /// All six values are always sent. startPos and dataCount go out as decimal text and are
        /// passed through without range checks.
        /// </summary>
        public IResponse BlockSort(string prodCode, string sortFieldName, string sortType, string fields, Int32 startPos, Int32 dataCount)
		{
			var parameters = new NameValueCollection();
			
			
			parameters.Add("prod_code", prodCode.ToString());
			
			
			parameters.Add("sort_field_name", sortFieldName.ToString());
			
			
			parameters.Add("sort_type", sortType.ToString());
			
			
			parameters.Add("fields", fields.ToString());
			
			
			parameters.Add("start_pos", startPos.ToString());
			
			
			parameters.Add("data_count", dataCount.ToString());
			
			return Excute(this.BlockSortServiceEndpoint, new NameValueCollection(), parameters, Method.GET);
		}
		
		private Endpoint ExrightsServiceEndpoint
		{
			get 
			{
				return new Endpoint(this.Configuration.Domain, "quote/v1/exrights");
			}
		}
        public IResponse Exrights(string enProdCode)
		{
			var parameters = new NameValueCollection();
			
			
			parameters.Add("en_prod_code", enProdCode.ToString());
			
			return Excute(this.ExrightsServiceEndpoint, new NameValueCollection(), parameters, Method.GET);
		}
		
		private Endpoint KlineServiceEndpoint
		{
			get 
			{
				return new Endpoint(this.Configuration.Domain, "quote/v1/kline");
			}
		}
        /// <summary>
        /// Sends all ten arguments on every call, whatever getType is, and never leaves a key out.
        /// The Int32 values are written with ToString, so a date passed as the number 20240102 goes
        /// out as the text "20240102".
        /// </summary>
        public IResponse Kline(string getType, string prodCode, Int32 candlePeriod, string fields, Int32 searchDirection, Int32 date, Int32 minTime, Int32 dataCount, Int32 startDate, Int32 endDate)
		{
			var parameters = new NameValueCollection();
			
			
			parameters.Add("get_type", getType.ToString());
			
			
			parameters.Add("prod_code", prodCode.ToString());
			
			
			parameters.Add("candle_period", candlePeriod.ToString());
			
			
			parameters.Add("fields", fields.ToString());
			
			
			parameters.Add("search_direction", searchDirection.ToString());
			
			
			parameters.Add("date", date.ToString());
			
			
			parameters.Add("min_time", minTime.ToString());
			
			
			parameters.Add("data_count", dataCount.ToString());
			
			
			parameters.Add("start_date", startDate.ToString());
			
			
			parameters.Add("end_date", endDate.ToString());
			
			return Excute(this.KlineServiceEndpoint, new NameValueCollection(), parameters, Method.GET);
		}
		
		private Endpoint MarketDetailServiceEndpoint
		{
			get 
			{
				return new Endpoint(this.Configuration.Domain, "quote/v1/market/detail");
			}
		}
        public IResponse MarketDetail(string financeMic)
		{
			var parameters = new NameValueCollection();
			
			
			parameters.Add("finance_mic", financeMic.ToString());
			
			return Excute(this.MarketDetailServiceEndpoint, new NameValueCollection(), parameters, Method.GET);
		}
		
		private Endpoint MarketHolidayServiceEndpoint
		{
			get 
			{
				return new Endpoint(this.Configuration.Domain, "quote/v1/market/holiday");
			}
		}
        public IResponse MarketHoliday(string financeMic, Int32 date)
		{
			var parameters = new NameValueCollection();
			
			
			parameters.Add("finance_mic", financeMic.ToString());
			
			
			parameters.Add("date", date.ToString());
			
			return Excute(this.MarketHolidayServiceEndpoint, new NameValueCollection(), parameters, Method.GET);
		}
		
		private Endpoint MarketListServiceEndpoint
		{
			get 
			{
				return new Endpoint(this.Configuration.Domain, "quote/v1/market/list");
			}
		}
        /// <summary>
        /// Takes no arguments: the empty collection still passes through Excute, so the request
        /// carries only the Authorization header.
        /// </summary>
        public IResponse MarketList()
		{
			var parameters = new NameValueCollection();
			
			
			return Excute(this.MarketListServiceEndpoint, new NameValueCollection(), parameters, Method.GET);
		}
		
		private Endpoint MarketSummaryServiceEndpoint
		{
			get 
			{
				return new Endpoint(this.Configuration.Domain, "quote/v1/market/summary");
			}
		}
        public IResponse MarketSummary(string enFinanceMic)
		{
			var parameters = new NameValueCollection();
			
			
			parameters.Add("en_finance_mic", enFinanceMic.ToString());
			
			return Excute(this.MarketSummaryServiceEndpoint, new NameValueCollection(), parameters, Method.GET);
		}
		
		private Endpoint RealServiceEndpoint
		{
			get 
			{
				return new Endpoint(this.Configuration.Domain, "quote/v1/real");
			}
		}
        public IResponse Real(string enProdCode, string fields)
		{
			var parameters = new NameValueCollection();
			
			
			parameters.Add("en_prod_code", enProdCode.ToString());
			
			
			parameters.Add("fields", fields.ToString());
			
			return Excute(this.RealServiceEndpoint, new NameValueCollection(), parameters, Method.GET);
		}
		
		private Endpoint SortServiceEndpoint
		{
			get 
			{
				return new Endpoint(this.Configuration.Domain, "quote/v1/sort");
			}
		}
        /// <summary>
        /// Seven keys, always all present; callers choose the values, since no defaults are filled
        /// in here.
        /// </summary>
        public IResponse Sort(string enHqTypeCode, string enProdCode, string sortFieldName, string sortType, string fields, Int32 startPos, Int32 dataCount)
		{
			var parameters = new NameValueCollection();
			
			
			parameters.Add("en_hq_type_code", enHqTypeCode.ToString());
			
			
			parameters.Add("en_prod_code", enProdCode.ToString());
			
			
			parameters.Add("sort_field_name", sortFieldName.ToString());
			
			
			parameters.Add("sort_type", sortType.ToString());
			
			
			parameters.Add("fields", fields.ToString());
			
			
			parameters.Add("start_pos", startPos.ToString());
			
			
			parameters.Add("data_count", dataCount.ToString());
			
			return Excute(this.SortServiceEndpoint, new NameValueCollection(), parameters, Method.GET);
		}
		
		private Endpoint TrendServiceEndpoint
		{
			get 
			{
				return new Endpoint(this.Configuration.Domain, "quote/v1/trend");
			}
		}
        /// <summary>
        /// crc, date and minTime are sent as given, in decimal form, with no checks here.
        /// </summary>
        public IResponse Trend(string prodCode, string fields, Int32 crc, Int32 date, Int32 minTime)
		{
			var parameters = new NameValueCollection();
			
			
			parameters.Add("prod_code", prodCode.ToString());
			
			
			parameters.Add("fields", fields.ToString());
			
			
			parameters.Add("crc", crc.ToString());
			
			
			parameters.Add("date", date.ToString());
			
			
			parameters.Add("min_time", minTime.ToString());
			
			return Excute(this.TrendServiceEndpoint, new NameValueCollection(), parameters, Method.GET);
		}
		
		private Endpoint Trend5dayServiceEndpoint
		{
			get 
			{
				return new Endpoint(this.Configuration.Domain, "quote/v1/trend5day");
			}
		}
        /// <summary>
        /// Unlike Trend, sends only prod_code and fields, with no date or time keys.
        /// </summary>
        public IResponse Trend5day(string prodCode, string fields)
		{
			var parameters = new NameValueCollection();
			
			
			parameters.Add("prod_code", prodCode.ToString());
			
			
			parameters.Add("fields", fields.ToString());
			
			return Excute(this.Trend5dayServiceEndpoint, new NameValueCollection(), parameters, Method.GET);
		}
		
		private Endpoint WizardServiceEndpoint
		{
			get 
			{
				return new Endpoint(this.Configuration.Domain, "quote/v1/wizard");
			}
		}
        /// <summary>
        /// The last service: prodCode and enFinanceMic must both be non-null for the same ToString
        /// reason as above.
        /// </summary>
        public IResponse Wizard(string prodCode, string enFinanceMic)
		{
			var parameters = new NameValueCollection();
			
			
			parameters.Add("prod_code", prodCode.ToString());
			
			
			parameters.Add("en_finance_mic", enFinanceMic.ToString());
			
			return Excute(this.WizardServiceEndpoint, new NameValueCollection(), parameters, Method.GET);
		}
		#endregion
		
    }
}
