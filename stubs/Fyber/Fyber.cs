// Stands in for the Fyber ads SDK (FyberPlugin): the ad service is not reachable here, so no ad is
// ever available; every rewarded-video request answers AdNotAvailable at once.
using System;

namespace FyberPlugin
{
    public enum AdFormat
    {
        REWARDED_VIDEO
    }

    public enum AdStatus
    {
        OK
    }

    public class Fyber
    {
        private Fyber()
        {
        }

        /// <summary>
        /// The app id and, below, the security token are dropped, and Start does nothing, so no SDK
        /// session begins here; the real plugin starts one from them.
        /// </summary>
        public static Fyber With(string appId)
        {
            return new Fyber();
        }

        public Fyber WithSecurityToken(string securityToken)
        {
            return this;
        }

        public void Start()
        {
        }
    }

    public static class FyberCallback
    {
        public static event Action<string> NativeError;
        public static event Action<Ad> AdAvailable;
        public static event Action<AdFormat> AdNotAvailable;
        public static event Action<RequestError> RequestFail;
        public static event Action<Ad> AdStarted;
        public static event Action<AdResult> AdFinished;

        internal static void NoAd(AdFormat format)
        {
            if (AdNotAvailable != null)
            {
                AdNotAvailable(format);
            }
        }
    }

    public class RewardedVideoRequester
    {
        private RewardedVideoRequester()
        {
        }

        public static RewardedVideoRequester Create()
        {
            return new RewardedVideoRequester();
        }

        /// <summary>
        /// The flag is ignored here, as no video ever plays.
        /// </summary>
        public RewardedVideoRequester NotifyUserOnCompletion(bool notifyUserOnCompletion)
        {
            return this;
        }

        public void Request()
        {
            FyberCallback.NoAd(AdFormat.REWARDED_VIDEO);
        }
    }

    // An ad; the stand-in never has one to give.
    public class Ad
    {
        private Ad()
        {
        }

        public AdFormat AdFormat { get; private set; }

        public void Start()
        {
        }
    }

    public class AdResult
    {
        private AdResult()
        {
        }

        public AdFormat AdFormat { get; private set; }
        public AdStatus Status { get; private set; }
        public string Message { get; private set; }
    }

    public class RequestError
    {
        private RequestError()
        {
        }

        public string Description { get; private set; }
    }
}
