/*
 * At start, takes the main game client from GlobalModelFields and builds one names cache that a
 * RocketGameUpdater and a pilot-module DeviceNamesUpdater share. When the client is a GameClient,
 * the updater becomes its ClientHandler. On destroy, the updater is disposed.
 */
using org.ElvoMex.Core;
using SolreTec.Common;
using SolreTec.Common.Internal.Client;
using ZalmeNo.Internal.Proto.Stellar;

namespace SolreTec.RocketGame.InternalRocket
{
    /// <summary>
    /// The game scene's start: joins the pilot game's updater and the names updater to the main
    /// game client.
    /// </summary>
    public class RocketGameMain : MonoBehaviourTool
    {
        private DeviceNamesCache _namesCache;
        private RocketGameUpdater _updater;
        private DeviceNamesUpdater _namesUpdater;

        public RocketGameMain()
        {
            AddStart(StartThis);
            AddDestroy(DestroyThis);
        }

        private void StartThis()
        {
            var client = GlobalModelFields.MainGameClient;
            _namesCache = new DeviceNamesCache();
            _updater = new RocketGameUpdater(Settings.Model, client, _namesCache);
            _namesUpdater = new DeviceNamesUpdater(_namesCache, client, PModule.PGamesPilot);
            // Only a GameClient gets the handler; another IGameClientMainRequester, or a null
            // client, fails the pattern test and gets none.
            if (client is GameClient gameClient)
                gameClient.ClientHandler = _updater;
        }

        private void DestroyThis()
        {
            // _updater is still null when StartThis never ran, hence the null-conditional call.
            _updater?.Dispose();
        }
    }
}
