/*
 * Client for the secu/v1 API, built on OAuth2Client. Interactive authorization is disabled:
 * AuthProvider, GetLoginLinkUri and AuthCodeServiceEndpoint all throw ApplicationException. Tokens
 * come from the oauthacct_trade_bind endpoint. The hooks around that request add extra credential
 * fields for the client-credentials grant and then store four values read from the reply. Each
 * other public method is a thin wrapper: it packs its arguments into a NameValueCollection in
 * argument order and passes it, with an empty header collection, to the inherited Excute, whose
 * response it returns unchanged.
 */
using System;
using System.Collections.Specialized;
using System.Globalization;
using OBDAVIK.OpenApiUty.Auth;
using OBDAVIK.OpenApiUty.Configuration;
using OBDAVIK.OpenApiUty.Http;
using OBDAVIK.OpenApiUty.Type;

namespace OBDAVIK.OpenApiUty.Client
{
    public class SECUApi:OAuth2Client
    {
        /// <summary>
        /// Keys that ParseTokenResponse looks up in the token response body; each one fills one of
        /// the four properties below.
        /// </summary>
        private const string AuthIdKey = "auth_id";
        private const string FundAccountKey = "fund_account";
        private const string ClientIdKey = "client_id";
        private const string ClientNameKey = "client_name";
        /// <summary>
        /// Cached on its first read; the per-call endpoint properties further down are not cached.
        /// </summary>
        private Endpoint _accessTokenServiceEndpoint;

        /// <summary>
        /// Hold whatever a caller set until AfterGetAccessToken runs; each token fetch then
        /// overwrites all four with ParseTokenResponse results.
        /// </summary>
        public string AuthId { get; set; }
        public string FundAccount { get; set; }
        public string ClientId { get; set; }
        public string ClientName { get; set; }

        /// <summary>
        /// Passes null as the base constructor's third argument; the AuthProvider override throws
        /// whatever is stored there.
        /// </summary>
        public SECUApi(IRequestFactory factory, IClientConfiguration configuration)
            : base(factory, configuration, null)
        {
        }

        /// <summary>
        /// Throws on every read, so any base-class code that reads it fails with
        /// ApplicationException instead of getting null.
        /// </summary>
        public override IAuth AuthProvider
        {
            get { throw new ApplicationException("Secu doesn't need auth"); }
        }

        public override string Name
        {
            get { return "SecuApi"; }
        }

        /// <summary>
        /// Login links are not supported; the call throws whatever state is passed.
        /// </summary>
        public override string GetLoginLinkUri(string state = null)
        {
            throw new ApplicationException("Secu doesn't need login");
        }

        /// <summary>
        /// The authorization-code endpoint throws on every read, just like AuthProvider.
        /// </summary>
        protected override Endpoint AuthCodeServiceEndpoint
        {
            get { throw new ApplicationException("Secu doesn't need auth"); }
        }

        protected override Endpoint AccessTokenServiceEndpoint
        {
            // Built from Configuration.Domain on first read and then reused, so a Domain value
            // read later is not picked up.
            get { return _accessTokenServiceEndpoint ?? (_accessTokenServiceEndpoint = new Endpoint(Configuration.Domain, "oauth2/oauth2/oauthacct_trade_bind")); }
        }

        /// <summary>
        /// The base parameters come first. Only for the client-credentials grant are seven more
        /// copied by name from the caller's collection; a missing key yields null from the
        /// NameValueCollection indexer and is still added, not skipped.
        /// </summary>
        protected override void BeforeGetAccessToken(IRequest request, IClientConfiguration configuration, NameValueCollection parameters)
        {
            base.BeforeGetAccessToken(request, configuration, parameters);
            if (Configuration.GrantType == GrantType.ClientCredentials)
            {
                request.Parameters.Add("targetcomp_id", parameters["targetcomp_id"]);
                request.Parameters.Add("sendercomp_id", parameters["sendercomp_id"]);
                request.Parameters.Add("targetbusinsys_no", parameters["targetbusinsys_no"]);
                request.Parameters.Add("op_station", parameters["op_station"]);
                request.Parameters.Add("input_content", parameters["input_content"]);
                request.Parameters.Add("account_content", parameters["account_content"]);
                request.Parameters.Add("password", parameters["password"]);
            }
        }

