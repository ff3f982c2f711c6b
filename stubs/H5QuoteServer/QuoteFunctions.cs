// Business functions of the quote-server stand-in, answered from the market state (QuoteMarket.cs):
// 2001 file (from the data folder's files/), 2002 market types, 2003 code table, 3001 snapshot,
// 3002 keyboard wizard (code or pinyin prefix), 4001 subscribe snapshots and 4002 subscribe trade
// details (sub type 0 replace, 1 add, 2 remove; changes are pushed to the subscribers only),
// 5001 sort, 6001 trend, 6002 K-line by count, 6003 K-line by date range, 6005 trade details by
// direction, 6007 five-day trend, 1007 change of the user's authority (pushed as 1009 to the user's
// connections). Products are named by code and HQ_TYPE_CODE ("MIC" or "MIC.TYPE").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using h5sdkCSharp;
using T = Alnonex.H5.SDK.H5TagDef;

namespace H5QuoteServer
{
    internal sealed partial class QuoteServer
    {
        public const int ErrNoData = 1021;
        private List<Product> _products;
        private readonly Dictionary<Connection, HashSet<Product>> _quoteSubs = new Dictionary<Connection, HashSet<Product>>();
        private readonly Dictionary<Connection, HashSet<Product>> _transSubs = new Dictionary<Connection, HashSet<Product>>();

        partial void AddFunctions(Dictionary<int, Func<Connection, H5Message, H5Message>> functions)
        {
            _products = _data.Products.Select(p => new Product(p)).ToList();
            functions[T.H5SDK_MSG_FILE] = File;
            functions[T.H5SDK_MSG_MARKET_TYPES] = MarketTypes;
            functions[T.H5SDK_MSG_MARKET_REFERENCE] = (c, req) => ProductList(req, Products(Text(req, T.H5SDK_TAG_HQ_TYPE_CODE)));
            functions[T.H5SDK_MSG_SNAPSHOT] = Snapshot;
            functions[T.H5SDK_KEYBOARD_WIZARD] = Wizard;
            functions[T.H5SDK_MSG_SUBSCRIBE] = (c, req) => Subscribe(c, req, _quoteSubs);
            functions[T.H5SDK_MSG_SUBSCRIBE_L2_TRANSCATION] = (c, req) => Subscribe(c, req, _transSubs);
            functions[T.H5SDK_MSG_SORT] = Sort;
            functions[T.H5SDK_MSG_TREND] = Trend;
            functions[T.H5SDK_MSG_DAY5_TREND] = Day5Trend;
            functions[T.H5SDK_MSG_CANDLE_BY_OFFSET] = (c, req) => Candles(req, false);
            functions[T.H5SDK_MSG_CANDLE_BY_RANGE] = (c, req) => Candles(req, true);
            functions[T.H5SDK_MSG_TICK_DIRECTION] = TickDirection;
            functions[T.H5SDK_MSG_CHANGE_USER_INFO] = ChangeUserAuth;
            new Thread(Run) { IsBackground = true }.Start();
        }

        /// <summary>Moves one product's price every TickMs in turn and pushes the change to its subscribers.</summary>
        private void Run()
        {
            while (true)
            {
                foreach (Product p in _products)
                {
                    Thread.Sleep(Math.Max(10, _data.TickMs / Math.Max(1, _products.Count)));
                    H5Message quote = new H5Message(H5Wire.BizProto, T.H5SDK_MSG_SUBSCRIBE, H5Wire.Push);
                    H5Message trade = new H5Message(H5Wire.BizProto, T.H5SDK_MSG_SUBSCRIBE_L2_TRANSCATION, H5Wire.Push);
                    lock (p)
                    {
                        Tick tick = p.Move();
                        WriteSnapshot(quote.Body.SetGroup(T.H5SDK_TAG_PROD_GRP).AddRecord(), p);
                        trade.Body.Set(T.H5SDK_TAG_PROD_CODE, p.Data.Code);
                        trade.Body.Set(T.H5SDK_TAG_HQ_TYPE_CODE, p.HqType);
                        WriteTick(trade.Body.SetGroup(T.H5SDK_TAG_TRANSCATION_GRP).AddRecord(), tick);
                    }
                    Push(_quoteSubs, p, quote);
                    Push(_transSubs, p, trade);
                }
            }
        }

