/*
 * Obtains a device visitor ID on WebGL through functions exported from the page's JavaScript;
 * results come back as messages to a persistent callback GameObject. Init calls the JavaScript
 * initializer, then polls every 0.1 seconds until the JavaScript side reports success or a
 * 5-second timer forces the initialized state. GetVisitorId then requests a full fingerprint,
 * moves to the basic variant after 10 seconds and to a random locally generated ID after 15. It
 * delivers the first visitor ID or error published on the shared subjects. The last result is
 * cached statically and returned directly on later calls.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using UniRx;
using Google.Protobuf;
using org.ElvoMex.Tools;

namespace SolreTec.Common.ToolsWebGL
{
    /// <summary>
    /// Результат fingerprint анализа
    /// </summary>
    [Serializable]
    public class FingerprintResult
    {
        /// <summary>
        /// Fields are public and lowercase so that JSON from JavaScript maps onto them by name.
        /// </summary>
        public string visitorId;
        public string requestId;
        public Confidence confidence;
        public bool isBasic;
        public string userAgent;
        public string platform;
        public string language;
        public string screenResolution;
        public string timezone;
        public bool touchSupport;
        
        [Serializable]
        public class Confidence
        {
            public float score;
        }
    }
    
    /// <summary>
    /// Сервис для получения fingerprint устройства для WebGL платформы
    /// </summary>
    public static class FingerprintService
    {
        #region JavaScript Interfaces
        
        /// <summary>
        /// "__Internal" binds to functions compiled into the WebGL build's JavaScript library; each
        /// caller wraps these calls in a try block.
        /// </summary>
        [DllImport("__Internal")]
        private static extern void InitializeFingerprint(string apiKey);
        
        [DllImport("__Internal")]
        private static extern void GetFingerprint();
        
        [DllImport("__Internal")]
        private static extern void GetBasicFingerprint();
        #endregion
        
        #region Configuration
        private static string _apiKey = "YOUR_FINGERPRINT_API_KEY";
        /// <summary>
        /// Delay before the basic fingerprint request; the random fallback follows 5 seconds after
        /// that.
        /// </summary>
        private static float _timeoutSeconds = 10f;
        #endregion
        
        #region State
        /// <summary>
        /// Set only by OnInitializedInternal, which is reached from JavaScript or from the 5-second
        /// timer; nothing resets it.
        /// </summary>
        private static bool _isInitialized = false;
        private static bool _initializationInProgress = false;
        /// <summary>
        /// Shared by every pending GetVisitorId call; each subscriber takes only the first value
        /// published after it subscribes.
        /// </summary>
        private static Subject<string> _visitorIdSubject = new Subject<string>();
        private static Subject<string> _errorSubject = new Subject<string>();
        /// <summary>
        /// Cached result; once it holds a visitor ID, GetVisitorId answers immediately without
        /// calling JavaScript.
        /// </summary>
        private static FingerprintResult _currentFingerprint;
        #endregion
        
        #region Public API
        
        /// <summary>
        /// Инициализация сервиса fingerprint
        /// </summary>
        public static IObservable<Unit> Init()
        {
            return Observable.Create<Unit>(observer =>
            {
                // When already initialized, the call completes at once with a single value.
                if (_isInitialized)
                {
                    observer.OnNext(Unit.Default);
                    observer.OnCompleted();
                    return Disposable.Empty;
                }

                // A second caller arriving during initialization polls every 0.1 seconds until the
                // first finishes. It then succeeds or errors depending on _isInitialized.
                if (_initializationInProgress)
                {
                    // Ждем завершения текущей инициализации
                    return Observable.Repeat(Observable.Timer(TimeSpan.FromSeconds(0.1f)))
                        .TakeWhile(_ => _initializationInProgress)
                        .Finally(() =>
                        {
                            if (_isInitialized)
                            {
                                observer.OnNext(Unit.Default);
                                observer.OnCompleted();
                            }
                            else
                            {
                                observer.OnError(new Exception("Initialization failed"));
                            }
                        })
                        .Subscribe();
                }

                // Set before calling into JavaScript, so concurrent callers take the waiting
                // branch above.
                _initializationInProgress = true;
                
                try
                {
                    InitializeFingerprint(_apiKey);
                    
                    // Устанавливаем таймаут инициализации
                    var timeoutDisposable = Observable.Timer(TimeSpan.FromSeconds(5f))
                        .Subscribe(_ => {
                            // After 5 seconds without a JavaScript callback, the service marks
                            // itself initialized anyway, so Init completes successfully rather
                            // than failing.
                            if (!_isInitialized)
                            {
                                OnInitializedInternal(); // Принудительно завершаем инициализацию
                            }
                        });
                    
                    // Polls every 0.1 seconds until the flag is set; the sequence then ends, the
                    // timer is disposed and the observer gets its value. Finally also runs if the
                    // subscription is disposed earlier, and in that case an uninitialized state is
                    // reported as an error.
                    return Observable.Repeat(Observable.Timer(TimeSpan.FromSeconds(0.1f)))
                        .TakeWhile(_ => !_isInitialized)
                        .Finally(() => {
                            timeoutDisposable.Dispose();
                            if (_isInitialized)
                            {
                                observer.OnNext(Unit.Default);
                                observer.OnCompleted();
                            }
                            else
                            {
                                observer.OnError(new Exception("Initialization timeout"));
                            }
                        })
                        .Subscribe();
                }
                catch (Exception ex)
                {
                    // Clears the in-progress flag so that a later Init can try again.
                    _initializationInProgress = false;
                    observer.OnError(ex);
                    return Disposable.Empty;
                }
            }).ObserveOnMainThread();
        }
        
        /// <summary>
        /// Получить visitor ID (fingerprint) для устройства
        /// </summary>
        public static IObservable<string> GetVisitorId()
        {
            return Observable.Create<string>(observer =>
            {
                // Requires a completed Init; without one it errors immediately and never contacts
                // JavaScript.
                if (!_isInitialized)
                {
                    observer.OnError(new Exception("FingerprintService not initialized. Call Init() first."));
                    return Disposable.Empty;
                }

                // Если уже есть результат, возвращаем его
                if (_currentFingerprint != null && !string.IsNullOrEmpty(_currentFingerprint.visitorId))
                {
                    observer.OnNext(_currentFingerprint.visitorId);
                    observer.OnCompleted();
                    return Disposable.Empty;
                }

                // Disposing the returned composite cancels both subject subscriptions and both
                // timers.
                var subscription = new CompositeDisposable();

                // Подписка на успешное получение visitor ID
                var successSubscription = _visitorIdSubject
                    .Take(1)
                    .Subscribe(visitorId =>
                    {
                        observer.OnNext(visitorId);
                        observer.OnCompleted();
                    }, error =>
                    {
                        observer.OnError(error);
                    });

                // Подписка на ошибки  
                var errorSubscription = _errorSubject
                    .Take(1)
                    .Subscribe(error =>
                    {
                        observer.OnError(new Exception("Fingerprint error: " + error));
                    });

                // Таймаут для первой попытки
                var timeoutSubscription = Observable.Timer(TimeSpan.FromSeconds(_timeoutSeconds))
                    .Subscribe(_ =>
                    {
                        // After 10 seconds without a result, asks JavaScript for the basic
                        // fingerprint instead.
                        TryGetBasicFingerprint();
                    });

                // Финальный таймаут с fallback
                var finalTimeoutSubscription = Observable.Timer(TimeSpan.FromSeconds(_timeoutSeconds + 5f))
                    .Subscribe(_ =>
                    {
                        // After 15 seconds, a random ID is generated locally and published, which
                        // completes this call if nothing has arrived before.
                        GenerateFallbackFingerprint();
                    });
                
                subscription.Add(successSubscription);
                subscription.Add(errorSubscription);
                subscription.Add(timeoutSubscription);
                subscription.Add(finalTimeoutSubscription);

                // Запрашиваем fingerprint
                RequestFingerprint();

                // The request is sent only after both subjects are subscribed, so a callback that
                // arrives straight away is not missed.
                return subscription;
            }).ObserveOnMainThread();
        }
        
        #endregion
        
        #region Private Methods

        private static void RequestFingerprint()
        {
            try
            {
                GetFingerprint();
            }
            catch (Exception ex)
            {
                // A failed JavaScript call is published as an error, which ends every pending
                // GetVisitorId call with that message.
                _errorSubject.OnNext(ex.Message);
            }
        }
        
        private static void TryGetBasicFingerprint()
        {
            try
            {
                GetBasicFingerprint();
            }
            catch (Exception)
            {
                // If the basic call also fails, the random fallback is produced at once.
                GenerateFallbackFingerprint();
            }
        }
        
        /// <summary>
        /// Builds a random ID from a freshly generated key and stores it with a low confidence
        /// score and the basic flag set, so later GetVisitorId calls return it too.
        /// </summary>
        private static void GenerateFallbackFingerprint()
        {
            try
            {
                // Генерируем случайный fallback ID
                var fallbackId = KeyGenUtils.ToKeyString(ByteString.CopyFrom(KeyGenUtils.GenerateKey()));
                
                _currentFingerprint = new FingerprintResult()
                {
                    visitorId = fallbackId,
                    confidence = new FingerprintResult.Confidence { score = 0.333f }, // Низкий confidence
                    isBasic = true,
                    requestId = Guid.NewGuid().ToString()
                };
                
                // Published to all waiting callers at once.
                _visitorIdSubject.OnNext(fallbackId);
            }
            catch (Exception ex)
            {
                _errorSubject.OnNext("Fallback generation failed: " + ex.Message);
            }
        }
        
        #endregion
        
        #region Callback Handlers (вызываются из JavaScript)
        
        /// <summary>
        /// Callback для успешной инициализации (вызывается из JS)
        /// </summary>
        internal static void OnInitializedInternal()
        {
            // Also clears the in-progress flag, which ends any Init polls still waiting.
            _isInitialized = true;
            _initializationInProgress = false;
        }
        
        /// <summary>
        /// Callback для успешного получения fingerprint (вызывается из JS)
        /// </summary>
        internal static void OnFingerprintSuccessInternal(string jsonData)
        {
            try
            {
                // Parse failures, including a null result reaching the check below, are published
                // as errors.
                _currentFingerprint = JsonUtilityPro.Deserialize<FingerprintResult>(jsonData);
                
                // A result without a visitor ID is given a random one, so a published success
                // always carries a non-empty ID.
                if (string.IsNullOrEmpty(_currentFingerprint.visitorId))
                {
                    _currentFingerprint.visitorId = KeyGenUtils.ToKeyString(ByteString.CopyFrom(KeyGenUtils.GenerateKey()));
                }
                
                _visitorIdSubject.OnNext(_currentFingerprint.visitorId);
            }
            catch (Exception ex)
            {
                _errorSubject.OnNext("JSON parsing failed: " + ex.Message);
            }
        }
        
        /// <summary>
        /// Callback для ошибки получения fingerprint (вызывается из JS)
        /// </summary>
        internal static void OnFingerprintFailedInternal(string error)
        {
            // Passes the JavaScript error text unchanged to waiting callers.
            _errorSubject.OnNext(error);
        }
        
        /// <summary>
        /// Создает хэндлер для JavaScript вызовов - вызывается автоматически при загрузке Unity
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void CreateCallbackHandler()
        {
            // Created before the first scene loads. JavaScript messages reach handlers through
            // this GameObject name, so the name must match what the JavaScript side targets.
            var go = new GameObject("FingerprintServiceCallbackHandler");
            go.AddComponent<FingerprintServiceCallbackHandler>();
            // Kept across scene loads so callbacks still arrive after scene changes.
            UnityEngine.Object.DontDestroyOnLoad(go);
        }
        
        #endregion
    }

    /// <summary>
    /// MonoBehaviour для обработки JavaScript callbacks
    /// </summary>
    public class FingerprintServiceCallbackHandler : MonoBehaviour
    {
        /// <summary>
        /// JavaScript messages call these public methods by name; each one forwards to the matching
        /// internal handler on the static service.
        /// </summary>
        public void OnInitialized()
        {
            FingerprintService.OnInitializedInternal();
        }
        
        public void OnFingerprintSuccess(string jsonData)
        {
            FingerprintService.OnFingerprintSuccessInternal(jsonData);
        }
        
        public void OnFingerprintFailed(string error)
        {
            FingerprintService.OnFingerprintFailedInternal(error);
        }
    }

}