        /// <summary>
        /// Base processing runs first; then the four values are parsed from the raw response
        /// content, in the order of the key constants.
        /// </summary>
        protected override void AfterGetAccessToken(IResponse response)
        {
            base.AfterGetAccessToken(response);
            AuthId = ParseTokenResponse(response.Content, AuthIdKey);
            FundAccount = ParseTokenResponse(response.Content, FundAccountKey);
            ClientId = ParseTokenResponse(response.Content, ClientIdKey);
            ClientName = ParseTokenResponse(response.Content, ClientNameKey);
        }

        /// <summary>
        /// After the base additions, adds fixed sendercomp_id and targetcomp_id values to every
        /// request this hook sees.
        /// </summary>
        protected override void BeforeExcute(IRequest request, IClientConfiguration configuration, NameValueCollection headers, NameValueCollection parameters)
        {
            base.BeforeExcute(request, configuration, headers, parameters);
            request.AddParameters("sendercomp_id", "91000");
            request.AddParameters("targetcomp_id", "91000");
        }

        /// <summary>
        /// Each wrapper's endpoint property builds a new Endpoint from Configuration.Domain and a
        /// secu/v1 path on every read.
        /// </summary>
        private Endpoint AlmostbuyQryServiceEndpoint
        {
            get { return new Endpoint(Configuration.Domain, "secu/v1/almostbuy_qry"); }
        }

        /// <summary>
        /// Five fields sent with GET. For this and every wrapper below, a null string argument
        /// throws NullReferenceException at its ToString call, before any request is built.
        /// </summary>
        public IResponse AlmostbuyQry(string exchangeType, string stockAccount, string stockCode, decimal entrustPrice, string entrustProp)
        {
                       var parameters = new NameValueCollection();
parameters.Add("exchange_type", exchangeType.ToString());
parameters.Add("stock_account", stockAccount.ToString());
parameters.Add("stock_code", stockCode.ToString());
parameters.Add("entrust_price", entrustPrice.ToString(CultureInfo.InvariantCulture));
// Decimals are sent with a dot, whatever the current thread culture.
parameters.Add("entrust_prop", entrustProp.ToString());
// Headers are always a new empty collection; only the parameters and the verb differ between
// wrappers.
return Excute(AlmostbuyQryServiceEndpoint, new NameValueCollection{}, parameters, Method.GET);
}

        private Endpoint BalancefastQryServiceEndpoint
        {
            get { return new Endpoint(Configuration.Domain, "secu/v1/balancefast_qry"); }
        }

        /// <summary>
        /// The only single-argument wrapper; sent with POST.
        /// </summary>
        public IResponse BalancefastQry(string moneyType)
        {
                       var parameters = new NameValueCollection();
parameters.Add("money_type", moneyType.ToString());
return Excute(BalancefastQryServiceEndpoint, new NameValueCollection{}, parameters, Method.POST);
}

        private Endpoint BalancestockhisQryServiceEndpoint
        {
            get { return new Endpoint(Configuration.Domain, "secu/v1/balancestockhis_qry"); }
        }

        /// <summary>
        /// Date arguments are ints written with plain int ToString, with no date formatting
        /// applied; four fields, GET.
        /// </summary>
        public IResponse BalancestockhisQry(int startDate, int endDate, string positionStr, int requestNum)
        {
                       var parameters = new NameValueCollection();
parameters.Add("start_date", startDate.ToString());
parameters.Add("end_date", endDate.ToString());
parameters.Add("position_str", positionStr.ToString());
parameters.Add("request_num", requestNum.ToString());
return Excute(BalancestockhisQryServiceEndpoint, new NameValueCollection{}, parameters, Method.GET);
}

        private Endpoint BankaccoutQryServiceEndpoint
        {
            get { return new Endpoint(Configuration.Domain, "secu/v1/bankaccout_qry"); }
        }

        /// <summary>
        /// The collection passed to Excute is empty; only what the hooks add reaches the request.
        /// </summary>
        public IResponse BankaccoutQry()
        {
                       var parameters = new NameValueCollection();
return Excute(BankaccoutQryServiceEndpoint, new NameValueCollection{}, parameters, Method.GET);
}

        private Endpoint BankbalanceQryServiceEndpoint
        {
            get { return new Endpoint(Configuration.Domain, "secu/v1/bankbalance_qry"); }
        }

