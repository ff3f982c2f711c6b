/*
 * Connects a Python backtest engine to .NET listeners. PushMessage turns batches of Python dicts
 * into IMessage objects and queues them. A one-shot timer, re-armed after each run, drains the
 * queue about once a second and raises MessageEvent with each batch. StartBacktest resets the
 * shared ResultMessage and start time and starts a new IQERunner, so it must run before
 * daily-statistics, exit or debugger items arrive, since those read _result and _runner. The
 * result collects daily details and is queued whole when the engine reports its exit.
 */
using QUABERIX.Core;
using QUABERIX.Core.Python;
using Python.Runtime;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace QUABERIX.Engine.BackTesting.IQEngine
{
    public class IQEContext : IDisposable
    {
        /// <summary>
        /// Filled by PushMessage and drained by the timer callback, which can run on different
        /// threads.
        /// </summary>
        private ConcurrentQueue<IMessage> _messages;
        private Timer _timer;
        /// <summary>
        /// Built fresh by each StartBacktest; it gathers every daily detail and is itself queued on
        /// SYSTEM_EXIT.
        /// </summary>
        private ResultMessage _result;
        private IQERunner _runner;
        private DateTime _startTime;


        public TradeWrapper TradeWrapper { get; set; }


        public event EventHandler<List<IMessage>> MessageEvent;

        public IQEContext()
        {
            _messages = new ConcurrentQueue<IMessage>();
            // Due in one second with period -1, so it fires once; the callback re-arms it, so
            // callbacks never overlap even when a handler runs long.
            this._timer = new Timer(MessageConsumerCallback, null, 1000, -1);
            this.TradeWrapper = new TradeWrapper();
        }

        public void PushMessage(PyObject message)
        {
            IMessage msg = null;

            using (Py.GIL())
            {
                foreach (PyObject item in new PyIterable(message))
                {
                    try
                    {
                        // Reset for each item so that a failed or unhandled item never re-queues
                        // the previous item's message.
                        msg = null;
                        Python.Runtime.PyDict msgObj = new PyDict(item);
                        string title = msgObj.GetItem("title").ToString();
                        // The timestamp must match this pattern with six fractional digits, or the
                        // item is dropped by the empty catch below.
                        DateTime datetime = msgObj.GetItem("datetime").ToDateTime("yyyy-MM-dd HH:mm:ss.ffffff");
                        string instanceName = msgObj.GetItem("instance_name").ToString();
                        PyDict data = new PyDict(msgObj.GetItem("data")).ToDict();
                        switch (title)
                        {
                            case "USER_LOG":
                            case "STRATEGY_LOG":
                                LogModel vm = (LogModel)data.Deserialize(typeof(LogModel));
                                msg = vm.GetMessage();
                                msg.Time = datetime;
                                break;
                            case "RISK_CALCULATION":
                                RiskCalculationModel rc = (RiskCalculationModel)data.Deserialize(typeof(RiskCalculationModel));
                                msg = rc.GetMessage();
                                msg.Time = datetime;
                                break;
                            case "DAILY_STATISTICS":
                                DailyStatisticModel ds = (DailyStatisticModel)data.Deserialize(typeof(DailyStatisticModel));
                                msg = ds.GetMessage();
                                // Daily rows keep only the date, and the detail is also appended
                                // to _result, so the final result carries every day in arrival
                                // order.
                                msg.Time = datetime.Date;
                                _result.Details.Add((msg as DetailMessage).Detail);
                                break;
                            case "TOTAL_STATISTICS":
                                break;
                            case "SYSTEM_EXIT":
                                _result.Time = datetime;
                                // Seconds since StartBacktest; for example, a start at 10:00:00
                                // and an exit at 10:00:12.5 give 12.5.
                                _result.CostTime = (_result.Time - this._startTime).TotalSeconds;
                                SystemExitModel se = (SystemExitModel)data.Deserialize(typeof(SystemExitModel));
                                // A Python None arrives as the string "None", so it counts as no
                                // exception.
                                if (!string.IsNullOrEmpty(se.Exception) && se.Exception != "None")
                                {
                                    _messages.Enqueue(new LogMessage(_result.Time, $"ERROR 策略执行异常 : {se.Exception}"));
                                }
                                _messages.Enqueue(new LogMessage(_result.Time, $"INFO 策略执行结束, 结束时间 : {_result.Time.ToString("yyyy-MM-dd HH:mm:ss")}, 耗时 : {_result.CostTime}秒"));
                                // The log lines above are queued before the result, so listeners
                                // see them first.
                                msg = _result;
                                break;
                            case "PROFILER_RESULT":
                                string profilerResult = data.GetItem("profiler_result").ToString();
                                msg = new ProfilerMessage(datetime, profilerResult);
                                break;
                            case "DEBUGGER_LISTENING":
                                // Points at the script file that the current runner wrote.
                                msg = new DebugMessage(DebugStatus.Bind, _runner.FilePath);
                                break;
                        }
                        if (msg != null)
                        {
                            _messages.Enqueue(msg);
                        }
                    }
                    catch
                    {

                    }
                }
            }
        }

        private List<IMessage> GetMessages()
        {
            List<IMessage> messages = new List<IMessage>();
            IMessage message = null;
            // Takes everything queued at this moment; items pushed during the loop may join this
            // batch or the next.
            while (_messages.TryDequeue(out message))
            {
                messages.Add(message);
            }
            return messages;
        }

        private void MessageConsumerCallback(object o)
        {
            List<IMessage> msgs = GetMessages();
            if (msgs != null && msgs.Count > 0)
            {
                this.OnMessageEvent(msgs);
            }
            this._timer.Change(1000, -1);
        }

        protected virtual void OnMessageEvent(List<IMessage> messages)
        {
            // Handlers run on the timer's thread-pool thread.
            MessageEvent?.Invoke(this, messages);
        }

        public void StartBacktest(StrategyInfo strategyInfo)
        {
            this._startTime = DateTime.Now;
            this._result = new ResultMessage()
            {
                StrategyInfo = strategyInfo,
                Details = new List<StrategyDetailInfo>()
            };
            // The previous run has ended, so its script is deleted.
            if (_runner?.FilePath != null)
                File.Delete(_runner.FilePath);
            _runner = new IQERunner(this);
            _runner.StartBacktest(strategyInfo);
        }

        public void StopBacktest()
        {
            // Requires a prior StartBacktest, since _runner is null until then.
            _runner.StopBacktest();
        }

        public void Dispose()
        {
            // Stops further delivery; messages still in the queue are not raised.
            this._timer.Dispose();
        }
    }
}
