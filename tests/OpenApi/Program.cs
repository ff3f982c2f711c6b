using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using OBDAVIK.OpenApiUty;
using OBDAVIK.OpenApiUty.Client;
using OBDAVIK.OpenApiUty.Configuration;
using OBDAVIK.OpenApiUty.Http;
using OBDAVIK.OpenApiUty.Type;

// Usage: mono OpenApiTests.exe path/to/OpenApiServer.dll. Each test starts its own stand-in.
static class Program
{
    /// <summary>
    /// Key, secret and scope that every test's ClientConfiguration carries, plus the redirect URI
    /// used in the authorization-code flow.
    /// </summary>
    const string Key = "open-api-key", Secret = "open-api-secret", Scope = "iuc,ta,info,trade,epay,trade_entrust";
    const string Redirect = "http://127.0.0.1/callback";
    static string _server;
    /// <summary>
    /// Updated by Run. Main's exit code is 0 only when _failed stays 0.
    /// </summary>
    static int _passed, _failed;

    /// <summary>
    /// Single-threaded apartment, which the Windows Forms login form in the authorization-code test
    /// requires.
    /// </summary>
    [STAThread]
    static int Main(string[] args)
    {
        _server = args[0];
        Run("tokens: client credentials bind the account", ClientCredentials);
        Run("tokens: password grant", PasswordGrant);
        Run("tokens: refresh after expiry", RefreshAfterExpiry);
        Run("tokens: authorization code through AuthForm", AuthorizationCode);
        Run("StockHelper: trading, quotes, news and their error results", url => StockHelperJobs(url, StockHelperChecks));
        Run("raw SECU, QUOTE, INFO and IUC calls", RawCalls);
        Console.WriteLine("{0} passed, {1} failed", _passed, _failed);
        return _failed == 0 ? 0 : 1;
    }

    static void Run(string name, Action<string> test)
    {
        // The test's console output is captured here and printed only with a failure, so passing
        // tests stay quiet.
        var output = new StringWriter();
        var console = Console.Out;
        Process server = null;
        try
        {
            string url;
            // Server options follow the test name. The refresh test gets two-second tokens, and
            // the password-grant test gets a password containing "&", which PasswordGrant then
            // sends.
            server = StartServer(name.Contains("refresh") ? "--token-seconds 2" : name.Contains("password grant") ? "--password a&b" : "", out url);
            Console.SetOut(output);
            test(url);
            Console.SetOut(console);
            _passed++;
            Console.WriteLine("PASS " + name);
        }
        catch (Exception ex)
        {
            // The console is restored here too, since an exception skips the restore after
            // test(url).
            Console.SetOut(console);
            _failed++;
            Console.WriteLine("FAIL " + name + "\n" + output + ex);
        }
        finally
        {
            // The server is killed and waited for after every test, whether it passed or failed.
            if (server != null) { server.Kill(); server.WaitForExit(); }
        }
    }

