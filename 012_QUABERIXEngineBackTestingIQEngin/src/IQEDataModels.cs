/*
 * Data models for records an IQEngine backtest gets from Python; each property carries its
 * Python-side key through PyProperty and, for dates, a PyDateTime format. DailyStatisticModel
 * bundles one day's summary, risk figures, positions and trades, and its GetMessage flattens them
 * into a single DetailMessage. LogModel and RiskCalculationModel also implement IMessageProvider,
 * turning a log line or a standalone risk result into a message. PortfolioModel and
 * SystemExitModel only carry data here.
 */
using QUABERIX.Core;
using QUABERIX.Core.Python;
using System;
using System.Linq;

namespace QUABERIX.Engine.BackTesting.IQEngine
{
    /// <summary>
    /// IQE算法引擎日度回测结果包，其中包含账户结果，持仓结果和成交回报
    /// </summary>
    public class DailyStatisticModel : IMessageProvider
    {
        /// <summary>
        /// 账户持仓结果
        /// </summary>
        [PyArray]
        [PyProperty("STOCK_positions")]
        public PositionModel[] Positions { get; set; }

        /// <summary>
        /// 成交记录列表
        /// </summary>
        [PyArray]
        [PyProperty("trades")]
        public TradeModel[] Trades { get; set; }

        /// <summary>
        /// 账户汇总
        /// </summary>
        [PyProperty("summary")]
        public SummaryModel Summary { get; set; }

        /// <summary>
        /// 收益汇总
        /// </summary>
        [PyProperty("risk_result")]
        public RiskCalculationModel Risk { get; set; }

        /// <summary>
        /// Builds one DetailMessage from the whole daily bundle. Summary, Positions and Trades must
        /// be non-null, since each is dereferenced without a check. Risk is optional; when it is
        /// null, the risk fields of the detail keep their defaults. Summary fields with no
        /// counterpart in StrategyDetailInfo, such as cash or total value, are not carried over.
        /// </summary>
        public virtual IMessage GetMessage()
        {
            var result = new DetailMessage()
            {
                Detail = new StrategyDetailInfo()
            };
            // Date.Date drops any time-of-day part, so the detail is keyed by calendar day: a
            // value of 2017-03-01 14:30 becomes 2017-03-01 00:00.
            result.Detail.DateTime = this.Summary.Date.Date;
            // The period returns here are the cumulative total returns from the summary, not the
            // annualized figures that RiskCalculationModel.GetMessage puts in the same two fields.
            result.Detail.AlgorithmPeriodReturn = this.Summary.TotalReturns;
            result.Detail.BenchmarkPeriodReturn = this.Summary.BenchmarkTotalReturns;
            result.Detail.Pnl = this.Summary.DailyPnl;
            // Sharpe is copied from the property named Sharp, and Beta from the one tagged with
            // the key beat.
            if (this.Risk != null)
            {
                result.Detail.Alpha = Risk.Alpha;
                result.Detail.Beta = Risk.Beta;
                result.Detail.Sharpe = Risk.Sharp;
                result.Detail.Sortino = Risk.Sortino;
                result.Detail.MaxDrawdown = Risk.MaxDrawdown;
                result.Detail.WinRate = Risk.DailyWinRatio;
                result.Detail.Returns = Risk.TotalReturn;

            }
            // Each PositionModel becomes one PositionInfo, in the same order. CostBasis takes the
            // average holding price, and MarketValue is not copied. An empty Positions array gives
            // an empty array, not null.
            result.Detail.Positions = Positions.Select(e => new PositionInfo()
            {
                Date = e.Date,
                StockCode = e.Symbol,
                HoldAmount = e.Amount,
                LastPrice = e.LastPrice,
                CostBasis = e.AvgPrice,
            }).ToArray();
            // Each trade becomes one TransactionInfo, in the same order. CreateTime takes Datetime
            // rather than TradingDatetime, and Id, TransactionCost and FuturesDirection are left
            // out. Price and amount are those of the fill (LastPrice, LastAmount), and the
            // direction string passes through unchanged.
            result.Detail.Transactions = Trades.Select(e => new TransactionInfo()
            {
                OrderId = e.OrderId,
                CreateTime = e.Datetime,
                StockCode = e.Symbol,
                Commission = e.Commission,
                TaxCost = e.Tax,
                BusinessPrice = e.LastPrice,
                BusinessAmount = e.LastAmount,
                BusinessDirection = e.EntrustDirection
            }).ToArray();
            return result;
        }
    }

