using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Google.Protobuf;
using log4net;
using System.Reflection;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Model;
using org.ElvoMex.Core.Utils;
using org.ElvoMex.Internal;
using org.ElvoMex.Tools;
using org.ElvoMex.Tools.Internal;
using SolreTec.Common.Internal.Client;
using UnityEngine;
using Xunit;
using ZalmeNo.Internal.Proto.Stellar;

namespace Tests
{
    public class NetworkTests
    {
        /// <summary>A loopback peer answering by the request's referrer: 0 at once, 1 after 2.5 s, 2 never, 3 a push first.</summary>
        private sealed class Peer : IDisposable
        {
            private TcpListener _listener;
            private readonly List<TcpClient> _clients = new List<TcpClient>();
            public readonly ConcurrentQueue<byte> Flags = new ConcurrentQueue<byte>();
            public int Port;

            public Peer(int port = 0)
            {
                _listener = new TcpListener(IPAddress.Loopback, port);
                _listener.Start();
                Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
                var listener = _listener;
                new Thread(() => { try { while (true) Serve(listener.AcceptTcpClient()); } catch (Exception) { } }) { IsBackground = true }.Start();
            }

            private void Serve(TcpClient client)
            {
                lock (_clients) _clients.Add(client);
                var s = client.GetStream();
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            var header = new byte[5];
                            s.ReadExactly(header);
                            var payload = new byte[(header[0] << 24) | (header[1] << 16) | (header[2] << 8) | header[3]];
                            s.ReadExactly(payload);
                            Flags.Enqueue(header[4]);
                            var req = PClientRequest.Parser.ParseFrom(FrameCodec.Read(new MemoryStream(header.Concat(payload).ToArray()), out _));
                            if (req.Referrer == 2) continue;
                            if (req.Referrer == 3) Write(s, new PClientResponse { StatusDescription = "push" });
                            if (req.Referrer == 1) Thread.Sleep(2500);
                            Write(s, new PClientResponse { Trx = req.Trx, Token = req.Token });
                        }
                    }
                    catch (Exception) { }
                }) { IsBackground = true }.Start();
            }

            private static void Write(Stream s, PClientResponse res)
            {
                var frame = FrameCodec.Encode(res.ToByteArray(), true, 1000);
                lock (s) s.Write(frame, 0, frame.Length);
            }

            public void Dispose()
            {
                _listener.Stop();
                lock (_clients) _clients.ForEach(c => c.Dispose());
            }
        }

        private static GameTcpClient Connect(int port, Func<PClientRequest> ping = null)
        {
            var client = new GameTcpClient(ping ?? (() => null));
            client.Init(new TcpConfig { Compression = true, CompressionFromSize = 1000, Host = "127.0.0.1", Port = port }, LogManager.GetLogger("test"));
            Assert.True(Pump(client, client.IsConnected, 5));
            return client;
        }

        private static bool Pump(GameTcpClient client, Func<bool> done, float seconds) =>
            Play.RunUntil(() => { client.Update(Play.FrameTime); return done(); }, seconds);

        private static PClientRequest Req(long referrer, int tokenSize = 8) => new PClientRequest
        {
            Trx = InternalUtils.CreateTrx(), Referrer = referrer, Token = ByteString.CopyFrom(new byte[tokenSize]),
        };

        [Fact]
        public void TransportCompressesLargeFramesAndCountsStats()
        {
            using var peer = new Peer();
            int pings = 0;
            var client = Connect(peer.Port, () => { pings++; return Req(0); });
            var pushes = new List<PClientResponse>();
            client.OnReceiveResponse = pushes.Add;

            var big = Req(3, 3000);
            PClientResponse answer = null;
            client.Send(big).Subscribe(r => answer = r);
            Assert.True(Pump(client, () => answer != null && pings >= 2, 5));
            client.Dispose();

            // The large request went gzipped, the small pings plain; the large answer came back unpacked.
            Assert.Contains((byte)1, peer.Flags);
            Assert.Contains((byte)0, peer.Flags);
            Assert.Equal(big.Token, answer.Token);
            Assert.Equal("push", Assert.Single(pushes).StatusDescription);

            var stats = client.TcpStats;
            Assert.Equal(1, stats.TransportConnected);
            Assert.Equal(big.CalculateSize(), stats.RequestSizeHandler.MaxSize);
            Assert.Equal(answer.CalculateSize(), stats.ResponseSizeHandler.MaxSize);
            Assert.Equal(pushes[0].CalculateSize(), stats.ResponseSizeNoTrxHandler.MaxSize);
            Assert.InRange(stats.SentTraffic.TotalBytes, 1, big.CalculateSize());
            Assert.InRange(stats.ReceivedTraffic.TotalBytes, 1, answer.CalculateSize());
            Assert.Equal(stats.SentTraffic.TotalBytes, stats.SentTraffic.Bytes);
            Assert.Equal(stats.SentTraffic.Bytes / 30.0, stats.SentTraffic.BytesPerSecond);
            Assert.True(stats.PingResponse.AveragePing <= stats.PingComplete.AveragePing);
            Assert.True(stats.PingComplete.MaxPing >= stats.PingComplete.LastPing);
            Assert.Equal(stats.TransportConnected, stats.GetAllStats()["TransportConnected"]);
        }

        [Fact]
        public void TransportDeliversLateAnswersExpiredAndFailsUnansweredOnes()
        {
            using var peer = new Peer();
            var client = Connect(peer.Port);
            Exception error = null;
            PClientResponse late = null;
            client.Send(Req(2)).Subscribe(_ => { }, e => error = e);
            client.Send(Req(1)).Subscribe(r => late = r);

            Assert.True(Pump(client, () => late != null, 5));
            Assert.True(late.IsExpired);
            Assert.Null(error);
            Assert.True(Pump(client, () => error != null, 6));
            Assert.IsType<TimeoutException>(error);
            client.Dispose();
        }

        [Fact]
        public void TransportReconnectsAfterTheServerRestarts()
        {
            var peer = new Peer();
            var client = Connect(peer.Port);
            peer.Dispose();
            Assert.True(Pump(client, () => !client.IsConnected(), 5));

            PClientResponse answer = null;
            client.Send(Req(0)).Subscribe(r => answer = r);
            using var restarted = new Peer(peer.Port);
            Assert.True(Pump(client, () => answer != null, 5));
            Assert.Equal(2, client.TcpStats.TransportConnected);
            Assert.Equal(1, client.TcpStats.TransportDisconnected);
            client.Dispose();
        }

        private static FieldInfo Field(string name) => typeof(GameClient).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>A fresh player with a GameClient built as the host does; tokenHex goes to its inspector field.</summary>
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

        private static string TempFolder() => Path.Combine(Path.GetTempPath(), "NetworkTests-" + Guid.NewGuid());

        [Fact]
        public void TheTokenComesFromTheHexFieldElseFromTheDeviceKeyRenewedWhenAdaptersChange()
        {
            Cfg.PathInfoFolder = TempFolder();
            var client = StartClient("ABCDEF0123");
            Assert.Equal("abcdef0123", Field("_tokenHex").GetValue(client));
            Assert.Equal(ByteString.CopyFrom(0xAB, 0xCD, 0xEF, 0x01, 0x23), client.Token);
            Assert.False(File.Exists(Path.Combine(Cfg.PathInfoFolder, "device.key")));

            var key = StartClient().Token;
            Assert.Equal(ByteString.CopyFrom(KeyUtils.GetOrGenerateDeviceKey()), key);
            Assert.Equal(key.ToKeyString(), Field("_tokenHex").GetValue(GlobalModelFields.MainGameClient));
            Assert.Equal(key, StartClient().Token);

            // The saved adapter list names another adapter: the device key is made anew.
            File.WriteAllText(Path.Combine(Cfg.PathInfoFolder, "mac.device_id"), "[{\"Mac\":\"00\"}]");
            var renewed = StartClient().Token;
            Assert.NotEqual(key, renewed);
            Assert.Equal(ByteString.CopyFrom(KeyUtils.GetOrGenerateDeviceKey()), renewed);
        }
    }
}
