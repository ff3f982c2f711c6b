// Market state of the quote-server stand-in: markets, types and products from the data file
// (quotedata.json), with prices that move every TickMs milliseconds (a random walk from the previous
// close), five bid/offer levels around the last price, trade details, today's minute trend and daily
// bars (earlier days made up at start, seeded by the product code, so they are the same each run).
using System;
using System.Collections.Generic;
using System.Linq;

namespace H5QuoteServer
{
    internal sealed class MarketData
    {
        public string Mic { get; set; }
        public string Name { get; set; }
        public List<TypeData> Types { get; set; } = new List<TypeData>();
    }

    internal sealed class TypeData
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }

    internal sealed class ProductData
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string Pinyin { get; set; }
        public string Mic { get; set; }
        public string Type { get; set; }
        public double PreClose { get; set; }
        public int SharesPerHand { get; set; } = 1;
        public double TotalShares { get; set; }
        /// <summary>Futures carry settlement prices and open interest.</summary>
        public bool Future { get; set; }
        public double OpenInterest { get; set; }
    }

    internal sealed class Tick
    {
        public uint Time;
        public double Price, Amount;
        public uint Direction;
    }

    /// <summary>A trend point (MinTime HHmm) or a bar (Date yyyyMMdd, or yyyyMMddHHmm for minutes).</summary>
    internal sealed class Bar
    {
        public long Date;
        public double Open, High, Low, Close, Volume, Balance;
    }

    internal sealed class Product
    {
        public const int SeededMinutes = 30;
        public readonly ProductData Data;
        public readonly Random Random;
        public readonly DateTime Start = DateTime.Now;
        public double Open, High, Low, Last, Volume, Balance, LastVolume, InVolume, OutVolume, OpenInterest;
        public readonly List<Tick> Ticks = new List<Tick>();
        public readonly List<Bar> Minutes = new List<Bar>();
        public readonly List<Bar> Days = new List<Bar>();

        public string HqType { get { return Data.Mic + "." + Data.Type; } }
        public double Step { get { return Math.Max(0.01, Math.Round(Data.PreClose * 0.001, 2)); } }

        public Product(ProductData data)
        {
            Data = data;
            Random = new Random(data.Code.Sum(c => c));
            OpenInterest = data.OpenInterest;
            double close = data.PreClose;
            DateTime day = DateTime.Today;
            for (int i = 0; i < 60; i++)
            {
                day = PreviousTradingDay(day);
                Bar bar = MakeBar(DayNumber(day), close);
                Days.Insert(0, bar);
                close = bar.Open;
            }
            Open = Last = High = Low = data.PreClose;
            for (int i = 0; i < SeededMinutes; i++) Move();
        }

        public static DateTime PreviousTradingDay(DateTime day)
        {
            do day = day.AddDays(-1); while (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday);
            return day;
        }

        public static long DayNumber(DateTime day) { return long.Parse(day.ToString("yyyyMMdd")); }

        private Bar MakeBar(long date, double close)
        {
            double open = Math.Round(close * (1 + (Random.NextDouble() - 0.5) * 0.04), 2);
            double volume = 1000 + Random.Next(5000);
            return new Bar
            {
                Date = date, Open = open, Close = close, High = Math.Max(open, close) + Step * Random.Next(5),
                Low = Math.Max(Step, Math.Min(open, close) - Step * Random.Next(5)), Volume = volume, Balance = Math.Round(volume * (open + close) / 2, 2)
            };
        }

        /// <summary>Minute (HHmm) of the trend point now: the seeded minutes from 09:30, then one a minute.</summary>
        public uint CurrentMinute
        {
            get
            {
                int index = Math.Max(Minutes.Count - 1, SeededMinutes + (int)(DateTime.Now - Start).TotalMinutes);
                return MinuteOf(index);
            }
        }

        public static uint MinuteOf(int index)
        {
            int m = 9 * 60 + 30 + index;
            return (uint)(m / 60 * 100 + m % 60);
        }

        /// <summary>One price move: a trade at the new price, the day's figures and the minute trend updated.</summary>
        public Tick Move()
        {
            double price = Math.Max(Step, Math.Round(Last + Step * (Random.Next(3) - 1), 2));
            Tick tick = new Tick { Time = uint.Parse(DateTime.Now.ToString("HHmmss")), Price = price, Amount = Data.SharesPerHand * (1 + Random.Next(20)), Direction = price >= Last ? 0u : 1u };
            Last = price;
            High = Math.Max(High, price);
            Low = Math.Min(Low, price);
            LastVolume = tick.Amount;
            Volume += tick.Amount;
            Balance += tick.Amount * price;
            if (tick.Direction == 0) InVolume += tick.Amount; else OutVolume += tick.Amount;
            if (Data.Future) OpenInterest += Random.Next(3) - 1;
            Ticks.Add(tick);
            if (Ticks.Count > 2000) Ticks.RemoveAt(0);
            uint minute = Minutes.Count < SeededMinutes ? MinuteOf(Minutes.Count) : CurrentMinute;
            Bar point = Minutes.Count > 0 && Minutes[Minutes.Count - 1].Date == minute ? Minutes[Minutes.Count - 1] : null;
            if (point == null)
            {
                point = new Bar { Date = minute, Open = price, High = price, Low = price };
                Minutes.Add(point);
            }
            point.High = Math.Max(point.High, price);
            point.Low = Math.Min(point.Low, price);
            point.Close = price;
            point.Volume += tick.Amount;
            point.Balance += tick.Amount * price;
            return tick;
        }

        public double AveragePrice { get { return Volume > 0 ? Math.Round(Balance / Volume, 4) : Last; } }

        /// <summary>Today's bar from the day's figures.</summary>
        public Bar Today
        {
            get { return new Bar { Date = DayNumber(DateTime.Today), Open = Open, High = High, Low = Low, Close = Last, Volume = Volume, Balance = Balance }; }
        }

        /// <summary>Minute trend of an earlier day: a path from its open to its close inside its range.</summary>
        public List<Bar> DayTrend(Bar day)
        {
            Random r = new Random((int)(day.Date % 100000) + Data.Code.Sum(c => c));
            List<Bar> points = new List<Bar>();
            for (int i = 0; i < SeededMinutes; i++)
            {
                double t = (double)i / (SeededMinutes - 1);
                double price = Math.Round(Math.Min(day.High, Math.Max(day.Low, day.Open + (day.Close - day.Open) * t + (r.NextDouble() - 0.5) * Step * 4)), 2);
                if (i == SeededMinutes - 1) price = day.Close;
                double volume = Math.Round(day.Volume / SeededMinutes);
                points.Add(new Bar { Date = MinuteOf(i), Open = price, High = price, Low = price, Close = price, Volume = volume, Balance = volume * price });
            }
            return points;
        }
    }
}