        private void Push(Dictionary<Connection, HashSet<Product>> subs, Product p, H5Message message)
        {
            List<Connection> to;
            lock (subs)
            {
                lock (_connections)
                {
                    foreach (Connection gone in subs.Keys.Where(c => !_connections.Contains(c)).ToList()) subs.Remove(gone);
                }
                to = subs.Where(s => s.Value.Contains(p)).Select(s => s.Key).ToList();
            }
            foreach (Connection c in to) c.Send(message);
        }

        /// <summary>Products of "MIC" or "MIC.TYPE".</summary>
        private IEnumerable<Product> Products(string hqType)
        {
            return _products.Where(p => p.Data.Mic == hqType || p.HqType == hqType);
        }

        private Product Find(H5Record r)
        {
            string code = r.Item(T.H5SDK_TAG_PROD_CODE).GetString(0), hqType = r.Item(T.H5SDK_TAG_HQ_TYPE_CODE).GetString(0) ?? "";
            return _products.Find(p => p.Data.Code == code && (hqType == "" || p.Data.Mic == hqType.Split('.')[0]));
        }

        private Product FindOrFail(H5Message request)
        {
            Product p = Find(request.Body);
            if (p == null) throw new ArgumentException("unknown product " + Text(request, T.H5SDK_TAG_PROD_CODE));
            return p;
        }

        private static IEnumerable<H5Record> Records(H5Record r, int tag)
        {
            H5Group g = r.Group(tag);
            return g == null ? Enumerable.Empty<H5Record>() : g.Records;
        }

        private static uint Int(H5Message request, int tag)
        {
            return (uint)request.Body.Item(tag).GetUInt64(0);
        }

        private static void WriteProduct(H5Record r, Product p)
        {
            r.Set(T.H5SDK_TAG_PROD_CODE, p.Data.Code);
            r.Set(T.H5SDK_TAG_PROD_NAME, p.Data.Name);
            r.Set(T.H5SDK_TAG_HQ_TYPE_CODE, p.HqType);
        }

        private static void WriteSnapshot(H5Record r, Product p)
        {
            double pre = p.Data.PreClose, step = p.Step;
            WriteProduct(r, p);
            r.Set(T.H5SDK_TAG_DATA_TIMESTAMP, ulong.Parse(DateTime.Now.ToString("yyyyMMddHHmmss")));
            // This stub always reports the fixed status "TRADE" for every product at any hour,
            // while a live quote server reports each product's actual trading phase.
            r.Set(T.H5SDK_TAG_TRADE_STATUS, "TRADE");
            r.Set(T.H5SDK_TAG_PRECLOSE_PX, pre);
            r.Set(T.H5SDK_TAG_OPEN_PX, p.Open);
            r.Set(T.H5SDK_TAG_HIGH_PX, p.High);
            r.Set(T.H5SDK_TAG_LOW_PX, p.Low);
            r.Set(T.H5SDK_TAG_LAST_PX, p.Last);
            r.Set(T.H5SDK_TAG_WAVG_PX, p.AveragePrice);
            // The up and down limits are always the previous close ±10%, rounded to two places. On
            // a live market the limits depend on the exchange and the product.
            r.Set(T.H5SDK_TAG_UP_PRICE, Math.Round(pre * 1.1, 2));
            r.Set(T.H5SDK_TAG_DOWN_PRICE, Math.Round(pre * 0.9, 2));
            r.Set(T.H5SDK_TAG_PX_CHANGE, Math.Round(p.Last - pre, 2));
            r.Set(T.H5SDK_TAG_PX_CHANGE_RATE, Math.Round((p.Last - pre) / pre * 100, 2));
            r.Set(T.H5SDK_TAG_AMPLITUDE, Math.Round((p.High - p.Low) / pre * 100, 2));
            r.Set(T.H5SDK_TAG_BUSINESS_AMOUNT, p.Volume);
            r.Set(T.H5SDK_TAG_BUSINESS_BALANCE, Math.Round(p.Balance, 2));
            r.Set(T.H5SDK_TAG_CURRENT_AMOUNT, p.LastVolume);
            r.Set(T.H5SDK_TAG_BUSINESS_AMOUNT_IN, p.InVolume);
            r.Set(T.H5SDK_TAG_BUSINESS_AMOUNT_OUT, p.OutVolume);
            r.Set(T.H5SDK_TAG_TOTAL_SHARES, p.Data.TotalShares);
            r.Set(T.HSSDK_TAG_MARKET_VALUE, Math.Round(p.Data.TotalShares * p.Last, 2));
            r.Set(T.HSSDK_TAG_SHARES_PER_HAND, (uint)p.Data.SharesPerHand);
            r.Set(T.H5SDK_TAG_TRADE_MINS, (uint)p.Minutes.Count);
            if (p.Data.Future)
            {
                r.Set(T.HSSDK_TAG_PREV_SETTLEMENT, pre);
                r.Set(T.HSSDK_TAG_SETTLEMENT, p.AveragePrice);
                r.Set(T.HSSDK_TAG_PREV_AMOUNT, p.Data.OpenInterest);
                r.Set(T.H5SDK_TAG_AMOUNT, p.OpenInterest);
                r.Set(T.HSSDK_TAG_AMOUNT_DELTA, p.OpenInterest - p.Data.OpenInterest);
            }
            double bids = 0, offers = 0;
            H5Group bid = r.SetGroup(T.H5SDK_TAG_BID_GRP), offer = r.SetGroup(T.H5SDK_TAG_OFFER_GRP);
            for (int i = 0; i < 5; i++)
            {
                // The five depth levels are computed from the code's length, the level index and
                // the traded volume rather than read from an exchange order book. Each quantity is
                // therefore SharesPerHand times a number from 5 to 54, and each price lies one to
                // five steps from the last price.
                ulong bidQty = (ulong)(p.Data.SharesPerHand * (5 + (p.Data.Code.Length * 7 + i * 13 + (int)p.Volume) % 50));
                ulong offerQty = (ulong)(p.Data.SharesPerHand * (5 + (p.Data.Code.Length * 11 + i * 17 + (int)p.Volume) % 50));
                H5Record b = bid.AddRecord(), o = offer.AddRecord();
                b.Set(T.H5SDK_TAG_ENTRUST_PX, Math.Round(p.Last - step * (i + 1), 2));
                b.Set(T.H5SDK_TAG_TOTAL_ENTRUST_AMOUNT, bidQty);
                o.Set(T.H5SDK_TAG_ENTRUST_PX, Math.Round(p.Last + step * (i + 1), 2));
                o.Set(T.H5SDK_TAG_TOTAL_ENTRUST_AMOUNT, offerQty);
                bids += bidQty;
                offers += offerQty;
            }
            r.Set(T.H5SDK_TAG_TOTAL_BUY_AMOUNT, bids);
            r.Set(T.H5SDK_TAG_TOTAL_SELL_AMOUNT, offers);
            r.Set(T.H5SDK_TAG_ENTRUST_DIFF, bids - offers);
            r.Set(T.H5SDK_TAG_ENTRUST_RATE, Math.Round((bids - offers) / (bids + offers) * 100, 2));
        }

