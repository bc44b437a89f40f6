/*
 * Runs one bot connection. The constructor wires a GameTcpClient with a ping factory and hands
 * what it reports through OnReceiveResponse to OnPush, and the protected Connect opens it with the
 * host and port from TestCfg. Each frame, UpdateThis steps the client, acts on a change of
 * connection state, then runs the subclass's UpdateGame. Send stamps every request and adds a
 * subscribe to the first one of each connection. CheckAnswer and CountError turn answers and
 * failures into named counters in DeviceStats.
 */
using System;
using System.Collections.Generic;
using Google.Protobuf;
using log4net;
using org.ElvoMex.Internal;
using org.ElvoMex.Tools.Internal;
using SolreTec.Common.Internal.Client;
using SolreTec.GameStats;
using ZalmeNo.Internal.Proto.Stellar;

namespace SolreTec.TestBots
{
    /// <summary>
    /// A bot device: one connection to the game server with its token, its players, and its own
    /// counters (connections, timeouts, errors).
    /// </summary>
    public abstract class TestBotDevice
    {
        private static readonly ILog ClientLog = LogManager.GetLogger("TestBots");

        private readonly ByteString _token;
        private readonly int _index;
        private readonly int _accountId;
        private readonly GameTcpClient _client;
        private readonly FastLogger _logger;
        /// <summary>
        /// _connected is the state seen last frame, _wasConnected turns true at the first connect
        /// and stays so, and _subscribed says whether this connection has already sent its
        /// subscribe.
        /// </summary>
        private bool _connected;
        private bool _wasConnected;
        private bool _subscribed;

        protected TestBotDevice(ByteString token, int index, int accountId, FastLogger logger)
        {
            _token = token;
            _index = index;
            _accountId = accountId;
            _logger = logger;
            _client = new GameTcpClient(CreatePingRequest);
            _client.OnReceiveResponse = OnPush;
        }

        public List<TestBotPlayer> Players { get; } = new List<TestBotPlayer>();
        public Statistics DeviceStats { get; } = new Statistics();
        public int ReconnectCount { get; private set; }
        public TcpStats<PClientRequest, PClientResponse> TcpStats => _client.TcpStats;
        public bool IsConnected => _client.IsConnected();

        public abstract void Init();

        public void UpdateThis(float deltaTime)
        {
            _client.Update(deltaTime);

            bool connected = _client.IsConnected();
            // Acts only on a change, so a disconnect adds "Disconnect" once, not on every frame it
            // lasts.
            if (connected != _connected)
            {
                // Each connection subscribes again with its first request.
                _subscribed = false;
                if (!connected)
                {
                    DeviceStats.Add("Disconnect");
                }
                else if (_wasConnected)
                {
                    // A connect after an earlier connection counts as a reconnect; the very first
                    // connect only logs.
                    ReconnectCount++;
                    DeviceStats.Add("Reconnect");
                }

                Log(connected ? "connected" : "disconnected");
                _connected = connected;
                // Or-assignment keeps the flag true once any connection has opened.
                _wasConnected |= connected;
            }

            // UpdateGame runs every frame, connected or not.
            UpdateGame(deltaTime);
        }

        public void Dispose()
        {
            _client.Dispose();
        }

        /// <summary>Sends request with this device's token, a new trx and the pilot module; the first of a connection subscribes.</summary>
        public IObservable<PClientResponse> Send(PClientRequest request)
        {
            // Overwrites whatever token, trx, module and auth the caller set, giving each request
            // a fresh trx.
            request.Token = _token;
            request.Trx = InternalUtils.CreateTrx();
            request.Module = PModule.PGamesPilot;
            request.Auth = RequestUtils.GetDefaultAuth();
            // Only the first request after a connection change, or after a refused connection in
            // CheckAnswer, carries the subscribe for the pilot module.
            if (!_subscribed)
            {
                request.Connection = new PConnection { Type = PRequestType.Subscribe, Modules = { PModule.PGamesPilot } };
                // Marked at send time, not on the answer; a refusal is caught later by
                // CheckAnswer, which clears the flag again.
                _subscribed = true;
            }

            return _client.Send(request);
        }

        /// <summary>Counts what an answer says about the device: expired, connection refused, an error status.</summary>
        public void CheckAnswer(PClientResponse response)
        {
            // The three checks are independent, so one answer can add several counters, for
            // example both "ResponseExpired" and a "ResponseStatus" one.
            if (response.IsExpired)
                DeviceStats.Add("ResponseExpired");
            if (response.Status != PStatus.Ok)
                DeviceStats.Add("ResponseStatus" + response.Status);
            if (response.Connection != null && response.Connection.Result != PResult.Success)
            {
                // The next request asks again.
                _subscribed = false;
                DeviceStats.Add("Connection" + response.Connection.Result);
                Log($"connection {response.Connection.Result}");
            }
        }

        /// <summary>A request that failed without an answer.</summary>
        public void CountError(string action, Exception error)
        {
            // A TimeoutException counts as "Timeout"; any other exception counts as "Error" plus
            // its type name, such as "ErrorSocketException".
            DeviceStats.Add(error is TimeoutException ? "Timeout" : "Error" + error.GetType().Name);
            Log($"{action} failed: {error.Message}");
        }

        public void Log(string line)
        {
            // Every line carries the device index and account, as in "#3 acc=1042 connected".
            _logger.Log($"#{_index} acc={_accountId} {line}");
        }

        protected void Connect()
        {
            // Frames are compressed from 1000 bytes up; host and port come from TestCfg.Settings.
            _client.Init(new TcpConfig
            {
                Compression = true,
                CompressionFromSize = 1000,
                Host = TestCfg.Settings.Host,
                Port = TestCfg.Settings.Port,
            }, ClientLog);
        }

        protected abstract void UpdateGame(float deltaTime);

        /// <summary>An answer that matches no request: the server's pushes.</summary>
        protected abstract void OnPush(PClientResponse response);

        private PClientRequest CreatePingRequest()
        {
            // The ping has a fresh trx, the short auth instead of the default one, and the local
            // clock as a file time; it sets no module and no subscribe.
            return new PClientRequest
            {
                Trx = InternalUtils.CreateTrx(),
                Token = _token,
                Auth = RequestUtils.GetShortAuth(),
                Ping = new PPing { Time = (ulong)DateTime.Now.ToFileTime() },
            };
        }
    }
}
