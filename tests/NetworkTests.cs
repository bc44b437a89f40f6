/*
 * Tests the GameTcpClient transport against a hand-written one-connection peer or a
 * GameServerListener, then GameClient end to end, and the WebGL client against the listener's web
 * port. Teardown actions go into _cleanup as resources are made, and Dispose runs them before
 * resetting the server list and ReferrerId. The transports here are not run by the player loop:
 * Pump calls Update on each pass of Play.RunUntil. The peer records the flag byte of every frame
 * it reads in _peerFlags, so the tests can tell which frames went compressed.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Google.Protobuf;
using System.Reflection;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Model;
using org.ElvoMex.Core.Utils;
using org.ElvoMex.Internal;
using org.ElvoMex.Tools;
using org.ElvoMex.Tools.Internal;
using SolreTec.Common.Internal.Client;
using GameServer;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZalmeNo.Internal.Proto.Stellar;

namespace Tests
{
    public class NetworkTests : IDisposable
    {
        /// <summary>
        /// Filled as listeners, clients and folders are created, and run in that order by Dispose.
        /// </summary>
        private readonly List<Action> _cleanup = new List<Action>();
        /// <summary>
        /// Written by the peer thread and read by the test thread, hence the concurrent queue.
        /// </summary>
        private readonly ConcurrentQueue<byte> _peerFlags = new ConcurrentQueue<byte>();

        public void Dispose()
        {
            _cleanup.ForEach(a => a());
            ServerPinger.Servers = null;
            Settings.GlobalModel.Set("ReferrerId", 0L);
        }

        /// <summary>A one-connection peer answering by referrer: 0 at once, 1 after 2.5 s, 2 never, 3 after a push.</summary>
        private int StartPeer()
        {
            // Port 0 lets the system pick a free port, which is returned at the end.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            TcpClient peer = null;
            _cleanup.Add(() => { listener.Stop(); peer?.Dispose(); });
            new Thread(() =>
            {
                try
                {
                    // Only one connection is accepted; the peer is kept so cleanup can close it.
                    var s = (peer = listener.AcceptTcpClient()).GetStream();
                    // Responses use the same compression setting and 1000-byte threshold that
                    // Connect gives the client.
                    void Write(PClientResponse res) => s.Write(FrameCodec.Encode(res.ToByteArray(), true, 1000));
                    // Five header bytes: a big-endian payload length in the first four, and a flag
                    // byte in the fifth that is recorded for each frame.
                    var header = new byte[5];
                    while (true)
                    {
                        s.ReadExactly(header);
                        var payload = new byte[BinaryPrimitives.ReadInt32BigEndian(header)];
                        s.ReadExactly(payload);
                        _peerFlags.Enqueue(header[4]);
                        // Header and payload are joined again so FrameCodec.Read decodes them from
                        // a stream, as it would from the socket.
                        var req = PClientRequest.Parser.ParseFrom(FrameCodec.Read(new MemoryStream(header.Concat(payload).ToArray()), out _));
                        if (req.Referrer == 2) continue;
                        // Referrer 3 first sends a push with no Trx, then answers as usual.
                        if (req.Referrer == 3) Write(new PClientResponse { StatusDescription = "push" });
                        if (req.Referrer == 1) Thread.Sleep(2500);
                        Write(new PClientResponse { Trx = req.Trx, Token = req.Token });
                    }
                }
                catch { }
            }) { IsBackground = true }.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        private GameTcpClient Connect(int port, Func<PClientRequest> ping = null)
        {
            // Without a ping factory the client gets null for each ping.
            var client = new GameTcpClient(ping ?? (() => null));
            _cleanup.Add(client.Dispose);
            client.Init(new TcpConfig { Compression = true, CompressionFromSize = 1000, Host = "127.0.0.1", Port = port }, null);
            Assert.True(Pump(client, client.IsConnected, 5));
            return client;
        }

        private static bool Pump(IGameTcpClient<PClientRequest, PClientResponse> client, Func<bool> done, float seconds) =>
            Play.RunUntil(() => { client.Update(Play.FrameTime); return done(); }, seconds);

        /// <summary>
        /// The referrer picks the peer's behaviour; size sets the token length, so Req(3, 3000) is
        /// above the 1000-byte compression threshold.
        /// </summary>
        private static PClientRequest Req(long referrer, int size = 8) => new PClientRequest
        {
            Trx = InternalUtils.CreateTrx(), Referrer = referrer, Token = ByteString.CopyFrom(new byte[size]), Ping = new PPing(),
        };

        [Fact]
        public void TransportCompressesLargeFramesAndCountsStats()
        {
            var client = Connect(StartPeer(), () => Req(0));
            var pushes = new List<PClientResponse>();
            client.OnReceiveResponse = pushes.Add;

            var big = Req(3, 3000);
            PClientResponse answer = null;
            client.Send(big).Subscribe(r => answer = r);
            // More than one flag means at least the ping and the big request have reached the
            // peer.
            Assert.True(Pump(client, () => answer != null && _peerFlags.Count > 1, 5));

            // The big request went gzipped, the pings plain; the big answer came unpacked.
            Assert.Equal(new byte[] { 0, 1 }, _peerFlags.Distinct().OrderBy(f => f));
            Assert.Equal((big.Token, "push"), (answer.Token, Assert.Single(pushes).StatusDescription));

            var stats = client.TcpStats;
            Assert.Equal((1, big.CalculateSize(), answer.CalculateSize(), pushes[0].CalculateSize()),
                (stats.TransportConnected, stats.RequestSizeHandler.MaxSize, stats.ResponseSizeHandler.MaxSize, stats.ResponseSizeNoTrxHandler.MaxSize));
            // Each traffic total is at least one byte but no more than the uncompressed message,
            // because the big frames travel compressed.
            Assert.InRange(stats.SentTraffic.TotalBytes, 1, big.CalculateSize());
            Assert.InRange(stats.ReceivedTraffic.TotalBytes, 1, answer.CalculateSize());
            // The rate is the total divided by 30.
            Assert.Equal(stats.SentTraffic.TotalBytes / 30.0, stats.SentTraffic.BytesPerSecond);
            // The complete-ping average exceeds the response-ping average.
            Assert.True(stats.PingComplete.AveragePing > stats.PingResponse.AveragePing);
        }

        [Fact]
        public void TransportMarksLateAnswersExpiredAndFailsUnanswered()
        {
            var client = Connect(StartPeer());
            Exception error = null;
            PClientResponse late = null;
            client.Send(Req(2)).Subscribe(_ => { }, e => error = e);
            client.Send(Req(1)).Subscribe(r => late = r);

            // The answer delayed by 2.5 s still arrives but is marked IsExpired, and at that point
            // the never-answered request has not failed yet.
            Assert.True(Pump(client, () => late != null, 5));
            Assert.True(late.IsExpired && error == null);
            // The never-answered request then fails with a TimeoutException.
            Assert.True(Pump(client, () => error != null, 6));
            Assert.IsType<TimeoutException>(error);
        }

        [Fact]
        public void TransportReconnectsAfterTheServerRestarts()
        {
            var server = StartServer();
            var client = Connect(server.Port);
            server.Stop();
            // The client notices the lost server on its own before any request is sent.
            Assert.True(Pump(client, () => !client.IsConnected(), 5));

            PClientResponse answer = null;
            client.Send(Req(0)).Subscribe(r => answer = r);
            // A request sent while the server is down is answered once the server restarts on the
            // same ports; the stats then show two connects and one disconnect.
            server.Start(server.Port, server.WebPort);
            Assert.True(Pump(client, () => answer != null, 5));
            Assert.Equal((2, 1), (client.TcpStats.TransportConnected, client.TcpStats.TransportDisconnected));
        }

        private static FieldInfo Field(string name) => typeof(GameClient).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>A fresh player with a GameClient built as the host does.</summary>
        private static GameClient StartClient(string tokenHex = null)
        {
            PlayerLoop.Start("Game");
            GlobalModelFields.MainGameClient = null;
            Settings.Model = new SimpleModel();
            var go = new GameObject("GameClient");
            go.SetActive(false);
            var client = go.AddComponent<GameClient>();
            Field("_tokenHex").SetValue(client, tokenHex);
            go.SetActive(true);
            return client;
        }

        private string TempFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "NetworkTests-" + Guid.NewGuid());
            // Deletion is registered at once, so the folder goes even when the test fails.
            _cleanup.Add(() => { if (Directory.Exists(folder)) Directory.Delete(folder, true); });
            return folder;
        }

        [Fact]
        public void TokenIsTheHexFieldElseTheDeviceKeyRenewedOnNewAdapters()
        {
            Cfg.PathInfoFolder = TempFolder();
            var client = StartClient("ABCDEF0123");
            // The hex is kept lowercased, and the token is its bytes.
            Assert.Equal(("abcdef0123", ByteString.CopyFrom(0xAB, 0xCD, 0xEF, 0x01, 0x23)), (Field("_tokenHex").GetValue(client), client.Token));

            // Without hex, the token is the device key, and a second client gets the same key.
            var key = StartClient().Token;
            Assert.Equal(ByteString.CopyFrom(KeyUtils.GetOrGenerateDeviceKey()), key);
            Assert.Equal(key, StartClient().Token);

            // The saved adapter list names another adapter: the device key is made anew.
            File.WriteAllText(Path.Combine(Cfg.PathInfoFolder, "mac.device_id"), "[{\"Mac\":\"00\"}]");
            var renewed = StartClient().Token;
            Assert.NotEqual(key, renewed);
        }

        /// <summary>A listener, the shipped Local address pointed at it.</summary>
        private GameServerListener StartServer()
        {
            var server = new GameServerListener();
            server.Start(0, 0);
            _cleanup.Add(server.Stop);
            ServerPinger.Servers = null;
            // Reset first, so the port change lands on the shipped list; a fresh config folder
            // comes with each server.
            ServerPinger.Servers[UrlType.Local][0].Port = server.Port;
            Cfg.PathInfoFolder = TempFolder();
            return server;
        }

        /// <summary>
        /// Subscribes with both a value and an error handler and waits up to 5; returns the value,
        /// or default with the error set.
        /// </summary>
        private static T Await<T>(IObservable<T> source, out Exception error)
        {
            (T v, Exception e, bool done) r = default;
            source.Subscribe(v => r = (v, null, true), e => r = (default, e, true));
            Assert.True(Play.RunUntil(() => r.done, 5));
            error = r.e;
            return r.v;
        }

        [Fact]
        public void GameClientConnectsToTheBestShippedAddressAndFillsRequests()
        {
            var shipped = Assert.Single(ServerPinger.Servers[UrlType.Local]);
            Assert.Equal(("127.0.0.1", 7770), (shipped.Ip, shipped.Port));

            var server = StartServer();
            // Binding and then releasing a port gives one with no listener; it is put first, so
            // the client has to pass over it to reach the live server.
            var dead = new TcpListener(IPAddress.Loopback, 0);
            dead.Start();
            dead.Stop();
            ServerPinger.Servers[UrlType.Local].Insert(0, new ServerAddressData { Ip = "127.0.0.1", Port = ((IPEndPoint)dead.LocalEndpoint).Port });
            Settings.GlobalModel.Set("ReferrerId", 42L);
            var client = StartClient();
            // PingConnectingMessage is set while the address is chosen and cleared once the client
            // has connected.
            Assert.True(Settings.GlobalModel.GetBool("PingConnectingMessage"));
            Assert.True(Play.RunUntil(() => client.Connected, 5));
            Assert.False(Settings.GlobalModel.GetBool("PingConnectingMessage"));

            var req = new PClientRequest { Pilot = new PPilotGameRequest { GameInfo = true } };
            var res = Await(client.Request(req), out _);
            Assert.Equal((req.Trx, PResult.Success, 3), (res.Trx, res.Connection.Result, res.Balances.Count));
            // Request fills the caller's own request object: Trx, token, auth platform, referrer,
            // MAC addresses and one module are all read from req after the call.
            Assert.Equal((client.Token, RequestUtils.GetDefaultAuth().Platform, 42L), (req.Token, req.Auth.Platform, req.Referrer));
            Assert.NotEmpty(req.Auth.MacAddresses);
            Assert.Equal(PModule.PGamesPilot, Assert.Single(req.Connection.Modules));
            Assert.True(Play.RunUntil(() => Settings.Model.GetInt("PingComplete") > 0, 3));
        }

        [Fact]
        public void GameClientErrorsOnErrorAnswersAndLoadsDisconnectOnce()
        {
            var server = StartServer();
            var rival = Connect(server.Port);
            var token = ByteString.CopyFrom(1, 2, 3);
            PClientResponse held = null;
            // The rival subscribes first with token 1,2,3; the client below reuses it as hex, so
            // the server sees a duplicate connection.
            rival.Send(new PClientRequest { Trx = InternalUtils.CreateTrx(), Token = token, Connection = new PConnection { Type = PRequestType.Subscribe } }).Subscribe(r => held = r);
            Assert.True(Pump(rival, () => held != null, 5));

            var client = StartClient(token.ToKeyString());
            Assert.True(Play.RunUntil(() => client.Connected, 5));
            int disconnects = 0;
            Settings.Model.EventManager.Bind("OnDisconnect", () => disconnects++);

            // With no connection added the empty request has nothing to serve, and the error
            // status comes back as a GameTcpException.
            Await(client.Request(new PClientRequest(), addConnection: false), out var error);
            var status = Assert.IsType<GameTcpException<PStatus>>(error);
            Assert.Equal((PStatus.AnyErrors, "Nothing to serve"), (status.Status, status.Message));

            // Both pings fail with DuplicateConnection, yet the Disconnect scene and OnDisconnect
            // happen only once.
            for (int i = 0; i < 2; i++)
            {
                Await(client.Request(new PClientRequest { Ping = new PPing() }), out error);
                Assert.Equal(PResult.DuplicateConnection, Assert.IsType<ConnectionException>(error).Result);
                Play.Run(0.1f);
                Assert.Equal(("Disconnect", 1), (SceneManager.GetActiveScene().name, disconnects));
            }
        }

        private sealed class Handler : IGameClientHandler
        {
            public readonly List<(PClientResponse, int)> Handled = new List<(PClientResponse, int)>();
            /// <summary>
            /// Records each handled push with the managed thread id that ran it.
            /// </summary>
            public void ResponseHandle(PClientResponse r) => Handled.Add((r, Environment.CurrentManagedThreadId));
            public string LogResponse(PClientResponse r) => "";
        }

        [Fact]
        public void GameClientPassesPushesToTheHandlerOnTheMainThread()
        {
            StartServer();
            var client = StartClient();
            var handler = new Handler();
            client.ClientHandler = handler;
            Assert.True(Play.RunUntil(() => client.Connected, 5));
            Await(client.Request(new PClientRequest { Pilot = new PPilotGameRequest { Bet = new PPilotBet { Place = 1, Bet = 10 } } }), out _);

            Assert.True(Play.RunUntil(() => handler.Handled.Count > 0, 3));
            var (push, thread) = Assert.Single(handler.Handled);
            // The bet of 10 on place 1 gives exactly one push, a balance of 9990, delivered on the
            // test thread.
            Assert.Equal((9990, Environment.CurrentManagedThreadId), (push.Event.Balance.Amount, thread));
        }

        [Fact]
        public void WebClientSendsTheWebFormatAndMapsTheStatus()
        {
            var server = StartServer();
            // The WebGL transport talks to the listener's web port in the web format.
            var web = new GameTcpClientWebGL();
            _cleanup.Add(web.Dispose);
            web.Init(new TcpConfig { Host = "127.0.0.1", Port = server.WebPort }, null);
            Assert.True(Pump(web, web.IsConnected, 5));
            var req = Req(0);
            req.Pilot = new PPilotGameRequest { GameInfo = true };
            PClientResponse ok = null, failed = null;
            web.Send(req).Subscribe(r => ok = r);
            // The web format drops the connection: nothing left to serve.
            req = new PClientRequest { Trx = InternalUtils.CreateTrx(), Token = req.Token, Connection = new PConnection() };
            web.Send(req).Subscribe(r => failed = r);
            Assert.True(Pump(web, () => ok != null && failed != null, 5));

            Assert.Equal((PStatus.Ok, 10u), (ok.Status, ok.Pilot.Info.DefaultBet));
            // The failure arrives as an ordinary response with AnyErrors, not as an exception.
            Assert.Equal((PStatus.AnyErrors, "Nothing to serve"), (failed.Status, failed.StatusDescription));
        }
    }
}
