/*
 * Polls the pilot game module and writes each answer into the model, and handles server pushes
 * about balances and other devices' wins. Request builds the pilot request, times the round trip
 * and turns a non-OK pilot status into an exception. ApplyResponse stores the ping, the device id,
 * the balances, the jackpots, the players count and the game info. _ping is set when an answer
 * arrives and read by ApplyResponse, and _infoApplied, set there, drops GameInfo from later
 * requests. ResponseHandle takes pushes, and LogResponse renders an answer as one bracketed line.
 */
using System;
using System.Diagnostics;
using System.Linq;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Games.Common;
using org.ElvoMex.Core.Model;
using org.ElvoMex.Tools;
using SolreTec.Common;
using SolreTec.Common.Internal.Client;
using ZalmeNo.Internal.Proto.Stellar;
using UniRx;

namespace SolreTec.RocketGame.InternalRocket
{
    /// <summary>
    /// The pilot game's poller and handler of server pushes: puts balances, jackpots, players
    /// count, ping and the game info into the model.
    /// </summary>
    public class RocketGameUpdater : GameUpdater, IGameClientHandler
    {
        /// <summary>
        /// Gives the names of other devices for the push log lines built in NameOf.
        /// </summary>
        private readonly DeviceNamesCache _names;
        /// <summary>
        /// Stays false until an answer carrying Info has been applied, so every request until then
        /// asks for the game info.
        /// </summary>
        private bool _infoApplied;
        private int _ping;

        public RocketGameUpdater(DynamicModel model, IGameClientMainRequester gameClient, DeviceNamesCache names)
            : base(model, gameClient)
        {
            _names = names;
        }

        protected override IObservable<PClientResponse> Request()
        {
            var req = new PClientRequest
            {
                Module = PModule.PGamesPilot,
                // The game info is asked for until one has come.
                Pilot = new PPilotGameRequest { StateInfo = true, JackpotsInfo = true, GameInfo = !_infoApplied }
            };
            InsertMetric(req);

            // Started before the request is sent and read when the answer is projected, so _ping
            // covers the full round trip: an answer arriving 120 ms later gives a ping of 120.
            var roundTrip = Stopwatch.StartNew();
            return GameClient.Request(req).Select(res =>
            {
                _ping = (int)roundTrip.ElapsedMilliseconds;
                // A pilot status other than OK is an error, so StateNotReady reaches GameUpdater's
                // handling.
                if (res.Pilot != null && res.Pilot.Status != PPilotStatus.Ok)
                    throw new GameTcpException<PPilotStatus>(res.Pilot.Status, res.Pilot.StatusDescription);
                return res;
            });
        }

        protected override void ApplyResponse(PClientResponse res)
        {
            Model.Set("LastSuccessResponseTime", DateTime.Now);
            Model.Set("Ping", _ping);
            // A zero id is treated as absent, so the device id already known is kept.
            if (res.DeviceId != 0)
                GlobalModelFields.DeviceId = res.DeviceId;
            // The repeated fields compare by content, so an unchanged list raises no event.
            Model.Set("AllServerBalances", res.Balances);

            var pilot = res.Pilot;
            if (pilot == null)
                return;
            // Each pilot part is optional, and a missing part leaves the model's earlier value in
            // place.
            if (pilot.Jackpots != null)
                Model.Set("Jackpots", pilot.Jackpots.Jackpots);
            if (pilot.PlayersCount != null)
                Model.Set("PlayersCount", (int)pilot.PlayersCount.PlayerCount);
            if (pilot.Info != null)
            {
                RocketUtils.ApplyInfo(Model, pilot.Info);
                _infoApplied = true;
            }
        }

        /// <summary>The disconnect is reported with the next request.</summary>
        protected override void GoToDisconnect()
        {
            GlobalModelFields.DisconnectMetric = true;
            base.GoToDisconnect();
        }

        public void ResponseHandle(PClientResponse response)
        {
            var ev = response.Event;
            if (ev == null)
                return;

            // The place is cast to int before the event is raised on the current game model.
            if (ev.Balance != null)
                Settings.Invoke("OnLocalBalanceChange", (int)ev.Balance.Place, ev.Balance.Amount);

            // Wins of this device are skipped, so only other devices' bets and global jackpots are
            // logged.
            if (ev.TakeBet != null && ev.TakeBet.DeviceId != GlobalModelFields.DeviceId)
                Log.Info($"Take bet of {NameOf(ev.TakeBet.Client, ev.TakeBet.DeviceId)}: win {ev.TakeBet.Win}");

            if (ev.GlobalJackpot != null && ev.GlobalJackpot.DeviceId != GlobalModelFields.DeviceId)
                Log.Info($"Global jackpot of {NameOf(ev.GlobalJackpot.ClientId, ev.GlobalJackpot.DeviceId)}: {ev.GlobalJackpot.Amount}");
        }

        public string LogResponse(PClientResponse res)
        {
            if (res == null)
                return "null";
            var pilot = res.Pilot;
            // A missing pilot or state prints empty fields, and missing jackpots or names are
            // counted as 0.
            return $"[trx={res.Trx.ToKeyString()}][status={res.Status}][pilot={pilot?.Status}][state={pilot?.State?.GameState}:{pilot?.State?.Value}]" +
                   $"[balances={string.Join(",", res.Balances.Select(b => $"{b.Place}:{b.Value}"))}][jackpots={pilot?.Jackpots?.Jackpots.Count ?? 0}]" +
                   $"[event={res.Event}][names={res.Names?.DeviceIds.Count ?? 0}][expired={res.IsExpired}]";
        }

        /// <summary>The cached name, or the device id while its name is asked for.</summary>
        private string NameOf(PClient clientId, ulong deviceId)
        {
            return _names.GetName(clientId, deviceId) ?? $"device {deviceId}";
        }
    }
}
