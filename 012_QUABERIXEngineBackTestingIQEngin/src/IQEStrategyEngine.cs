/*
 * Backtest engine named IQEngine that hands the run to an IQEContext and relays what the context
 * reports. The constructor subscribes to the context's MessageEvent, so every batch goes through
 * Context_MessageEvent. That handler forwards the batch, then a successful debug message, then the
 * result stamped with the strategy saved by StartBacktest. StartTrade returns false, so live
 * trading is not supported.
 */
using QUABERIX.Core;
using QUABERIX.Core.Python;
using Python.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUABERIX.Engine.BackTesting.IQEngine
{
    public class IQEStrategyEngine : BaseStrategyEngine
    {
        /// <summary>
        /// Strategy of the last accepted StartBacktest; it is attached to each result that arrives
        /// afterwards.
        /// </summary>
        private StrategyInfo _strategy;
        public IQEContext Context { get; private set; }

        public override string Name
        {
            get
            {
                return "IQEngine";
            }
        }

        public IQEStrategyEngine()
        {
            Context = new IQEContext();
            Context.MessageEvent += Context_MessageEvent;
        }

        /// <summary>
        /// Listeners get the full batch first. After that, only the first DebugMessage with Success
        /// status raises the debug event, and only the first ResultMessage in the batch becomes
        /// Result.
        /// </summary>
        private void Context_MessageEvent(object sender, List<IMessage> e)
        {
            OnMessageEvent(e);
            var dbgmessage = e.OfType<DebugMessage>().FirstOrDefault(@as => @as.Status == DebugStatus.Success);
            if (dbgmessage != null)
                OnDebugEvent(dbgmessage);

            var resultMessage = e.OfType<ResultMessage>().FirstOrDefault();
            if (resultMessage != null)
            {
                // The result is stamped with the strategy of the accepted StartBacktest and the
                // local receive time before listeners see it.
                base.Result = resultMessage;
                base.Result.StrategyInfo = _strategy;
                base.Result.Time = DateTime.Now;
                OnResultEvent(Result);
            }
        }

        /// <summary>
        /// Starter Python strategy that orders 1000 shares of one stock on each handle_data call.
        /// It runs over 2017 with a starting balance of "1000000" and a fresh GUID as id.
        /// StrategyEngine "IQE" is the value IQEStrategyManager filters on.
        /// </summary>
        public override StrategyInfo CreateDefaultStrategy()
        {
            const string DEFAULT_FILE = @"# -*- coding: utf-8 -*-
from IQEngine.api import *

def initialize(context):
    # 在context中保存全局变量
    context.s1 = ""000001.XSHE""

# 你选择的证券的数据更新将会触发此段逻辑，例如日或分钟历史数据切片或者是实时数据切片更新
def handle_data(context, bar_dict):
    # 开始编写你的主要的算法逻辑

    # bar_dict[order_book_id] 可以拿到某个证券的bar信息
    # context.portfolio 可以拿到现在的投资组合信息

    # 使用order(id_or_ins, amount)方法进行落单

    # TODO: 开始编写你的算法吧！
    order(context.s1, 1000, 'BUY')
";
            return new StrategyInfo()
            {
                StrategyEngine = "IQE",
                StrategyContent = DEFAULT_FILE,
                StrategyId = Guid.NewGuid().ToString(),
                StartDate = new DateTime(2017, 1, 1),
                EndDate = new DateTime(2017, 12, 31),
                StartBalance = "1000000",
            };
        }

        public override void Initialize()
        {

        }

        /// <summary>
        /// Refuses to start while IsRunning is set. The flag is raised before the context call and
        /// lowered only if that call throws; any exception becomes a false return.
        /// </summary>
        public override bool StartBacktest(StrategyInfo strategy)
        {
            if (IsRunning)
                return false;

            _strategy = strategy;
            IsRunning = true;
            try
            {
                Context.StartBacktest(strategy);
            }
            catch
            {
                IsRunning = false;
                return false;
            }

            return true;
        }

        public override void StopBacktest()
        {
            Context.StopBacktest();
        }

        public override bool StartTrade(StrategyInfo strategy)
        {
            return false;
        }
    }
}