        /// <summary>
        /// Six string fields, both passwords included, sent with POST.
        /// </summary>
        public IResponse BankbalanceQry(string moneyType, string bankNo, string clientAccount, string fundPassword, string bankPassword, string bankAccount)
        {
                       var parameters = new NameValueCollection();
parameters.Add("money_type", moneyType.ToString());
parameters.Add("bank_no", bankNo.ToString());
parameters.Add("client_account", clientAccount.ToString());
parameters.Add("fund_password", fundPassword.ToString());
parameters.Add("bank_password", bankPassword.ToString());
parameters.Add("bank_account", bankAccount.ToString());
return Excute(BankbalanceQryServiceEndpoint, new NameValueCollection{}, parameters, Method.POST);
}

        private Endpoint BanktransferServiceEndpoint
        {
            get { return new Endpoint(Configuration.Domain, "secu/v1/banktransfer"); }
        }

        /// <summary>
        /// Eight fields with POST; occur_balance is the only one that isn't a string.
        /// </summary>
        public IResponse Banktransfer(string bankNo, string moneyType, string clientAccount, string transferDirection, decimal occurBalance, string fundPassword, string bankPassword, string bankAccount)
        {
                       var parameters = new NameValueCollection();
parameters.Add("bank_no", bankNo.ToString());
parameters.Add("money_type", moneyType.ToString());
parameters.Add("client_account", clientAccount.ToString());
parameters.Add("transfer_direction", transferDirection.ToString());
// Amount text has a dot as its decimal separator, whatever the current culture.
parameters.Add("occur_balance", occurBalance.ToString(CultureInfo.InvariantCulture));
parameters.Add("fund_password", fundPassword.ToString());
parameters.Add("bank_password", bankPassword.ToString());
parameters.Add("bank_account", bankAccount.ToString());
return Excute(BanktransferServiceEndpoint, new NameValueCollection{}, parameters, Method.POST);
}

        private Endpoint BanktransferQryServiceEndpoint
        {
            get { return new Endpoint(Configuration.Domain, "secu/v1/banktransfer_qry"); }
        }

        /// <summary>
        /// Three fields with GET; request_num is the only int.
        /// </summary>
        public IResponse BanktransferQry(string bankNo, int requestNum, string positionStr)
        {
                       var parameters = new NameValueCollection();
parameters.Add("bank_no", bankNo.ToString());
parameters.Add("request_num", requestNum.ToString());
parameters.Add("position_str", positionStr.ToString());
return Excute(BanktransferQryServiceEndpoint, new NameValueCollection{}, parameters, Method.GET);
}

        private Endpoint BusinesshisQryServiceEndpoint
        {
            get { return new Endpoint(Configuration.Domain, "secu/v1/businesshis_qry"); }
        }

        /// <summary>
        /// Same four fields and verb as BalancestockhisQry, LuckyinfoQry and MatchinfoQry; only the
        /// endpoint differs.
        /// </summary>
        public IResponse BusinesshisQry(int startDate, int endDate, string positionStr, int requestNum)
        {
                       var parameters = new NameValueCollection();
parameters.Add("start_date", startDate.ToString());
parameters.Add("end_date", endDate.ToString());
parameters.Add("position_str", positionStr.ToString());
parameters.Add("request_num", requestNum.ToString());
return Excute(BusinesshisQryServiceEndpoint, new NameValueCollection{}, parameters, Method.GET);
}

        private Endpoint BusinessQryServiceEndpoint
        {
            get { return new Endpoint(Configuration.Domain, "secu/v1/business_qry"); }
        }

        /// <summary>
        /// Same five fields and verb as StockpositionQry, with a different endpoint.
        /// </summary>
        public IResponse BusinessQry(string exchangeType, string stockAccount, string stockCode, string positionStr, int requestNum)
        {
                       var parameters = new NameValueCollection();
parameters.Add("exchange_type", exchangeType.ToString());
parameters.Add("stock_account", stockAccount.ToString());
parameters.Add("stock_code", stockCode.ToString());
parameters.Add("position_str", positionStr.ToString());
parameters.Add("request_num", requestNum.ToString());
return Excute(BusinessQryServiceEndpoint, new NameValueCollection{}, parameters, Method.GET);
}

        private Endpoint EntrusthisQryServiceEndpoint
        {
            get { return new Endpoint(Configuration.Domain, "secu/v1/entrusthis_qry"); }
        }

