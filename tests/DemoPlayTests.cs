using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Model;
using org.ElvoMex.Tools;
using SolreTec.Common.Internal.Client;
using SolreTec.Common.Internal.LocalServer;
using UnityEngine;
using Xunit;
using ZalmeNo.Internal.Proto.Stellar;

namespace Tests
{
    public class DemoPlayTests
    {
        private sealed class Handler : IGameClientHandler
        {
            public readonly List<(PClientResponse response, int thread)> Pushes = new List<(PClientResponse, int)>();
            public int Logged;

            public void ResponseHandle(PClientResponse response) => Pushes.Add((response, Thread.CurrentThread.ManagedThreadId));

            public string LogResponse(PClientResponse response)
            {
                Logged++;
                return "";
            }
        }

        private static readonly FieldInfo TcpClientField = typeof(GameClient).GetField("_gameTcpClient", BindingFlags.NonPublic | BindingFlags.Instance);

        [Fact]
        public void DemoPlayAnswersWithoutSocketAndKeepsItsClientOnFlagChange()
        {
            Cfg.PathInfoFolder = Path.Combine(Path.GetTempPath(), "demo-play-" + Guid.NewGuid());
            Cfg.TestMode = true;
            Settings.Model = new SimpleModel();
            GlobalModelFields.MainGameClient = null;
            PlayerLoop.Start("Game");

            var go = new GameObject("GameClient");
            go.SetActive(false);
            var client = go.AddComponent<GameClient>();
            typeof(GameClient).GetField("_enableDebugLogicServer", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(client, true);
            go.SetActive(true);
            var handler = new Handler();
            client.ClientHandler = handler;

            object local = TcpClientField.GetValue(client);
            Assert.IsType<GameTcpClientLocal>(local);
            Assert.True(Play.RunUntil(() => client.Connected, 1));

            PClientResponse answer = null;
            var bet = new PClientRequest { Pilot = new PPilotGameRequest { GameInfo = true, Bet = new PPilotBet { Place = 1, Bet = 10 } } };
            client.Request(bet).Subscribe(r => answer = r);
            Assert.True(Play.RunUntil(() => answer != null, 1));
            Assert.Equal(PResult.Success, answer.Connection.Result);
            Assert.Equal(PPilotStatus.Ok, answer.Pilot.Status);
            Assert.Equal(PEventGameState.Betting, answer.Pilot.State.GameState);
            Assert.NotEmpty(answer.Pilot.Info.Bets);
            long balance = answer.Balances[0].Value;
            Assert.True(handler.Logged > 0);

            // The balance push of the bet reaches the handler on the main thread.
            Assert.True(Play.RunUntil(() => handler.Pushes.Count > 0, 1));
            Assert.Equal(balance, handler.Pushes[0].response.Event.Balance.Amount);
            Assert.Equal(Thread.CurrentThread.ManagedThreadId, handler.Pushes[0].thread);

            // Turning the flag off later reconnects the same local client: same device, same round.
            Settings.GlobalModel.Set("LocalServerEnable", false);
            Assert.Same(local, TcpClientField.GetValue(client));
            Assert.True(client.Connected);
            answer = null;
            client.Request(new PClientRequest { Pilot = new PPilotGameRequest { Bet = new PPilotBet { Place = 1, Bet = 10 } } }).Subscribe(r => answer = r);
            Assert.True(Play.RunUntil(() => answer != null, 1));
            Assert.Equal(PPilotStatus.MoreOneBet, answer.Pilot.Status);
            Assert.Equal(balance, answer.Balances[0].Value);

            UnityEngine.Object.Destroy(go);
            Play.Run(0.1f);
            Directory.Delete(Cfg.PathInfoFolder, true);
        }
    }
}
