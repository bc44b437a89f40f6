/*
 * Plays one place through the rounds of its device. UpdateThis reads the device's shared State
 * every frame and draws new plans when the round id changes. It then acts on the game state: a bet
 * in Betting after a random delay, perhaps a cancel later, a take in Flight once the device's
 * Value reaches the chosen level, and a loss at End. Every action goes through Request, which
 * fails at once when disconnected, keeps UpdateThis idle while an answer is awaited, and reports
 * each answer to the device. _balance follows the bot's own bets, wins and jackpots, and
 * CheckBalance replaces it with the server's value when they differ.
 */
using System;
using System.Linq;
using SolreTec.GameStats;
using UniRx;
using ZalmeNo.Internal.Proto.Stellar;
using Random = UnityEngine.Random;

namespace SolreTec.TestBots
{
    /// <summary>
    /// A bot at one place of a device. Each round it may bet, sometimes lucky, sometimes cancel
    /// before the flight, and takes at a multiplier it picked; it keeps its own balance and
    /// compares it with the server's.
    /// </summary>
    public class TestBotPlayer
    {
        /// <summary>
        /// Per round: 0.8 chance to plan a bet, 0.1 that a placed bet is lucky, 0.1 chance to plan
        /// a cancel.
        /// </summary>
        private const float BetChance = 0.8f;
        private const float LuckyChance = 0.1f;
        private const float CancelChance = 0.1f;

        private readonly TestBotDeviceRocket _device;
        /// <summary>
        /// Starts at 0, so a first state with Id 0 matches it, starts no new round and gets no
        /// planned bet.
        /// </summary>
        private ulong _round;
        private float _roundTime;
        private bool _wantBet;
        private bool _wantCancel;
        private float _betDelay;
        private float _cancelDelay;
        private ulong _takeAt;
        private PPilotBet _bet;
        /// <summary>
        /// True while a request has no answer; UpdateThis then only tracks the round and its time.
        /// </summary>
        private bool _waiting;
        // The balance as this player's own actions and events change it.
        private long _balance;

        public TestBotPlayer(TestBotDeviceRocket device, uint place, long balance)
        {
            _device = device;
            Place = place;
            _balance = balance;
            Stats.SetState("Idle");
        }

        public uint Place { get; }

        public Statistics Stats { get; } = new Statistics();

        public void UpdateThis(float deltaTime)
        {
            var state = _device.State;
            // Rounds are detected by a change of id, so a round first seen after Betting still
            // resets the plans, with no bet planned.
            if (state.Id != _round)
                NewRound(state);
            _roundTime += deltaTime;
            if (_waiting)
                return;

            switch (state.GameState)
            {
                case PEventGameState.Betting:
                    // At most one bet try per round: _wantBet is cleared before choosing, even
                    // when no amount fits the balance.
                    if (_wantBet && _bet == null && _roundTime >= _betDelay)
                    {
                        _wantBet = false;
                        // Only amounts the tracked balance covers are offered, e.g. bets {10, 50,
                        // 100} with balance 60 leave 10 and 50; a null Info or no fitting amount
                        // means no bet this round.
                        var bets = _device.Info?.Bets.Where(b => b <= _balance).ToList();
                        if (bets != null && bets.Count > 0)
                            PlaceBet(bets[Random.Range(0, bets.Count)], Random.Range(0f, 1f) < LuckyChance);
                    }
                    else if (_wantCancel && _bet != null && _roundTime >= _cancelDelay)
                    {
                        // Cancels only once the bet exists and the cancel delay has passed; being
                        // the else branch, this never happens in the frame the bet is tried.
                        _wantCancel = false;
                        CancelBet();
                    }

                    break;
                // Flight and End act only with an open bet; without one the state is left as it
                // is.
                case PEventGameState.Flight when _bet != null:
                    Stats.SetState("Flight");
                    // _takeAt is compared directly with the device's current Value; the take is
                    // sent once, since _waiting then stops further tries.
                    if (_device.Value >= _takeAt)
                        TakeBet();
                    break;
                case PEventGameState.End when _bet != null:
                    // The round ended with the bet still open: it is lost, and the balance stays
                    // as is because the stake left it when the bet was placed.
                    _bet = null;
                    Stats.SetState("Lost");
                    break;
            }
        }

        public void PlaceBet(uint amount, bool lucky)
        {
            // Request sets the state to the action name, so the earlier state is kept to restore
            // on failure.
            var before = Stats.State;
            var bet = new PPilotBet { Place = Place, Bet = amount, IsLucky = lucky };
            Request("PlaceBet", new PPilotGameRequest { Bet = bet }, pilot =>
            {
                // Keeps the server's bet, with the Id later used to cancel or take, and falls back
                // to the sent bet when the answer has none.
                _bet = pilot.Bet ?? bet;
                _balance -= amount;
                Stats.Add("PlaceBetSuccess");
                Stats.Add("PlaceBetSum", amount);
                if (lucky)
                    Stats.Add("PlaceBetLucky");
                Stats.SetState("Bet");
            }, () => Stats.SetState(before));
        }

