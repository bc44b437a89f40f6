/*
 * Abstract base that polls game state from the server. A 2-second loop calls the subclass's
 * Request, stamps ResponseLastTime and hands usable responses to ApplyResponse, while faster loops
 * watch for trouble. CheckConnectionProblem sets the model's ConnectionProblem flag when the
 * model's "LastSuccessResponseTime" is more than 2.5 seconds old. CheckDisconnect moves to the
 * Disconnect scene when polling has started and no response has arrived for 7 seconds.
 * InsertMetric attaches the metric flags raised by these checks to outgoing requests, and the next
 * response clears them. Dispose unbinds the model event and cuts off pending requests through the
 * shutdown subject.
 */
using System;
using log4net;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Model;
using org.ElvoMex.Tools;
using org.ElvoMex.Tools.Internal;
using SolreTec.Common.Internal.Client;
using SolreTec.RocketGame.InternalRocket;
using ZalmeNo.Internal.Proto.Stellar;
using UniRx;

namespace SolreTec.Common
{
    public abstract class GameUpdater : SimpleBehaviourTool
    {
        protected static readonly ILog Log = LogManager.GetLogger("GAME");

        protected IGameClientMainRequester GameClient { get; }
        protected DynamicModel Model { get; }
        /// <summary>
        /// Time of the last received response; CheckDisconnect compares it with
        /// WaitResultForDisconnect. It is also refreshed when polling starts or is skipped by a
        /// subclass.
        /// </summary>
        public DateTime ResponseLastTime { get; set; } = DateTime.Now;

        private const double WaitResultForDisconnect = 7; //7 sec
        private const double ConnectionProblemTimeMls = 2500;
        /// <summary>
        /// Stays false until the first poll on a connected client, so time spent before connecting
        /// cannot cause a disconnect.
        /// </summary>
        private bool _startDisconnectCheck;

        /// <summary>
        /// Starts at -1 so the first PlayersCount read, including 0, counts as a change and is
        /// logged.
        /// </summary>
        private int _playersCountLast = -1;

        /// <summary>
        /// Emitted in Dispose; TakeUntil on each request then drops any response that arrives
        /// afterwards.
        /// </summary>
        private readonly Subject<Unit> _shutdown = new();

        /// <summary>
        /// Kept in the model rather than in a field, so anything reading the model sees it.
        /// CheckConnectionProblem sets it and any response clears it.
        /// </summary>
        protected bool ConnectionProblemMetric
        {
            get => Model.GetBool("ConnectionProblemMetric", false);
            set => Model.Set("ConnectionProblemMetric", value);
        }

        private bool _needGoToDisconnect = true;
        private bool _isDisconnected;
        /// <summary>
        /// Increases once per disconnect episode, not once per check.
        /// </summary>
        public long CountDisconnect;
        public long CountConnectionProblem;

        public GameUpdater(DynamicModel model, IGameClientMainRequester gameClient, bool needGoToDisconnect = true)
        {
            ResponseLastTime = DateTime.Now;
            GameClient = gameClient;
            Model = model;
            _needGoToDisconnect = needGoToDisconnect;
            Model.EventManager.Bind("OnPlayersCountChanged", OnPlayersCountChanged);
            AddLoop(GetBalance, 2f, 0.9f);
            AddLoop(CheckConnectionProblem, 0.1f, 0.4f);
            AddLoop(CheckDisconnect, 0.5f, 0.4f);
            AddLoop(PingLog, 5, 4);
        }

        public virtual void Dispose()
        {
            Model.EventManager.UnBind("OnPlayersCountChanged", OnPlayersCountChanged);
            _shutdown.OnNext(Unit.Default);
            _shutdown.OnCompleted();
        }

        protected virtual void CheckConnectionProblem()
        {
            var last = Model.GetBool("ConnectionProblem", false);
            // If the model has no timestamp, the default is now, which gives a zero gap and no
            // problem. Example: a last success 3000 ms ago exceeds 2500, so ConnectionProblem
            // becomes true.
            var now = DateTime.Now.Subtract(Model.Get<DateTime>("LastSuccessResponseTime", DateTime.Now)).TotalMilliseconds >
                      ConnectionProblemTimeMls;
            Model.Set("ConnectionProblem", now);

            // Logs only on transitions and counts only false-to-true ones; a recovery is logged
            // but not counted.
            if (last != now)
            {
                Log.Warn($"Connection problem set {now}");
                if (now)
                {
                    ConnectionProblemMetric = true;
                    CountConnectionProblem++;
                }
            }
        }
        
