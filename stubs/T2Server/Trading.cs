// The trading state of the trading-server stand-in, loaded from data.json beside the program: users with
// their tokens and trade accounts, goods with issue prices, and the orders entered since the start.
// Functions (request fields -> answer columns); every error is error_no/error_info:
//   314322 login check code      token (a trailing business type "pcClient" is allowed) -> check_code
//   305681 goods/IPO query       trade_user_id, trade_account, goods_code (empty: all), goods_mode
//                                -> goods_code, goods_name, issue_price_t
//   By name, with the id the client's function table gives:
//   SubmitEntrust      user_id, trade_account, goods_code, entrust_bs (1 buy, 2 sell), entrust_price,
//                      entrust_amount -> entrust_no
//   QueryCancelOrder   trade_account or user_id, position_str (row offset, empty: 0), request_num
//                      -> the cancellable orders of that account or user (OrderColumns)
//   SubmitCancel       trade_account, entrust_no -> withdraw_no
//   QueryTodayOrder    trade_account or user_id, delist_flag (optional: 1 only orders of delisted goods)
//                      -> today's orders of that account or user (OrderColumns)
//   QueryGoodInfo      -> hq_type, goods_code, goods_name, exch_code, delist_flag, jybd_price
// Entering and cancelling an order publishes "exchange.uft.entrust.status" (user_id, entrust_no, withdraw_no,
// entrust_status) through the broker.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace T2Server
{
    public class Trading
    {
        public static readonly string[] OrderColumns =
        {
            "entrust_no", "entrust_status", "goods_code", "goods_name", "entrust_price", "entrust_amount",
            "business_amount", "trade_account", "op_entrust_way", "entrust_bs", "entrust_date", "entrust_time", "delist_flag",
        };

        private readonly object gate = new object();
        private readonly Broker broker;
        private readonly List<User> users;
        private readonly List<Goods> goods;
        private readonly List<Order> orders = new List<Order>();
        private readonly Random random = new Random();
        private int nextEntrustNo = 1000;

        public Trading(Broker broker)
        {
            this.broker = broker;
            JsonSerializerOptions options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
            Data data = JsonSerializer.Deserialize<Data>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")), options);
            users = data.Users;
            goods = data.Goods;
        }

        public Dictionary<string, Func<Dictionary<string, string>, Answer>> FixedFunctions()
        {
            return new Dictionary<string, Func<Dictionary<string, string>, Answer>>
            {
                ["314322"] = LoginCheckCode,
                ["305681"] = QueryGoods,
            };
        }

        public Dictionary<string, Func<Dictionary<string, string>, Answer>> NamedFunctions()
        {
            return new Dictionary<string, Func<Dictionary<string, string>, Answer>>
            {
                ["SubmitEntrust"] = SubmitEntrust,
                ["QueryCancelOrder"] = QueryCancelOrder,
                ["SubmitCancel"] = SubmitCancel,
                ["QueryTodayOrder"] = QueryTodayOrder,
                ["QueryGoodInfo"] = f => Answer.Table(new[] { "hq_type", "goods_code", "goods_name", "exch_code", "delist_flag", "jybd_price" },
                    goods.Select(g => new object[] { g.HqType, g.GoodsCode, g.GoodsName, g.ExchCode, g.DelistFlag, g.IssuePrice })),
            };
        }

        private Answer LoginCheckCode(Dictionary<string, string> fields)
        {
            string token = fields["token"];
            User user = users.FirstOrDefault(u => u.Token == token || u.Token + "pcClient" == token);
            if (user == null)
            {
                return Answer.Error(-101, "token invalid");
            }
            lock (gate)
            {
                user.CheckCode = random.Next(100000, 1000000).ToString();
            }
            return Answer.Table(new[] { "check_code" }, new[] { new object[] { user.CheckCode } });
        }

        private Answer QueryGoods(Dictionary<string, string> fields)
        {
            User user = users.FirstOrDefault(u => u.UserId == fields["trade_user_id"]);
            if (user == null)
            {
                return Answer.Error(-102, "user not found");
            }
            string code = fields.TryGetValue("goods_code", out string c) ? c : "";
            string mode = fields.TryGetValue("goods_mode", out string m) ? m : "";
            return Answer.Table(new[] { "goods_code", "goods_name", "issue_price_t" },
                goods.Where(g => (code == "" || g.GoodsCode == code) && (mode == "" || g.GoodsMode == mode))
                    .Select(g => new object[] { g.GoodsCode, g.GoodsName, g.IssuePrice }));
        }

        private Answer SubmitEntrust(Dictionary<string, string> fields)
        {
            User user = users.FirstOrDefault(u => u.UserId == fields["user_id"]);
            if (user == null || !user.TradeAccounts.Contains(fields["trade_account"]))
            {
                return Answer.Error(-103, "trade account not found");
            }
            Goods good = goods.FirstOrDefault(g => g.GoodsCode == fields["goods_code"]);
            if (good == null)
            {
                return Answer.Error(-104, "goods not found");
            }
            decimal price, amount;
            if (!decimal.TryParse(fields["entrust_price"], NumberStyles.Number, CultureInfo.InvariantCulture, out price) || price <= 0
                || !decimal.TryParse(fields["entrust_amount"], NumberStyles.Number, CultureInfo.InvariantCulture, out amount) || amount <= 0)
            {
                return Answer.Error(-105, "price and amount must be positive");
            }
            if (fields["entrust_bs"] != "1" && fields["entrust_bs"] != "2")
            {
                return Answer.Error(-106, "entrust_bs must be 1 or 2");
            }
            Order order;
            lock (gate)
            {
                order = new Order
                {
                    EntrustNo = (++nextEntrustNo).ToString(), UserId = user.UserId, TradeAccount = fields["trade_account"], Goods = good,
                    Direction = fields["entrust_bs"], Price = price, Amount = amount, Status = "2", Time = DateTime.Now,
                    EntrustWay = fields.TryGetValue("op_entrust_way", out string way) ? way : "",
                };
                orders.Add(order);
            }
            Publish(order, "");
            return Answer.Table(new[] { "entrust_no" }, new[] { new object[] { order.EntrustNo } });
        }

        private Answer QueryCancelOrder(Dictionary<string, string> fields)
        {
            int start = fields.TryGetValue("position_str", out string s) && s != "" ? int.Parse(s) : 0;
            int count = fields.TryGetValue("request_num", out string n) && n != "" ? int.Parse(n) : int.MaxValue;
            lock (gate)
            {
                return Answer.Table(OrderColumns, orders.Where(o => Owned(o, fields) && o.Status == "2").Skip(start).Take(count).Select(o => o.Row()).ToList());
            }
        }

        private Answer QueryTodayOrder(Dictionary<string, string> fields)
        {
            string delist = fields.TryGetValue("delist_flag", out string d) ? d : "";
            lock (gate)
            {
                return Answer.Table(OrderColumns, orders.Where(o => Owned(o, fields) && o.Time.Date == DateTime.Today
                    && (delist == "" || o.Goods.DelistFlag.ToString() == delist)).Select(o => o.Row()).ToList());
            }
        }

        private static bool Owned(Order order, Dictionary<string, string> fields)
        {
            return fields.TryGetValue("trade_account", out string account) && account != "" ? order.TradeAccount == account : order.UserId == fields["user_id"];
        }

        private Answer SubmitCancel(Dictionary<string, string> fields)
        {
            Order order;
            lock (gate)
            {
                order = orders.FirstOrDefault(o => o.EntrustNo == fields["entrust_no"] && o.TradeAccount == fields["trade_account"]);
                if (order == null)
                {
                    return Answer.Error(-107, "order not found");
                }
                if (order.Status != "2")
                {
                    return Answer.Error(-108, "order cannot be cancelled");
                }
                order.Status = "6";
                order.WithdrawNo = (++nextEntrustNo).ToString();
            }
            Publish(order, order.WithdrawNo);
            return Answer.Table(new[] { "withdraw_no" }, new[] { new object[] { order.WithdrawNo } });
        }

        private void Publish(Order order, string withdrawNo)
        {
            broker.Publish("exchange.uft.entrust.status", new Dictionary<string, string>
            {
                ["topic"] = "exchange.uft.entrust.status", ["user_id"] = order.UserId, ["entrust_no"] = order.EntrustNo,
                ["withdraw_no"] = withdrawNo, ["entrust_status"] = order.Status,
            });
        }

        public class Data
        {
            public List<User> Users { get; set; }

            public List<Goods> Goods { get; set; }
        }

        public class User
        {
            public string UserId { get; set; }

            public string Token { get; set; }

            public List<string> TradeAccounts { get; set; }

            public string CheckCode;
        }

        public class Goods
        {
            public string GoodsCode { get; set; }

            public string GoodsName { get; set; }

            public string GoodsMode { get; set; }

            public decimal IssuePrice { get; set; }

            public string HqType { get; set; }

            public string ExchCode { get; set; }

            public int DelistFlag { get; set; }
        }

        private class Order
        {
            public string EntrustNo, UserId, TradeAccount, Direction, Status, WithdrawNo, EntrustWay;
            public Goods Goods;
            public decimal Price, Amount;
            public DateTime Time;

            public object[] Row()
            {
                return new object[]
                {
                    EntrustNo, Status, Goods.GoodsCode, Goods.GoodsName, Price, Amount, 0, TradeAccount, EntrustWay, Direction,
                    Time.ToString("yyyyMMdd"), Time.ToString("HHmmss"), Goods.DelistFlag,
                };
            }
        }
    }
}
