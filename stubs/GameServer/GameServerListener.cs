// Stand-in for the game server: the TCP listener of the native format on one loopback port and of
// the web format on another, over one pilot-game logic.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Google.Protobuf;
using org.ElvoMex.Internal;
using ZalmeNo.Internal.Proto.Stellar;

namespace GameServer
{
    public class GameServerListener
    {
        private const int CompressionFromSize = 1000;
        private const int ClockMs = 20;

        private readonly PilotGameLogic _logic;
        private readonly List<Connection> _connections = new List<Connection>();
        private TcpListener _native;
        private TcpListener _web;
        private Thread _clock;
        private volatile bool _running;

        /// <summary>The logic's first round begins firstRoundDelay seconds after the start.</summary>
        public GameServerListener(double firstRoundDelay = 0)
        {
            _logic = new PilotGameLogic(firstRoundDelay);
        }

        public int Port { get; private set; }

        public int WebPort { get; private set; }

        /// <summary>Starts listening on 127.0.0.1; a port of 0 takes a free one.</summary>
        public void Start(int port, int webPort)
        {
            _native = Listen(port, false);
            _web = Listen(webPort, true);
            Port = ((IPEndPoint)_native.LocalEndpoint).Port;
            WebPort = ((IPEndPoint)_web.LocalEndpoint).Port;
            _running = true;
            _clock = new Thread(RunClock) { IsBackground = true, Name = "GameServer clock" };
            _clock.Start();
        }

        /// <summary>Closes both ports and every connection; the logic (devices, balances) stays for a next Start.</summary>
        public void Stop()
        {
            _running = false;
            _native?.Stop();
            _web?.Stop();
            Connection[] connections;
            lock (_connections)
                connections = _connections.ToArray();
            foreach (Connection connection in connections)
                Close(connection);
            _clock?.Join();
        }

        private TcpListener Listen(int port, bool web)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() => Accept(listener, web)) { IsBackground = true, Name = "GameServer accept" }.Start();
            return listener;
        }

        private void Accept(TcpListener listener, bool web)
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    client.NoDelay = true;
                    var connection = new Connection { Client = client, Stream = client.GetStream(), Web = web, Session = _logic.Connect() };
                    lock (_connections)
                        _connections.Add(connection);
                    new Thread(() => Serve(connection)) { IsBackground = true, Name = "GameServer connection" }.Start();
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                // stopped
            }
        }

        /// <summary>Answers each request frame, then sends the pushes waiting for this connection.</summary>
        private void Serve(Connection connection)
        {
            try
            {
                byte[] payload;
                while ((payload = FrameCodec.Read(connection.Stream, out _)) != null)
                {
                    PClientRequest request = connection.Web
                        ? WebFormat.ToNative(PClientWebRequest.Parser.ParseFrom(payload))
                        : PClientRequest.Parser.ParseFrom(payload);
                    // Held while answering, so the pushes the request causes follow its answer.
                    lock (connection)
                    {
                        Write(connection, _logic.Handle(connection.Session, request));
                        Flush(connection);
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidDataException)
            {
                // closed, or a frame that holds no request (InvalidProtocolBufferException is an IOException)
            }

            Close(connection);
        }

        /// <summary>Advances the logic with real time and sends the pushes it made.</summary>
        private void RunClock()
        {
            var watch = Stopwatch.StartNew();
            double last = 0;
            while (_running)
            {
                Thread.Sleep(ClockMs);
                double now = watch.Elapsed.TotalSeconds;
                _logic.Advance(now - last);
                last = now;

                Connection[] connections;
                lock (_connections)
                    connections = _connections.ToArray();
                foreach (Connection connection in connections)
                {
                    try
                    {
                        lock (connection)
                            Flush(connection);
                    }
                    catch (Exception e) when (e is IOException || e is ObjectDisposedException)
                    {
                        Close(connection);
                    }
                }
            }
        }

        private void Flush(Connection connection)
        {
            foreach (PClientResponse push in _logic.TakePushes(connection.Session))
                Write(connection, push);
        }

        private static void Write(Connection connection, PClientResponse response)
        {
            byte[] payload = connection.Web ? WebFormat.ToWeb(response).ToByteArray() : response.ToByteArray();
            byte[] frame = FrameCodec.Encode(payload, true, CompressionFromSize);
            connection.Stream.Write(frame, 0, frame.Length);
        }

        private void Close(Connection connection)
        {
            lock (_connections)
            {
                if (!_connections.Remove(connection))
                    return;
            }

            _logic.Disconnect(connection.Session);
            connection.Client.Close();
        }

        private class Connection
        {
            public TcpClient Client;
            public NetworkStream Stream;
            public bool Web;
            public PilotSession Session;
        }
    }
}
