using System;
using System.Collections.Generic;

namespace SolreTec.GameStats
{
    /// <summary>
    /// A bot's statistics: named counters, and timed states whose "CurrentState" entry holds the
    /// current state and when it began.
    /// </summary>
    public class Statistics
    {
        public const string CurrentState = "CurrentState";

        public Dictionary<string, long> Stats { get; } = new Dictionary<string, long>();

        public Dictionary<string, TimedStat> TimedStats { get; } = new Dictionary<string, TimedStat>();

        public void Add(string key, long value = 1)
        {
            Stats[key] = Stats.GetValueOrDefault(key) + value;
        }

        public void Set(string key, long value)
        {
            Stats[key] = value;
        }

        public void SetMax(string key, long value)
        {
            Stats[key] = Math.Max(Stats.GetValueOrDefault(key), value);
        }

        /// <summary>Makes name the current state; the same state again keeps its start time.</summary>
        public void SetState(string name)
        {
            if (TimedStats.TryGetValue(CurrentState, out var current) && current.NameAction == name)
                return;
            TimedStats[CurrentState] = new TimedStat { NameAction = name, TimeStart = DateTime.UtcNow };
        }

        public string State => TimedStats.TryGetValue(CurrentState, out var current) ? current.NameAction : null;
    }

    /// <summary>A named state and when, in UTC, it began.</summary>
    public class TimedStat
    {
        public string NameAction;
        public DateTime TimeStart;
    }
}
