// Stand-in for the game server's pilot game: rounds, devices with balances, bets, takes, jackpots,
// names and pushes, every answer computed from the requests, on a clock its owner advances.
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf;
using org.ElvoMex.Core.Games.Common;
using ZalmeNo.Internal.Proto.Stellar;

namespace GameServer
{
    public class PilotGameLogic
    {
        private const double BettingSeconds = 5;
        private const double EndSeconds = 2;
        private const float MultAccel = 0.1f;
        private const uint Places = 3;
        private const long StartBalance = 10000;
        private const uint DefaultBet = 10;
        private static readonly uint[] BetList = { 1, 2, 5, 10, 20, 50, 100 };

        private readonly object _lock = new object();
        private readonly Random _random = new Random();
        private readonly Dictionary<ByteString, PilotDevice> _devices = new Dictionary<ByteString, PilotDevice>();
        private readonly List<PilotSession> _sessions = new List<PilotSession>();
        private readonly List<PEventJackpot> _jackpots = new List<PEventJackpot>();
        private readonly List<double> _jackpotSums = new List<double>();
        private ulong _nextDeviceId = 101;
        private ulong _nextBetId = 1;

        // The round: its phase began at _phaseStart (UTC ticks); before the first one the state is None.
        private long _now = DateTime.UtcNow.Ticks;
        private long _phaseStart;
        private long _flightStart;
        private PEventGameState _state = PEventGameState.None;
        private ulong _roundId;
        private ulong _value = 100;
        private ulong _crash;

        /// <summary>The first round begins firstRoundDelay seconds of the clock after now.</summary>
        public PilotGameLogic(double firstRoundDelay = 0)
        {
            _phaseStart = _now + Ticks(firstRoundDelay);
            AddJackpot(1, "Mini", 10, 100, 200, 500);
            AddJackpot(2, "Major", 5, 1000, 2000, 5000);
            Step();
        }

        public PilotSession Connect()
        {
            var session = new PilotSession();
            lock (_lock)
                _sessions.Add(session);
            return session;
        }

        public void Disconnect(PilotSession session)
        {
            lock (_lock)
                _sessions.Remove(session);
        }

        /// <summary>Moves the clock on and the round with it.</summary>
        public void Advance(double seconds)
        {
            lock (_lock)
            {
                _now += Ticks(seconds);
                Step();
            }
        }

        /// <summary>The pushes waiting for session, taken out.</summary>
        public List<PClientResponse> TakePushes(PilotSession session)
        {
            lock (_lock)
            {
                var pushes = session.Pushes.ToList();
                session.Pushes.Clear();
                return pushes;
            }
        }

        /// <summary>The answer to request on session; pushes it causes wait in the sessions.</summary>
        public PClientResponse Handle(PilotSession session, PClientRequest request)
        {
            lock (_lock)
            {
                if (request.Token.IsEmpty)
                    return new PClientResponse { Trx = request.Trx, Status = PStatus.AnyErrors, StatusDescription = "No token" };
                if (request.Connection == null && request.Pilot == null && request.Names == null && request.Ping == null)
                    return new PClientResponse { Trx = request.Trx, Status = PStatus.AnyErrors, StatusDescription = "Nothing to serve" };

                PilotDevice device = GetDevice(request.Token);
                var response = new PClientResponse { Trx = request.Trx };
                if (request.Connection?.Type == PRequestType.Subscribe)
                {
                    bool held = _sessions.Any(s => s != session && s.Subscribed && s.Device == device);
                    response.Connection = new PConnection
                    {
                        Type = PRequestType.Subscribe,
                        Modules = { request.Connection.Modules },
                        Result = held ? PResult.DuplicateConnection : PResult.Success,
                    };
                    if (held)
                        return Fill(response, device);
                    session.Subscribed = true;
                }

                session.Device = device;
                response.Ping = request.Ping;
                if (request.Names != null)
                {
                    response.Names = new PDeviceNames();
                    foreach (PDeviceId id in request.Names.DeviceIds)
                        response.Names.DeviceIds.Add(new PDeviceId { DeviceId = id.DeviceId, ClientId = id.ClientId, Name = "Player " + id.DeviceId });
                }

                if (request.Pilot != null)
                    response.Pilot = Pilot(device, request.Pilot);
                return Fill(response, device);
            }
        }

