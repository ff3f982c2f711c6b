/*
 * Stores IQE strategies through the shared BacktestPersistService instance. GetStrategies keeps
 * only records whose StrategyEngine is "IQE". GetStrategy returns null when no revision exists for
 * the id.
 */
using QUABERIX.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUABERIX.Engine.BackTesting.IQEngine
{
    public class IQEStrategyManager : DefaultStrategyManager
    {
        public override void Delete(string strategyId)
        {
            BacktestPersistService.Instance.DeleteStrategy(strategyId);
        }

        public override IEnumerable<StrategyInfo> GetStrategies()
        {
            return BacktestPersistService.Instance.GetStrategies()
                .Where(e => e.StrategyInfo.StrategyEngine == "IQE")
                .Select(e => e.StrategyInfo);
        }

        public override StrategyInfo GetStrategy(string strategyId)
        {
            var revision = BacktestPersistService.Instance.GetStrategy(strategyId);
            return revision?.StrategyInfo;
        }

        public override string Save(StrategyInfo strategy)
        {
            // A null or empty id gets a new GUID before saving. The id is returned so the caller
            // learns any id assigned here.
            if (String.IsNullOrEmpty(strategy.StrategyId))
                strategy.StrategyId = Guid.NewGuid().ToString();
            BacktestPersistService.Instance.AddStrategy(strategy);
            return strategy.StrategyId;
        }

        public override void Update(StrategyInfo strategy)
        {
            BacktestPersistService.Instance.UpdateStrategy(strategy);
        }
    }
}