        protected void InsertMetric(PClientRequest request)
        {
            var report = new PConnectionReport();
            // Each set flag adds its named problem; with no flag set, the request gets no report
            // at all.
            if (GlobalModelFields.DisconnectMetric)
                report.Problems.Add(new PConnectionProblem { Name = "Disconnect" });
            if (ConnectionProblemMetric)
                report.Problems.Add(new PConnectionProblem { Name = "ConnectionProblem" });
            if(report.Problems.Count > 0)
                request.ConnectionReport = report;
                
        }


        protected virtual void ApplyError(Exception err)
        {
        }

        protected virtual bool CheckAvailableBalanceUpdate()
        {
            return true;
        }

        protected virtual void CheckDisconnect()
        {
            // Example: with the check started and the last response 7.2 seconds ago, this branch
            // runs on every 0.5-second tick until a response arrives, calling GoToDisconnect each
            // time.
            if (_startDisconnectCheck
                && DateTime.Now.Subtract(ResponseLastTime) >= TimeSpan.FromSeconds(WaitResultForDisconnect))
            {
                Log.Error($"Disconnect after timeout {WaitResultForDisconnect} sec.");
                // _isDisconnected stops CountDisconnect from rising on every tick of the same
                // outage; any tick within the timeout resets it.
                if(!_isDisconnected)
                    CountDisconnect++;
                _isDisconnected = true;
                GoToDisconnect();
            }
            else
                _isDisconnected = false;
        }
        
        protected virtual void PingLog()
        {
            Log.Info($"Current ping = [logic={Model.GetInt("Ping", 0)}][response={Model.GetInt("PingResponse", 0)}][complete={Model.GetInt("PingComplete", 0)}]");
        }

        protected virtual void GoToDisconnect()
        {
            if (_needGoToDisconnect)
                SceneLogger.ChangeScene("Disconnect");
        }

        protected abstract IObservable<PClientResponse> Request();
        protected abstract void ApplyResponse(PClientResponse res);

        private void GetBalance()
        {
            var client = GameClient;
            // Skipped entirely while the client is missing or not connected, so ResponseLastTime
            // is not refreshed during that time.
            if (client is not {Connected: true})
                return;

            if (!CheckAvailableBalanceUpdate())
            {
                // When a subclass pauses updates, the timestamp is refreshed so the pause is not
                // mistaken for a disconnect.
                ResponseLastTime = DateTime.Now;
                return;
            }

            // Disconnect checking starts on the first real poll, with a fresh timestamp so the
            // 7-second window counts from here.
            if (!_startDisconnectCheck)
            {
                _startDisconnectCheck = true;
                ResponseLastTime = DateTime.Now;
            }

            Request()
                .TakeUntil(_shutdown)
                .ObserveOnMainThread()
                .Subscribe(res =>
                {
                    // Any response, even one ignored below, clears both metric flags.
                    ConnectionProblemMetric = false;
                    GlobalModelFields.DisconnectMetric = false;
                    try
                    {
                        if (GameClient == null || res == null)
                            return;

                        // Stamped before the expiry and Balances checks, so expired or incomplete
                        // responses still count as signs of life but are not applied.
                        ResponseLastTime = DateTime.Now;

                        if (res.IsExpired)
                            return;

                        if (res.Balances is null)
                        {
                            Log.Warn($"res.Balances IS NULL {res}");
                            return;
                        }

                        ApplyResponse(res);
                    }
                    catch (Exception e)
                    {
                        Log.Error($"Balance update error: {e}, stackTrace: {e.StackTrace}");
                    }
                }, err =>
                {
                    // A StateNotReady status resets both timers, so this error leads to neither a
                    // connection problem nor a disconnect; it is still logged and passed to
                    // ApplyError.
                    if (err is GameTcpException<PPilotStatus> { Status: PPilotStatus.StateNotReady })
                    {
                        ResponseLastTime = DateTime.Now;
                        Model.Set("LastSuccessResponseTime", DateTime.Now);
                        Log.Error("Handled StateNotReady, disconnect timer reset");
                    }

                    Log.Error("Fail to update balances " + err.Message);
                    ApplyError(err);
                });
        }

        private void OnPlayersCountChanged()
        {
            // Only a changed count is logged; repeated events carrying the same value are ignored.
            if (Model.GetInt("PlayersCount", 0) != _playersCountLast)
            {
                Log.Warn($"Change Players Count {Model.GetInt("PlayersCount", 0)}");
                _playersCountLast = Model.GetInt("PlayersCount", 0);
            }
        }
    }
}
