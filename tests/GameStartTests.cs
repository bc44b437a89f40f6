/*
 * Runs the game scene's main component against a GameServerListener on free loopback ports.
 * StartGame starts the listener, points the shipped Local address at its port, resets the shared
 * statics (model, main client, device id, disconnect metric), attaches a memory log appender and
 * builds GameClient, RocketGameMain and ClientGameLogger in that order. The tests then check
 * balances and jackpots in the model and the log, a local balance push, the connection-problem and
 * disconnect timings when the server goes silent, the StateNotReady case and name lookup for
 * another device's bets. Dispose stops the loop, stops the listener, clears the server list and
 * deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using GameServer;
using Google.Protobuf;
using log4net;
using log4net.Appender;
using log4net.Config;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Model;
using org.ElvoMex.Internal;
using org.ElvoMex.Tools;
using org.ElvoMex.Tools.Internal;
using SolreTec.Common;
using SolreTec.Common.Internal.Client;
using SolreTec.RocketGame.InternalRocket;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZalmeNo.Internal.Proto.Stellar;

namespace Tests
{
    /// <summary>The game scene's main component against the stand-in server on a free loopback port.</summary>
    public class GameStartTests : IDisposable
    {
        /// <summary>
        /// Unique per test, since xUnit creates a new instance of the class for every test.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "GameStartTests-" + Guid.NewGuid());
        private readonly MemoryAppender _log = new MemoryAppender();
        private GameServerListener _server;
        private RocketGameMain _main;

        public void Dispose()
        {
            PlayerLoop.Start();
            _server?.Stop();
            // Assigning null makes the next read return the shipped server list again, which
            // StartGame relies on before changing the port.
            ServerPinger.Servers = null;
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }

        private DynamicModel Model => Settings.Model;

        /// <summary>
        /// Reads a private instance field of the main component by name.
        /// </summary>
        private T Field<T>(string name) => (T)typeof(RocketGameMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_main);

        /// <summary>
        /// Counts GAME_LOG entries that contain part; the empty default counts them all.
        /// </summary>
        private int GameLogs(string part = "") => _log.GetEvents().Count(e => e.RenderedMessage.StartsWith("GAME_LOG") && e.RenderedMessage.Contains(part));

        /// <summary>The server, then the game scene: GameClient, the main component, ClientGameLogger.</summary>
        private RocketGameUpdater StartGame(double firstRoundDelay = 0)
        {
            _server = new GameServerListener(firstRoundDelay);
            // Port 0 lets both the game and the web listener take free ports, which are read back
            // from Port and WebPort.
            _server.Start(0, 0);
            ServerPinger.Servers = null;
            ServerPinger.Servers[UrlType.Local][0].Port = _server.Port;
            PlayerLoop.Start("Game");
            Cfg.PathInfoFolder = _folder;
            // Cleared in case an earlier test left it set, so the client connects to the listener
            // through its socket.
            Cfg.TestMode = false;
            Settings.Model = new SimpleModel();
            GlobalModelFields.MainGameClient = null;
            GlobalModelFields.DeviceId = 0;
            GlobalModelFields.DisconnectMetric = false;
            BasicConfigurator.Configure(LogManager.GetRepository(typeof(Log).Assembly), _log);
            new GameObject("GameClient").AddComponent<GameClient>();
            _main = new GameObject("RocketGameMain").AddComponent<RocketGameMain>();
            new GameObject("ClientGameLogger").AddComponent<ClientGameLogger>();
            // One frame lets the components start, after which the main component's _updater can
            // be read.
            Play.Run(Play.FrameTime);
            return Field<RocketGameUpdater>("_updater");
        }

        /// <summary>
        /// True once the model holds at least one server balance; the ?. counts a missing list as
        /// not answered.
        /// </summary>
        private bool Answered() => Model.GetList<PBalance>("AllServerBalances")?.Count > 0;

        [Fact]
        public void BalancesAndJackpotsReachTheModelAndAreLoggedOncePerChange()
        {
            StartGame();
            Assert.True(Play.RunUntil(() => GameLogs() > 0, 5));

            var ping = Model.GetInt("Ping");
            Assert.InRange(ping, 1, 1000);
            Assert.NotEqual(0UL, GlobalModelFields.DeviceId);
            Assert.Equal(10, Model.GetInt("BetDefault"));
            Assert.Equal(1, Model.GetInt("PlayersCount"));
            // The first entry must match exactly: three server balances of 10000, no local
            // balances, two jackpots and the ping read above, joined by newlines.
            Assert.Equal(1, GameLogs($"Server Balances: P_1:V_10000, P_2:V_10000, P_3:V_10000\nLocal Balances: \nJackpots: ID_1:V_100, ID_2:V_1000\nPing:{ping}"));

            // The next answer brings the same figures: no new entry.
            var first = Model.Get<DateTime>("LastSuccessResponseTime");
            // Waits for a newer successful answer, then 0.3 more, and still expects the single
            // entry.
            Assert.True(Play.RunUntil(() => Model.Get<DateTime>("LastSuccessResponseTime") != first, 3));
            Play.Run(0.3f);
            Assert.Equal(1, GameLogs());
        }

        [Fact]
        public void BalancePushLogsALocalBalance()
        {
            StartGame();
            var client = GlobalModelFields.MainGameClient;
            Assert.True(Play.RunUntil(() => client.Connected, 5));
            client.Request(new PClientRequest { Pilot = new PPilotGameRequest { Bet = new PPilotBet { Place = 2, Bet = 10 } } }).Subscribe(_ => { });

            // A bet of 10 on place 2 takes the balance from 10000 to 9990, and the push logs it as
            // a local balance.
            Assert.True(Play.RunUntil(() => GameLogs("Local Balances: P_2:V_9990\n") > 0, 3));
        }

        [Fact]
        public void SilenceSetsConnectionProblemThenDisconnectsOnceAndAnAnswerClearsBoth()
        {
            var updater = StartGame();
            Assert.True(Play.RunUntil(Answered, 5));
            _server.Stop();
            var last = Model.Get<DateTime>("LastSuccessResponseTime");

            // ConnectionProblem is set about 3 s after the last successful answer, while the scene
            // stays Game.
            Assert.True(Play.RunUntil(() => Model.GetBool("ConnectionProblem"), 4));
            Assert.InRange((DateTime.Now - last).TotalSeconds, 2.5, 3.5);
            Assert.True(Model.GetBool("ConnectionProblemMetric"));
            Assert.Equal("Game", SceneManager.GetActiveScene().name);

            // The Disconnect scene loads 7 to 8 s after the last response; one more second then
            // leaves both counters at 1.
            Assert.True(Play.RunUntil(() => SceneManager.GetActiveScene().name == "Disconnect", 5));
            Assert.InRange((DateTime.Now - updater.ResponseLastTime).TotalSeconds, 7, 8);
            Play.Run(1);
            Assert.Equal((1L, 1L, true), (updater.CountDisconnect, updater.CountConnectionProblem, GlobalModelFields.DisconnectMetric));

            // Restarting on the same ports lets the client reconnect, and its next answer clears
            // both metrics.
            _server.Start(_server.Port, _server.WebPort);
            Assert.True(Play.RunUntil(() => !Model.GetBool("ConnectionProblemMetric") && !GlobalModelFields.DisconnectMetric, 5));
        }

        [Fact]
        public void StateNotReadyResetsTheDisconnectTimer()
        {
            // The first round starts 30 s after the listener, so every answer in this test is
            // StateNotReady.
            var updater = StartGame(firstRoundDelay: 30);
            Assert.True(Play.RunUntil(() => Model.Get<DateTime?>("LastSuccessResponseTime") != null, 5));

            // Longer than the disconnect timeout, answered only with StateNotReady.
            Play.Run(7.5f);
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            // Even after 7.5 s, past the disconnect window seen above, nothing is counted and no
            // balances arrive, yet ResponseLastTime is recent, so these answers still refresh it.
            Assert.Equal((0L, 0L, false), (updater.CountDisconnect, updater.CountConnectionProblem, Answered()));
            Assert.InRange((DateTime.Now - updater.ResponseLastTime).TotalSeconds, 0, 2.5);
        }

        [Fact]
        public void TakeBetOfAnotherDeviceGetsItsNameAskedAndCached()
        {
            // The first round began 2 s before the start: its betting ends 3 s in.
            StartGame(firstRoundDelay: -2);
            // A second raw connection with its own token plays another device.
            using var other = new TcpClient("127.0.0.1", _server.Port);
            var token = ByteString.CopyFrom(7, 7, 7);
            // Sends one framed request and reads frames until the answer with the same Trx,
            // skipping pushes in between.
            PClientResponse Ask(PPilotGameRequest pilot)
            {
                var req = new PClientRequest { Token = token, Trx = InternalUtils.CreateTrx(), Pilot = pilot };
                other.GetStream().Write(FrameCodec.Encode(req.ToByteArray(), false, 0));
                PClientResponse res;
                do res = PClientResponse.Parser.ParseFrom(FrameCodec.Read(other.GetStream(), out _));
                while (res.Trx != req.Trx);
                return res;
            }

            var bet = Ask(new PPilotGameRequest { Bet = new PPilotBet { Place = 1, Bet = 5 } });
            Assert.Equal(PPilotStatus.Ok, bet.Pilot.Status);
            Assert.True(Play.RunUntil(() => GlobalModelFields.DeviceId != 0, 3));
            var cache = Field<DeviceNamesCache>("_namesCache");
            // Null means no names are waiting to be asked for.
            Assert.Null(cache.GetNotCachedNames());

            // Taken as soon as the flight begins.
            bool taken = false;
            // The take is retried on every loop pass until it answers Ok; the leading taken check
            // stops further asks once it has.
            Assert.True(Play.RunUntil(() => taken || (taken = Ask(new PPilotGameRequest { Take = new PPilotTake { Place = 1 } }).Pilot.Status == PPilotStatus.Ok), 4));

            // The other device's take makes the cache ask for its name; once the answer arrives
            // the pending list is empty again and the name is cached.
            Assert.True(Play.RunUntil(() => cache.GetNotCachedNames() != null, 1));
            Assert.Equal(bet.DeviceId, cache.GetNotCachedNames().DeviceIds.Single().DeviceId);
            Assert.True(Play.RunUntil(() => cache.GetNotCachedNames() == null, 2));
            Assert.Equal("Player " + bet.DeviceId, cache.GetName(PClient.Mobile, bet.DeviceId));
        }
    }
}