    /// <summary>
    /// Portfolio snapshot for one date: total value, market value, cash, units and net values.
    /// Nothing in these files converts it to a message.
    /// </summary>
    public class PortfolioModel
    {
        /// <summary>
        /// 总权益
        /// </summary>
        [PyProperty("total_value")]
        public double TotalValue { get; set; }

        /// <summary>
        /// 日期
        /// </summary>
        [PyProperty("date")]
        [PyDateTime("yyyy-MM-dd")]
        public DateTime Date { get; set; }

        /// <summary>
        /// 份数
        /// </summary>
        [PyProperty("units")]
        public double Units { get; set; }

        /// <summary>
        /// 市值
        /// </summary>
        [PyProperty("market_value")]
        public double MarketValue { get; set; }

        /// <summary>
        /// 现金
        /// </summary>
        [PyProperty("cash")]
        public double Cash { get; set; }

        /// <summary>
        /// 单位净值
        /// </summary>
        [PyProperty("unit_net_value")]
        public double UnitNetValue { get; set; }

        /// <summary>
        /// 静态单位净值
        /// </summary>
        [PyProperty("static_unit_net_value")]
        public double StaticUnitNetValue { get; set; }
    }

    /// <summary>
    /// Account summary for one backtest day. DailyStatisticModel.GetMessage reads only Date,
    /// TotalReturns, BenchmarkTotalReturns and DailyPnl. StartDate and EndDate stay plain strings,
    /// unlike Date, which is parsed with the yyyy-MM-dd format.
    /// </summary>
    public class SummaryModel
    {
        /// <summary>
        /// 日期
        /// </summary>
        [PyProperty("date")]
        [PyDateTime("yyyy-MM-dd")]
        public DateTime Date { get; set; }

        /// <summary>
        /// 日度盈亏
        /// </summary>
        [PyProperty("daily_pnl")]
        public double DailyPnl { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        [PyProperty("end_date")]
        public string EndDate { get; set; }

        /// <summary>
        /// 总权益
        /// </summary>
        [PyProperty("total_value")]
        public double TotalValue { get; set; }

        /// <summary>
        /// 现金
        /// </summary>
        [PyProperty("cash")]
        public double Cash { get; set; }

        /// <summary>
        /// 累计收益率
        /// </summary>
        [PyProperty("total_returns")]
        public double TotalReturns { get; set; }

        /// <summary>
        /// 基准累计价值
        /// </summary>
        [PyProperty("benchmark_total_value")]
        public double BenchmarkTotalValue { get; set; }

        /// <summary>
        /// 单位净值
        /// </summary>
        [PyProperty("unit_net_value")]
        public double UnitNetValue { get; set; }

        /// <summary>
        /// 策略文件
        /// </summary>
        [PyProperty("strategy_file")]
        public string StrategyFile { get; set; }

        /// <summary>
        /// 股票账户价值
        /// </summary>
        [PyProperty("STOCK")]
        public double STOCK { get; set; }

        /// <summary>
        /// 份数
        /// </summary>
        [PyProperty("units")]
        public double Units { get; set; }

        /// <summary>
        /// 基准累计收益率
        /// </summary>
        [PyProperty("benchmark_total_returns")]
        public double BenchmarkTotalReturns { get; set; }

        /// <summary>
        /// 运行类型
        /// </summary>
        [PyProperty("run_type")]
        public string RunType { get; set; }

        /// <summary>
        /// 基准
        /// </summary>
        [PyProperty("benchmark")]
        public string Benchmark { get; set; }

        /// <summary>
        /// 开始日期
        /// </summary>
        [PyProperty("start_date")]
        public string StartDate { get; set; }
    }

