using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;
using Newtonsoft.Json;
using org.ElvoMex.Tools;
using UniRx;

namespace SolreTec.Common.Internal.Client
{
    /// <summary>
    /// Times a TCP connect to each server address of a UrlType (from servers.json, which ships
    /// beside the program) and calls back on the main thread with the fastest, or null when none
    /// answers.
    /// </summary>
    public class ServerPinger : IDisposable
    {
        private static readonly TimeSpan ConnectTimeout = TimeSpan.FromSeconds(3);
        private static Dictionary<UrlType, List<ServerAddressData>> _servers;

        private readonly IDisposable _pinging;

        /// <summary>The server addresses of each UrlType, read from servers.json on first use.</summary>
        public static Dictionary<UrlType, List<ServerAddressData>> Servers
        {
            get => _servers ??= JsonConvert.DeserializeObject<Dictionary<UrlType, List<ServerAddressData>>>(
                File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "servers.json")));
            set => _servers = value;
        }

        public ServerPinger(UrlType urlType, Action<ServerAddressData> onBestAddressSelected)
        {
            var addresses = Servers.TryGetValue(urlType, out var list) ? list : new List<ServerAddressData>();
            _pinging = Observable.Start(() => SelectBest(addresses))
                .ObserveOnMainThread()
                .Subscribe(onBestAddressSelected);
        }

        public void Dispose()
        {
            _pinging.Dispose();
        }

        private static ServerAddressData SelectBest(List<ServerAddressData> addresses)
        {
            var pings = addresses.Select(a => Task.Run(() => Ping(a))).ToArray();
            return pings.Select(p => p.Result).Where(a => a != null).OrderBy(a => a.Ping).FirstOrDefault();
        }

        /// <summary>A copy of address with the time of a TCP connect to it, or null when it fails.</summary>
        private static ServerAddressData Ping(ServerAddressData address)
        {
            using var client = new TcpClient();
            var watch = Stopwatch.StartNew();
            try
            {
                if (!client.ConnectAsync(address.Ip, address.Port).Wait(ConnectTimeout))
                    return null;
            }
            catch (AggregateException)
            {
                return null;
            }

            return new ServerAddressData { Ip = address.Ip, Port = address.Port, Ping = watch.ElapsedMilliseconds };
        }
    }
}
