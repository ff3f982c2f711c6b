using System;
using System.IO;
using System.Linq;
using System.Threading;
using Python.Runtime;
using QUABERIX.Core;
using QUABERIX.Engine.BackTesting.IQEngine;

// The host's part: loads Python, puts quaberix_util and the IQEngine package on the path, creates the
// engine and back tests the strategy file given as argument, printing the daily figures and the result.
// Usage: Backtest <strategy.py> [IQEngine package folder, default stubs/IQEngine]
// PYTHONNET_PYDLL names the Python library (default: Debian's libpython3.11.so.1.0).
class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.WriteLine("usage: Backtest <strategy.py> [IQEngine package folder]");
            return 2;
        }
        Runtime.PythonDLL = Environment.GetEnvironmentVariable("PYTHONNET_PYDLL") ?? "libpython3.11.so.1.0";
        PythonEngine.Initialize();
        using (Py.GIL())
        {
            dynamic sys = Py.Import("sys");
            sys.path.append(AppContext.BaseDirectory);
            sys.path.append(Path.GetFullPath(args.Length > 1 ? args[1] : Path.Combine("stubs", "IQEngine")));
        }
        PythonEngine.BeginAllowThreads();

        var engine = new IQEStrategyEngine();
        var done = new ManualResetEventSlim();
        engine.MessageEvent += (s, messages) =>
        {
            foreach (var message in messages)
            {
                if (message is LogMessage log)
                    Console.WriteLine($"{log.Time:HH:mm:ss} {log.Message}");
                else if (message is DetailMessage detail && detail.Detail.Positions != null)
                    Console.WriteLine($"{detail.Detail.DateTime:yyyy-MM-dd} return {detail.Detail.AlgorithmPeriodReturn:P2} benchmark {detail.Detail.BenchmarkPeriodReturn:P2} pnl {detail.Detail.Pnl:F2} trades {detail.Detail.Transactions.Length}");
            }
        };
        engine.ResultEvent += (s, result) =>
        {
            var last = result.Details.LastOrDefault();
            Console.WriteLine($"result: {result.Details.Count} days, cost {result.CostTime:F2} s" + (last == null ? "" :
                $", return {last.Returns:P2}, alpha {last.Alpha:F4}, beta {last.Beta:F4}, sharpe {last.Sharpe:F4}, max drawdown {last.MaxDrawdown:P2}"));
            done.Set();
        };
        var strategy = engine.CreateDefaultStrategy();
        strategy.StrategyContent = File.ReadAllText(args[0]);
        if (!engine.StartBacktest(strategy))
            return 1;
        return done.Wait(TimeSpan.FromMinutes(5)) ? 0 : 1;
    }
}
