/*
 * Each connection is its own Connection object with its own reader thread, which stamps every
 * parsed frame with its arrival time before queuing it. The owner calls Init once, then Update
 * from one thread; responses are dispatched there in arrival order. ObservableSend records a
 * request under its trx before writing it, and Dispatch uses that trx to complete the matching
 * observer. Anything without a match goes to OnReceive. _pending and _unsent are guarded by the
 * same lock on _pending.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Google.Protobuf;
using log4net;
using UniRx;

namespace org.ElvoMex.Internal
{
    /// <summary>
    /// A request/response connection over framed protobuf (see FrameCodec). A reader thread queues
    /// what arrives; Update, called every frame by the owner, dispatches it on the calling thread,
    /// pings, reconnects after a drop and fails requests that get no answer.
    /// </summary>
    public abstract class ClientRequester<TReq, TRes>
        where TReq : IMessage<TReq>, new()
        where TRes : IMessage<TRes>, new()
    {
        /// <summary>An answer read later than this after its request is marked expired.</summary>
        private static readonly TimeSpan ExpireTime = TimeSpan.FromSeconds(2);
        /// <summary>A request with no answer after this fails with a TimeoutException.</summary>
        private static readonly TimeSpan TimeoutTime = TimeSpan.FromSeconds(6);
        private static readonly TimeSpan PingInterval = TimeSpan.FromSeconds(1);
        /// <summary>
        /// Counted from the start of each connect attempt: a try at 10.0 s that fails at 10.2 s
        /// allows the next at 11.0 s.
        /// </summary>
        private static readonly TimeSpan ReconnectDelay = TimeSpan.FromSeconds(1);

        private static readonly MessageParser<TRes> Parser = new MessageParser<TRes>(() => new TRes());

        /// <summary>
        /// _pending holds requests awaiting an answer, keyed by trx, and never holds empty trx
        /// values; _unsent holds requests written while disconnected, and one request can sit in
        /// both.
        /// </summary>
        private readonly Dictionary<ByteString, Pending> _pending = new Dictionary<ByteString, Pending>();
        private readonly List<Pending> _unsent = new List<Pending>();
        /// <summary>
        /// A concurrent queue, because the reader thread adds and the Update thread takes.
        /// </summary>
        private readonly ConcurrentQueue<Received> _received = new ConcurrentQueue<Received>();
        private TcpConfig _config;
        private ILog _log;
        private Connection _connection;
        private DateTime _nextConnect;
        private DateTime _nextPing;
        private bool _disposed;

        protected Action<TRes> OnReceive { get; set; }

        public TcpStats<TReq, TRes> TcpStats { get; } = new TcpStats<TReq, TRes>(100, 30);

        protected abstract ByteString GetTrx(TRes response);

        protected abstract ByteString GetTrx(TReq request);

        protected abstract void SetExpiredStatus(TRes response);

        /// <summary>Sent about once a second while connected, unless null.</summary>
        protected abstract TReq PingRequest { get; }

        /// <summary>
        /// Update does nothing until this has set _config, and Init also starts the first
        /// connection.
        /// </summary>
        public void Init(TcpConfig config, ILog log)
        {
            _config = config;
            _log = log;
            Connect();
        }

        public void Update(float deltaTime)
        {
            if (_config == null || _disposed)
                return;

            var now = DateTime.UtcNow;
            // Reconnects only once the connection has closed and ReconnectDelay has passed since
            // the last attempt.
            if (_connection.Closed && now >= _nextConnect)
                Connect();

            // What arrived so far goes first, so a ping sent below waits at least for the next Update.
            while (_received.TryDequeue(out var received))
                Dispatch(received);

            // Held requests are written only while connected; otherwise they stay in _unsent.
            if (_connection.Connected)
            {
                Pending[] unsent;
                lock (_pending)
                {
                    // Copied and cleared under the lock, then written outside it; a write that
                    // finds the connection gone puts the request back into _unsent.
                    unsent = _unsent.ToArray();
                    _unsent.Clear();
                }

                foreach (var p in unsent)
                    Write(p);

                if (now >= _nextPing)
                {
                    _nextPing = now + PingInterval;
                    var ping = PingRequest;
                    // Pings go through Enqueue like other requests, so with a trx they wait in
                    // _pending, feed the ping statistics on answer and time out like the rest,
                    // with no observer to tell.
                    if (ping != null)
                        Enqueue(new Pending(ping, null, GetTrx(ping)));
                }
            }

            List<Pending> timedOut;
            lock (_pending)
            {
                // Timeout counts from Created, not Sent, so time spent unsent counts too: a
                // request held 4 s before connecting fails 2 s after it is written.
                timedOut = _pending.Values.Where(p => now - p.Created > TimeoutTime).ToList();
                // Forget also drops timed-out requests from _unsent, so they are never written
                // later.
                foreach (var p in timedOut)
                    Forget(p);
            }

            // Observers hear of timeouts after the lock is released.
            foreach (var p in timedOut)
                p.Observer?.OnError(new TimeoutException($"No answer to {p.Trx.ToBase64()} in {TimeoutTime.TotalSeconds} s"));
        }

        /// <summary>
        /// False before Init, while _connection is still null.
        /// </summary>
        public bool IsConnected() => _connection?.Connected == true;

        /// <summary>Drops the current connection and connects again to the same address.</summary>
        public void Reconnect()
        {
            if (_config != null && !_disposed)
                Connect();
        }

        public void Dispose()
        {
            _disposed = true;
            // After this, Update and Reconnect do nothing; closing ends the reader's blocking
            // read, and its exception is not logged because Closed is set.
            _connection?.Close();
        }

        /// <summary>Sends request on subscribe; its answer (matched by trx) is the one value.</summary>
        protected IObservable<TRes> ObservableSend(TReq request)
        {
            // Nothing is sent until subscription, and each subscription sends the request again
            // under a new Pending; with the same trx, the later one replaces the earlier in
            // _pending.
            return Observable.Create<TRes>(observer =>
            {
                var pending = new Pending(request, observer, GetTrx(request));
                Enqueue(pending);
                // Disposing the subscription forgets the request, so a later answer to it goes to
                // OnReceive.
                return new Unsubscriber(() =>
                {
                    lock (_pending)
                        Forget(pending);
                });
            });
        }

        private void Connect()
        {
            // Closing the old connection makes its reader exit; each reader holds its own
            // Connection, so an old thread closing late leaves the new one alone.
            _connection?.Close();
            var connection = new Connection();
            _connection = connection;
            _nextConnect = DateTime.UtcNow + ReconnectDelay;
            // The socket connect blocks on this background thread, never on the caller.
            new Thread(() => Read(connection, _config.Host, _config.Port)) { IsBackground = true, Name = "ClientRequester" }.Start();
        }

        /// <summary>The reader thread: connects, then queues every frame until the connection ends.</summary>
        private void Read(Connection connection, string host, int port)
        {
            bool opened = false;
            try
            {
                connection.Client.Connect(host, port);
                connection.Client.NoDelay = true;
                connection.Stream = connection.Client.GetStream();
                opened = true;
                TcpStats.OnConnected();
                // A connection closed while still connecting never reports as connected.
                connection.Connected = !connection.Closed;
                _log?.Debug($"Connected {host}:{port}");

                byte[] payload;
                // A null payload ends the loop, and the connection closes below.
                while ((payload = FrameCodec.Read(connection.Stream, out int frameSize)) != null)
                {
                    TcpStats.ReceivedTraffic.Add(frameSize);
                    // The arrival time is stamped here, so expiry and PingResponse measure to
                    // arrival, not to dispatch.
                    _received.Enqueue(new Received(Parser.ParseFrom(payload), payload.Length, DateTime.UtcNow));
                }
            }
            catch (Exception e)
            {
                if (!connection.Closed)
                    _log?.Debug($"Connection {host}:{port} ended: {e.Message}");
            }

            // OnDisconnected is paired only with an earlier OnConnected.
            if (opened)
                TcpStats.OnDisconnected();
            // Closing in every case lets Update see Closed and reconnect after the delay.
            connection.Close();
        }

        private void Enqueue(Pending pending)
        {
            // A request with an empty trx is never tracked, so it has no match and no timeout.
            if (!pending.Trx.IsEmpty)
                lock (_pending)
                    _pending[pending.Trx] = pending;
            Write(pending);
        }

        /// <summary>Writes pending now, or keeps it for Update to write once connected.</summary>
        private void Write(Pending pending)
        {
            var connection = _connection;
            // Not connected: kept for Update to write, while any _pending entry and its timeout
            // stay.
            if (connection?.Connected != true)
            {
                lock (_pending)
                    _unsent.Add(pending);
                return;
            }

            var payload = pending.Request.ToByteArray();
            var frame = FrameCodec.Encode(payload, _config.Compression, _config.CompressionFromSize);
            try
            {
                // The lock keeps frames from threads that send at the same time from interleaving,
                // and Sent is stamped just before the frame goes out.
                lock (connection)
                {
                    pending.Sent = DateTime.UtcNow;
                    connection.Stream.Write(frame, 0, frame.Length);
                }

                TcpStats.RequestSizeHandler.Add(payload.Length);
                TcpStats.SentTraffic.Add(frame.Length);
            }
            catch (Exception e)
            {
                _log?.Debug($"Send failed: {e.Message}");
                // A failed write closes the connection; the request is not written again and ends
                // by timeout while it is still in _pending.
                connection.Close();
            }
        }

        private void Dispatch(Received received)
        {
            var response = received.Response;
            var trx = GetTrx(response);
            Pending pending = null;
            lock (_pending)
            {
                // A null, empty or unknown trx, such as a late answer after a timeout or
                // unsubscribe, leaves pending null, and the response goes to OnReceive.
                if (trx != null && !trx.IsEmpty && _pending.TryGetValue(trx, out pending))
                    Forget(pending);
            }

            try
            {
                if (pending == null)
                {
                    TcpStats.ResponseSizeNoTrxHandler.Add(received.Size);
                    OnReceive?.Invoke(response);
                    return;
                }

                TcpStats.ResponseSizeHandler.Add(received.Size);
                // PingResponse measures from send to arrival, and PingComplete from send to this
                // dispatch.
                TcpStats.PingResponse.Add(received.Time - pending.Sent);
                TcpStats.PingComplete.Add(DateTime.UtcNow - pending.Sent);
                // An answer arriving more than 2 s after creation is still delivered, with its
                // status set by the subclass: created at 10.0 s, arrived at 12.5 s, it is marked
                // expired.
                if (received.Time - pending.Created > ExpireTime)
                    SetExpiredStatus(response);
                pending.Observer?.OnNext(response);
                pending.Observer?.OnCompleted();
            }
            catch (Exception e)
            {
                // Exceptions from OnReceive or observers are only logged, so the remaining queued
                // responses are still dispatched.
                _log?.Error($"Response handling failed: {e}");
            }
        }

        /// <summary>Removes pending from the waiting requests; called under the lock of _pending.</summary>
        private void Forget(Pending pending)
        {
            // Removes the entry only if it is this same Pending, so a newer request that reused
            // the trx stays.
            if (_pending.TryGetValue(pending.Trx, out var stored) && stored == pending)
                _pending.Remove(pending.Trx);
            _unsent.Remove(pending);
        }

        private class Pending
        {
            public readonly TReq Request;
            public readonly ByteString Trx;
            public readonly IObserver<TRes> Observer;
            public readonly DateTime Created = DateTime.UtcNow;
            /// <summary>
            /// Stays default until the request is written.
            /// </summary>
            public DateTime Sent;

            public Pending(TReq request, IObserver<TRes> observer, ByteString trx)
            {
                Request = request;
                Observer = observer;
                // A null trx becomes Empty, which Enqueue never tracks.
                Trx = trx ?? ByteString.Empty;
            }
        }

        private readonly struct Received
        {
            public readonly TRes Response;
            public readonly int Size;
            public readonly DateTime Time;

            public Received(TRes response, int size, DateTime time)
            {
                Response = response;
                Size = size;
                Time = time;
            }
        }

        private class Connection
        {
            public readonly TcpClient Client = new TcpClient();
            public NetworkStream Stream;
            /// <summary>
            /// Volatile, because the reader thread sets these flags and the Update thread reads
            /// them.
            /// </summary>
            public volatile bool Connected;
            public volatile bool Closed;

            public void Close()
            {
                Closed = true;
                Connected = false;
                Client.Dispose();
            }
        }

        private class Unsubscriber : IDisposable
        {
            private readonly Action _dispose;

            public Unsubscriber(Action dispose)
            {
                _dispose = dispose;
            }

            /// <summary>
            /// Runs the given action on every call.
            /// </summary>
            public void Dispose() => _dispose();
        }
    }
}
