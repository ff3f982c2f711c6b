/*
 * Drives the shared back-test engine through IQEngineFixture. It checks full runs of the default
 * strategy and a buy/sell script, a stop during a run, the Python-side account query, default
 * strategy creation, strategy persistence, the profiler and debug flags, and a script that raises.
 * All tests use the same engine, so each one has to leave it not running.
 */
using System;
using System.IO;
using System.Linq;
using Python.Runtime;
using QUABERIX.Core;
using QUABERIX.Engine.BackTesting.Common;
using QUABERIX.Engine.BackTesting.IQEngine;
using Xunit;

namespace Backend.Tests.IQEngine
{
    [Collection("IQEngine")]
    public class IQEngineTests
    {
        private readonly IQEngineFixture _fixture;

        public IQEngineTests(IQEngineFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// Buys 2000 when nothing is held and sells 2000 otherwise, so each bar after the first
        /// trades once and the trades alternate; each sell also logs one "sold at" line.
        /// </summary>
        private const string BuySell = @"from IQEngine.api import *

def initialize(context):
    context.s1 = '600000.XSHG'

def handle_data(context, bar_dict):
    if len(context.portfolio.positions) == 0 or context.portfolio.positions[context.s1].amount == 0:
        order(context.s1, 2000, 'BUY')
    else:
        order(context.s1, 2000, 'SELL')
        logger.info('sold at %s' % bar_dict[context.s1].close)
";

        [Fact]
        public void StartBacktest_DefaultAndBuySellStrategies_ReportEachDayAndTheResult()
        {
            var strategy = _fixture.Engine.CreateDefaultStrategy();
            bool secondStart = true;
            // afterStart runs right after the first start succeeds, so this second start hits a
            // running engine and must return false.
            var (messages, result) = _fixture.Run(strategy, afterStart: () => secondStart = _fixture.Engine.StartBacktest(_fixture.Engine.CreateDefaultStrategy()));
            Assert.False(secondStart);
            var days = messages.OfType<DetailMessage>().Where(m => m.Detail.Positions != null).ToList();
            // Only messages whose Detail has Positions count as daily reports; the default range
            // yields 244 of them, starting on 3 January 2017.
            Assert.Equal(244, days.Count);
            Assert.Equal(new DateTime(2017, 1, 3), days[0].Detail.DateTime);
            Assert.Equal(244, result.Details.Count);
            Assert.Same(strategy, result.StrategyInfo);
            Assert.True(result.CostTime > 0);
            Assert.False(_fixture.Engine.IsRunning);
            var last = result.Details.Last();
            // Buys 1000 a day until the cash runs out; later orders are rejected.
            int bought = result.Details.Count(d => d.Transactions.Length == 1);
            // The bounds only require that the cash ran out somewhere between 50 and 200 bought
            // days.
            Assert.InRange(bought, 50, 200);
            // Each accepted buy adds 1000 shares, so 120 bought days must show a holding of
            // 120000.
            Assert.Equal(1000L * bought, last.Positions.Single(p => p.StockCode == "000001.XSHE").HoldAmount);
            Assert.Contains(messages.OfType<LogMessage>(), m => m.Message.StartsWith("WARNING order BUY 1000 000001.XSHE rejected: not enough cash"));
            Assert.NotEqual(0, last.Returns);
            Assert.Contains(messages.OfType<LogMessage>(), m => m.Message.StartsWith("INFO 策略执行结束"));

            (messages, result) = _fixture.Run(_fixture.Strategy(BuySell, 1));
            var trades = result.Details.SelectMany(d => d.Transactions).ToList();
            // One trade per detail shows that the script traded on every bar.
            Assert.Equal(result.Details.Count, trades.Count);
            var sell = trades.First(t => t.BusinessDirection == "SELL");
            Assert.Equal(2000, sell.BusinessAmount);
            // A sell pays a tax, and its commission is at least 5.
            Assert.True(sell.TaxCost > 0 && sell.Commission >= 5);
            // Each sell wrote exactly one "sold at" log line.
            Assert.Equal(trades.Count(t => t.BusinessDirection == "SELL"), messages.OfType<LogMessage>().Count(m => m.Message.StartsWith("INFO sold at")));
            Assert.NotEqual(0, messages.OfType<DetailMessage>().Last().Detail.BenchmarkPeriodReturn);

            // A start the engine cannot take is refused, and the engine can start again.
            var wrongBalance = _fixture.Engine.CreateDefaultStrategy();
            // This balance differs from the default "1000000" only in its decimal form, yet the
            // engine refuses to start and stays idle.
            wrongBalance.StartBalance = "1000000.00";
            Assert.False(_fixture.Engine.StartBacktest(wrongBalance));
            Assert.False(_fixture.Engine.IsRunning);
        }

        [Fact]
        public void StopBacktest_DuringARun_EndsItAndTheResultStillArrives()
        {
            // handle_data sleeps 50 ms per bar, which keeps the run going long enough for a stop
            // issued after the first batch to land while bars are still left.
            var strategy = _fixture.Strategy("import time\nfrom IQEngine.api import *\n\ndef initialize(context):\n    pass\n\ndef handle_data(context, bar_dict):\n    time.sleep(0.05)\n");
            bool secondStart = true;
            var (messages, result) = _fixture.Run(strategy, () =>
            {
                // The second start is refused because the first run is still going; the stop then
                // ends that run.
                secondStart = _fixture.Engine.StartBacktest(strategy);
                _fixture.Engine.StopBacktest();
            });
            Assert.False(secondStart);
            // At least one bar was reported and the stop came before 200 bars.
            Assert.InRange(result.Details.Count, 1, 200);
            Assert.Contains(messages.OfType<LogMessage>(), m => m.Message == "INFO strategy stopped");
        }

        /// <summary>
        /// Returns a fixed portfolio with one "stock" account holding 5000 cash and 1000 shares of
        /// one code; submitted orders are ignored.
        /// </summary>
        private class OneAccountHandler : BaseTradeHandler
        {
            public override Portfolio GetPortfolio() => new Portfolio { Accounts = { new Account { AccountName = "stock", TotalCash = 5000, Positions = { new StockPosition { Symbol = "000001.XSHE", Amount = 1000 } } } } };

            public override void SubmitOrder(Order order) { }
        }

        [Fact]
        public void TradeWrapper_AccountQueryFromPython_GivesTheAccountsAndPositions()
        {
            var wrapper = new TradeWrapper();
            wrapper.SetTradeHandler(new OneAccountHandler());
            using (Py.GIL())
            {
                // Calling through ToPython uses the Python view of the wrapper, as a strategy
                // would, and passes Python None as the argument.
                dynamic portfolio = ((dynamic)wrapper.ToPython()).OnAccountQuery(PyObject.None);
                // The result is indexed by account name, then by field name; positions are keyed
                // by the stock code.
                Assert.Equal(5000.0, ((PyObject)portfolio["stock"]["total_cash"]).As<double>());
                Assert.Equal(1000.0, ((PyObject)portfolio["stock"]["positions"]["000001.XSHE"]["amount"]).As<double>());
            }
        }

        [Fact]
        public void CreateDefaultStrategy_GivesANewIqeStrategy()
        {
            var first = _fixture.Engine.CreateDefaultStrategy();
            var second = _fixture.Engine.CreateDefaultStrategy();
            Assert.Equal("IQE", first.StrategyEngine);
            Assert.NotEqual(first.StrategyId, second.StrategyId);
            // The default script buys 1000 per order, matching the holdings checked in the first
            // test.
            Assert.Contains("order(context.s1, 1000, 'BUY')", first.StrategyContent);
            Assert.Equal("1000000", first.StartBalance);
        }

        [Fact]
        public void StrategyManager_SavesUpdatesListsAndDeletes_InItsFile()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            BacktestPersistService.Instance.FilePath = file;
            try
            {
                var manager = new IQEStrategyManager();
                var strategy = _fixture.Engine.CreateDefaultStrategy();
                // A null id makes Save assign a new one and return it.
                strategy.StrategyId = null;
                string id = manager.Save(strategy);
                Assert.False(string.IsNullOrEmpty(id));
                // An entry for another engine goes into the same file; the later checks show that
                // the file keeps it but the IQE manager leaves it out of its list.
                manager.Save(new StrategyInfo { StrategyEngine = "OTHER", StrategyContent = "x" });
                strategy.StrategyContent = "# changed";
                manager.Update(strategy);

                // A fresh service on the same file proves that Update was written to disk, not
                // only kept in memory.
                var restarted = new BacktestPersistService { FilePath = file };
                Assert.Equal("# changed", restarted.GetStrategy(id).StrategyInfo.StrategyContent);
                // Two entries: the IQE strategy and the "OTHER" one.
                Assert.Equal(2, restarted.GetStrategies().Count());
                Assert.Equal(id, manager.GetStrategies().Single().StrategyId);
                manager.Delete(id);
                Assert.Null(manager.GetStrategy(id));
                Assert.Empty(manager.GetStrategies());
            }
            finally
            {
                // The temporary file is removed even when an assertion fails.
                File.Delete(file);
            }
        }