        private static void WriteTick(H5Record r, Tick t)
        {
            r.Set(T.H5SDK_TAG_BUSINESS_TIME, t.Time);
            r.Set(T.H5SDK_TAG_HQ_PRICE, t.Price);
            r.Set(T.H5SDK_TAG_BUSINESS_AMOUNT, t.Amount);
            r.Set(T.HSSDK_TAG_BUSINESS_DIRECTION, t.Direction);
        }

        private H5Message MarketTypes(Connection c, H5Message request)
        {
            List<string> mics = Records(request.Body, T.H5SDK_FINANCE_MIC_GRP).Select(r => r.Item(T.H5SDK_TAG_FINANCE_MIC).GetString(0)).ToList();
            H5Message answer = request.CreateAnswer();
            H5Group finances = answer.Body.SetGroup(T.H5SDK_TAG_FINANCE_GRP);
            foreach (MarketData m in _data.Markets.Where(m => mics.Count == 0 || mics.Contains(m.Mic)))
            {
                H5Record r = finances.AddRecord();
                r.Set(T.H5SDK_TAG_FINANCE_MIC, m.Mic);
                r.Set(T.H5SDK_TAG_FINANCE_NAME, m.Name);
                r.Set(T.H5SDK_TAG_MARKET_DATE, (uint)Product.DayNumber(DateTime.Today));
                H5Group types = r.SetGroup(T.H5SDK_TAG_TYPE_GRP);
                foreach (TypeData t in m.Types)
                {
                    H5Record tr = types.AddRecord();
                    tr.Set(T.H5SDK_TAG_HQ_TYPE_CODE, t.Code);
                    tr.Set(T.H5SDK_TAG_HQ_TYPE_NAME, t.Name);
                }
            }
            return answer;
        }

