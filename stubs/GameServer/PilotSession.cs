// Stand-in for the game server: one connection to the pilot-game logic and the device (token) it
// plays for.
using System.Collections.Generic;
using ZalmeNo.Internal.Proto.Stellar;

namespace GameServer
{
    /// <summary>A connection: the device of its last request, whether it holds that device's token, its waiting pushes.</summary>
    public class PilotSession
    {
        internal PilotDevice Device;
        internal bool Subscribed;
        internal readonly List<PClientResponse> Pushes = new List<PClientResponse>();
    }

    /// <summary>A token's device: its id, the balance of each place and the bet of each place in this round.</summary>
    internal class PilotDevice
    {
        public ulong Id;
        public readonly SortedDictionary<uint, long> Balances = new SortedDictionary<uint, long>();
        public readonly Dictionary<uint, PPilotBet> Bets = new Dictionary<uint, PPilotBet>();
    }
}
