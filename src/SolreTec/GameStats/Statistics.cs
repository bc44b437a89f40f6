using System;
using System.Collections.Generic;

namespace SolreTec.GameStats
{
    // SHELL: filled by the issue "TestBots".
    public class Statistics
    {
        public Dictionary<string, long> Stats { get; } = new Dictionary<string, long>();

        public Dictionary<string, TimedStat> TimedStats { get; } = new Dictionary<string, TimedStat>();
    }

    public class TimedStat
    {
        public string NameAction;
        public DateTime TimeStart;
    }
}
