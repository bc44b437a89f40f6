// Stand-in for the game server: the TCP listener of the native format on one loopback port and of
// the web format on another, over one pilot-game logic.
namespace GameServer
{
    // SHELL: filled by the issue "Network client".
    public class GameServerListener
    {
        /// <summary>Starts listening on 127.0.0.1; a port of 0 takes a free one.</summary>
        public void Start(int port, int webPort)
        {
        }

        public int Port { get; private set; }

        public int WebPort { get; private set; }

        public void Stop()
        {
        }
    }
}