        [Fact]
        public void ProfilerAndDebugFlags_TheirMessagesArrive()
        {
            // One month of the default script keeps the run short.
            var strategy = _fixture.Strategy(_fixture.Engine.CreateDefaultStrategy().StrategyContent, 1);
            strategy.EnableProfiler = true;
            strategy.EnableDebug = true;
            var (messages, result) = _fixture.Run(strategy);
            // The profiler sends a single message whose text names handle_data.
            Assert.Contains("handle_data", messages.OfType<ProfilerMessage>().Single().ProfilerResult);
            var debug = messages.OfType<DebugMessage>().Single();
            Assert.Equal(DebugStatus.Bind, debug.Status);
            // The debug file holds exactly the script text that was run.
            Assert.Equal(_fixture.Engine.CreateDefaultStrategy().StrategyContent, File.ReadAllText(debug.FilePath));
        }

        [Fact]
        public void StrategyWithAnError_ItsLogAndExitMessagesArrive()
        {
            // The script has no import; every bar divides by zero.
            var strategy = _fixture.Strategy("def initialize(context):\n    pass\n\ndef handle_data(context, bar_dict):\n    1 / 0\n", 1);
            var (messages, result) = _fixture.Run(strategy);
            var logs = messages.OfType<LogMessage>().Select(m => m.Message).ToList();
            Assert.Contains(logs, m => m.StartsWith("ERROR Traceback") && m.Contains("handle_data"));
            Assert.Contains("ERROR 策略执行异常 : ZeroDivisionError: division by zero", logs);
            // The error leaves the result with no daily details.
            Assert.Empty(result.Details);
        }
    }
}
