using System;
using System.Collections.Generic;

namespace QUABERIX.Core
{
    /// <summary>
    /// A back test engine the client loads: it runs strategies and reports their messages, debugger
    /// state and result through events.
    /// </summary>
    public abstract class BaseStrategyEngine
    {
        public event EventHandler<List<IMessage>> MessageEvent;
        public event EventHandler<DebugMessage> DebugEvent;
        public event EventHandler<ResultMessage> ResultEvent;

        public abstract string Name { get; }

        /// <summary>
        /// The result of the last back test that ended.
        /// </summary>
        public ResultMessage Result { get; protected set; }

        /// <summary>
        /// True from an accepted start of a back test until its result.
        /// </summary>
        public bool IsRunning { get; protected set; }

        public abstract StrategyInfo CreateDefaultStrategy();

        public abstract void Initialize();

        public abstract bool StartBacktest(StrategyInfo strategy);

        public abstract void StopBacktest();

        public abstract bool StartTrade(StrategyInfo strategy);

        protected virtual void OnMessageEvent(List<IMessage> messages)
        {
            MessageEvent?.Invoke(this, messages);
        }

        protected virtual void OnDebugEvent(DebugMessage message)
        {
            DebugEvent?.Invoke(this, message);
        }

        protected virtual void OnResultEvent(ResultMessage result)
        {
            IsRunning = false;
            ResultEvent?.Invoke(this, result);
        }
    }
}