        /// <summary>
        /// Seven fields with GET: the two date ints first, then the five that BusinessQry sends.
        /// </summary>
        public IResponse EntrusthisQry(int startDate, int endDate, string exchangeType, string stockAccount, string stockCode, string positionStr, int requestNum)
        {
                       var parameters = new NameValueCollection();
parameters.Add("start_date", startDate.ToString());
parameters.Add("end_date", endDate.ToString());
parameters.Add("exchange_type", exchangeType.ToString());
parameters.Add("stock_account", stockAccount.ToString());
parameters.Add("stock_code", stockCode.ToString());
parameters.Add("position_str", positionStr.ToString());
parameters.Add("request_num", requestNum.ToString());
return Excute(EntrusthisQryServiceEndpoint, new NameValueCollection{}, parameters, Method.GET);
}

        private Endpoint EntrustEnterServiceEndpoint
        {
            get { return new Endpoint(Configuration.Domain, "secu/v1/entrust_enter"); }
        }

        /// <summary>
        /// Seven fields with GET; entrust_amount is written with plain int ToString.
        /// </summary>
        public IResponse EntrustEnter(string exchangeType, string stockAccount, string stockCode, int entrustAmount, decimal entrustPrice, string entrustBs, string entrustProp)
        {
                       var parameters = new NameValueCollection();
parameters.Add("exchange_type", exchangeType.ToString());
parameters.Add("stock_account", stockAccount.ToString());
parameters.Add("stock_code", stockCode.ToString());
parameters.Add("entrust_amount", entrustAmount.ToString());
// Price text has a dot as its decimal separator, whatever the current culture.
parameters.Add("entrust_price", entrustPrice.ToString(CultureInfo.InvariantCulture));
parameters.Add("entrust_bs", entrustBs.ToString());
parameters.Add("entrust_prop", entrustProp.ToString());
return Excute(EntrustEnterServiceEndpoint, new NameValueCollection{}, parameters, Method.GET);
}

        private Endpoint EntrustQryServiceEndpoint
        {
            get { return new Endpoint(Configuration.Domain, "secu/v1/entrust_qry"); }
        }

        /// <summary>
        /// action_in and locate_entrust_no are ints written with ToString; seven fields, GET.
        /// </summary>
        public IResponse EntrustQry(string exchangeType, string stockAccount, string stockCode, int actionIn, int locateEntrustNo, string positionStr, int requestNum)
        {
                       var parameters = new NameValueCollection();
parameters.Add("exchange_type", exchangeType.ToString());
parameters.Add("stock_account", stockAccount.ToString());
parameters.Add("stock_code", stockCode.ToString());
parameters.Add("action_in", actionIn.ToString());
parameters.Add("locate_entrust_no", locateEntrustNo.ToString());
parameters.Add("position_str", positionStr.ToString());
parameters.Add("request_num", requestNum.ToString());
return Excute(EntrustQryServiceEndpoint, new NameValueCollection{}, parameters, Method.GET);
}

        private Endpoint LoginServiceEndpoint
        {
            get { return new Endpoint(Configuration.Domain, "secu/v1/login"); }
        }

        /// <summary>
        /// Sends the redirect URI as an ordinary parameter through Excute, unlike the
        /// GetLoginLinkUri override, which throws.
        /// </summary>
        public IResponse Login(string redirectUri)
        {
                       var parameters = new NameValueCollection();
parameters.Add("redirect_uri", redirectUri.ToString());
return Excute(LoginServiceEndpoint, new NameValueCollection{}, parameters, Method.GET);
}

        private Endpoint LuckyinfoQryServiceEndpoint
        {
            get { return new Endpoint(Configuration.Domain, "secu/v1/luckyinfo_qry"); }
        }

        public IResponse LuckyinfoQry(int startDate, int endDate, string positionStr, int requestNum)
        {
                       var parameters = new NameValueCollection();
parameters.Add("start_date", startDate.ToString());
parameters.Add("end_date", endDate.ToString());
parameters.Add("position_str", positionStr.ToString());
parameters.Add("request_num", requestNum.ToString());
return Excute(LuckyinfoQryServiceEndpoint, new NameValueCollection{}, parameters, Method.GET);
}

        private Endpoint MatchinfoQryServiceEndpoint
        {
            get { return new Endpoint(Configuration.Domain, "secu/v1/matchinfo_qry"); }
        }