        public void CancelBet()
        {
            var before = Stats.State;
            Request("CancelBet", new PPilotGameRequest { UnBet = new PPilotUnBet { Place = Place, Id = _bet?.Id ?? 0 } }, pilot =>
            {
                // Refunds the stake of the bet held when the answer arrives; with no bet, the
                // refund and the Id sent are both 0.
                _balance += (long)(_bet?.Bet ?? 0);
                _bet = null;
                Stats.Add("CancelBetSuccess");
                Stats.SetState("Cancelled");
            }, () => Stats.SetState(before));
        }

        /// <summary>Takes at the multiplier now; refused, the bet is counted as lost.</summary>
        public void TakeBet()
        {
            // Kf is the device's Value at the moment of sending.
            Request("TakeBet", new PPilotGameRequest { Take = new PPilotTake { Place = Place, Id = _bet?.Id ?? 0, Kf = _device.Value } }, pilot =>
            {
                // The win is the answer's Take.Value, or 0 without one; the stake already left the
                // balance at placing, so a win of 0 leaves it down by the stake.
                long win = (long)(pilot.Take?.Value ?? 0);
                _balance += win;
                _bet = null;
                Stats.Add("TakeBetSuccess");
                Stats.Add("TakeBetWin", win);
                Stats.SetState("Taken");
            }, () =>
            {
                // Any failure, whether refused, timed out, errored or disconnected, drops the bet
                // as lost with no refund.
                _bet = null;
                Stats.SetState("Lost");
            });
        }

        /// <summary>A server balance of this place: a difference is counted, and the server's is taken.</summary>
        public void CheckBalance(long server)
        {
            if (server == _balance)
                return;
            // For example, local 940 against server 900 adds one "ErrorBalance", logs both and
            // takes 900.
            Stats.Add("ErrorBalance");
            _device.Log($"place {Place} balance {_balance}, server {server}");
            _balance = server;
        }

        public void AddJackpot(string key, long amount)
        {
            // A jackpot adds to the local balance and to a counter under its key.
            _balance += amount;
            Stats.Add(key, amount);
            _device.Log($"place {Place} {key} {amount}");
        }

        private void NewRound(PPilotState state)
        {
            _round = state.Id;
            _roundTime = 0;
            _bet = null;
            // A bet is planned only when the round is first seen in Betting.
            _wantBet = state.GameState == PEventGameState.Betting && Random.Range(0f, 1f) < BetChance;
            _wantCancel = Random.Range(0f, 1f) < CancelChance;
            // Bet delay 0 to 2 s into the round; the cancel comes 0.3 to 1.5 s after it, e.g.
            // delay 1.2 gives a cancel at 1.5 to 2.7 s.
            _betDelay = Random.Range(0f, 2f);
            _cancelDelay = _betDelay + Random.Range(0.3f, 1.5f);
            // Picks a level from 1.1 to 3 and stores it times 100, truncated: 1.757 gives 175.
            _takeAt = (ulong)(Random.Range(1.1f, 3f) * 100);
            // A request still in flight keeps its action name as the state.
            if (!_waiting)
                Stats.SetState("Idle");
        }

        /// <summary>
        /// Sends an action of this place and counts its answer: onDone on success, else the refusal
        /// under its status and onFailed. The answer time is this player's Ping.
        /// </summary>
        private void Request(string action, PPilotGameRequest pilot, Action<PPilotGameResponse> onDone, Action onFailed)
        {
            // Disconnected: counts "<action>GameClientNotConnected" and fails at once, without
            // sending or setting _waiting.
            if (!_device.IsConnected)
            {
                Stats.Add(action + "GameClientNotConnected");
                onFailed();
                return;
            }

            _waiting = true;
            Stats.SetState(action);
            var sent = DateTime.UtcNow;
            _device.Send(new PClientRequest { Pilot = pilot }).Subscribe(response =>
            {
                _waiting = false;
                // Milliseconds from send to answer: Ping holds the latest value, PingMax the
                // largest.
                long ms = (long)(DateTime.UtcNow - sent).TotalMilliseconds;
                Stats.Set("Ping", ms);
                Stats.SetMax("PingMax", ms);

                // An answer without Pilot counts as Unspecified, and so as a failure.
                var status = response.Pilot?.Status ?? PPilotStatus.Unspecified;
                // The device sees every answer, but is given this player only for an Ok status,
                // and null otherwise.
                _device.OnAnswer(response, status == PPilotStatus.Ok ? this : null);
                _device.Log($"place {Place} {action} {status} {ms} ms");
                if (status == PPilotStatus.Ok)
                {
                    onDone(response.Pilot);
                    return;
                }

                // The counter names action and status, e.g. "TakeBetError" followed by the status
                // name.
                Stats.Add(action + "Error" + status);
                onFailed();
            }, error =>
            {
                _waiting = false;
                // Errors without an answer, such as timeouts, are counted on the device's stats,
                // not the player's.
                _device.CountError(action, error);
                onFailed();
            });
        }
    }
}
