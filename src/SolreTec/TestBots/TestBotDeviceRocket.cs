using System;
using System.Linq;
using Google.Protobuf;
using org.ElvoMex.Core.Games.Common;
using UniRx;
using ZalmeNo.Internal.Proto.Stellar;

namespace SolreTec.TestBots
{
    /// <summary>
    /// A bot device of the pilot game: polls the round's state, keeps the game info, and has a
    /// player for each place the server's balances give it.
    /// </summary>
    public class TestBotDeviceRocket : TestBotDevice
    {
        private const float StateInterval = 0.3f;

        private bool _polling;
        private float _sincePoll = StateInterval;
        private DateTime _stateTime;

        public TestBotDeviceRocket(ByteString token, int index, int accountId, FastLogger logger)
            : base(token, index, accountId, logger)
        {
        }

        /// <summary>The round as the last pilot answer gave it; null before the first.</summary>
        public PPilotState State { get; private set; }

        /// <summary>The game info (bets); null until the server gave it.</summary>
        public PPilotInfo Info { get; private set; }

        /// <summary>The multiplier now (hundredths): during the flight, the state's carried on to this moment.</summary>
        public ulong Value
        {
            get
            {
                if (State.GameState != PEventGameState.Flight)
                    return State.Value;
                long now = State.CurrentTime + (DateTime.UtcNow - _stateTime).Ticks;
                return Math.Max(State.Value, RocketUtils.InterpolateKF(State.StartTime, now, State.MultAccel));
            }
        }

        public override void Init()
        {
            Log("init");
            Connect();
        }

        /// <summary>
        /// Applies a pilot answer: state, info, and the balances, which add a player for each new
        /// place and are checked against the others' own. actor's balance is left out: its change
        /// is reported by the Balance push that follows the answer.
        /// </summary>
        public void OnAnswer(PClientResponse response, TestBotPlayer actor)
        {
            CheckAnswer(response);
            var pilot = response.Pilot;
            if (pilot?.State != null)
            {
                State = pilot.State;
                _stateTime = DateTime.UtcNow;
            }

            if (pilot?.Info != null)
                Info = pilot.Info;
            if (pilot?.Jackpots != null)
                Log("jackpots " + string.Join(", ", pilot.Jackpots.Jackpots.Select(j => $"{j.JackpotName}={j.Accumulate}")));

            foreach (var balance in response.Balances)
            {
                var player = Players.Find(p => p.Place == balance.Place);
                if (player == null)
                    Players.Add(new TestBotPlayer(this, balance.Place, balance.Value));
                else if (player != actor)
                    player.CheckBalance(balance.Value);
            }
        }

        protected override void UpdateGame(float deltaTime)
        {
            _sincePoll += deltaTime;
            if (!_polling && _sincePoll >= StateInterval && IsConnected)
                PollState();

            if (State == null)
                return;
            foreach (var player in Players)
                player.UpdateThis(deltaTime);
        }

        protected override void OnPush(PClientResponse response)
        {
            var gameEvent = response.Event;
            if (gameEvent == null)
                return;
            if (gameEvent.Balance != null)
                Find(gameEvent.Balance.Place)?.CheckBalance(gameEvent.Balance.Amount);
            if (gameEvent.Jackpot != null)
                Find(gameEvent.Jackpot.Place)?.AddJackpot("EventJackpotSum", gameEvent.Jackpot.Amount);
            if (gameEvent.GlobalJackpot != null && gameEvent.GlobalJackpot.DeviceId == response.DeviceId)
                Find(gameEvent.GlobalJackpot.Place)?.AddJackpot("EventJackpotGlobalSum", gameEvent.GlobalJackpot.Amount);
        }

        private TestBotPlayer Find(uint place) => Players.Find(p => p.Place == place);

        private void PollState()
        {
            _polling = true;
            _sincePoll = 0;
            // Until the game info came, each poll asks for it and for the jackpots as well.
            var pilot = new PPilotGameRequest { StateInfo = true, GameInfo = Info == null, JackpotsInfo = Info == null };
            Send(new PClientRequest { Pilot = pilot }).Subscribe(response =>
            {
                _polling = false;
                OnAnswer(response, null);
                if (response.Pilot != null && response.Pilot.Status != PPilotStatus.Ok)
                    DeviceStats.Add("StateError" + response.Pilot.Status);
            }, error =>
            {
                _polling = false;
                CountError("State", error);
            });
        }
    }
}
