// Stands in for the BestHTTP asset's HTTPManager, its logger and its update delegator: the shared
// settings, the one HttpClient every HTTPRequest goes through, and the queue of callbacks that a
// hidden DontDestroyOnLoad MonoBehaviour delivers on the main thread from the engine's frame loop.
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Threading;
using UnityEngine;

namespace BestHTTP
{
    public static class HTTPManager
    {
        private static readonly ConcurrentQueue<Action> _callbacks = new ConcurrentQueue<Action>();
        private static readonly object _clientLock = new object();
        private static HttpClient _client;

        public static BestHTTP.Logger.ILogger Logger { get; set; } = new BestHTTP.Logger.DefaultLogger();

        // Kept for the callers; the TLS of .NET's HttpClient is used either way.
        public static bool UseAlternateSSLDefaultValue { get; set; }

        // Read when the first request creates the HttpClient.
        public static byte MaxConnectionPerServer { get; set; } = 4;

        internal static HttpClient Client
        {
            get
            {
                lock (_clientLock)
                {
                    if (_client == null)
                    {
                        var handler = new SocketsHttpHandler { MaxConnectionsPerServer = MaxConnectionPerServer };
                        // Each request applies its own Timeout.
                        _client = new HttpClient(handler) { Timeout = Timeout.InfiniteTimeSpan };
                    }
                    return _client;
                }
            }
        }

        // Called from any thread; the action runs on the main thread in the next frame.
        internal static void Deliver(Action callback)
        {
            _callbacks.Enqueue(callback);
        }

        internal static void OnUpdate()
        {
            Action callback;
            while (_callbacks.TryDequeue(out callback))
            {
                callback();
            }
        }
    }

    // The hidden object whose Update delivers the queued callbacks; created by the first request.
    public sealed class HTTPUpdateDelegator : MonoBehaviour
    {
        private static HTTPUpdateDelegator _instance;

        // Must be called on the main thread.
        internal static void CheckInstance()
        {
            if (_instance != null)
            {
                return;
            }
            var go = new GameObject("HTTP Update Delegator");
            go.hideFlags = HideFlags.HideInHierarchy;
            DontDestroyOnLoad(go);
            _instance = go.AddComponent<HTTPUpdateDelegator>();
        }

        private void Update()
        {
            HTTPManager.OnUpdate();
        }
    }
}

namespace BestHTTP.Logger
{
    public enum Loglevels
    {
        All,
        None
    }

    public interface ILogger
    {
        Loglevels Level { get; set; }
    }

    public sealed class DefaultLogger : ILogger
    {
        public Loglevels Level { get; set; }
    }
}