        /// <summary>
        /// Request shape identical to LuckyinfoQry; only the endpoint differs.
        /// </summary>
        public IResponse MatchinfoQry(int startDate, int endDate, string positionStr, int requestNum)
        {
                       var parameters = new NameValueCollection();
parameters.Add("start_date", startDate.ToString());
parameters.Add("end_date", endDate.ToString());
parameters.Add("position_str", positionStr.ToString());
parameters.Add("request_num", requestNum.ToString());
return Excute(MatchinfoQryServiceEndpoint, new NameValueCollection{}, parameters, Method.GET);
}

        private Endpoint PasswordModServiceEndpoint
        {
            get { return new Endpoint(Configuration.Domain, "secu/v1/password_mod"); }
        }

        /// <summary>
        /// The current and new passwords go in the same call, sent with POST.
        /// </summary>
        public IResponse PasswordMod(string password, string passwordType, string newPassword)
        {
                       var parameters = new NameValueCollection();
parameters.Add("password", password.ToString());
parameters.Add("password_type", passwordType.ToString());
parameters.Add("new_password", newPassword.ToString());
return Excute(PasswordModServiceEndpoint, new NameValueCollection{}, parameters, Method.POST);
}

        private Endpoint StockcodeEnterServiceEndpoint
        {
            get { return new Endpoint(Configuration.Domain, "secu/v1/stockcode_enter"); }
        }

        /// <summary>
        /// entrustProp comes first in both the arguments and the collection, unlike the other
        /// wrappers that take it.
        /// </summary>
        public IResponse StockcodeEnter(string entrustProp, string exchangeType, string stockAccount, string stockCode)
        {
                       var parameters = new NameValueCollection();
parameters.Add("entrust_prop", entrustProp.ToString());
parameters.Add("exchange_type", exchangeType.ToString());
parameters.Add("stock_account", stockAccount.ToString());
parameters.Add("stock_code", stockCode.ToString());
return Excute(StockcodeEnterServiceEndpoint, new NameValueCollection{}, parameters, Method.GET);
}

        private Endpoint StockholderQryServiceEndpoint
        {
            get { return new Endpoint(Configuration.Domain, "secu/v1/stockholder_qry"); }
        }

        /// <summary>
        /// Three fields with GET, with no stock account.
        /// </summary>
        public IResponse StockholderQry(string exchangeType, string positionStr, int requestNum)
        {
                       var parameters = new NameValueCollection();
parameters.Add("exchange_type", exchangeType.ToString());
parameters.Add("position_str", positionStr.ToString());
parameters.Add("request_num", requestNum.ToString());
return Excute(StockholderQryServiceEndpoint, new NameValueCollection{}, parameters, Method.GET);
}

        private Endpoint StockpositionQryServiceEndpoint
        {
            get { return new Endpoint(Configuration.Domain, "secu/v1/stockposition_qry"); }
        }

        public IResponse StockpositionQry(string exchangeType, string stockAccount, string stockCode, string positionStr, int requestNum)
        {
                       var parameters = new NameValueCollection();
parameters.Add("exchange_type", exchangeType.ToString());
parameters.Add("stock_account", stockAccount.ToString());
parameters.Add("stock_code", stockCode.ToString());
parameters.Add("position_str", positionStr.ToString());
parameters.Add("request_num", requestNum.ToString());
return Excute(StockpositionQryServiceEndpoint, new NameValueCollection{}, parameters, Method.GET);
}

        private Endpoint WithdrawEnterServiceEndpoint
        {
            get { return new Endpoint(Configuration.Domain, "secu/v1/withdraw_enter"); }
        }

        /// <summary>
        /// entrust_no and entrust_date are ints written with ToString; four fields, GET.
        /// </summary>
        public IResponse WithdrawEnter(string exchangeType, int entrustNo, string stockAccount, int entrustDate)
        {
                       var parameters = new NameValueCollection();
parameters.Add("exchange_type", exchangeType.ToString());
parameters.Add("entrust_no", entrustNo.ToString());
parameters.Add("stock_account", stockAccount.ToString());
parameters.Add("entrust_date", entrustDate.ToString());
return Excute(WithdrawEnterServiceEndpoint, new NameValueCollection{}, parameters, Method.GET);
}

    
    }
}