        private static H5Message ProductList(H5Message request, IEnumerable<Product> products)
        {
            H5Message answer = request.CreateAnswer();
            H5Group prods = answer.Body.SetGroup(T.H5SDK_TAG_PROD_GRP);
            foreach (Product p in products)
            {
                H5Record r = prods.AddRecord();
                WriteProduct(r, p);
                r.Set(T.H5SDK_TAG_PRECLOSE_PX, p.Data.PreClose);
                r.Set(T.HSSDK_TAG_SHARES_PER_HAND, (uint)p.Data.SharesPerHand);
                r.SetGroup(T.H5SDK_TAG_CHI_SPELLING_GRP).AddRecord().Set(T.H5SDK_TAG_CHI_SPELLING, p.Data.Pinyin ?? "");
            }
            return answer;
        }

        private H5Message Snapshot(Connection c, H5Message request)
        {
            H5Message answer = request.CreateAnswer();
            H5Group prods = answer.Body.SetGroup(T.H5SDK_TAG_PROD_GRP);
            foreach (Product p in Records(request.Body, T.H5SDK_TAG_PROD_GRP).Select(Find).Where(p => p != null))
            {
                lock (p) WriteSnapshot(prods.AddRecord(), p);
            }
            return answer;
        }

        private H5Message Wizard(Connection c, H5Message request)
        {
            string input = (Text(request, T.H5SDK_TAG_PROD_CODE)).ToUpperInvariant();
            List<string> mics = Records(request.Body, T.H5SDK_FINANCE_MIC_GRP).Select(r => r.Item(T.H5SDK_TAG_FINANCE_MIC).GetString(0)).ToList();
            int max = (int)Int(request, T.H5SDK_TAG_MAX_VALUE);
            return ProductList(request, _products
                .Where(p => (mics.Count == 0 || mics.Contains(p.Data.Mic)) && input != ""
                    && (p.Data.Code.ToUpperInvariant().StartsWith(input) || (p.Data.Pinyin ?? "").ToUpperInvariant().StartsWith(input)))
                .Take(max > 0 ? max : int.MaxValue));
        }

        private H5Message Subscribe(Connection c, H5Message request, Dictionary<Connection, HashSet<Product>> subs)
        {
            List<Product> products = Records(request.Body, T.H5SDK_TAG_PROD_GRP).Select(Find).Where(p => p != null).ToList();
            uint type = Int(request, T.H5SDK_TAG_SUB_TYPE);
            lock (subs)
            {
                HashSet<Product> set;
                if (!subs.TryGetValue(c, out set) || type == T.HSUB_ENUM_SUB_OVER) subs[c] = set = new HashSet<Product>();
                if (type == T.HSUB_ENUM_UNSUB) set.ExceptWith(products); else set.UnionWith(products);
            }
            return request.CreateAnswer();
        }

        private H5Message Sort(Connection c, H5Message request)
        {
            string field = Text(request, T.H5SDK_TAG_SORT_FIELD_NAME);
            FieldData f = _data.Fields.Find(x => x.Name == field);
            if (f == null) return Error(request, ErrNoData, "unknown sort field " + field);
            List<Product> products = Records(request.Body, T.H5SDK_TAG_SORT_PROD_GRP).Select(Find).Where(p => p != null).ToList();
            if (products.Count == 0) products = Products(Text(request, T.H5SDK_TAG_HQ_TYPE_CODE)).ToList();
            List<KeyValuePair<Product, H5Item>> rows = products.Select(p =>
            {
                H5Record r = new H5Record();
                lock (p) WriteSnapshot(r, p);
                return new KeyValuePair<Product, H5Item>(p, r.Item(f.Id));
            }).ToList();
            Comparison<KeyValuePair<Product, H5Item>> compare = (a, b) => a.Value.Get(0) is string
                ? string.CompareOrdinal(a.Value.GetString(0), b.Value.GetString(0))
                : a.Value.GetDouble(0).CompareTo(b.Value.GetDouble(0));
            rows.Sort(Int(request, T.H5SDK_TAG_SORT_TYPE) == (uint)T.HSUB_ENUM_SORT_DESC ? (a, b) => compare(b, a) : compare);
            H5Message answer = request.CreateAnswer();
            H5Group prods = answer.Body.SetGroup(T.H5SDK_TAG_SORT_PROD_GRP);
            foreach (var row in rows)
            {
                H5Record r = prods.AddRecord();
                WriteProduct(r, row.Key);
                r.Entries.Add(new KeyValuePair<int, object>(f.Id, row.Value.Copy()));
            }
            return answer;
        }

