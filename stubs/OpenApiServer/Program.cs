// Stand-in for the open-API platform that OBDAVIK.OpenApiUty talks to: the token pages, the OAuth2
// token, account-binding and authorize endpoints, and the SECU (trading), QUOTE, INFO and IUC paths.
// One HTTP server on 127.0.0.1 over state held in memory: one account (cash, positions, orders,
// trades, the next order number), an instrument table with quotes, news items and institutions.
// Usage: OpenApiServer [--port N] [--key K] [--secret S] [--user U] [--password P] [--token-seconds N]
// It prints "listening http://127.0.0.1:PORT/" once it accepts requests.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Web;

class Instrument
{
    public string Code, Market, Name;
    public decimal Last, PreClose, Open, High, Low, Volume, Turnover;
    public string FullCode { get { return Code + "." + Market; } }
    public string ExchangeType { get { return Market == "SS" ? "1" : "2"; } }
}

class Position { public string Code; public int Current, Enable; public decimal Cost; }

class Order
{
    public int No, Date, Time, Amount, Filled;
    public string Code, Bs, Status;
    public decimal Price;
}

class Trade { public int No, OrderNo, Date, Time, Amount; public string Code, Bs; public decimal Price; }

class Token { public string Access, Refresh; public DateTime Expires; public bool Account; }

class News { public string Kind, Code, Date, Title, Content, Id; }

static class Program
{
    static string Key = "open-api-key", Secret = "open-api-secret", User = "10001", Password = "111111";
    static int TokenSeconds = 7200;
    const string ClientName = "demo account", StockAccount = "A000010001";

    static decimal CurrentBalance = 100000m, FrozenBalance = 0m;
    static int NextOrderNo = 2, NextTradeNo = 2;
    static readonly int Today = int.Parse(DateTime.Now.ToString("yyyyMMdd"));
    static readonly int Earlier = int.Parse(DateTime.Now.AddDays(-3).ToString("yyyyMMdd"));

    static readonly List<Instrument> Instruments = new List<Instrument>
    {
        new Instrument { Code = "600000", Market = "SS", Name = "示例银行", Last = 10.50m, PreClose = 10.30m, Open = 10.32m, High = 10.60m, Low = 10.25m, Volume = 1250000m, Turnover = 13100000m },
        new Instrument { Code = "600001", Market = "SS", Name = "示例科技", Last = 25.00m, PreClose = 25.40m, Open = 25.30m, High = 25.50m, Low = 24.80m, Volume = 820000m, Turnover = 20500000m },
        new Instrument { Code = "000001", Market = "SZ", Name = "示例能源", Last = 8.20m, PreClose = 8.10m, Open = 8.12m, High = 8.30m, Low = 8.05m, Volume = 2100000m, Turnover = 17200000m },
    };
    static readonly List<Position> Positions = new List<Position> { new Position { Code = "600000", Current = 1000, Enable = 1000, Cost = 10.00m } };
    static readonly List<Order> Orders = new List<Order> { new Order { No = 1, Date = Earlier, Time = 93000, Code = "600000", Bs = "1", Price = 10.00m, Amount = 1000, Filled = 1000, Status = "8" } };
    static readonly List<Trade> Trades = new List<Trade> { new Trade { No = 1, OrderNo = 1, Date = Earlier, Time = 93001, Code = "600000", Bs = "1", Price = 10.00m, Amount = 1000 } };
    static readonly List<News> NewsItems = new List<News>
    {
        new News { Kind = "company_news", Code = "600000", Date = "2026-12-01", Title = "示例银行发布季度经营数据", Content = "季度经营数据平稳。", Id = "1001" },
        new News { Kind = "company_news", Code = "600001", Date = "2026-12-02", Title = "示例科技新品发布", Content = "新品发布会举行。", Id = "1002" },
        new News { Kind = "company_interim_announcement", Code = "600000", Date = "2026-12-03", Title = "示例银行董事会决议公告", Content = "董事会审议通过议案。", Id = "2001" },
        new News { Kind = "company_researchreport", Code = "600000", Date = "2026-12-04", Title = "示例银行研究报告", Content = "维持评级。", Id = "3001" },
    };
    static readonly Dictionary<string, string> NewsFunctionIds = new Dictionary<string, string>
    {
        { "company_news", "20103001" }, { "company_interim_announcement", "20103002" }, { "company_researchreport", "20103004" },
    };
    static readonly Dictionary<string, Token> Tokens = new Dictionary<string, Token>();
    static readonly Dictionary<string, string> Codes = new Dictionary<string, string>();

