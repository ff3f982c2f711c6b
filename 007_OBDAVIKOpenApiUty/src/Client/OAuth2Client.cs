/*
 * Implements the token side of an OAuth2 client that concrete API classes extend.
 * GetToken(parameters) takes the grant type from configuration, fetches an authorization code
 * through AuthProvider when needed, then posts to the subclass's token endpoint and stores access
 * token, refresh token, type and expiry. GetCurrentToken serves that cached token until ExpiresAt
 * passes and then renews it with a refresh-token grant. Excute, which every subclass service
 * method calls, reads Authorization, so an API call can itself trigger a refresh or throw when no
 * token was ever fetched. Token state is held per instance and can be copied from another client
 * at construction.
 */
using OBDAVIK.OpenApiUty.Configuration;
using OBDAVIK.OpenApiUty.Http;
using OBDAVIK.OpenApiUty.Type;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Specialized;
using OBDAVIK.OpenApiUty.Extensions;
using OBDAVIK.OpenApiUty.Auth;

namespace OBDAVIK.OpenApiUty.Client
{
    public abstract class OAuth2Client : IClient
    {
        /// <summary>
        /// JSON member names read from the token response; RefreshTokenKey also names the form
        /// field sent on a refresh grant.
        /// </summary>
        private const string AccessTokenKey = "access_token";
        private const string RefreshTokenKey = "refresh_token";
        private const string ExpiresKey = "expires_in";
        private const string TokenTypeKey = "token_type";

        private readonly IRequestFactory _factory;
        private readonly IClientConfiguration _configuration;

        public IClientConfiguration Configuration { get { return _configuration; } }
        public string AccessToken { get; private set; }
        public string RefreshToken { get; private set; }
        public string TokenType { get; private set; }
        /// <summary>
        /// Left at default(DateTime) when the response has no numeric expires_in. GetCurrentToken
        /// then treats the token as not cached and tries to refresh on every call.
        /// </summary>
        public DateTime ExpiresAt { get; private set; }
        /// <summary>
        /// Set from configuration in GetToken(parameters) and forced to RefreshToken in
        /// GetCurrentToken. It decides which fields BeforeGetAccessToken sends and whether the
        /// refresh token is overwritten.
        /// </summary>
        private GrantType GrantType { get; set; }
 
        public abstract IAuth AuthProvider { get; }
        public abstract string Name { get; }
        protected abstract Endpoint AuthCodeServiceEndpoint{get;}
        protected abstract Endpoint AccessTokenServiceEndpoint { get; }

        /// <summary>
        /// Calls GetCurrentToken on every read, so building the header may issue a token request or
        /// throw.
        /// </summary>
        public virtual string Authorization { get { return "{0} {1}".Fill(TokenType, GetCurrentToken()); } }

        /// <summary>
        /// Passing an existing client copies its tokens, expiry and grant type, letting a new API
        /// client reuse a session without fetching again.
        /// </summary>
        protected OAuth2Client(IRequestFactory factory, IClientConfiguration configuration,OAuth2Client client=null)
        {
            _factory = factory;
            _configuration = configuration;

            if (client != null)
            {
                this.AccessToken = client.AccessToken;
                this.RefreshToken = client.RefreshToken;
                this.TokenType = client.TokenType;
                this.ExpiresAt = client.ExpiresAt;
                this.GrantType = client.GrantType; 
            }
        }

        

        /// <summary>
        /// Returns null unless the grant type is the authorization-code grant. GrantType is only
        /// set by GetToken(parameters) or the copy constructor, so before either of those the
        /// method returns null.
        /// </summary>
        public virtual string GetLoginLinkUri(string state = null)
        {
            if (this.GrantType == GrantType.AuthorizationCode)
            {
                var request = _factory.CreateRequest(this.AuthCodeServiceEndpoint, Method.GET);
                request.AddParameters("response_type", "code");
                request.AddParameters("client_id",this.Configuration.Key);
                request.AddParameters("redirect_uri",this.Configuration.RedirectUri);
                // scope and state are added only when non-empty; response_type, client_id and
                // redirect_uri are always present.
                if (!this.Configuration.Scope.IsEmpty()) request.AddParameters("scope", this.Configuration.Scope);
                if (!state.IsEmpty()) request.AddParameters("state", state); 
                return request.BuildUri();
            }
            else return null;
        }

