using System;

namespace QUABERIX.Core
{
    /// <summary>
    /// A user's strategy: its script, the engine that runs it and the back test settings.
    /// </summary>
    public class StrategyInfo
    {
        public string StrategyId { get; set; }
        /// <summary>
        /// Short name of the engine the strategy is written for, e.g. "IQE".
        /// </summary>
        public string StrategyEngine { get; set; }
        public string StrategyContent { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string StartBalance { get; set; }
        /// <summary>
        /// "daily", "minute" or "tick".
        /// </summary>
        public string Frequency { get; set; }
        public bool EnableProfiler { get; set; }
        public bool EnableDebug { get; set; }
    }

    /// <summary>
    /// The figures of a back test day.
    /// </summary>
    public class StrategyDetailInfo
    {
        public DateTime DateTime { get; set; }
        public double AlgorithmPeriodReturn { get; set; }
        public double BenchmarkPeriodReturn { get; set; }
        public double Pnl { get; set; }
        public double Alpha { get; set; }
        public double Beta { get; set; }
        public double Sharpe { get; set; }
        public double Sortino { get; set; }
        public double MaxDrawdown { get; set; }
        public double WinRate { get; set; }
        public double Returns { get; set; }
        public PositionInfo[] Positions { get; set; }
        public TransactionInfo[] Transactions { get; set; }
    }

    public class PositionInfo
    {
        public DateTime Date { get; set; }
        public string StockCode { get; set; }
        public long HoldAmount { get; set; }
        public double LastPrice { get; set; }
        public double CostBasis { get; set; }
    }

    public class TransactionInfo
    {
        public string OrderId { get; set; }
        public DateTime CreateTime { get; set; }
        public string StockCode { get; set; }
        public double Commission { get; set; }
        public double TaxCost { get; set; }
        public double BusinessPrice { get; set; }
        public long BusinessAmount { get; set; }
        public string BusinessDirection { get; set; }
    }
}
