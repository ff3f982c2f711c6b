/*
 * Starts and stops one backtest job in a Python engine manager that every runner in the process
 * shares. StartBacktest writes the strategy source to a temporary .py file, builds a nested config
 * dict from StrategyInfo, and submits it as a job, keeping the returned id for StopBacktest. The
 * manager is created on first use with a one-process pool whose callback is a message service
 * built around that first runner's context. Later runners reuse it unchanged. All Python work runs
 * under the GIL on a thread-pool thread.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading.Tasks;
using Python.Runtime;
using QUABERIX.Core;
using System.Text;
using QUABERIX.Core.Python;
using System.Dynamic;

namespace QUABERIX.Engine.BackTesting.IQEngine
{
    public class IQERunner
    {
        private IQEContext _context;
        /// <summary>
        /// Static, so it is created once and reused by every runner across contexts.
        /// </summary>
        private static dynamic _iqem;
        private string _taskId;
        public string FilePath { get; private set; }

        public IQERunner(IQEContext context)
        {
            this._context = context;

        }

        /// <summary>
        /// Waits for the task, so an exception thrown inside it reaches the caller and the job id
        /// is stored before this returns.
        /// </summary>
        public void StartBacktest(StrategyInfo strategyInfo)
        {
            Task.Run(() =>
            {
                // The script is written beside the empty temp file from GetTempFileName, with
                // ".py" appended; the empty file is then deleted.
                string tempFile = Path.GetTempFileName();
                // IQEContext reads this to delete the script on the next run and to report it when
                // the debugger listens.
                this.FilePath = tempFile + ".py";
                File.WriteAllText(this.FilePath, strategyInfo.StrategyContent, Encoding.UTF8);
                File.Delete(tempFile);
                // Python objects may only be touched while the GIL is held; the using block
                // releases it even if a call throws.
                using (Py.GIL())
                {
                    if (_iqem == null)
                    {
                        dynamic quaberix_util = Py.Import("quaberix_util");
                        dynamic messageService = quaberix_util.MessageService.QuaberixMessageService(this._context);
                        dynamic iqem = Py.Import("IQEngine.core.manager");
                        _iqem = iqem.IQERunningManager();
                        // One worker process; engine messages come back through message_callback.
                        _iqem.pool(Py.kw("proc_count", 1), Py.kw("call_back_func", messageService.message_callback));
                    }
                    PyDict configDict = new PyDict();
                    configDict["strategy"] = new PyDict();
                    configDict["strategy"]["safe"] = PyObject.None;
                    configDict["strategy"]["run_type"] = new PyString("BACKTEST");
                    configDict["strategy"]["start_date"] = new PyString(strategyInfo.StartDate.ToString("yyyy-MM-dd"));
                    configDict["strategy"]["end_date"] = new PyString(strategyInfo.EndDate.ToString("yyyy-MM-dd"));
                    // Any frequency value other than these three leaves frequency out of the
                    // config.
                    if (strategyInfo.Frequency == "daily")
                    {
                        configDict["strategy"]["frequency"] = new PyString("1d");
                    }
                    else if (strategyInfo.Frequency == "minute")
                    {
                        configDict["strategy"]["frequency"] = new PyString("1m");
                    }
                    else if (strategyInfo.Frequency == "tick")
                    {
                        configDict["strategy"]["frequency"] = new PyString("tick");
                        // Only tick runs set matching_type; daily and minute runs leave it out.
                        configDict["strategy"]["matching_type"] = new PyString("OPEN");
                    }
                    configDict["strategy"]["accounts"] = new PyDict();
                    // Both accounts get the same starting balance; for example, 1000000 funds
                    // stock and future with 1000000 each.
                    configDict["strategy"]["accounts"]["stock"] = new PyInt(strategyInfo.StartBalance);
                    configDict["strategy"]["accounts"]["future"] = new PyInt(strategyInfo.StartBalance);
                    configDict["strategy"]["path"] = new PyString(this.FilePath);
                    configDict["system"] = new PyDict();
                    // Market data is read from the test data inside the installed IQEngine package
                    // under PythonHome.
                    configDict["system"]["data_path"] = new PyString(Path.Combine(PythonEngine.PythonHome, "Lib\\site-packages\\IQEngine\\tests\\testdatas\\testdata"));
                    configDict["plugins"] = new PyDict();
                    configDict["other"] = new PyDict();
                    configDict["other"]["enable_profiler"] = strategyInfo.EnableProfiler.ToPython();
                    configDict["other"]["enable_debug"] = strategyInfo.EnableDebug.ToPython();
                    // The job id comes back as a Python object and is kept as its string form.
                    this._taskId = _iqem.add_job(Py.kw("config", configDict)).ToString();
                }
            }).GetAwaiter().GetResult();
        }

        public async void StopBacktest()
        {
            // Because the method is async void, the caller gets control back at this await, before
            // stop_task runs.
            await Task.Run(() =>
            {
                using (Py.GIL())
                {
                    if (_iqem != null)
                    {
                        // _taskId is stored before StartBacktest returns; it is null only when
                        // the start failed before add_job.
                        _iqem.stop_task(_taskId);
                    }
                }
            });
        }
    }
}
