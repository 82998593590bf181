// Stands in for the Facebook SDK for Unity (Facebook.Unity): the sign-in service is not reachable
// here. Init calls back initialised, nobody is logged in, a log-in, an app request and a share
// answer cancelled, a Graph API call answers an error. Callbacks run on the main thread in the next
// frame, from a hidden DontDestroyOnLoad MonoBehaviour, as the SDK's own do.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        DELETE
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            FacebookCallbacks.Deliver(() =>
            {
                IsInitialized = true;
                if (onInitComplete != null)
                {
                    onInitComplete();
                }
            });
        }

        // Logs the app-launch event; there is no service to log it to.
        public static void ActivateApp()
        {
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Answer(callback, FacebookResult.CancelledAnswer());
        }

        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            Answer(callback, FacebookResult.CancelledAnswer());
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            Answer(callback, FacebookResult.CancelledAnswer());
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            Answer(callback, FacebookResult.FailedAnswer("Graph API " + method + " " + query + ": no user is logged in"));
        }

        private static void Answer<T>(FacebookDelegate<T> callback, FacebookResult result) where T : IResult
        {
            FacebookCallbacks.Deliver(() =>
            {
                if (callback != null)
                {
                    callback((T)(IResult)result);
                }
            });
        }
    }

    public class AccessToken
    {
        // Set only by a successful log-in, which the stand-in never has.
        public static AccessToken CurrentAccessToken { get; internal set; }

        public ICollection<string> Permissions { get; private set; }
    }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }
        IEnumerable<string> To { get; }
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    // A cancelled or failed answer: it carries no request, recipients, picture or post.
    internal sealed class FacebookResult : ILoginResult, IAppRequestResult, IGraphResult, IShareResult
    {
        public string Error { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
        public string RawResult { get; private set; }
        public bool Cancelled { get; private set; }
        public string RequestID { get { return null; } }
        public IEnumerable<string> To { get { return null; } }
        public Texture2D Texture { get { return null; } }
        public string PostId { get { return null; } }

        internal static FacebookResult CancelledAnswer()
        {
            return new FacebookResult
            {
                Cancelled = true,
                RawResult = "{\"cancelled\":true}",
                ResultDictionary = new Dictionary<string, object> { { "cancelled", true } }
            };
        }

        internal static FacebookResult FailedAnswer(string error)
        {
            return new FacebookResult
            {
                Error = error,
                RawResult = string.Empty,
                ResultDictionary = new Dictionary<string, object>()
            };
        }
    }

    public static class FacebookUtilities
    {
        public static string ToCommaSeparateList(this IEnumerable<string> list)
        {
            return list == null ? string.Empty : string.Join(",", list);
        }

        // True when the key is there and its value is a T.
        public static bool TryGetValue<T>(this IDictionary<string, object> dictionary, string key, out T value)
        {
            object found;
            if (dictionary.TryGetValue(key, out found) && found is T)
            {
                value = (T)found;
                return true;
            }
            value = default(T);
            return false;
        }
    }

    // The hidden object whose Update runs the SDK's callbacks a frame after the call.
    internal sealed class FacebookCallbacks : MonoBehaviour
    {
        private static FacebookCallbacks _instance;
        private static readonly Queue<Action> _pending = new Queue<Action>();

        internal static void Deliver(Action callback)
        {
            if (_instance == null)
            {
                var go = new GameObject("UnityFacebookSDKPlugin");
                go.hideFlags = HideFlags.HideInHierarchy;
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<FacebookCallbacks>();
            }
            _pending.Enqueue(callback);
        }

        private void Update()
        {
            int count = _pending.Count;
            for (int i = 0; i < count; i++)
            {
                _pending.Dequeue()();
            }
        }
    }
}