        /// <summary>
        /// Only asks the provider for a new code when it holds none or force is true. Each request
        /// uses a fresh GUID in "N" form (32 hex digits, no hyphens) as the state value.
        /// </summary>
        public virtual string GetAuthCode(bool force = false)
        {
            if (AuthProvider.AuthCode.IsEmpty() || force)
            {
                var link = this.GetLoginLinkUri(Guid.NewGuid().ToString("N"));
                AuthProvider.GetAuthCode(link); 
            }
            return AuthProvider.AuthCode;
        }

        /// <summary>
        /// The caller's collection is modified: a "code" entry is added for the authorization-code
        /// grant. It must not already be checked for errors by the caller, since the "error" check
        /// runs after that.
        /// </summary>
        public string GetToken(NameValueCollection parameters)
        {
            // Must run before GetAuthCode, because GetLoginLinkUri checks GrantType and returns
            // null for any other grant.
            this.GrantType = this.Configuration.GrantType;

            if (this.GrantType == GrantType.AuthorizationCode)
            {
                var code = GetAuthCode();
                parameters.Add("code", code);
            }

            CheckErrorAndSetState(parameters);
            QueryAccessToken(parameters);

            return this.AccessToken;
        }

        /// <summary>
        /// Only rejects input: if the collection carries a non-empty "error" value, its text
        /// becomes the ApplicationException message; nothing is stored.
        /// </summary>
        private void CheckErrorAndSetState(NameValueCollection parameters)
        {
            var error = parameters["error"];
            if (!error.IsEmpty())
            {
                throw new ApplicationException(error);
            }
        }

        /// <summary>
        /// Shared by the initial grant and the refresh path. It posts the grant fields, lets
        /// AfterGetAccessToken inspect the raw response, then reads the token fields from the JSON
        /// body. An empty access token throws UnexpectedResponseException and leaves the other
        /// fields unchanged.
        /// </summary>
        private void QueryAccessToken(NameValueCollection parameters)
        {
            var request = _factory.CreateRequest(this.AccessTokenServiceEndpoint, Method.POST);  
            BeforeGetAccessToken(request,this.Configuration,parameters);
            var response = request.GetResponse();
            AfterGetAccessToken(response);
            this.AccessToken = this.ParseTokenResponse(response.Content, AccessTokenKey);
            if (string.IsNullOrEmpty(this.AccessToken)) throw new UnexpectedResponseException(response);
            // During a refresh grant the stored refresh token is kept rather than replaced by
            // whatever the refresh response carries.
            if (this.GrantType!= GrantType.RefreshToken) this.RefreshToken = this.ParseTokenResponse(response.Content, RefreshTokenKey);
            this.TokenType = this.ParseTokenResponse(response.Content, TokenTypeKey);
            int ex;
            // Expiry is computed from the local clock when parsed. For example, expires_in 7200
            // received at 10:00 gives ExpiresAt 12:00; a non-numeric or missing value keeps the
            // previous ExpiresAt.
            if (Int32.TryParse(this.ParseTokenResponse(response.Content, ExpiresKey), out ex)) this.ExpiresAt = DateTime.Now.AddSeconds(ex);
        }

        /// <summary>
        /// Returns null for empty content, an empty key, a missing member or a body the JSON reader
        /// rejects, so callers only need a null-or-empty check.
        /// </summary>
        protected virtual string ParseTokenResponse(string content, string key)
        {
            if (string.IsNullOrEmpty(content) || string.IsNullOrEmpty(key)) return null;

            try
            {
                // The key is used as a JSON path; the plain names used here select a top-level
                // member.
                JToken value = JObject.Parse(content).SelectToken(key);
                if (value == null) return null;
                return value.ToString();
            }
            catch (Newtonsoft.Json.JsonReaderException)
            {
                return null;
            }
        }

        /// <summary>
        /// Every token request carries the configured basic Authorization header, redirect_uri and
        /// the grant type's ToString text. Grant-specific fields are then added; a field missing
        /// from parameters is passed as null by NameValueCollection.Get.
        /// </summary>
        protected virtual void BeforeGetAccessToken(IRequest request, IClientConfiguration configuration, NameValueCollection parameters)
        {
            request.AddHeaders("Authorization", configuration.GetBasicAuthorization());
            request.AddParameters("redirect_uri", configuration.RedirectUri);
            request.AddParameters("grant_type", this.GrantType.ToString());

            if (this.GrantType == GrantType.AuthorizationCode)
            {
                request.AddParameters("code", parameters.Get("code"));
            }

            else if (this.GrantType == GrantType.Password)
            {
                request.AddParameters("username", parameters.Get("username"));
                request.AddParameters("password", parameters.Get("password"));
            }

            else if (this.GrantType == GrantType.ClientCredentials)
            {
                request.AddParameters("open_id", parameters.Get("open_id"));
            }

            else if (this.GrantType == GrantType.RefreshToken)
            {
                // A refresh also resends the configured scope, whereas the other grants send none
                // here.
                request.AddParameters(RefreshTokenKey, parameters.Get(RefreshTokenKey));
                request.AddParameters("scope", this.Configuration.Scope);
            }

            else throw new ApplicationException("unknow GrantType");
        }

