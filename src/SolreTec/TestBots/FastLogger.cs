using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace SolreTec.TestBots
{
    /// <summary>
    /// Appends the devices' log lines to devices.log in TestCfg.PathResult: Log only queues the
    /// line, a pool task writes what is queued.
    /// </summary>
    public class FastLogger
    {
        private readonly ConcurrentQueue<string> _lines = new ConcurrentQueue<string>();
        private readonly string _file = System.IO.Path.Combine(TestCfg.PathResult, "devices.log");
        private int _writing;

        public void Log(string line)
        {
            _lines.Enqueue($"{DateTime.Now:HH:mm:ss.fff} {line}");
            if (Interlocked.CompareExchange(ref _writing, 1, 0) == 0)
                Task.Run(Write);
        }

        private void Write()
        {
            // A line queued after the last dequeue but before the flag is cleared is taken by
            // another round here, since its Log call found the flag still set.
            do
            {
                using (var writer = File.AppendText(_file))
                {
                    while (_lines.TryDequeue(out var line))
                        writer.WriteLine(line);
                }

                Volatile.Write(ref _writing, 0);
            } while (!_lines.IsEmpty && Interlocked.CompareExchange(ref _writing, 1, 0) == 0);
        }
    }
}
