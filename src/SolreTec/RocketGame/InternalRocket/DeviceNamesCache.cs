using ZalmeNo.Internal.Proto.Stellar;

namespace SolreTec.RocketGame.InternalRocket
{
    // SHELL: filled by the issue "Game start".
    public class DeviceNamesCache
    {
        public PDeviceNames GetNotCachedNames() => null;

        public void UpdateNameId(PClient clientId, ulong deviceId, string name)
        {
        }
    }
}
