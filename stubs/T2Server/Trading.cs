// The trading state of the trading-server stand-in, loaded from data.json beside the program: users with
// their tokens, trade accounts, cash and holdings (per trade account, each account listed), goods with
// issue prices, and the orders and deals made since the start. An order is matched at once against the
// other users' open counter orders of the same goods at its price or better (the resting order's price,
// oldest first); what is left stays open.
// Functions (request fields -> answer columns); every error is error_no/error_info:
//   314322 login check code      token (a trailing business type "pcClient" is allowed) -> check_code
//   305681 goods/IPO query       trade_user_id, trade_account, goods_code (empty: all), goods_mode (10 and 20
//                                answered alike) -> goods_code, goods_name, issue_price_t
//   By name, with the id the client's function table gives:
//   SubmitEntrust      user_id, trade_account, goods_code, entrust_bs (1 buy, 2 sell), entrust_price,
//                      entrust_amount -> entrust_no; refused without the funds or the holding of that account it needs
//   QueryCancelOrder   trade_account or user_id, position_str (row offset, empty: 0), request_num
//                      -> the open orders of that account or user (OrderColumns)
//   SubmitCancel       trade_account, entrust_no -> withdraw_no
//   QueryTodayOrder    trade_account or user_id, delist_flag (optional: 1 only orders of delisted goods),
//                      position_str (row offset, empty: 0), request_num
//                      -> today's orders of that account or user (OrderColumns)
//   QueryHangList      user_id, goods_code, entrust_bs -> the other users' open orders of that goods and side
//   QueryTodayDeal     user_id -> business_no, entrust_no, goods_code, goods_name, entrust_bs, business_price,
//                      business_amount, trade_account, business_time
//   QueryAsset         user_id -> fund_balance, enable_balance, frozen_balance
//   QueryHold          user_id -> goods_code, goods_name, current_amount, enable_amount, trade_account (the account holding it)
//   QuerySellerHold    user_id -> the holdings open sell orders freeze, per account: goods_code, goods_name, current_amount, frozen_amount
//   QueryGoodInfo      -> hq_type, goods_code, goods_name, exch_code, delist_flag, jybd_price
// Entering, filling and cancelling an order publishes "exchange.uft.entrust.status" (user_id, entrust_no,
// withdraw_no, entrust_status: 2 open, 7 part filled, 8 filled, 6 cancelled) through the broker.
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
        private readonly List<object[]> deals = new List<object[]>();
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
                ["QueryHangList"] = f => Locked(() => Answer.Table(OrderColumns, orders.Where(o => o.UserId != f["user_id"] && o.Open
                    && o.Goods.GoodsCode == f["goods_code"] && o.Direction == f["entrust_bs"]).Select(o => o.Row()).ToList())),
                ["QueryTodayDeal"] = f => Locked(() => Answer.Table(new[] { "business_no", "entrust_no", "goods_code", "goods_name", "entrust_bs",
                    "business_price", "business_amount", "trade_account", "business_time" }, deals.Where(d => (string)d[9] == f["user_id"]).Select(d => d.Take(9).ToArray()).ToList())),
                ["QueryAsset"] = f => Locked(() =>
                {
                    User user = FindUser(f["user_id"]);
                    decimal frozen = orders.Where(o => o.UserId == user.UserId && o.Open && o.Direction == "1").Sum(o => o.Price * o.Left);
                    return Answer.Table(new[] { "fund_balance", "enable_balance", "frozen_balance" }, new[] { new object[] { user.Balance, user.Balance - frozen, frozen } });
                }),
                ["QueryHold"] = f => Locked(() =>
                {
                    User user = FindUser(f["user_id"]);
                    return Answer.Table(new[] { "goods_code", "goods_name", "current_amount", "enable_amount", "trade_account" },
                        user.Holds.SelectMany(a => a.Value.Select(h => new object[] { h.Key, FindGoods(h.Key).GoodsName, h.Value, h.Value - SellFrozen(a.Key, h.Key), a.Key })).ToList());
                }),
                ["QuerySellerHold"] = f => Locked(() => Answer.Table(new[] { "goods_code", "goods_name", "current_amount", "frozen_amount" },
                    FindUser(f["user_id"]).Holds.SelectMany(a => a.Value.Where(h => SellFrozen(a.Key, h.Key) > 0)
                        .Select(h => new object[] { h.Key, FindGoods(h.Key).GoodsName, h.Value, SellFrozen(a.Key, h.Key) })).ToList())),
                ["QueryGoodInfo"] = f => Answer.Table(new[] { "hq_type", "goods_code", "goods_name", "exch_code", "delist_flag", "jybd_price" },
                    goods.Select(g => new object[] { g.HqType, g.GoodsCode, g.GoodsName, g.ExchCode, g.DelistFlag, g.IssuePrice })),
            };
        }

        private Answer Locked(Func<Answer> query)
        {
            lock (gate)
            {
                return query();
            }
        }

        private User FindUser(string userId)
        {
            return users.FirstOrDefault(u => u.UserId == userId) ?? throw new KeyNotFoundException("user " + userId);
        }

        private Goods FindGoods(string code)
        {
            return goods.First(g => g.GoodsCode == code);
        }

        private decimal SellFrozen(string tradeAccount, string code)
        {
            return orders.Where(o => o.TradeAccount == tradeAccount && o.Open && o.Direction == "2" && o.Goods.GoodsCode == code).Sum(o => o.Left);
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
                goods.Where(g => (code == "" || g.GoodsCode == code) && (mode == "" || (g.GoodsMode == "20" ? "10" : g.GoodsMode) == (mode == "20" ? "10" : mode)))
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
            string direction = fields["entrust_bs"];
            if (direction != "1" && direction != "2")
            {
                return Answer.Error(-106, "entrust_bs must be 1 or 2");
            }
            List<Order> changed = new List<Order>();
            Order order;
            lock (gate)
            {
                decimal frozen = orders.Where(o => o.UserId == user.UserId && o.Open && o.Direction == "1").Sum(o => o.Price * o.Left);
                if (direction == "1" && user.Balance - frozen < price * amount)
                {
                    return Answer.Error(-109, "not enough funds");
                }
                if (direction == "2" && (user.Holds[fields["trade_account"]].TryGetValue(good.GoodsCode, out decimal held) ? held : 0) - SellFrozen(fields["trade_account"], good.GoodsCode) < amount)
                {
                    return Answer.Error(-110, "not enough holding");
                }
                order = new Order
                {
                    EntrustNo = (++nextEntrustNo).ToString(), UserId = user.UserId, TradeAccount = fields["trade_account"], Goods = good,
                    Direction = direction, Price = price, Amount = amount, Status = "2", Time = DateTime.Now,
                    EntrustWay = fields.TryGetValue("op_entrust_way", out string way) ? way : "",
                };
                orders.Add(order);
                changed.Add(order);
                IEnumerable<Order> counters = orders.Where(o => o.Open && o.UserId != user.UserId && o.Goods == good && o.Direction != direction
                    && (direction == "1" ? o.Price <= price : o.Price >= price));
                foreach (Order counter in (direction == "1" ? counters.OrderBy(o => o.Price) : counters.OrderByDescending(o => o.Price)).ThenBy(o => o.Time).ToList())
                {
                    if (order.Left == 0)
                    {
                        break;
                    }
                    Fill(order, counter, counter.Price, Math.Min(order.Left, counter.Left));
                    changed.Add(counter);
                }
            }
            foreach (Order o in changed)
            {
                Publish(o, "");
            }
            return Answer.Table(new[] { "entrust_no" }, new[] { new object[] { order.EntrustNo } });
        }

        /// <summary>Deals amount between the taker and the resting order at the price: cash, holdings, both orders and the deal list.</summary>
        private void Fill(Order taker, Order resting, decimal price, decimal amount)
        {
            string businessNo = (++nextEntrustNo).ToString();
            foreach (Order order in new[] { taker, resting })
            {
                User user = FindUser(order.UserId);
                decimal sign = order.Direction == "1" ? 1 : -1;
                user.Balance -= sign * price * amount;
                Dictionary<string, decimal> holds = user.Holds[order.TradeAccount];
                holds[order.Goods.GoodsCode] = (holds.TryGetValue(order.Goods.GoodsCode, out decimal held) ? held : 0) + sign * amount;
                order.Business += amount;
                order.Status = order.Left == 0 ? "8" : "7";
                deals.Add(new object[] { businessNo, order.EntrustNo, order.Goods.GoodsCode, order.Goods.GoodsName, order.Direction, price, amount,
                    order.TradeAccount, DateTime.Now.ToString("HHmmss"), order.UserId });
            }
        }

        private Answer QueryCancelOrder(Dictionary<string, string> fields)
        {
            return OrderPage(fields, o => o.Open);
        }

        private Answer QueryTodayOrder(Dictionary<string, string> fields)
        {
            string delist = fields.TryGetValue("delist_flag", out string d) ? d : "";
            return OrderPage(fields, o => o.Time.Date == DateTime.Today && (delist == "" || o.Goods.DelistFlag.ToString() == delist));
        }

        /// <summary>The caller's orders that match, from row position_str (empty: 0), request_num of them (empty: all).</summary>
        private Answer OrderPage(Dictionary<string, string> fields, Func<Order, bool> match)
        {
            int start = fields.TryGetValue("position_str", out string s) && s != "" ? int.Parse(s) : 0;
            int count = fields.TryGetValue("request_num", out string n) && n != "" ? int.Parse(n) : int.MaxValue;
            lock (gate)
            {
                return Answer.Table(OrderColumns, orders.Where(o => Owned(o, fields) && match(o)).Skip(start).Take(count).Select(o => o.Row()).ToList());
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
                if (!order.Open)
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

            public decimal Balance { get; set; }

            public Dictionary<string, Dictionary<string, decimal>> Holds { get; set; }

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
            public decimal Price, Amount, Business;
            public DateTime Time;

            public decimal Left
            {
                get { return Amount - Business; }
            }

            public bool Open
            {
                get { return Status == "2" || Status == "7"; }
            }

            public object[] Row()
            {
                return new object[]
                {
                    EntrustNo, Status, Goods.GoodsCode, Goods.GoodsName, Price, Amount, Business, TradeAccount, EntrustWay, Direction,
                    Time.ToString("yyyyMMdd"), Time.ToString("HHmmss"), Goods.DelistFlag,
                };
            }
        }
    }
}
