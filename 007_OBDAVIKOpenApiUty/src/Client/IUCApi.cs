/*
 * Wraps three query services under the iuc/v1/iuchttpservice/services path on top of OAuth2Client.
 * Each public method packs its arguments into a NameValueCollection under fixed snake_case keys.
 * It then passes that collection, an empty header set and a freshly built Endpoint to the
 * inherited Excute, which adds the Authorization header and sends the request. Both token
 * endpoints throw here, so a token can only come from GetToken(domain, res), and any later refresh
 * through the token endpoint fails.
 */
using OBDAVIK.OpenApiUty.Http;
using OBDAVIK.OpenApiUty.Auth;
using OBDAVIK.OpenApiUty.Type;
using OBDAVIK.OpenApiUty.Configuration;
using System;
using System.Collections.Specialized;

namespace OBDAVIK.OpenApiUty.Client
{
    public class IUCApi:OAuth2Client
    {
		#region members 
		private IAuth _authProvider;
		#endregion

        #region constructor
        public IUCApi(IRequestFactory factory, IClientConfiguration configuration)
			: base(factory, configuration)
		{
		}

		#endregion
		
		#region overrides

        public override IAuth AuthProvider
		{
			get
			{
                return _authProvider; 
			}
		}
		
		public override string Name
		{
			get
			{
				return "IUCApi";
			}
		}

        /// <summary>
        /// Throws on every read, so GetLoginLinkUri fails with NotImplementedException for this
        /// client when the configured grant is the authorization-code grant.
        /// </summary>
        protected override Endpoint AuthCodeServiceEndpoint
		{ 
			get 
			{
                throw new NotImplementedException("IUCApi Does Not Need It");
			}
		}

        /// <summary>
        /// QueryAccessToken reads this first. GetToken(parameters) and the refresh path in
        /// GetCurrentToken therefore both raise NotImplementedException here, and an expired token
        /// cannot be renewed through this client.
        /// </summary>
        protected override Endpoint AccessTokenServiceEndpoint
		{ 
			get
			{
                throw new NotImplementedException("IUCApi Does Not Need It");
            }
		}

		#endregion

		#region EndpointServices
		
		
		/// <summary>
		/// Built anew on every read from Configuration.Domain plus a relative path; unlike the
		/// token endpoints in QUOTEApi, nothing is cached.
		/// </summary>
		private Endpoint IuchttpserviceServicesAllcompanyGetServiceEndpoint
		{
			get 
			{
				return new Endpoint(this.Configuration.Domain, "iuc/v1/iuchttpservice/services/allcompany_get");
			}
		}

        /// <summary>
        /// All three values are always sent, even empty ones. A null string argument throws
        /// NullReferenceException at its ToString before any request is made.
        /// </summary>
        public IResponse IuchttpserviceServicesAllcompanyGet(string compbusinType, Int32 requestNum, string positionStr)
		{
			var parameters = new NameValueCollection();
			
			
			parameters.Add("compbusin_type", compbusinType.ToString());
			
			
			parameters.Add("request_num", requestNum.ToString());
			
			
			parameters.Add("position_str", positionStr.ToString());
			
			return Excute(this.IuchttpserviceServicesAllcompanyGetServiceEndpoint, new NameValueCollection(), parameters, Method.GET);
		}
		
		private Endpoint IuchttpserviceServicesAuthjoinsysQryServiceEndpoint
		{
			get 
			{
				return new Endpoint(this.Configuration.Domain, "iuc/v1/iuchttpservice/services/authjoinsys_qry");
			}
		}
        /// <summary>
        /// Same shape as the query above but without compbusin_type: request_num and position_str
        /// go out as query parameters of a GET.
        /// </summary>
        public IResponse IuchttpserviceServicesAuthjoinsysQry(Int32 requestNum, string positionStr)
		{
			var parameters = new NameValueCollection();
			
			
			parameters.Add("request_num", requestNum.ToString());
			
			
			parameters.Add("position_str", positionStr.ToString());
			
			return Excute(this.IuchttpserviceServicesAuthjoinsysQryServiceEndpoint, new NameValueCollection(), parameters, Method.GET);
		}
		
		private Endpoint IuchttpserviceServicesAuthtrustsysQryServiceEndpoint
		{
			get 
			{
				return new Endpoint(this.Configuration.Domain, "iuc/v1/iuchttpservice/services/authtrustsys_qry");
			}
		}
        /// <summary>
        /// Unlike the two queries above, this one is sent as POST. The two Int32 arguments are
        /// written as decimal text through ToString before being added.
        /// </summary>
        public IResponse IuchttpserviceServicesAuthtrustsysQry(string sendercompId, Int32 businsysNo, Int32 requestNum, string positionStr)
		{
			var parameters = new NameValueCollection();
			
			
			parameters.Add("sendercomp_id", sendercompId.ToString());
			
			
			parameters.Add("businsys_no", businsysNo.ToString());
			
			
			parameters.Add("request_num", requestNum.ToString());
			
			
			parameters.Add("position_str", positionStr.ToString());
			
			return Excute(this.IuchttpserviceServicesAuthtrustsysQryServiceEndpoint, new NameValueCollection(), parameters, Method.POST);
		}
		#endregion
		
    }
}
