/*
 * Sets up one embedded Python runtime and one IQEStrategyEngine, shared by every test class in the
 * "IQEngine" collection, and gives those tests a blocking way to run a back test. The constructor
 * picks the Python library, initializes it and finds the stubs/IQEngine folder by walking up from
 * the output directory. It adds both folders to sys.path under the GIL, then releases the GIL so
 * engine threads can take it. Run subscribes to the engine's two events, starts the back test and
 * waits on them. Strategy clones the default strategy with new script text and a shorter date
 * range.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Python.Runtime;
using QUABERIX.Core;
using QUABERIX.Engine.BackTesting.IQEngine;
using Xunit;

namespace Backend.Tests.IQEngine
{
    /// <summary>
    /// The host's part, once per process: loads Debian's libpython3.11 (or PYTHONNET_PYDLL), puts
    /// quaberix_util (test output) and the IQEngine stand-in on the path and creates one engine.
    /// </summary>
    public class IQEngineFixture : IDisposable
    {
        public IQEStrategyEngine Engine { get; }

        public IQEngineFixture()
        {
            // The environment variable wins over the Debian library name; pythonnet needs
            // PythonDLL set before Initialize is called.
            Runtime.PythonDLL = Environment.GetEnvironmentVariable("PYTHONNET_PYDLL") ?? "libpython3.11.so.1.0";
            PythonEngine.Initialize();
            string root = AppContext.BaseDirectory;
            // Climbs one directory per pass; TrimEnd drops a trailing slash so GetDirectoryName
            // returns the parent and not the same folder again.
            while (!Directory.Exists(Path.Combine(root, "stubs", "IQEngine")))
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            using (Py.GIL())
            {
                dynamic sys = Py.Import("sys");
                sys.path.append(AppContext.BaseDirectory);
                sys.path.append(Path.Combine(root, "stubs", "IQEngine"));
            }
            // Initialize leaves this thread holding the GIL; releasing it here lets the engine's
            // own threads acquire it, otherwise every back test would block.
            PythonEngine.BeginAllowThreads();
            Engine = new IQEStrategyEngine();
        }

        /// <summary>
        /// Starts a back test and collects every message until its result arrives; between, runs
        /// afterStart at once and whileRunning after the first batch.
        /// </summary>
        public (List<IMessage> Messages, ResultMessage Result) Run(StrategyInfo strategy, Action whileRunning = null, Action afterStart = null)
        {
            var messages = new List<IMessage>();
            var firstBatch = new ManualResetEventSlim();
            var done = new ManualResetEventSlim();
            ResultMessage result = null;
            // Batches can arrive on an engine thread, so the list is locked; firstBatch is set on
            // every batch, but only the first Set matters to Run.
            EventHandler<List<IMessage>> onMessages = (s, e) => { lock (messages) messages.AddRange(e); firstBatch.Set(); };
            EventHandler<ResultMessage> onResult = (s, e) => { result = e; done.Set(); };
            Engine.MessageEvent += onMessages;
            Engine.ResultEvent += onResult;
            try
            {
                Assert.True(Engine.StartBacktest(strategy));
                afterStart?.Invoke();
                if (whileRunning != null)
                {
                    // whileRunning waits for the first batch so that it acts on a run that is
                    // already producing messages.
                    Assert.True(firstBatch.Wait(TimeSpan.FromSeconds(60)));
                    whileRunning();
                }
                Assert.True(done.Wait(TimeSpan.FromSeconds(90)), "no result");
                return (messages, result);
            }
            finally
            {
                // Removing the handlers in finally keeps them from piling up on the shared engine
                // from one test to the next, even when an assertion fails.
                Engine.MessageEvent -= onMessages;
                Engine.ResultEvent -= onResult;
            }
        }

        public StrategyInfo Strategy(string content, int months = 12)
        {
            var strategy = Engine.CreateDefaultStrategy();
            strategy.StrategyContent = content;
            // The end is the start plus the given months minus one day; with months 1 and a start
            // on the 1st, the run ends on that month's last day.
            strategy.EndDate = strategy.StartDate.AddMonths(months).AddDays(-1);
            return strategy;
        }

        public void Dispose()
        {
            Engine.Context.Dispose();
        }
    }

    [CollectionDefinition("IQEngine")]
    public class IQEngineCollection : ICollectionFixture<IQEngineFixture>
    {
    }
}