    static void Main(string[] args)
    {
        int port = 0;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--port": port = int.Parse(args[i + 1]); break;
                case "--key": Key = args[i + 1]; break;
                case "--secret": Secret = args[i + 1]; break;
                case "--user": User = args[i + 1]; break;
                case "--password": Password = args[i + 1]; break;
                case "--token-seconds": TokenSeconds = int.Parse(args[i + 1]); break;
            }
        }
        if (port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Console.WriteLine("listening http://127.0.0.1:" + port + "/");
        while (true)
        {
            var context = listener.GetContext();
            try { Handle(context); }
            catch (Exception ex) { Console.Error.WriteLine(ex); }
            finally { context.Response.Close(); }
        }
    }

    static void Handle(HttpListenerContext context)
    {
        var req = context.Request;
        var p = HttpUtility.ParseQueryString(req.Url.Query);
        if (req.HttpMethod == "POST")
            using (var reader = new StreamReader(req.InputStream, Encoding.UTF8))
                p.Add(HttpUtility.ParseQueryString(reader.ReadToEnd()));
        var path = req.Url.AbsolutePath.Trim('/');

        if (path == "auth_secu.html" || path == "auth_quote.html")
        {
            Reply(context, 200, TokenReply(Issue(path == "auth_secu.html"), false));
            return;
        }
        if (path == "oauth2/oauth2/authorize")
        {
            Authorize(context, req.HttpMethod, p);
            return;
        }
        if (path == "oauth2/oauth2/token" || path == "oauth2/oauth2/oauthacct_trade_bind")
        {
            var credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes(Key + ":" + Secret));
            if (req.HttpMethod != "POST" || req.Headers["Authorization"] != "Basic " + credentials)
            {
                Reply(context, 401, Error("401", "invalid client"));
                return;
            }
            GrantToken(context, path.EndsWith("bind"), p);
            return;
        }

        var token = FindToken(req.Headers["Authorization"]);
        if (token == null)
        {
            Reply(context, 401, Error("401", "invalid or expired access token"));
            return;
        }
        if (path.StartsWith("secu/v1/"))
        {
            if (!token.Account) Reply(context, 403, Error("403", "token not bound to an account"));
            else Secu(context, path.Substring(8), p);
        }
        else if (path.StartsWith("quote/v1/")) Quote(context, path.Substring(9), p);
        else if (path.StartsWith("info/")) Info(context, path, p);
        else if (path.StartsWith("iuc/v1/"))
            Reply(context, 200, new { data = new[] { new { company_id = "91000", company_name = "示例证券", businsys_no = 1000, path } } });
        else Reply(context, 404, Error("404", "no such path: " + path));
    }

    // ---- OAuth2 ----

    static Token Issue(bool account)
    {
        var token = new Token { Access = Guid.NewGuid().ToString("N"), Refresh = Guid.NewGuid().ToString("N"), Expires = DateTime.Now.AddSeconds(TokenSeconds), Account = account };
        Tokens[token.Access] = token;
        return token;
    }

    static Token FindToken(string authorization)
    {
        Token token;
        if (authorization == null || !authorization.StartsWith("Bearer ")) return null;
        if (!Tokens.TryGetValue(authorization.Substring(7), out token) || token.Expires <= DateTime.Now) return null;
        return token;
    }

    static Dictionary<string, object> TokenReply(Token token, bool bind)
    {
        var reply = new Dictionary<string, object>
        {
            { "access_token", token.Access }, { "token_type", "Bearer" }, { "expires_in", TokenSeconds }, { "refresh_token", token.Refresh },
        };
        if (bind)
        {
            reply["auth_id"] = "AUTH" + User;
            reply["fund_account"] = User;
            reply["client_id"] = User;
            reply["client_name"] = ClientName;
        }
        return reply;
    }

    static void GrantToken(HttpListenerContext context, bool bind, NameValueCollection p)
    {
        Token token = null;
        string code;
        switch (p["grant_type"])
        {
            case "client_credentials":
                // The binding endpoint signs the account in with its fund account and password.
                if (!bind) token = Issue(false);
                else if (p["account_content"] == User && p["password"] == Password) token = Issue(true);
                break;
            case "password":
                if (p["username"] == User && p["password"] == Password) token = Issue(true);
                break;
            case "authorization_code":
                if (p["code"] != null && Codes.TryGetValue(p["code"], out code) && code == p["redirect_uri"])
                {
                    Codes.Remove(p["code"]);
                    token = Issue(true);
                }
                break;
            case "refresh_token":
                var old = Tokens.Values.FirstOrDefault(t => t.Refresh == p["refresh_token"]);
                if (old != null)
                {
                    // The refresh token stays the same; the access tokens issued before stay valid until they expire.
                    token = Issue(old.Account);
                    token.Refresh = old.Refresh;
                }
                break;
            default:
                Reply(context, 400, Error("400", "unsupported grant_type"));
                return;
        }
        if (token == null) Reply(context, 400, Error("400", "invalid grant"));
        else Reply(context, 200, TokenReply(token, bind && token.Account));
    }

    static void Authorize(HttpListenerContext context, string method, NameValueCollection p)
    {
        if (p["client_id"] != Key || string.IsNullOrEmpty(p["redirect_uri"]) || p["response_type"] != "code")
        {
            Reply(context, 400, Error("400", "invalid authorize request"));
            return;
        }
        string message = "";
        if (method == "POST")
        {
            if (p["username"] == User && p["password"] == Password)
            {
                var code = Guid.NewGuid().ToString("N");
                Codes[code] = p["redirect_uri"];
                var sep = p["redirect_uri"].Contains("?") ? "&" : "?";
                context.Response.Redirect(p["redirect_uri"] + sep + "code=" + code + "&state=" + Uri.EscapeDataString(p["state"] ?? ""));
                return;
            }
            message = "<p class=\"error\">用户名或密码错误</p>";
        }
        var hidden = new StringBuilder();
        foreach (var name in new[] { "response_type", "client_id", "redirect_uri", "scope", "state" })
            if (p[name] != null)
                hidden.AppendFormat("<input type=\"hidden\" name=\"{0}\" value=\"{1}\">\n", name, WebUtility.HtmlEncode(p[name]));
        var page = "<html><head><title>授权登录</title></head><body>\n" + message +
                   "<form method=\"post\" action=\"/oauth2/oauth2/authorize\">\n" + hidden +
                   "<label>资金账号</label><input type=\"text\" name=\"username\" value=\"\">\n" +
                   "<label>交易密码</label><input type=\"password\" name=\"password\" value=\"\">\n" +
                   "<input type=\"submit\" value=\"授权\">\n</form></body></html>";
        Write(context, 200, "text/html; charset=utf-8", page);
    }

    // ---- SECU ----

    static Instrument Find(string code)
    {
        return Instruments.FirstOrDefault(i => i.Code == code || i.FullCode == code);
    }

    static decimal MarketValue()
    {
        return Positions.Sum(x => x.Current * Find(x.Code).Last);
    }

    static void Secu(HttpListenerContext context, string name, NameValueCollection p)
    {
        var code = p["stock_code"] ?? "";
        switch (name)
        {
            case "stockposition_qry":
                Reply(context, 200, new
                {
                    data = Positions.Where(x => code == "" || Find(code)?.Code == x.Code).Select(x =>
                    {
                        var i = Find(x.Code);
                        return new
                        {
                            exchange_type = i.ExchangeType, stock_account = StockAccount, stock_code = x.Code, stock_name = i.Name,
                            current_amount = x.Current, enable_amount = x.Enable, last_price = i.Last, cost_price = x.Cost,
                            income_balance = (i.Last - x.Cost) * x.Current, market_value = i.Last * x.Current, position_str = x.Code, money_type = "0",
                        };
                    }).ToList()
                });
                return;
            case "balancefast_qry":
                var market = MarketValue();
                Reply(context, 200, new
                {
                    data = new[]
                    {
                        new
                        {
                            money_type = "0", current_balance = CurrentBalance, enable_balance = CurrentBalance - FrozenBalance, frozen_balance = FrozenBalance,
                            unfrozen_balance = 0m, fetch_balance = CurrentBalance - FrozenBalance, market_value = market,
                            asset_balance = CurrentBalance + market, fund_balance = CurrentBalance,
                        }
                    }
                });
                return;
            case "almostbuy_qry":
            {
                var i = Find(code);
                decimal price;
                if (i == null || !decimal.TryParse(p["entrust_price"], NumberStyles.Number, CultureInfo.InvariantCulture, out price) || price <= 0)
                {
                    Reply(context, 400, Error("1001", "证券代码或价格无效"));
                    return;
                }
                var amount = Math.Floor((CurrentBalance - FrozenBalance) / price / 100m) * 100m;
                Reply(context, 200, new { data = new[] { new { enable_amount = amount.ToString(CultureInfo.InvariantCulture), stock_code = i.Code } } });
                return;
            }
            case "entrust_enter":
                EntrustEnter(context, p);
                return;
            case "withdraw_enter":
            {
                int no;
                int.TryParse(p["entrust_no"], out no);
                var order = Orders.FirstOrDefault(o => o.No == no);
                // A refused withdrawal is answered 200 with error_no and error_info.
                if (order == null || order.Status != "2")
                {
                    Reply(context, 200, Error("1003", "委托不存在或不可撤"));
                    return;
                }
                order.Status = "6";
                if (order.Bs == "1") FrozenBalance -= order.Price * order.Amount;
                else Positions.First(x => x.Code == order.Code).Enable += order.Amount;
                Reply(context, 200, new { data = new[] { new { entrust_no = NextOrderNo++ } } });
                return;
            }
            case "entrust_qry":
            {
                int locate;
                int.TryParse(p["locate_entrust_no"], out locate);
                var list = Orders.Where(o => o.Date == Today && (code == "" || Find(code)?.Code == o.Code)
                                             && (p["action_in"] != "1" || o.Status == "2") && (locate == 0 || o.No == locate));
                Reply(context, 200, new { data = list.Select(OrderRow).ToList() });
                return;
            }
            case "entrusthis_qry":
            {
                int s, e;
                int.TryParse(p["start_date"], out s);
                int.TryParse(p["end_date"], out e);
                Reply(context, 200, new { data = Orders.Where(o => o.Date >= s && o.Date <= e && (code == "" || Find(code)?.Code == o.Code)).Select(OrderRow).ToList() });
                return;
            }
            case "business_qry":
                Reply(context, 200, new { data = Trades.Where(t => t.Date == Today && (code == "" || Find(code)?.Code == t.Code)).Select(TradeRow).ToList() });
                return;
            case "businesshis_qry":
            {
                int s, e;
                int.TryParse(p["start_date"], out s);
                int.TryParse(p["end_date"], out e);
                Reply(context, 200, new { data = Trades.Where(t => t.Date >= s && t.Date <= e).Select(TradeRow).ToList() });
                return;
            }
            default:
                // Paths whose replies the client does not read answer with the account itself.
                Reply(context, 200, new { data = new[] { new { fund_account = User, client_id = User, client_name = ClientName, stock_account = StockAccount, current_balance = CurrentBalance, path = name } } });
                return;
        }
    }

    static void EntrustEnter(HttpListenerContext context, NameValueCollection p)
    {
        var i = Find(p["stock_code"] ?? "");
        int amount;
        decimal price;
        if (i == null || !int.TryParse(p["entrust_amount"], out amount) || amount <= 0
            || !decimal.TryParse(p["entrust_price"], NumberStyles.Number, CultureInfo.InvariantCulture, out price) || price <= 0
            || (p["entrust_bs"] != "1" && p["entrust_bs"] != "2"))
        {
            Reply(context, 400, Error("1001", "证券代码、数量或价格无效"));
            return;
        }
        var position = Positions.FirstOrDefault(x => x.Code == i.Code);
        if (p["entrust_bs"] == "1" && CurrentBalance - FrozenBalance < price * amount)
        {
            Reply(context, 400, Error("1002", "可用资金不足"));
            return;
        }
        if (p["entrust_bs"] == "2" && (position == null || position.Enable < amount))
        {
            Reply(context, 400, Error("1002", "可卖数量不足"));
            return;
        }
        var order = new Order { No = NextOrderNo++, Date = Today, Time = int.Parse(DateTime.Now.ToString("HHmmss")), Code = i.Code, Bs = p["entrust_bs"], Price = price, Amount = amount, Status = "2" };
        Orders.Add(order);
        if (order.Bs == "1") FrozenBalance += price * amount;
        else position.Enable -= amount;

        // An order whose price reaches the last price fills at once, at the last price.
        if (order.Bs == "1" ? price >= i.Last : price <= i.Last)
        {
            order.Filled = amount;
            order.Status = "8";
            Trades.Add(new Trade { No = NextTradeNo++, OrderNo = order.No, Date = Today, Time = order.Time, Code = i.Code, Bs = order.Bs, Price = i.Last, Amount = amount });
            if (order.Bs == "1")
            {
                FrozenBalance -= price * amount;
                CurrentBalance -= i.Last * amount;
                if (position == null) Positions.Add(position = new Position { Code = i.Code });
                position.Cost = (position.Cost * position.Current + i.Last * amount) / (position.Current + amount);
                position.Current += amount;
            }
            else
            {
                CurrentBalance += i.Last * amount;
                position.Current -= amount;
            }
        }
        Reply(context, 200, new { data = new[] { new { entrust_no = order.No } } });
    }

    static object OrderRow(Order o)
    {
        var i = Find(o.Code);
        return new
        {
            entrust_no = o.No, exchange_type = i.ExchangeType, stock_account = StockAccount, stock_code = o.Code, stock_name = i.Name,
            entrust_bs = o.Bs, entrust_price = o.Price, entrust_amount = o.Amount, business_amount = o.Filled, report_no = o.No,
            report_time = o.Time, entrust_type = "0", entrust_status = o.Status, entrust_time = o.Time, entrust_date = o.Date,
            entrust_prop = "0", withdraw_flag = o.Status == "2" ? "1" : "0", position_str = o.Date + "-" + o.No,
        };
    }

    static object TradeRow(Trade t)
    {
        var i = Find(t.Code);
        return new
        {
            init_date = t.Date, serial_no = t.No, business_no = t.No, exchange_type = i.ExchangeType, stock_account = StockAccount,
            stock_code = t.Code, stock_name = i.Name, entrust_bs = t.Bs, business_price = t.Price, business_amount = t.Amount,
            occur_amount = t.Amount, business_time = t.Time, real_type = "0", real_status = "0", entrust_no = t.OrderNo,
            business_balance = t.Price * t.Amount, position_str = t.Date + "-" + t.No,
        };
    }

    // ---- QUOTE and INFO ----

    static object QuoteField(Instrument i, string field)
    {
        switch (field)
        {
            case "data_timestamp": return int.Parse(DateTime.Now.ToString("HHmmssfff"));
            case "shares_per_hand": return 100;
            case "prod_name": return i.Name;
            case "open_px": return i.Open;
            case "high_px": return i.High;
            case "low_px": return i.Low;
            case "last_px": return i.Last;
            case "preclose_px": return i.PreClose;
            case "business_amount": return i.Volume;
            case "business_balance": return i.Turnover;
            case "px_change": return i.Last - i.PreClose;
            case "px_change_rate": return Math.Round((i.Last - i.PreClose) * 100m / i.PreClose, 2);
            case "amplitude": return Math.Round((i.High - i.Low) * 100m / i.PreClose, 2);
            case "up_px": return Math.Round(i.PreClose * 1.1m, 2);
            case "down_px": return Math.Round(i.PreClose * 0.9m, 2);
            case "bid_grp": return string.Format(CultureInfo.InvariantCulture, "{0},500,0,{1},800,0", i.Last - 0.01m, i.Last - 0.02m);
            case "offer_grp": return string.Format(CultureInfo.InvariantCulture, "{0},600,0,{1},900,0", i.Last + 0.01m, i.Last + 0.02m);
            case "money_type": return "CNY";
            case "trade_status": return "TRADE";
            case "hq_type_code": return i.Market == "SS" ? "XSHG.ESA.M" : "XSHE.ESA.M";
            default: return 0;
        }
    }

    static IEnumerable<string> List(string text)
    {
        return (text ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
    }

    static void Quote(HttpListenerContext context, string name, NameValueCollection p)
    {
        if (name == "real")
        {
            var fields = new[] { "data_timestamp", "shares_per_hand" }.Concat(List(p["fields"])).Distinct().ToList();
            var snapshot = new Dictionary<string, object> { { "fields", fields } };
            foreach (var code in List(p["en_prod_code"]).Where(c => Find(c) != null))
                snapshot[code] = fields.Select(f => QuoteField(Find(code), f)).ToList();
            if (snapshot.Count == 1) Reply(context, 400, Error("2001", "证券代码不存在"));
            else Reply(context, 200, new { data = new { snapshot } });
            return;
        }
        if (name == "wizard")
        {
            var key = p["prod_code"] ?? "";
            var markets = List(p["en_finance_mic"]).ToList();
            Reply(context, 200, new
            {
                data = Instruments.Where(i => (i.Code.StartsWith(key) || i.Name.Contains(key)) && (markets.Count == 0 || markets.Contains(i.Market)))
                    .Select(i => new { prod_code = i.FullCode, prod_name = i.Name, hq_type_code = QuoteField(i, "hq_type_code") }).ToList()
            });
            return;
        }
        // The other quote paths answer with the rows of the instruments they name (all when none).
        var codes = List(p["prod_code"]).Concat(List(p["en_prod_code"])).ToList();
        Reply(context, 200, new
        {
            data = Instruments.Where(i => codes.Count == 0 || codes.Any(c => Find(c) == i))
                .Select(i => new { prod_code = i.FullCode, prod_name = i.Name, finance_mic = i.Market, last_px = i.Last, preclose_px = i.PreClose, path = name }).ToList()
        });
    }

    static void Info(HttpListenerContext context, string path, NameValueCollection p)
    {
        var kind = path.Substring(path.LastIndexOf('/') + 1);
        var code = p["prod_code"] ?? p["en_prod_code"] ?? "";
        var items = NewsItems.Where(n => (code == "" || Find(code)?.Code == n.Code) && (!NewsFunctionIds.ContainsKey(kind) || n.Kind == kind))
            .Select(n => new { stock_code = n.Code, date = n.Date, title = n.Title, media = "示例财经", org_name = "示例研究所", invest_stat = "买入", content = n.Content, id = n.Id })
            .ToList();
        string functionId;
        if (NewsFunctionIds.TryGetValue(kind, out functionId))
            Reply(context, 200, new { data = new[] { new Dictionary<string, object> { { functionId, new[] { new Dictionary<string, object> { { code, items } } } } } } });
        else
            Reply(context, 200, new { data = items });
    }

    // ---- replies ----

    static object Error(string no, string info)
    {
        return new { error_no = no, error_info = info };
    }

    static void Reply(HttpListenerContext context, int status, object body)
    {
        Write(context, status, "application/json; charset=utf-8", JsonSerializer.Serialize(body));
    }

    static void Write(HttpListenerContext context, int status, string type, string text)
    {
        var bytes = Encoding.UTF8.GetBytes(text);
        context.Response.StatusCode = status;
        context.Response.ContentType = type;
        context.Response.ContentLength64 = bytes.Length;
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
    }
}