        private static void WriteTrend(H5Group group, long date, IEnumerable<Bar> points, uint minTime)
        {
            double volume = 0, balance = 0;
            foreach (Bar b in points)
            {
                volume += b.Volume;
                balance += b.Balance;
                if (b.Date < minTime) continue;
                H5Record r = group.AddRecord();
                r.Set(T.H5SDK_TAG_DATE, (uint)date);
                r.Set(T.H5SDK_TAG_MIN_TIME, (uint)b.Date);
                r.Set(T.H5SDK_TAG_HQ_PRICE, b.Close);
                r.Set(T.H5SDK_TAG_WAVG_PX, volume > 0 ? Math.Round(balance / volume, 4) : b.Close);
                r.Set(T.H5SDK_TAG_BUSINESS_AMOUNT, b.Volume);
                r.Set(T.H5SDK_TAG_BUSINESS_BALANCE, Math.Round(b.Balance, 2));
            }
        }

        /// <summary>The day's trend: today (date 0 or today, offset 0) or an earlier day by date or by offset in trading days.</summary>
        private H5Message Trend(Connection c, H5Message request)
        {
            Product p = FindOrFail(request);
            uint date = Int(request, T.H5SDK_TAG_DATE), offset = Int(request, T.H5SDK_TAG_DATE_OFFSET);
            H5Message answer = request.CreateAnswer();
            H5Group group = answer.Body.SetGroup(T.H5SDK_TAG_TREND_GRP);
            lock (p)
            {
                Bar today = p.Today;
                Bar day = date != 0 && date != today.Date ? p.Days.Find(d => d.Date == date)
                    : offset == 0 ? today : offset <= p.Days.Count ? p.Days[p.Days.Count - (int)offset] : null;
                if (day == null) return Error(request, ErrNoData, "no trend for that day");
                WriteTrend(group, day.Date, day == today ? p.Minutes.ToList() : p.DayTrend(day), Int(request, T.H5SDK_TAG_MIN_TIME));
            }
            return answer;
        }

        private H5Message Day5Trend(Connection c, H5Message request)
        {
            Product p = FindOrFail(request);
            H5Message answer = request.CreateAnswer();
            H5Group group = answer.Body.SetGroup(T.H5SDK_TAG_TREND_GRP);
            lock (p)
            {
                foreach (Bar day in p.Days.Skip(p.Days.Count - 4)) WriteTrend(group, day.Date, p.DayTrend(day), 0);
                WriteTrend(group, p.Today.Date, p.Minutes.ToList(), 0);
            }
            return answer;
        }

        /// <summary>Bars of a period: minute periods from today's trend, days, weeks, months and years from the daily bars.</summary>
        private static List<Bar> Bars(Product p, uint period)
        {
            int[] minutes = { 0, 1, 5, 15, 30, 60 };
            long today = p.Today.Date;
            IEnumerable<IGrouping<long, Bar>> groups;
            if (period >= T.H5SDK_ENUM_PEROID_1MIN && period <= T.H5SDK_ENUM_PEROID_60MIN)
            {
                int size = minutes[period];
                groups = p.Minutes.Select((b, i) => new { b, i }).GroupBy(x => today * 10000 + Product.MinuteOf(x.i / size * size), x => x.b);
            }
            else
            {
                List<Bar> days = p.Days.Concat(new[] { p.Today }).ToList();
                Func<long, long> key = d => d;
                if (period == T.H5SDK_ENUM_PEROID_WEEK) key = d => Product.DayNumber(DateTime.ParseExact(d.ToString(), "yyyyMMdd", null).AddDays(-(((int)DateTime.ParseExact(d.ToString(), "yyyyMMdd", null).DayOfWeek + 6) % 7)));
                else if (period == T.H5SDK_ENUM_PEROID_MONTH) key = d => d / 100 * 100 + 1;
                else if (period == T.H5SDK_ENUM_PEROID_YEAR) key = d => d / 10000 * 10000 + 101;
                else if (period != T.H5SDK_ENUM_PEROID_DAY) throw new ArgumentException("unsupported period " + period);
                groups = days.GroupBy(d => key(d.Date));
            }
            return groups.Select(g => new Bar
            {
                Date = g.Key, Open = g.First().Open, Close = g.Last().Close, High = g.Max(b => b.High), Low = g.Min(b => b.Low),
                Volume = g.Sum(b => b.Volume), Balance = g.Sum(b => b.Balance)
            }).ToList();
        }