    /// <summary>
    /// One fill. Datetime and TradingDatetime both use the yyyy-MM-dd HH:mm:ss format. The filled
    /// amount is a whole number (long), while prices and fees are doubles. EntrustDirection and
    /// FuturesDirection are kept as raw strings.
    /// </summary>
    public class TradeModel
    {
        /// <summary>
        /// 订单代码
        /// </summary>
        [PyProperty("order_id")]
        public string OrderId { get; set; }

        /// <summary>
        /// 成交代码
        /// </summary>
        [PyProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// 交易费用
        /// </summary>
        [PyProperty("transaction_cost")]
        public double TransactionCost { get; set; }

        /// <summary>
        /// 委托方向
        /// </summary>
        [PyProperty("entrust_direction")]
        public string EntrustDirection { get; set; }

        /// <summary>
        /// 佣金
        /// </summary>
        [PyProperty("commission")]
        public double Commission { get; set; }

        /// <summary>
        /// 开平仓方向
        /// </summary>
        [PyProperty("futures_direction")]
        public string FuturesDirection { get; set; }

        /// <summary>
        /// 税费
        /// </summary>
        [PyProperty("tax")]
        public double Tax { get; set; }

        /// <summary>
        /// 证券代码
        /// </summary>
        [PyProperty("symbol")]
        public string Symbol { get; set; }

        /// <summary>
        /// 成交数量
        /// </summary>
        [PyProperty("last_amount")]
        public long LastAmount { get; set; }

        /// <summary>
        /// 成交价格
        /// </summary>
        [PyProperty("last_price")]
        public double LastPrice { get; set; }

        /// <summary>
        /// 交易时间
        /// </summary>
        [PyProperty("trading_datetime")]
        [PyDateTime("yyyy-MM-dd HH:mm:ss")]
        public DateTime TradingDatetime { get; set; }

        /// <summary>
        /// 时间
        /// </summary>
        [PyProperty("datetime")]
        [PyDateTime("yyyy-MM-dd HH:mm:ss")]
        public DateTime Datetime { get; set; }
    }

    /// <summary>
    /// One holding on a given date. Amount is a whole-number quantity, and AvgPrice is the average
    /// price of the holding.
    /// </summary>
    public class PositionModel
    {
        /// <summary>
        /// 持仓均价
        /// </summary>
        [PyProperty("avg_price")]
        public double AvgPrice { get; set; }

        /// <summary>
        /// 持仓量
        /// </summary>
        [PyProperty("amount")]
        public long Amount { get; set; }

        /// <summary>
        /// 市值
        /// </summary>
        [PyProperty("market_value")]
        public double MarketValue { get; set; }

        /// <summary>
        /// 证券代码
        /// </summary>
        [PyProperty("symbol")]
        public string Symbol { get; set; }

        /// <summary>
        /// 日期
        /// </summary>
        [PyProperty("date")]
        [PyDateTime("yyyy-MM-dd")]
        public DateTime Date { get; set; }

        /// <summary>
        /// 最新价格
        /// </summary>
        [PyProperty("last_price")]
        public double LastPrice { get; set; }
    }

    /// <summary>
    /// Log line from the engine. Level is bound to the LogLevel enum, whose values run from NOTSET
    /// = 0 and TRACE = 9 up to CRITICAL = 15.
    /// </summary>
    public class LogModel : IMessageProvider
    {
        /// <summary>
        /// 日志等级
        /// </summary>
        [PyProperty("level")]
        public LogLevel Level { get; set; }