        protected virtual void AfterGetAccessToken(IResponse response)
        {

        }

        /// <summary>
        /// Fetches a token with a plain GET to an arbitrary domain and path, skipping
        /// BeforeGetAccessToken and AfterGetAccessToken. GrantType is left unchanged, and the
        /// response fields are parsed the same way as in QueryAccessToken.
        /// </summary>
        public string GetToken(string domain, string res)
        {
            var request = _factory.CreateRequest(new Endpoint(domain, res), Method.GET);
            var response = request.GetResponse();
            this.AccessToken = this.ParseTokenResponse(response.Content, AccessTokenKey);

            if (string.IsNullOrEmpty(this.AccessToken))
                throw new UnexpectedResponseException(response);
            if (this.GrantType!= GrantType.RefreshToken)  this.RefreshToken = this.ParseTokenResponse(response.Content, RefreshTokenKey);
            this.TokenType = this.ParseTokenResponse(response.Content, TokenTypeKey);
            int ex;
            if (Int32.TryParse(this.ParseTokenResponse(response.Content, ExpiresKey), out ex)) this.ExpiresAt = DateTime.Now.AddSeconds(ex);

            return this.AccessToken;
        }
        
        /// <summary>
        /// An explicit refreshToken argument takes precedence over the stored one. Either way it is
        /// used only when the cached token is unusable or forceUpdate is true.
        /// </summary>
        public string GetCurrentToken(string refreshToken = null, bool forceUpdate = false)
        {
            // The cache is trusted only when all three hold. For example, with ExpiresAt 12:00, a
            // call at 11:59 returns the stored token and a call at 12:01 falls through to a
            // refresh.
            if (!forceUpdate && ExpiresAt != default(DateTime) && DateTime.Now < ExpiresAt && !string.IsNullOrEmpty(AccessToken))
                return AccessToken;

            var parameters = new NameValueCollection();

            if (!string.IsNullOrEmpty(refreshToken))
            {
                parameters.Add(RefreshTokenKey, refreshToken);
            }
            else if (!string.IsNullOrEmpty(RefreshToken))
            {
                parameters.Add(RefreshTokenKey, RefreshToken);
            }

            if (parameters.Count > 0)
            {
                // Switching GrantType permanently affects later requests, because QueryAccessToken
                // then keeps the existing refresh token.
                this.GrantType = GrantType.RefreshToken;
                QueryAccessToken(parameters);
                return AccessToken;
            }

            // Reached when neither an argument nor a stored refresh token is available, such as
            // before any GetToken call.
            throw new Exception("Token never fetched and refresh token not provided.");
        }

        /// <summary>
        /// Every generated service method ends here. The headers collection passed in is modified
        /// by adding Authorization, and the request is sent synchronously.
        /// </summary>
        public virtual IResponse Excute(Endpoint api, NameValueCollection headers, NameValueCollection parameters, Method method)
        {
            // Under the implicit grant no Authorization header is added, so no token is fetched or
            // refreshed.
            if (this.Configuration.GrantType != GrantType.Implicit) headers.Add("Authorization", Authorization);
            var request = _factory.CreateRequest(api, method);
            // Set before the parameters are copied in, so every key the service methods add is
            // kept on the request even when its value is empty.
            request.IgnoreEmptyParameter = false;
            // Each request gets its own subscription that writes the request to the console
            // whenever the request raises DumpRequest.
            request.DumpRequest += request_DumpRequest; 
            BeforeExcute(request, this.Configuration, headers, parameters); 
            return request.GetResponse();
        }

        void request_DumpRequest(object sender, DumpRequestEventArgs e)
        {
            Console.WriteLine(e.Request);
        }

        /// <summary>
        /// Overridable copy step; a subclass can sign or reshape headers and parameters here before
        /// GetResponse.
        /// </summary>
        protected virtual void BeforeExcute(IRequest request, IClientConfiguration configuration, NameValueCollection headers, NameValueCollection parameters)
        {
            request.Headers.Add(headers);
            request.Parameters.Add(parameters);
        }
    }
}
