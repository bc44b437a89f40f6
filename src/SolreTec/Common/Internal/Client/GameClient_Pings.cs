namespace SolreTec.Common.Internal.Client
{
    public partial class GameClient
    {
        // SHELL: filled by the issue "Network client".
        private void UpdatePings(bool connecting)
        {
        }
    }
}