        /// <summary>
        /// 日志消息
        /// </summary>
        [PyProperty("msg")]
        public string Message { get; set; }

        public IMessage GetMessage()
        {
            // The text is the level name, a space, then the message: level WARNING with msg "low
            // cash" gives "WARNING low cash". A level number outside the enum, such as 20, prints
            // as "20".
            return new LogMessage()
            { Message = Level.ToString() + " " + Message };
        }
    }

    /// <summary>
    /// Risk and return statistics for the backtest. The object can sit inside DailyStatisticModel
    /// as Risk or act as a message provider on its own.
    /// </summary>
    public class RiskCalculationModel : IMessageProvider
    {

        /// <summary>
        /// 年化收益
        /// </summary>
        [PyProperty("annual_return")]
        public double AnnualReturn { get; set; }

        /// <summary>
        /// 信息比率
        /// </summary>
        [PyProperty("info_ratio")]
        public double InfoRatio { get; set; }

        /// <summary>
        /// 总收益
        /// </summary>
        [PyProperty("total_return")]
        public double TotalReturn { get; set; }

        /// <summary>
        /// 基准波动
        /// </summary>
        [PyProperty("benchmark_volatility")]
        public double BenchmarkVolatility { get; set; }

        /// <summary>
        /// 夏普比率
        /// </summary>
        [PyProperty("sharp")]
        public double Sharp { get; set; }

        /// <summary>
        /// 日胜率
        /// </summary>
        [PyProperty("daily_win_ratio")]
        public double DailyWinRatio { get; set; }

        /// <summary>
        /// 最大回撤
        /// </summary>
        [PyProperty("max_drawdown")]
        public double MaxDrawdown { get; set; }

        /// <summary>
        /// alpha
        /// </summary>
        [PyProperty("alpha")]
        public double Alpha { get; set; }

        /// <summary>
        /// 策略波动
        /// </summary>
        [PyProperty("algorithm_volatility")]
        public double AlgorithmVolatility { get; set; }

        /// <summary>
        /// beta
        /// </summary>
        [PyProperty("beat")]
        public double Beta { get; set; }

        /// <summary>
        /// 基准年收益
        /// </summary>
        [PyProperty("benchmark_annual_return")]
        public double BenchmarkAnnualReturn { get; set; }

        /// <summary>
        /// 索提诺比率
        /// </summary>
        [PyProperty("sortino")]
        public double Sortino { get; set; }

        /// <summary>
        /// Produces a DetailMessage that holds only risk figures; DateTime, Pnl, Positions and
        /// Transactions stay unset.
        /// </summary>
        public IMessage GetMessage()
        {
            var message = new DetailMessage();
            message.Detail = new StrategyDetailInfo();
            // Here the period-return fields get annualized returns for the strategy and the
            // benchmark, while TotalReturn goes to Returns, the same mapping DailyStatisticModel
            // uses for Returns.
            message.Detail.AlgorithmPeriodReturn = AnnualReturn;
            message.Detail.BenchmarkPeriodReturn = BenchmarkAnnualReturn;
            message.Detail.Alpha = Alpha;
            message.Detail.Beta = Beta;
            message.Detail.Sharpe = Sharp;
            message.Detail.Sortino = Sortino;
            message.Detail.MaxDrawdown = MaxDrawdown;
            message.Detail.WinRate = DailyWinRatio;
            message.Detail.Returns = TotalReturn;
            return message;
        }
    }

    /// <summary>
    /// Exit report, with Code held as a string rather than a number, next to the exception text.
    /// The class does not implement IMessageProvider.
    /// </summary>
    public class SystemExitModel
    {
        /// <summary>
        /// 退出码
        /// </summary>
        [PyProperty("code")]
        public string Code { get; set; }

        /// <summary>
        /// 退出错误描述
        /// </summary>
        [PyProperty("exception")]
        public string Exception { get; set; }

    }
}
