/*
 * Collects one client's transport statistics: connect and drop counters, two round-trip timers,
 * three message-size accumulators and two traffic windows. Each accumulator guards its own state,
 * either with its own lock or with an interlocked counter, so different threads can feed them at
 * once. GetAllStats flattens the current values into one dictionary keyed by name for reporting.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace org.ElvoMex.Internal
{
    /// <summary>
    /// What a ClientRequester measures: connects and drops, round trips (until the answer is read
    /// off the socket, and until it is dispatched), message sizes and traffic. Thread-safe.
    /// </summary>
    public class TcpStats<TReq, TRes>
    {
        /// <summary>
        /// Changed only through Interlocked.Increment in OnConnected and OnDisconnected, so
        /// concurrent calls never lose a count.
        /// </summary>
        private int _transportConnected;
        private int _transportDisconnected;

        /// <summary>
        /// pingSamples is how many recent round trips both PingStats average over.
        /// trafficWindowSeconds is the span in seconds that both TrafficStats sum over.
        /// </summary>
        public TcpStats(int pingSamples, int trafficWindowSeconds)
        {
            PingResponse = new PingStats(pingSamples);
            PingComplete = new PingStats(pingSamples);
            SentTraffic = new TrafficStats(trafficWindowSeconds);
            ReceivedTraffic = new TrafficStats(trafficWindowSeconds);
        }

        public int TransportConnected => _transportConnected;
        public int TransportDisconnected => _transportDisconnected;
        public PingStats PingResponse { get; }
        public PingStats PingComplete { get; }
        public SizeStats RequestSizeHandler { get; } = new SizeStats();
        public SizeStats ResponseSizeHandler { get; } = new SizeStats();
        /// <summary>Responses that answer no request (pushes).</summary>
        public SizeStats ResponseSizeNoTrxHandler { get; } = new SizeStats();
        public TrafficStats SentTraffic { get; }
        public TrafficStats ReceivedTraffic { get; }

        internal void OnConnected() => System.Threading.Interlocked.Increment(ref _transportConnected);

        internal void OnDisconnected() => System.Threading.Interlocked.Increment(ref _transportDisconnected);

        /// <summary>
        /// Each value is read on its own, under its own lock, so the dictionary is not one atomic
        /// snapshot. SentBytes and SentBytesPerSecond each prune the window separately and may
        /// differ slightly.
        /// </summary>
        public Dictionary<string, object> GetAllStats()
        {
            return new Dictionary<string, object>
            {
                ["TransportConnected"] = TransportConnected,
                ["TransportDisconnected"] = TransportDisconnected,
                ["PingResponseAverage"] = PingResponse.AveragePing,
                ["PingResponseMax"] = PingResponse.MaxPing,
                ["PingResponseLast"] = PingResponse.LastPing,
                ["PingCompleteAverage"] = PingComplete.AveragePing,
                ["PingCompleteMax"] = PingComplete.MaxPing,
                ["PingCompleteLast"] = PingComplete.LastPing,
                ["RequestSizeAverage"] = RequestSizeHandler.AverageSize,
                ["RequestSizeMax"] = RequestSizeHandler.MaxSize,
                ["ResponseSizeAverage"] = ResponseSizeHandler.AverageSize,
                ["ResponseSizeMax"] = ResponseSizeHandler.MaxSize,
                ["ResponseNoTrxSizeAverage"] = ResponseSizeNoTrxHandler.AverageSize,
                ["ResponseNoTrxSizeMax"] = ResponseSizeNoTrxHandler.MaxSize,
                ["SentBytes"] = SentTraffic.Bytes,
                ["SentBytesPerSecond"] = SentTraffic.BytesPerSecond,
                ["SentTotalBytes"] = SentTraffic.TotalBytes,
                ["ReceivedBytes"] = ReceivedTraffic.Bytes,
                ["ReceivedBytesPerSecond"] = ReceivedTraffic.BytesPerSecond,
                ["ReceivedTotalBytes"] = ReceivedTraffic.TotalBytes,
            };
        }
    }

    /// <summary>Round trips in milliseconds: the average of the last samples, the max and the last.</summary>
    public class PingStats
    {
        /// <summary>
        /// With samples 0 or less, each Add removes the value it just queued, so AveragePing stays
        /// 0 while MaxPing and LastPing still update.
        /// </summary>
        private readonly int _samples;
        /// <summary>
        /// Also serves as the lock object for all of this instance's state.
        /// </summary>
        private readonly Queue<int> _last = new Queue<int>();

        public PingStats(int samples)
        {
            _samples = samples;
        }

        public double AveragePing
        {
            // LINQ Average throws on an empty sequence, so no samples gives 0 instead.
            get { lock (_last) return _last.Count == 0 ? 0 : _last.Average(); }
        }

        /// <summary>
        /// Starts at 0 and only rises, covering every sample since creation rather than just the
        /// averaged window.
        /// </summary>
        public int MaxPing { get; private set; }
        public int LastPing { get; private set; }

        internal void Add(TimeSpan time)
        {
            // The cast truncates the fraction, so 12.9 ms is stored as 12.
            int ms = (int)time.TotalMilliseconds;
            lock (_last)
            {
                _last.Enqueue(ms);
                // Keeps at most _samples values: with 3 samples, adding 10, 20, 30 and 40 leaves
                // 20, 30, 40, so the average is 30, the max 40 and the last 40.
                if (_last.Count > _samples)
                    _last.Dequeue();
                MaxPing = Math.Max(MaxPing, ms);
                LastPing = ms;
            }
        }
    }

    /// <summary>Message sizes in bytes.</summary>
    public class SizeStats
    {
        /// <summary>
        /// Count and total cover every size since creation, with no window. long keeps the total
        /// from overflowing where int sizes would.
        /// </summary>
        private long _count;
        private long _total;

        public double AverageSize
        {
            // Sizes 100 and 300 give 200. With nothing added, the result is 0 rather than a
            // division by zero.
            get { lock (this) return _count == 0 ? 0 : (double)_total / _count; }
        }

        /// <summary>
        /// Starts at 0 and only rises.
        /// </summary>
        public int MaxSize { get; private set; }

        internal void Add(int size)
        {
            lock (this)
            {
                _count++;
                _total += size;
                MaxSize = Math.Max(MaxSize, size);
            }
        }
    }

    /// <summary>Bytes on the wire: within the last window, per second of it, and in total.</summary>
    public class TrafficStats
    {
        private readonly TimeSpan _window;
        /// <summary>
        /// Each Add is kept with its UTC time until it falls out of the window. Entries are queued
        /// in time order under the lock.
        /// </summary>
        private readonly Queue<(DateTime time, int bytes)> _recent = new Queue<(DateTime, int)>();
        /// <summary>
        /// Always equals the sum of the bytes still queued in _recent. Add and Prune keep the two
        /// in step.
        /// </summary>
        private long _bytes;

        public TrafficStats(int windowSeconds)
        {
            _window = TimeSpan.FromSeconds(windowSeconds);
        }

        public long Bytes
        {
            // Prunes first, so entries that aged out since the last Add are no longer counted.
            get { lock (_recent) { Prune(); return _bytes; } }
        }

        /// <summary>
        /// Divides by the full window length, not by the time actually covered: with a 10 s window
        /// holding 5000 bytes the result is 500 even if all of it arrived in the last second. A 0 s
        /// window makes this a double division by zero, giving NaN or infinity rather than
        /// throwing.
        /// </summary>
        public double BytesPerSecond => Bytes / _window.TotalSeconds;

        /// <summary>
        /// Never pruned; counts every Add since creation.
        /// </summary>
        public long TotalBytes { get; private set; }

        internal void Add(int bytes)
        {
            lock (_recent)
            {
                // Pruning here as well keeps the queue bounded when only Add is ever called.
                Prune();
                _recent.Enqueue((DateTime.UtcNow, bytes));
                _bytes += bytes;
                TotalBytes += bytes;
            }
        }

        private void Prune()
        {
            var from = DateTime.UtcNow - _window;
            // The queue is oldest first, so the loop stops at the first entry still inside the
            // window. With a 10 s window at t = 10 s, entries stamped before t = 0 are removed and
            // one at exactly t = 0 stays.
            while (_recent.Count > 0 && _recent.Peek().time < from)
                _bytes -= _recent.Dequeue().bytes;
        }
    }
}