        private H5Message Candles(H5Message request, bool byRange)
        {
            Product p = FindOrFail(request);
            List<Bar> bars;
            lock (p) bars = Bars(p, Int(request, T.H5SDK_TAG_CANDLE_PEROID));
            if (byRange)
            {
                long start = Int(request, T.H5SDK_TAG_START_DATE), end = Int(request, T.H5SDK_TAG_END_DATE);
                bars = bars.Where(b => (b.Date > 99999999 ? b.Date / 10000 : b.Date) >= start && (b.Date > 99999999 ? b.Date / 10000 : b.Date) <= end).ToList();
            }
            else
            {
                int count = (int)Int(request, T.H5SDK_TAG_DATA_COUNT);
                bars = Int(request, T.H5SDK_TAG_DIRECTION) == T.H5SDK_ENUM_FORWARD ? bars.Take(count).ToList() : bars.Skip(Math.Max(0, bars.Count - count)).ToList();
            }
            H5Message answer = request.CreateAnswer();
            H5Group group = answer.Body.SetGroup(T.H5SDK_TAG_CANDLE_GRP);
            foreach (Bar b in bars)
            {
                H5Record r = group.AddRecord();
                r.Set(T.H5SDK_TAG_DATE, (ulong)b.Date);
                r.Set(T.H5SDK_TAG_OPEN_PX, b.Open);
                r.Set(T.H5SDK_TAG_HIGH_PX, b.High);
                r.Set(T.H5SDK_TAG_LOW_PX, b.Low);
                r.Set(T.H5SDK_TAG_CLOSE_PX, b.Close);
                r.Set(T.H5SDK_TAG_BUSINESS_AMOUNT, b.Volume);
                r.Set(T.H5SDK_TAG_BUSINESS_BALANCE, Math.Round(b.Balance, 2));
            }
            return answer;
        }

        /// <summary>Trade details: count of them from start position counted from the latest (or, forward, from the first), in time order.</summary>
        private H5Message TickDirection(Connection c, H5Message request)
        {
            Product p = FindOrFail(request);
            int start = (int)Int(request, T.H5SDK_TAG_START_POS), count = (int)Int(request, T.H5SDK_TAG_DATA_COUNT);
            List<Tick> ticks;
            lock (p)
            {
                ticks = Int(request, T.H5SDK_TAG_DIRECTION) == T.H5SDK_ENUM_FORWARD
                    ? p.Ticks.Skip(start).Take(count).ToList()
                    : p.Ticks.Take(Math.Max(0, p.Ticks.Count - start)).Reverse().Take(count).Reverse().ToList();
            }
            H5Message answer = request.CreateAnswer();
            H5Group group = answer.Body.SetGroup(T.H5SDK_TAG_TRANSCATION_GRP);
            foreach (Tick t in ticks) WriteTick(group.AddRecord(), t);
            return answer;
        }

        /// <summary>A file of the data folder's files/: length, CRC-32 and the bytes.</summary>
        private H5Message File(Connection c, H5Message request)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "files", Path.GetFileName(Text(request, T.H5SDK_TAG_HQ_FILE_NAME)));
            if (!System.IO.File.Exists(path)) return Error(request, ErrNoData, "no file " + Text(request, T.H5SDK_TAG_HQ_FILE_NAME));
            byte[] data = System.IO.File.ReadAllBytes(path);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            H5Message answer = request.CreateAnswer();
            answer.Body.Set(T.H5SDK_TAG_FILE_LENGTH, (uint)data.Length);
            answer.Body.Set(T.H5SDK_TAG_CRC, ~crc);
            answer.Body.Set(T.H5SDK_TAG_ORGINAL_DATA, data);
            return answer;
        }

        /// <summary>Sets the user's authority and pushes it to every connection of that user.</summary>
        private H5Message ChangeUserAuth(Connection c, H5Message request)
        {
            lock (_data) c.User.Auth = Text(request, T.H5SDK_TAG_AUTH_STRING);
            H5Message push = new H5Message(H5Wire.BizProto, H5Wire.MsgPushUserAuth, H5Wire.Push);
            push.Body.Set(H5Wire.TagUserName, c.User.Name);
            push.Body.Set(H5Wire.TagAuthString, c.User.Auth);
            List<Connection> to;
            lock (_connections) to = _connections.Where(x => x.User == c.User).ToList();
            foreach (Connection x in to) x.Send(push);
            return request.CreateAnswer();
        }
    }
}
