/*
 * Every 0.5 seconds, asks the cache which device IDs still have no name. If there are any, it
 * sends one client request with those IDs and the configured module, then writes each returned
 * client ID, device ID and name back into the cache.
 */
using org.ElvoMex.Core;
using SolreTec.Common.Internal.Client;
using SolreTec.RocketGame.InternalRocket;
using ZalmeNo.Internal.Proto.Stellar;
using UniRx;
using UnityEngine;

namespace SolreTec.Common
{
    public class DeviceNamesUpdater : SimpleBehaviourTool
    {
        private DeviceNamesCache _cache;
        private bool _requesting = false;
        private PModule _module;
        private IGameClientMainRequester _gameClient;

        public DeviceNamesUpdater(DeviceNamesCache cache, 
            IGameClientMainRequester gameClient, 
            PModule module)
        {
            _module = module;
            _cache = cache;
            _gameClient = gameClient;
            
            AddLoop(RequestNames, 0.5f);
        }

        private void RequestNames()
        {
            if(_requesting)
                return;
            var notCachedNames = _cache.GetNotCachedNames();
            // Nothing is sent when the cache returns null or an empty ID list.
            if (notCachedNames == null || notCachedNames.DeviceIds.Count == 0)
                return;
            Debug.LogError(notCachedNames);
            _gameClient.Request(new PClientRequest()
            {
                Module = _module,
                Names = notCachedNames
            }, null, true).Subscribe(res =>
            {
                // A response without a Names block leaves the cache unchanged; request errors are
                // passed to Log.Error.
                if (res.Names != null)
                {
                    foreach (var id in res.Names.DeviceIds)
                    {
                        _cache.UpdateNameId(id.ClientId, id.DeviceId, id.Name);
                    }
                }
            }, Log.Error);
        }
    }
}
