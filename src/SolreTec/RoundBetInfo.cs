namespace SolreTec
{
    /// <summary>One bet of a round as the game shows it.</summary>
    public class RoundBetInfo
    {
        public string Name;
        public ulong Bet;
        public ulong Win;
        public long Time;
        public bool IsPlayer;
        public bool IsCurrentDevice;
        public bool IsMobile;
        public int Place;
    }
}
