/*
 * Runs the game's single network client object. On the first Awake it registers itself globally,
 * survives scene loads, checks the stored network adapters, loads the device token and builds
 * either a local or a TCP transport, depending on the LocalServerEnable setting. Outgoing requests
 * go through Request. It fills in auth, token, transaction id, a default subscribe connection, MAC
 * addresses and referrer, and it turns failed connection results or error statuses into observable
 * errors. Responses pushed by the transport are moved onto the main thread and passed to
 * ClientHandler. A connection failure seen in a response is stored and picked up by the next
 * update, which switches to the Disconnect scene.
 */
namespace SolreTec.Common.Internal.Client
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.NetworkInformation;
    using global::log4net;
    using global::org.ElvoMex.Core;
    using global::org.ElvoMex.Core.Utils;
    using global::org.ElvoMex.Internal;
    using global::org.ElvoMex.Tools;
    using global::org.ElvoMex.Tools.Internal;
    using global::ZalmeNo.Internal.Proto.Stellar;
    using global::SolreTec.Common.Internal.LocalServer;

    using global::Google.Protobuf;

    using global::UnityEngine;

    using global::UniRx;

    using Observable = global::UniRx.Observable;

    using SceneManager = global::UnityEngine.SceneManagement.SceneManager;

    public partial class GameClient : Binder, IGameClientMainRequester
    {
        /// <summary>
        /// Copied into Cfg.CurrentUrlType during Awake of the first instance.
        /// </summary>
        [SerializeField]
        private UrlType urlType;

        /// <summary>
        /// Copied into Cfg.ForceDebugDisable during Awake of the first instance.
        /// </summary>
        [SerializeField]
        private bool disableDebug = false;

        /// <summary>
        /// Written to the global LocalServerEnable setting during Awake, and that setting decides
        /// whether CreateTcpClient builds the local client or the TCP one.
        /// </summary>
        [SerializeField]
        private bool _enableDebugLogicServer = false;

        private ILog _log = LogManager.GetLogger(nameof(Internal));

        #region Fields

        /// <summary>
        /// When not empty, this hex string replaces the device key as the token in LoadToken;
        /// afterwards it is overwritten with the token actually used.
        /// </summary>
        [Header("Подставить токен")]
        [SerializeField]
        private string _tokenHex;

        /// <summary>
        /// Passed into TcpConfig by InitTcpClient together with compressionFromSize; the local
        /// client is given a default TcpConfig instead.
        /// </summary>
        [SerializeField]
        private bool compression = true;

        [SerializeField]
        private int compressionFromSize = 1000;

        /// <summary>
        /// The transport in use: a GameTcpClientLocal in local mode, otherwise a GameTcpClient;
        /// CreateTcpClient replaces it.
        /// </summary>
        private IGameTcpClient<PClientRequest, PClientResponse> _gameTcpClient;

        /// <summary>
        /// A connection result written from the response pipeline in Request, then read and cleared
        /// by UpdateThis.
        /// </summary>
        private PConnection _resultConnection;

        private MacAddressChecker _macAddressChecker;
        /// <summary>
        /// While this is non-null, Connected reports false; OnBestAddressSelected and local mode
        /// dispose it and clear it.
        /// </summary>
        private ServerPinger _serverPinger;
        /// <summary>
        /// The last server address passed to InitTcpClient; it stays null until one is chosen, and
        /// while it is null CreateTcpClient ends in UpdatePings.
        /// </summary>
        private ServerAddressData _currentDataConnection;
        #endregion


        #region Properties
        public ByteString Token { get; private set; }

        public string TokenHex => Token.ToKeyString();

        /// <summary>
        /// True only when no pinger is active and the transport reports a live connection; a
        /// missing transport gives false.
        /// </summary>
        public bool Connected => _serverPinger == null && _gameTcpClient?.IsConnected() == true;

        public UrlType URLType => urlType;
        public IGameClientHandler ClientHandler { get; set; }

        #endregion


        #region MonoBehaviour functions
        /// <summary>
        /// Registers lifecycle callbacks with the base Binder; Ping runs on a 1f loop and
        /// TcpStatsCollect on a 0.2f loop.
        /// </summary>
        public GameClient()
        {
            AddAwake(AwakeThis);
            AddUpdate(UpdateThis);
            AddDestroy(DestroyThis);
            AddLoop(Ping, 1f);
            AddLoop(TcpStatsCollect, 0.2f);
        }

        /// <summary>
        /// Only the first instance becomes MainGameClient; any later one destroys its own
        /// GameObject. Order matters here: InitMacAddressChecker may remove the device key before
        /// LoadToken reads it, and LocalServerEnable is set before CreateTcpClient reads it.
        /// </summary>
        private void AwakeThis()
        {
            if (GlobalModelFields.MainGameClient == null)
            {
                GlobalModelFields.MainGameClient = this;
                DontDestroyOnLoad(this);
                Cfg.ForceDebugDisable = disableDebug;
                Cfg.CurrentUrlType = URLType;

                _log = LogManager.GetLogger(nameof(Internal));

                // start
                InitMacAddressChecker();
                CommonUtils.CurrentSelectedGame = Cfg.GameCfg.GameType;
                LoadToken();
                
                Settings.GlobalModel.Set("LocalServerEnable", _enableDebugLogicServer);
                // A later change of the local-server flag only calls Reconnect on the existing
                // transport; it does not rebuild the transport.
                Settings.GlobalModel.EventManager.Bind("OnLocalServerEnableChanged", Reconnect);

                CreateTcpClient();
                return;
            }

            Destroy(gameObject);
        }

        /// <summary>
        /// Runs on the main thread, so the scene change asked for by a failed connection happens
        /// here and not inside the response pipeline.
        /// </summary>
        private void UpdateThis()
        {
            _gameTcpClient?.Update(Time.deltaTime);

            if (_resultConnection != null)
            {
                if (_resultConnection.Result != PResult.Success)
                {
                    // Skips the event and the scene change when the Disconnect scene is already
                    // active, so repeated failures do not reload it.
                    if (SceneManager.GetActiveScene().name != "Disconnect")
                    {
                        Settings.Invoke("OnDisconnect");
                        SceneLogger.ChangeScene("Disconnect");
                    }
                }

                // Cleared whether or not the result was a failure, so each stored result is
                // handled once.
                _resultConnection = null;
            }
        }

        private void DestroyThis()
        {
            // Only the registered instance tears down shared state; a duplicate destroyed in
            // AwakeThis leaves the main instance's binding and transport alone.
            if (GlobalModelFields.MainGameClient is GameClient other && other == this)
            {
                Settings.GlobalModel.EventManager.UnBind("OnLocalServerEnableChanged", Reconnect);
                _log.Debug($"Destroy GameClient");
                _gameTcpClient.Dispose();
                GlobalModelFields.MainGameClient = null;
            }
        }

        #endregion


        #region Public functions
        public void Reconnect()
        {
            _gameTcpClient?.Reconnect();
        }

        /// <summary>
        /// For users
        /// </summary>
        /// <returns>returns token</returns>
        public ByteString GetToken()
        {
            return Token;
        }

        /// <summary>
        /// The returned observable throws ConnectionException when a response carries a non-success
        /// connection result and GameTcpException when the status is AnyErrors; otherwise it yields
        /// the response unchanged. Metadata is inserted first because InsertMacAddresses writes
        /// into req.Auth.
        /// </summary>
        public IObservable<PClientResponse> Request(PClientRequest req, ByteString trx = null, bool addConnection = true)
        {
            req = InsertMetaDataToRequest(req, trx);

            // With addConnection false and no connection from the caller, the request has no
            // Connection, so InsertMacAddresses adds no MAC addresses to it.
            if (addConnection && req.Connection == null)
            {
                req.Connection = new PConnection { Type = PRequestType.Subscribe };
                req.Connection.Modules.Add(PModule.PGamesPilot);
            }

            InsertMacAddresses(req);
            InsertReferrer(req);

            return _gameTcpClient.Send(req)
                .Select(res =>
                         {
                             LogResponse(res);
                             if (res.Connection != null && res.Connection.Result != PResult.Success)
                             {
                                 Log.Error("Connection problem: " + res.Connection.Result);
                                 // Stored for UpdateThis before the throw, because the exception
                                 // reaches only this request's subscriber.
                                 _resultConnection = res.Connection;

                                 throw new ConnectionException(res.Connection.Result);
                             }

                             if (res.Status == PStatus.AnyErrors)
                                 throw new GameTcpException<PStatus>(res.Status, res.StatusDescription);

                             return res;
                         });
        }

        /// <summary>
        /// Caps the reported count at the maximum; for example, PlayersCount 120 and MaxPlayerCount
        /// 100 give 100.
        /// </summary>
        public PPlayersCount GetPlayerCount()
        {
            return new PPlayersCount() { PlayerCount = (uint)Math.Min(Model.GetInt("PlayersCount"), Model.GetInt("MaxPlayerCount")) };
        }
        #endregion


        #region Private functions

        /// <summary>
        /// Compares the current adapters with the saved list. When none of the current MACs was
        /// seen before, the device key is removed before LoadToken asks KeyUtils for it, and the
        /// current list is saved as the new reference.
        /// </summary>
        private void InitMacAddressChecker()
        {
            _macAddressChecker = new MacAddressChecker();
            _macAddressChecker.Init();
            if (!_macAddressChecker.CheckAdapters())
            {
                KeyUtils.RemoveDeviceKey();
            }

            _macAddressChecker.Save();
        }

        /// <summary>
        /// In local mode each call builds a new GameTcpClientLocal and drops any pinger, so
        /// Connected can become true. Otherwise an existing GameTcpClient is kept and only
        /// re-initialised with the last address; any other transport is disposed and replaced, and
        /// its stats are published under TcpStats.
        /// </summary>
        private void CreateTcpClient()
        {
            bool localMode = Settings.GlobalModel.GetBool("LocalServerEnable");
            if (localMode)
            {
                Log.Info("START DEMO PLAY");
                Settings.GlobalModel.Set("PingConnectingMessage", false);
                _gameTcpClient = new GameTcpClientLocal();
                _gameTcpClient.Init(new TcpConfig(), _log);
                _gameTcpClient.OnReceiveResponse = OnResponseToMainThreading;
                
                _serverPinger?.Dispose();
                _serverPinger = null;
            }
            else
            {
                if (!(_gameTcpClient is GameTcpClient))
                {
                    _gameTcpClient?.Dispose();
                    _gameTcpClient = new GameTcpClient(CreatePingRequest);
                    Model.Set("TcpStats", _gameTcpClient.TcpStats);
                    _gameTcpClient.OnReceiveResponse = OnResponseToMainThreading;
                }

                InitTcpClient(_currentDataConnection);
            }
            
        }

        /// <summary>
        /// Built fresh each time GameTcpClient reads its PingRequest, so every ping gets a new
        /// transaction id and timestamp; the time is DateTime.Now as a Windows file time in
        /// 100-nanosecond ticks.
        /// </summary>
        private PClientRequest CreatePingRequest()
        {
            return new PClientRequest()
            {
                Trx = InternalUtils.CreateTrx(),
                Token = GlobalModelFields.Token,
                Auth = RequestUtils.GetShortAuth(),
                Ping = new PPing() { Time = (ulong)DateTime.Now.ToFileTime() }
            };
        }

        /// <summary>
        /// A hex value set in the inspector takes priority over the device key; an empty _tokenHex
        /// falls back to KeyUtils. The resulting token is stored in the model under Token.
        /// </summary>
        private void LoadToken()
        {
            Token = ByteString.CopyFrom(
                !string.IsNullOrEmpty(_tokenHex) 
                    ? _tokenHex.StringToByteArray()
                    : KeyUtils.GetOrGenerateDeviceKey());

            _tokenHex = Token.ToKeyString();
            Model.Set("Token", Token);
            CommonUtils.UpdateTokenInfo(Token);
        }

        /// <summary>
        /// A null address means no server has been chosen yet, so this calls UpdatePings(true) and
        /// leaves the transport uninitialised; OnBestAddressSelected calls back here later with the
        /// chosen address.
        /// </summary>
        private void InitTcpClient(ServerAddressData connection)
        {
            if (connection == null)
            {
                UpdatePings(true);
                return;
            }

            Settings.GlobalModel.Set("PingConnectingMessage", false);

            _log.Debug($"Init gameTcpClient {connection.Ip}:{connection.Port}");

            _currentDataConnection = connection;
            _gameTcpClient.Init(
                new TcpConfig
                {
                    Compression = compression,
                    CompressionFromSize = compressionFromSize,
                    Host = connection.Ip,
                    Port = connection.Port,
                },
                _log);
        }

        /// <summary>
        /// Fills only fields that are missing or empty, so values set by the caller are kept; a
        /// null request is replaced by a new empty one.
        /// </summary>
        private PClientRequest InsertMetaDataToRequest(PClientRequest request = null, ByteString trx = null)
        {
            if (request == null) request = new PClientRequest();

            request.Auth ??= RequestUtils.GetDefaultAuth();

            if (request.Token == null || request.Token.Length == 0)
            {
                request.Token = Token;
            }

            if (request.Trx == null || request.Trx.Length == 0)
            {
                request.Trx = InternalUtils.CheckAndGetTrx(trx);
            }

            return request;
        }

        /// <summary>
        /// Receives responses pushed by the transport, not answers to Request. It logs them and
        /// uses ObserveOnMainThread to hand them to ClientHandler on the main thread.
        /// </summary>
        private void OnResponseToMainThreading(PClientResponse res)
        {
            LogResponse(res);

            Observable.Start(() => res)
                .ObserveOnMainThread()
                .Select(response =>
                        {
                            // Unity's equality check reports a destroyed object as null, so after
                            // destruction the chain throws here and ResponseHandle is not reached.
                            if (gameObject == null)
                            {
                                throw new NullReferenceException("OnResponseToMainThreading gameobject is null");
                            }

                            return response;
                        })
                .Subscribe(
                    response =>
                    {
                        ClientHandler?.ResponseHandle(response);
                    }
                );
        }

        /// <summary>
        /// Publishes zeros while not connected, and that includes the time a pinger is still
        /// active.
        /// </summary>
        private void Ping()
        {
            bool active = Connected;
            Model.Set("PingResponse", active ? _gameTcpClient.TcpStats.PingResponse.LastPing : 0);
            Model.Set("PingComplete", active ? _gameTcpClient.TcpStats.PingComplete.LastPing : 0);
        }
        
        private void TcpStatsCollect()
        {
            if (Cfg.TestMode)
                Model.Set("TcpStatsData", _gameTcpClient?.TcpStats.GetAllStats());
        }

        private void LogResponse(PClientResponse res)
        {
            if (Cfg.TestMode)
                _log.Debug($"<color=white>[RESPONSE][bytes={res?.CalculateSize()}]{ClientHandler.LogResponse(res)}</color>\n{res}");
        }

        /// <summary>
        /// Runs after InsertMetaDataToRequest has set Auth. A null list from the checker adds
        /// nothing; an empty list is logged, but the request is still sent.
        /// </summary>
        private void InsertMacAddresses(PClientRequest req)
        {
            if (req.Connection != null)
            {
                List<ByteString> macs = _macAddressChecker.GetMacAddresses();
                if (macs == null)
                {
                    return;
                }

                req.Auth.MacAddresses.AddRange(macs);
                if (macs.Count == 0)
                {
                    _log.Error("macs.Count == 0");
                }
            }
        }

        private void InsertReferrer(PClientRequest req)
        {
            // Zero is treated as unset, so a referrer given by the caller is left as it is.
            if (req.Referrer == 0)
            {
                req.Referrer = Settings.GlobalModel.GetLong("ReferrerId");
            }
        }

        /// <summary>
        /// Called with the pinger's chosen address. The pinger is disposed either way so that
        /// Connected can become true. If local mode was switched on in the meantime, the address is
        /// not used.
        /// </summary>
        private void OnBestAddressSelected(ServerAddressData address)
        {
            _serverPinger?.Dispose();
            _serverPinger = null;

            if (address == null)
            {
                _log.Info($"Select best address is error, pinger is not have good addresses");
            }
            else
            {
                _log.Info($"Best ping address {address.Ip} = {address.Ping}");
                if (!Settings.GlobalModel.GetBool("LocalServerEnable"))
                {
                    InitTcpClient(address);
                }
            }
        }
        #endregion
    }
}