    static Process StartServer(string options, out string url)
    {
        // Port 0 lets the server choose its port. The quotes keep a path with spaces as one
        // argument.
        var start = new ProcessStartInfo("dotnet", "\"" + _server + "\" --port 0 " + options)
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
        };
        var process = Process.Start(start);
        var line = process.StandardOutput.ReadLine() ?? "";
        // The server's first line must be "listening " followed by its URL. Substring(10) cuts
        // exactly those ten characters.
        if (!line.StartsWith("listening ")) throw new Exception("stand-in did not start: " + line);
        url = line.Substring(10);
        return process;
    }

    static void Check(bool condition, string what)
    {
        if (!condition) throw new Exception("check failed: " + what);
    }

    static void Throws<T>(Action action, string what) where T : Exception
    {
        // Only T or a type derived from it counts. Any other exception propagates, and no
        // exception at all fails the check.
        try { action(); }
        catch (T) { return; }
        throw new Exception("expected " + typeof(T).Name + ": " + what);
    }

    static ClientConfiguration Config(string url, GrantType grant)
    {
        return new ClientConfiguration(url, Key, Secret, grant, Scope, Redirect);
    }

    /// <summary>
    /// Account-binding fields for the client-credentials token. Only the password changes between
    /// calls: "111111" is accepted and "wrong" is refused.
    /// </summary>
    static NameValueCollection Bind(string password)
    {
        return new NameValueCollection
        {
            { "open_id", "open-id" }, { "targetcomp_id", "91000" }, { "sendercomp_id", "91000" }, { "targetbusinsys_no", "1000" },
            { "op_station", "test" }, { "input_content", "1" }, { "account_content", "10001" }, { "password", password },
        };
    }

    static void ClientCredentials(string url)
    {
        var secu = new SECUApi(new RequestFactory(), Config(url, GrantType.ClientCredentials));
        Throws<UnexpectedResponseException>(() => secu.GetToken(Bind("wrong")), "wrong password is refused");
        var token = secu.GetToken(Bind("111111"));
        Check(!string.IsNullOrEmpty(token) && secu.FundAccount == "10001" && secu.ClientName == "demo account" && secu.AuthId == "AUTH10001", "bound account fields");
        // The expiry is derived from expires_in, so it must lie more than 7000 seconds ahead.
        Check(secu.ExpiresAt > DateTime.Now.AddSeconds(7000), "expiry from expires_in");
        // A position query with the bound token must return holdings that contain 600000.
        Check(secu.StockpositionQry("", "", "", "", 10).Content.Contains("600000"), "bound token reaches the trading paths");
    }

    static void PasswordGrant(string url)
    {
        var quote = new QUOTEApi(new RequestFactory(), Config(url, GrantType.Password));
        // A refused password surfaces as UnexpectedResponseException rather than as an empty
        // token.
        Throws<UnexpectedResponseException>(() => quote.GetToken(new NameValueCollection { { "username", "10001" }, { "password", "bad" } }), "bad password");
        var token = quote.GetToken(new NameValueCollection { { "username", "10001" }, { "password", "a&b" } });
        Check(!string.IsNullOrEmpty(token) && quote.TokenType == "Bearer" && !string.IsNullOrEmpty(quote.RefreshToken), "token, type and refresh token");
        // Authorization is the token type, a space, and the access token.
        Check(quote.Authorization == "Bearer " + token, "Authorization header");
        Check(quote.MarketList().Status == HttpStatusCode.OK, "call with the token");
    }

    static void RefreshAfterExpiry(string url)
    {
        var quote = new QUOTEApi(new RequestFactory(), Config(url, GrantType.Password));
        var first = quote.GetToken(new NameValueCollection { { "username", "10001" }, { "password", "111111" } });
        var refresh = quote.RefreshToken;
        // Waits past the server's two-second token lifetime, so the next call has to refresh
        // first.
        Thread.Sleep(2500);
        var response = quote.Real("600000.SS", "last_px");
        Check(response.Status == HttpStatusCode.OK && response.Content.Contains("10.5"), "call after expiry: " + response.Content);
        // The refresh replaced the access token but kept the refresh token.
        Check(quote.AccessToken != first && quote.RefreshToken == refresh, "new access token, same refresh token");
        // Once refreshed, GetCurrentToken hands back the same access token.
        Check(quote.GetCurrentToken() == quote.AccessToken, "fresh token is reused");
        // Repeats the expiry case through StockHelper, in its own domain and against the same
        // server.
        StockHelperJobs(url, QuoteAndNewsAfterExpiry);
    }

    // StockHelper's quote and news clients share one refresh token; a refresh leaves the other's token valid.
    static void QuoteAndNewsAfterExpiry()
    {
        // Discards StockHelper's console output inside this domain.
        Console.SetOut(TextWriter.Null);
        Check(StockHelper.GetStockReal("600000.SS").last_px == "10.5", "quote");
        // Waits past the two-second lifetime of the quote token.
        Thread.Sleep(2500);
        Check(StockHelper.GetStockReal("600000.SS").last_px == "10.5", "quote after expiry");
        Check(StockHelper.GetCompanyNewsInfo("600000.SS").Single().id == "1001", "news after expiry");
        Check(StockHelper.GetStockReal("600000.SS").last_px == "10.5", "quote after the news client's refresh");
        Check(StockHelper.WizardQuery("6000").Count == 2, "wizard after the news client's refresh");
    }

    static void AuthorizationCode(string url)
    {
        var quote = new QUOTEApi(new RequestFactory(), Config(url, GrantType.AuthorizationCode));
        // With this grant the auth provider is a Windows Form, and its Shown event drives the
        // login.
        var form = (Form)quote.AuthProvider;
        string firstPage = null;
        // BeginInvoke queues the filling until after Shown returns, so the form is visible and
        // processing messages when the buttons are clicked. The first attempt uses a wrong
        // password and records the page's message before the right password is sent.
        form.Shown += (s, e) => form.BeginInvoke(new Action(() =>
        {
            Fill(form, "10001", "000000");
            firstPage = form.Controls.Find("messageLabel", true)[0].Text;
            Fill(form, "10001", "111111");
        }));
        // GetToken shows the form and returns only after the queued logins have run.
        var token = quote.GetToken(new NameValueCollection());
        Check(firstPage != null && firstPage.Contains("错误"), "a wrong password shows the page again with its message");
        // The code read from the redirect is 32 characters long.
        Check(!string.IsNullOrEmpty(token) && quote.AuthProvider.AuthCode.Length == 32, "code taken from the redirect, token fetched with it");
        Check(quote.Wizard("6000", "SS,SZ").Content.Contains("600001.SS"), "call with the token");
        // State values are percent-escaped: "from=app&page=1" becomes "from%3Dapp%26page%3D1".
        Check(quote.GetLoginLinkUri("from=app&page=1").Contains("state=from%3Dapp%26page%3D1"), "login link escapes its values");

        // Cancel gives no code, so no token is fetched.
        var other = new QUOTEApi(new RequestFactory(), Config(url, GrantType.AuthorizationCode));
        var otherForm = (Form)other.AuthProvider;
        otherForm.Shown += (s, e) => otherForm.BeginInvoke(new Action(() => ((Button)otherForm.Controls.Find("cancelButton", true)[0]).PerformClick()));
        // Clicking cancel as soon as the form shows makes GetAuthCode return null.
        Check(other.AuthProvider.GetAuthCode(url + "oauth2/oauth2/authorize?response_type=code&client_id=" + Key + "&redirect_uri=" + Redirect) == null, "cancel returns null");
    }

    /// <summary>
    /// Controls are found by name anywhere in the form, including nested containers, and then the
    /// submit button is clicked.
    /// </summary>
    static void Fill(Form form, string user, string password)
    {
        form.Controls.Find("username", true)[0].Text = user;
        form.Controls.Find("password", true)[0].Text = password;
        ((Button)form.Controls.Find("submitButton", true)[0]).PerformClick();
    }

    // StockHelper reads its settings once, in its static constructor: it runs in a domain of its own
    // whose configuration file points it at this test's stand-in.
    static void StockHelperJobs(string url, CrossAppDomainDelegate checks)
    {
        // The configuration file goes next to the test program, and the new domain's setup names
        // it, so StockHelper reads the three domains, the key and the secret from it.
        var file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StockHelperTest.config");
        File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<configuration><appSettings>" +
            string.Concat(new[] { "SecuDomain", "TokenDomain", "QuoteDomain" }.Select(n => "<add key=\"OpenApi." + n + "\" value=\"" + url + "\"/>")) +
            "<add key=\"OpenApi.Key\" value=\"" + Key + "\"/><add key=\"OpenApi.Secret\" value=\"" + Secret + "\"/></appSettings></configuration>");
        var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = file };
        var domain = AppDomain.CreateDomain("StockHelper", null, setup);
        // The checks run inside the domain. Unload in finally discards StockHelper's static state
        // even when a check throws, so the next call starts afresh.
        try { domain.DoCallBack(checks); }
        finally { AppDomain.Unload(domain); }
    }

    static void StockHelperChecks()
    {
        Console.SetOut(TextWriter.Null);
        // Holding 1000 shares at 10.5 gives the market value of 10500.
        var position = StockHelper.GetStockPosition("600000").Single();
        Check(position.current_amount == 1000 && position.market_value == 10500m, "position");
        Check(StockHelper.BalanceFastQuery().current_balance == 100000m, "balance");
        // 10000 shares equals the 100000 balance at price 10.
        Check(StockHelper.GetAlmostBuy("600000", 10m) == 10000, "almost-buy amount");
        var open = StockHelper.Entrust(EntrustType.Buy, "600000", 10m, 100);
        // The buy at 10 stays open while the one at 10.6 fills, and the two order numbers are
        // consecutive.
        var filled = StockHelper.Entrust(EntrustType.Buy, "600000", 10.6m, 200);
        Check(open > 0 && filled == open + 1, "order numbers");
        // Only the open order freezes cash: 100 x 10 = 1000.
        Check(StockHelper.BalanceFastQuery().frozen_balance == 1000m, "open order freezes its cash");
        Check(StockHelper.EntrustQuery().Select(x => x.entrust_no).SequenceEqual(new[] { open }), "cancellable orders");
        Check(StockHelper.AllEntrustQuery().Count == 2, "all orders");
        // Withdrawing returns a new number, larger than both order numbers.
        Check(int.Parse(StockHelper.WithdrawEnter(open)) > filled, "withdraw number");
        // A second withdraw of the same order returns the refusal text instead of a number.
        Check(StockHelper.EntrustQuery().Count == 0 && StockHelper.WithdrawEnter(open) == "委托不存在或不可撤", "withdrawn order is gone, its refusal's text returned");
        var trade = StockHelper.BusinessQuery().Single();
        Check(trade.entrust_no == filled && trade.business_price == 10.5m && trade.business_amount == "200", "trade");
        // 1000 held plus the 200 filled gives 1200.
        Check(StockHelper.GetStockPosition("600000").Single().current_amount == 1200, "position after the fill");
        Check(StockHelper.EntrustHisQuery(DateTime.Now.AddDays(-7), DateTime.Now).Count == 3, "entrust history");
        // Occurred amounts over the last week sum to 1200, the same as the position after the
        // fill.
        Check(StockHelper.BusinessHisQuery(DateTime.Now.AddDays(-7), DateTime.Now).Sum(x => x.occur_amount) == 1200m, "business history");
        Check(StockHelper.BusinessHisQuery(DateTime.Now.AddDays(-30), DateTime.Now.AddDays(-10)).Count == 0, "history outside the dates");

        var real = StockHelper.GetStockReal("600000.SS");
        Check(real.prod_name == "示例银行" && real.last_px == "10.5" && real.shares_per_hand == "100" && real.up_px == "11.33", "real quote");
        // An unknown code returns a quote with last_px null rather than throwing.
        Check(StockHelper.GetStockReal("999999.SS").last_px == null, "unknown code gives an empty quote");
        Check(StockHelper.WizardQuery("6000").Select(x => x.prod_code).SequenceEqual(new[] { "600000.SS", "600001.SS" }), "wizard");
        Check(StockHelper.GetCompanyNewsInfo("600000.SS").Single().title == "示例银行发布季度经营数据", "company news");
        Check(StockHelper.GetCompanyInterimAnnouncement("600000.SS").Single().id == "2001", "interim announcement");
        Check(StockHelper.GetCompanyResearchReport("600000.SS").Single().org_name == "示例研究所", "research report");

        // Selling 5000 when 1200 are held is refused, which StockHelper reports as -1.
        Check(StockHelper.Entrust(EntrustType.Sell, "600000", 10m, 5000) == -1, "selling more than held gives -1");
        Check(StockHelper.GetAlmostBuy("999999", 10m) == -1, "almost-buy error gives -1");

        // Under a culture with a decimal comma the price is sent as 10.2, not 10,2 (read as 102).
        var culture = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        var priced = StockHelper.Entrust(EntrustType.Buy, "600000", 10.2m, 100);
        Thread.CurrentThread.CurrentCulture = culture;
        // The order is read back at 10.2 after the original culture has been restored.
        Check(StockHelper.EntrustQuery().Single(x => x.entrust_no == priced).entrust_price == 10.2m, "price under a decimal-comma culture");
    }

    /// <summary>
    /// Request factory that remembers the last request it created, so the parameters actually sent
    /// can be inspected.
    /// </summary>
    class LastRequest : IRequestFactory
    {
        public IRequest Request;
        public IRequest CreateRequest() { return Request = new Request(); }
    }

    static void RawCalls(string url)
    {
        var secu = new SECUApi(new RequestFactory(), Config(url, GrantType.ClientCredentials));
        // The token is taken through GetToken's page form with "auth_secu.html". The same call
        // with an unknown page throws further down.
        secu.GetToken(url, "auth_secu.html");
        var entrust = secu.EntrustEnter("1", "", "000001", 100, 8m, "1", "0");
        Check(entrust.Status == HttpStatusCode.OK && entrust.Content.Contains("\"entrust_no\":2"), "secu entrust: " + entrust.Content);
        // The response must contain the path stockholder_qry.
        Check(secu.StockholderQry("", "", 10).Content.Contains("\"path\":\"stockholder_qry\""), "secu generic path");
        var sent = new LastRequest();
        var bank = new SECUApi(sent, Config(url, GrantType.ClientCredentials));
        bank.GetToken(url, "auth_secu.html");
        var culture = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        // Called under a decimal-comma culture, yet the amount must still be sent as "1500.5".
        bank.Banktransfer("1", "0", "10001", "1", 1500.5m, "111111", "222222", "6222000011112222");
        Thread.CurrentThread.CurrentCulture = culture;
        Check(sent.Request.Parameters["occur_balance"] == "1500.5", "transfer amount under a decimal-comma culture: " + sent.Request.Parameters["occur_balance"]);

        var quote = new QUOTEApi(new RequestFactory(), Config(url, GrantType.ClientCredentials));
        quote.GetToken(url, "auth_quote.html");
        var kline = quote.Kline("offset", "000001.SZ", 6, "open_px", 1, 0, 0, 10, 0, 0);
        Check(kline.Status == HttpStatusCode.OK && kline.Content.Contains("\"path\":\"kline\"") && kline.Content.Contains("000001.SZ"), "quote kline: " + kline.Content);
        // The real quote's data is keyed by the product code.
        Check(quote.Real("600000.SS", "last_px").Content.Contains("\"600000.SS\":["), "quote real");
        Throws<UnexpectedResponseException>(() => new QUOTEApi(new RequestFactory(), Config(url, GrantType.ClientCredentials)).GetToken(url, "no_such_page.html"), "a page without a token");

        // The INFO client is given the quote client and makes its calls with that client's token,
        // as the check below names.
        var info = new INFOApi(new RequestFactory(), Config(url, GrantType.ClientCredentials), quote);
        var news = info.NewsCompanyNews("600001.SS", 1, 10, "time_desc", "", "");
        Check(news.Content.Contains("\"20103001\"") && news.Content.Contains("1002"), "info news with the quote token: " + news.Content);
        Check(info.NewsFinancialNews(1, 10, "time_desc", "", "").Content.Contains("\"id\":\"3001\""), "info generic path");

        var iuc = new IUCApi(new RequestFactory(), Config(url, GrantType.ClientCredentials));
        iuc.GetToken(url, "auth_quote.html");
        Check(iuc.IuchttpserviceServicesAllcompanyGet("1", 10, "").Content.Contains("91000"), "iuc get");
        Check(iuc.IuchttpserviceServicesAuthtrustsysQry("91000", 1000, 10, "").Content.Contains("authtrustsys_qry"), "iuc post");

        // The same call sent through GetResponseAsync reaches the callback with its handler.
        var request = new RequestFactory().CreateRequest();
        request.Domain = url;
        request.Resource = "quote/v1/market/list";
        request.AddHeaders("Authorization", quote.Authorization);
        IResponse asyncResponse = null;
        RequestHandler delivered = null;
        var done = new ManualResetEvent(false);
        // The callback receives the response together with the same handler that GetResponseAsync
        // returned.
        var handler = request.GetResponseAsync((r, h) => { asyncResponse = r; delivered = h; done.Set(); });
        Check(done.WaitOne(10000) && delivered == handler && asyncResponse.Status == HttpStatusCode.OK, "async response");
    }
}