        private PPilotGameResponse Pilot(PilotDevice device, PPilotGameRequest request)
        {
            int players = _sessions.Where(s => s.Device != null).Select(s => s.Device).Distinct().Count();
            var response = new PPilotGameResponse
            {
                Trx = request.Trx,
                Ping = request.Ping,
                PlayersCount = new PPilotUpdatePlayersCount { PlayerCount = (uint)players },
                Status = PPilotStatus.Ok,
            };
            if (_state == PEventGameState.None)
            {
                response.Status = PPilotStatus.StateNotReady;
                return response;
            }

            if (request.Bet != null)
                response.Status = PlaceBet(device, request.Bet, response);
            else if (request.UnBet != null)
                response.Status = UnBet(device, request.UnBet, response);
            else if (request.Take != null)
                response.Status = Take(device, request.Take, response);

            if (request.GameInfo || request.Info != null)
                response.Info = new PPilotInfo { Bets = { BetList }, DefaultBet = DefaultBet, ValueFormat = "0" };
            if (request.JackpotsInfo)
                response.Jackpots = new PEventJackpots { Jackpots = { _jackpots.Select(j => j.Clone()) } };
            response.State = new PPilotState
            {
                Id = _roundId,
                GameState = _state,
                Value = _value,
                StartTime = _state == PEventGameState.Betting ? _phaseStart : _flightStart,
                CurrentTime = _now,
                MultAccel = MultAccel,
            };
            return response;
        }

        private PPilotStatus PlaceBet(PilotDevice device, PPilotBet bet, PPilotGameResponse response)
        {
            if (_state != PEventGameState.Betting)
                return PPilotStatus.WrongState;
            if (!device.Balances.ContainsKey(bet.Place) || bet.Bet == 0)
                return PPilotStatus.Error;
            if (device.Bets.ContainsKey(bet.Place))
                return PPilotStatus.MoreOneBet;
            if ((long)bet.Bet > device.Balances[bet.Place])
                return PPilotStatus.InsufficientBalance;

            var placed = new PPilotBet { Place = bet.Place, Bet = bet.Bet, Id = _nextBetId++, Status = PPilotBetStatus.Accept, StateId = _roundId };
            device.Bets[bet.Place] = placed;
            response.Bet = placed.Clone();
            ChangeBalance(device, bet.Place, -(long)bet.Bet);

            // Each jackpot takes its share of the bet and drops to this bet when that fills it.
            for (int i = 0; i < _jackpots.Count; i++)
            {
                PEventJackpot jackpot = _jackpots[i];
                _jackpotSums[i] += bet.Bet * jackpot.Percent / 100;
                jackpot.Accumulate = (ulong)_jackpotSums[i];
                if (jackpot.Accumulate < jackpot.Border)
                    continue;
                PushTo(device, new PGameEvent { Jackpot = new PGameEventJackpot { Jackpot = jackpot.Clone(), Amount = (long)jackpot.Accumulate, Place = bet.Place } });
                ChangeBalance(device, bet.Place, (long)jackpot.Accumulate);
                ResetJackpot(i);
            }

            return PPilotStatus.Ok;
        }

        private PPilotStatus UnBet(PilotDevice device, PPilotUnBet unBet, PPilotGameResponse response)
        {
            if (_state != PEventGameState.Betting)
                return PPilotStatus.WrongState;
            if (!device.Bets.TryGetValue(unBet.Place, out PPilotBet bet))
                return PPilotStatus.WrongBetState;

            device.Bets.Remove(unBet.Place);
            response.UnBet = new PPilotUnBet { Place = bet.Place, Id = bet.Id };
            ChangeBalance(device, bet.Place, (long)bet.Bet);
            return PPilotStatus.Ok;
        }

        private PPilotStatus Take(PilotDevice device, PPilotTake take, PPilotGameResponse response)
        {
            if (_state != PEventGameState.Flight)
                return PPilotStatus.WrongState;
            if (!device.Bets.TryGetValue(take.Place, out PPilotBet bet) || bet.Status != PPilotBetStatus.Accept)
                return PPilotStatus.WrongBetState;

            ulong win = bet.Bet * _value / 100;
            bet.Status = PPilotBetStatus.Win;
            bet.Win = win;
            bet.Kf = _value;
            response.Take = new PPilotTake { Place = bet.Place, Id = bet.Id, Value = win, Kf = _value, StateKf = _value };
            ChangeBalance(device, bet.Place, (long)win);

            var takeBet = new PGameEvent { TakeBet = new PGameEventTakeBet { Client = PClient.Mobile, DeviceId = device.Id, Win = (int)win } };
            foreach (PilotDevice other in _sessions.Select(s => s.Device).Where(d => d != null && d != device).Distinct().ToList())
                PushTo(other, takeBet);
            return PPilotStatus.Ok;
        }

