/*
 * DefaultStrategyManager is the store contract an engine implements, while BacktestPersistService
 * keeps the strategies of all engines as one JSON list of StrategyRevision in a file. Every change
 * reads the whole file, edits the list and writes it back inside one lock, and every read loads
 * the file again, so nothing is cached in memory. The lock belongs to the instance, so calls are
 * serialized only when they go through the same object, such as Instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace QUABERIX.Core
{
    /// <summary>
    /// Stores the strategies of an engine.
    /// </summary>
    public abstract class DefaultStrategyManager
    {
        public abstract string Save(StrategyInfo strategy);

        public abstract void Update(StrategyInfo strategy);

        public abstract void Delete(string strategyId);

        public abstract StrategyInfo GetStrategy(string strategyId);

        public abstract IEnumerable<StrategyInfo> GetStrategies();
    }

    /// <summary>
    /// The stored state of a strategy.
    /// </summary>
    public class StrategyRevision
    {
        public StrategyInfo StrategyInfo { get; set; }
    }

    /// <summary>
    /// The strategy store of all engines, kept in a JSON file so strategies survive a restart.
    /// </summary>
    public class BacktestPersistService
    {
        public static BacktestPersistService Instance { get; } = new BacktestPersistService();

        private readonly object _lock = new object();

        /// <summary>
        /// The store's file; by default in the user's local application data.
        /// </summary>
        public string FilePath { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QUABERIX", "strategies.json");

        /// <summary>
        /// There is no check for an existing StrategyId, so a second add keeps both entries, and
        /// GetStrategy then returns the first.
        /// </summary>
        public void AddStrategy(StrategyInfo strategy)
        {
            Change(list => list.Add(new StrategyRevision { StrategyInfo = strategy }));
        }

        public void UpdateStrategy(StrategyInfo strategy)
        {
            Change(list =>
            {
                int index = list.FindIndex(e => e.StrategyInfo.StrategyId == strategy.StrategyId);
                // An unknown id leaves the list as it was, though the file is still rewritten.
                if (index >= 0)
                    list[index] = new StrategyRevision { StrategyInfo = strategy };
            });
        }

        public void DeleteStrategy(string strategyId)
        {
            // Removes every revision with this id, including duplicates left by AddStrategy.
            Change(list => list.RemoveAll(e => e.StrategyInfo.StrategyId == strategyId));
        }

        public IEnumerable<StrategyRevision> GetStrategies()
        {
            lock (_lock)
                return Load();
        }

        public StrategyRevision GetStrategy(string strategyId)
        {
            return GetStrategies().FirstOrDefault(e => e.StrategyInfo.StrategyId == strategyId);
        }

        private List<StrategyRevision> Load()
        {
            if (!File.Exists(FilePath))
                return new List<StrategyRevision>();
            return JsonSerializer.Deserialize<List<StrategyRevision>>(File.ReadAllText(FilePath));
        }

        private void Change(Action<List<StrategyRevision>> change)
        {
            lock (_lock)
            {
                var list = Load();
                change(list);
                // GetFullPath gives a bare file name such as "strategies.json" a folder part;
                // without it GetDirectoryName would return an empty string, which CreateDirectory
                // rejects.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
                File.WriteAllText(FilePath, JsonSerializer.Serialize(list));
            }
        }
    }
}
