/*
 * Watches server balances, jackpots and per-player local balances taken from the model, and writes
 * one combined "GAME_LOG" info line on a 0.2-second loop tick when any of them has changed. Model
 * events call the three Update methods, which compare the incoming data with a stored copy and set
 * the shared NeedLog flag. LogGameData reads the flag, logs the stored copies with the current
 * ping, and then clears it. The flag is only ever OR-ed to true between ticks, so several changes
 * within one interval produce a single log line.
 */
using System.Collections.Generic;
using System.Linq;
using org.ElvoMex.Core;
using SolreTec.RocketGame.InternalRocket;
using ZalmeNo.Internal.Proto.Stellar;

namespace SolreTec.Common
{
    public class ClientGameLogger : Binder
    {
        /// <summary>
        /// Set by the Update methods when something changed, and cleared on every LogGameData tick
        /// whether or not that tick logged.
        /// </summary>
        private bool NeedLog { get; set; }
        private List<PBalance> _balances = new();
        private List<PEventJackpot> _jackpots = new();
        /// <summary>
        /// Last reported balance per player number; entries are added or overwritten but never
        /// removed.
        /// </summary>
        private Dictionary<int, long> _localBalance = new();

        public ClientGameLogger()
        {
            // The loop runs from construction; until a change is seen it only clears the flag.
            AddLoop(LogGameData, 0.2f);
        }

        protected override void BindOnStart()
        {
            base.BindOnStart();
            AutoBind("OnAllServerBalancesChanged", UpdateServerBalances);
            AutoBind("OnJackpotsChanged", UpdateJackpots);
            AutoBind<int, long>("OnLocalBalanceChange", UpdateLocalBalances);
            // Reads the current values once at start, so the first snapshot is taken without
            // waiting for a change event.
            UpdateServerBalances();
            UpdateJackpots();
        }

        public void UpdateServerBalances()
        {
            var balances = Model.GetList<PBalance>("AllServerBalances", new List<PBalance>());
            // A missing or empty list is ignored, so the previous snapshot is kept and no log is
            // triggered.
            if (balances == null || balances.Count == 0)
                return;
            // A change is marked when the counts differ, when a Place present in both lists has a
            // different Value, or when a Place exists in only one list. Example: old [P1:100] and
            // new [P1:120] hit the Value check; old [P1:100] and new [P2:100] hit the Place
            // checks.
            NeedLog = NeedLog
                      || _balances == null
                      || _balances.Count != balances.Count
                      || _balances.Any(balanceOld =>
                          balances.Any(balanceNew => balanceOld.Place == balanceNew.Place && balanceOld.Value != balanceNew.Value))
                      || _balances.Any(balanceOld => balances.All(balanceNew => balanceOld.Place != balanceNew.Place))
                      || balances.Any(balanceNew => _balances.All(balanceOld => balanceNew.Place != balanceOld.Place));
            // Copies the list so that later edits to the model's list do not alter the snapshot
            // used for comparison and logging.
            _balances = new List<PBalance>(balances);
        }

        public void UpdateLocalBalances(int player, long balance)
        {
            // A player seen for the first time counts as a change, and so does a different balance
            // for a known player.
            NeedLog = NeedLog
                      || !_localBalance.ContainsKey(player)
                      || _localBalance[player] != balance;
            if (!_localBalance.TryAdd(player, balance))
                _localBalance[player] = balance;
        }

        public void UpdateJackpots()
        {
            var jackpots = Model.GetList<PEventJackpot>("Jackpots", new List<PEventJackpot>());
            if (jackpots == null || jackpots.Count == 0)
                return;
            // Uses the same comparison as for balances, keyed by JackpotId and comparing
            // Accumulate.
            NeedLog = NeedLog
                      || _jackpots == null
                      || _jackpots.Count != jackpots.Count
                      || _jackpots.Any(jackpotOld =>
                          jackpots.Any(jackpotNew => jackpotOld.JackpotId == jackpotNew.JackpotId && jackpotOld.Accumulate != jackpotNew.Accumulate))
                      || _jackpots.Any(jackpotOld => jackpots.All(jackpotNew => jackpotOld.JackpotId != jackpotNew.JackpotId))
                      || jackpots.Any(jackpotNew => _jackpots.All(jackpotOld => jackpotNew.JackpotId != jackpotOld.JackpotId));
            _jackpots = new List<PEventJackpot>(jackpots);
        }

        public void LogGameData()
        {
            if (NeedLog)
            {
                var ping = Model.GetInt("Ping", 0);
                // Sections appear in a fixed order: server balances, local balances, jackpots,
                // then ping.
                Log.Info($"GAME_LOG:\n{GetBalanceLog()}\n{GetLocalBalanceLog()}\n{GetJackpotsLog()}\nPing:{ping}");
            }

            NeedLog = false;
        }

        private string GetJackpotsLog()
        {
            return "Jackpots: " + string.Join(", ", _jackpots.Select(j => $"ID_{j.JackpotId}:V_{j.Accumulate}"));
        }

        private string GetBalanceLog()
        {
            return "Server Balances: " + string.Join(", ", _balances.Select(b => $"P_{b.Place}:V_{b.Value}"));
        }

        private string GetLocalBalanceLog()
        {
            return "Local Balances: " + string.Join(", ", _localBalance.Select(b => $"P_{b.Key}:V_{b.Value}"));
        }
    }
}