        private void ChangeBalance(PilotDevice device, uint place, long amount)
        {
            device.Balances[place] += amount;
            PushTo(device, new PGameEvent { Balance = new PGameEventBalance { Place = place, Amount = device.Balances[place] } });
        }

        private void PushTo(PilotDevice device, PGameEvent gameEvent)
        {
            foreach (PilotSession session in _sessions.Where(s => s.Device == device))
                session.Pushes.Add(Fill(new PClientResponse { Event = gameEvent.Clone() }, device));
        }

        private PClientResponse Fill(PClientResponse response, PilotDevice device)
        {
            response.Status = PStatus.Ok;
            response.DeviceId = device.Id;
            response.Balances.Add(device.Balances.Select(b => new PBalance { Place = b.Key, Value = b.Value }));
            return response;
        }

        private PilotDevice GetDevice(ByteString token)
        {
            if (_devices.TryGetValue(token, out PilotDevice device))
                return device;
            device = new PilotDevice { Id = _nextDeviceId++ };
            for (uint place = 1; place <= Places; place++)
                device.Balances[place] = StartBalance;
            _devices[token] = device;
            return device;
        }

        /// <summary>Runs the round's phases up to now: betting, flight until the crash point, end, next round.</summary>
        private void Step()
        {
            while (true)
            {
                switch (_state)
                {
                    case PEventGameState.Betting:
                        if (_now < _phaseStart + Ticks(BettingSeconds))
                            return;
                        _state = PEventGameState.Flight;
                        _flightStart = _phaseStart += Ticks(BettingSeconds);
                        break;
                    case PEventGameState.Flight:
                        _value = Math.Max(100, RocketUtils.InterpolateKF(_flightStart, _now, MultAccel));
                        if (_value < _crash)
                            return;
                        // The end begins when the multiplier reached the crash point; bets not taken lose.
                        _value = _crash;
                        _state = PEventGameState.End;
                        _phaseStart = _flightStart + Ticks(Math.Sqrt(2 * (_crash - 100) / (MultAccel * 100.0)));
                        foreach (PPilotBet bet in _devices.Values.SelectMany(d => d.Bets.Values).Where(b => b.Status == PPilotBetStatus.Accept))
                            bet.Status = PPilotBetStatus.Lose;
                        break;
                    default:
                        long next = _state == PEventGameState.End ? _phaseStart + Ticks(EndSeconds) : _phaseStart;
                        if (_now < next)
                            return;
                        // A new round: crash point 0.97 / (1 - u), between 1.20x and 10.00x.
                        _state = PEventGameState.Betting;
                        _phaseStart = next;
                        _roundId++;
                        _value = 100;
                        _crash = (ulong)Math.Clamp(97 / (1 - _random.NextDouble()), 120, 1000);
                        foreach (PilotDevice device in _devices.Values)
                            device.Bets.Clear();
                        break;
                }
            }
        }

        private void AddJackpot(ulong id, string name, float percent, ulong startValue, ulong borderMin, ulong borderMax)
        {
            _jackpots.Add(new PEventJackpot { JackpotId = id, JackpotName = name, Percent = percent, StartValue = startValue, BorderMin = borderMin, BorderMax = borderMax });
            _jackpotSums.Add(0);
            ResetJackpot(_jackpots.Count - 1);
        }

        private void ResetJackpot(int index)
        {
            PEventJackpot jackpot = _jackpots[index];
            _jackpotSums[index] = jackpot.StartValue;
            jackpot.Accumulate = jackpot.StartValue;
            jackpot.Border = jackpot.BorderMin + (ulong)(_random.NextDouble() * (jackpot.BorderMax - jackpot.BorderMin));
        }

        private static long Ticks(double seconds) => (long)(seconds * TimeSpan.TicksPerSecond);
    }
}
