/*
 * Keeps at most one rewarded video ad ready through the ad SDK. OnInit hooks the SDK callbacks,
 * starts the SDK and schedules the first request ten seconds later. Each request's outcome arrives
 * through OnAdAvailable, OnAdNotAvailable or OnRequestFail, which all lead to
 * RequestVideoAdResult. That method stores the ad, sets status, posts "RequestAdResult" and, on
 * failure, schedules a retry with a growing delay. ShowVideoAd starts the held ad and drops it,
 * and OnAdFinished posts "PlayAdResult" and requests the next ad at once.
 */
using System.Collections.Generic;
using FairyGUI;
using FyberPlugin;
using Timer = FairyGUI.Timers;

public class AdsManager : SingletonData<AdsManager>
{
    public AdsStatus status { get; private set; }

    public bool HasVideoAd
    {
        get { return status == AdsStatus.Success; }
    }
    
    /// <summary>
    /// Counts failures since the last success. It grows by one per scheduled retry and is reset to
    /// zero only when an ad arrives.
    /// </summary>
    private int _currentRetryCount = 0;
    private Ad _rewardedVideoAd;
    /// <summary>
    /// With 3 retries and a 30 second step, consecutive failures retry after 30, 60 and 90 seconds.
    /// A fourth failure schedules nothing until some other call requests again, such as
    /// OnAdFinished.
    /// </summary>
    private int _retryCount = 3;
    private float _delay = 30f;
    

    /// <summary>
    /// Detaches the handlers added in OnInit; a finalizer runs only when the garbage collector
    /// reclaims this instance.
    /// </summary>
    ~AdsManager()
    {
        FyberCallback.NativeError -= OnNativeExceptionReceivedFromSDK;
        FyberCallback.AdAvailable -= OnAdAvailable;
        FyberCallback.AdNotAvailable -= OnAdNotAvailable;
        FyberCallback.RequestFail -= OnRequestFail;
        FyberCallback.AdStarted -= OnAdStarted;
        FyberCallback.AdFinished -= OnAdFinished;
    }

    protected override void OnInit()
    {
        //初始化
        string appId = "YOUR_FYBER_APP_ID";
        string securityToken = "YOUR_FYBER_SECURITY_TOKEN";
        
        FyberCallback.NativeError += OnNativeExceptionReceivedFromSDK;
        FyberCallback.AdAvailable += OnAdAvailable;
        FyberCallback.AdNotAvailable += OnAdNotAvailable;
        FyberCallback.RequestFail += OnRequestFail;
        FyberCallback.AdStarted += OnAdStarted;
        FyberCallback.AdFinished += OnAdFinished;
        Fyber.With(appId).WithSecurityToken(securityToken).Start();

        //广告对象
        _rewardedVideoAd = null;
        status = AdsStatus.Init;
        //延迟10秒加载广告
        ScheduleRequestVideoAd(10f);
    }

    public void CleanVideoAd()
    {
        _rewardedVideoAd = null;
    }

    //延迟获取广告
    public void ScheduleRequestVideoAd(float delay)
    {
        // Cancelling any pending timed request first keeps at most one scheduled, so a new call
        // replaces an earlier retry. A zero delay requests immediately; otherwise the timer fires
        // RequestVideoAd once after delay seconds.
        Timer.inst.Remove(RequestVideoAd);
        if (FloatConvert.isZero(delay))
        {
            RequestVideoAd(null);
        }
        else
        {
            Timer.inst.Add(delay, 1, RequestVideoAd);
        }
    }

    //拉取广告
    public void RequestVideoAd(object param)
    {
        UnityEngine.Debug.Log("请求广告");
        // Only the request is sent here. Its outcome comes back later through the SDK callbacks
        // below.
        status = AdsStatus.Request;
        RewardedVideoRequester.Create()
            .NotifyUserOnCompletion(false)
            .Request();
    }

    public void RequestVideoAdResult(Ad ad)
    {
        _rewardedVideoAd = ad;

        // A null ad means the request failed. The stored ad is cleared too, so ShowVideoAd returns
        // false until a later success.
        if (_rewardedVideoAd == null)
        {
            status = AdsStatus.Failed;
            if (_retryCount > _currentRetryCount)
            {
                //延迟重试
                _currentRetryCount++;
                ScheduleRequestVideoAd(_currentRetryCount * _delay);
            }
        }
        else
        {
            _currentRetryCount = 0;
            status = AdsStatus.Success;
        }
        // Posted after both success and failure, so listeners must read status or HasVideoAd to
        // tell which happened.
        QuavoLin.NotificationCenter.NotificationCenter.Default.Post("RequestAdResult", null, null);
    }

    //播放广告
    public bool ShowVideoAd()
    {
        // The ad is dropped right after starting, so a second call before the next successful
        // request returns false.
        if (_rewardedVideoAd == null)
        {
            return false;
        }
        UnityEngine.Debug.Log("广告开始播放");
        _rewardedVideoAd.Start();
        CleanVideoAd();
        return true;
    }

    #region SDK Callback methods

    public void OnNativeExceptionReceivedFromSDK(string message)
    {
        UnityEngine.Debug.LogWarning(message);
    }

    private void OnAdAvailable(Ad ad)
    {
        UnityEngine.Debug.Log("广告拉取成功 OnAdAvailable");
        switch (ad.AdFormat)
        {
            case AdFormat.REWARDED_VIDEO:
                RequestVideoAdResult(ad);
                break;
        }
    }

    private void OnAdNotAvailable(AdFormat adFormat)
    {
        UnityEngine.Debug.LogWarning("广告拉取失败 OnAdNotAvailable");
        switch (adFormat)
        {
            case AdFormat.REWARDED_VIDEO:
                RequestVideoAdResult(null);
                break;
        }
    }

    /// <summary>
    /// Unlike the not-available handler, this one does not check the format and treats any request
    /// error as a failed video request.
    /// </summary>
    private void OnRequestFail(RequestError error)
    {
        UnityEngine.Debug.LogWarning("广告拉取失败 OnRequestError: " + error.Description);
        RequestVideoAdResult(null);
    }

    private void OnAdStarted(Ad ad)
    {
        switch (ad.AdFormat)
        {
            case AdFormat.REWARDED_VIDEO:
                UnityEngine.Debug.Log("广告开始播放");
                break;
        }
    }

    private void OnAdFinished(AdResult result)
    {
        bool isAdFinished = false;
        switch (result.AdFormat)
        {
            case AdFormat.REWARDED_VIDEO:
                UnityEngine.Debug.Log("广告播放完成 rewarded video closed with result: " + result.Status + "and message: " + result.Message);
                // Counts as finished only when the status is OK and the message is exactly
                // CLOSE_FINISHED; any other close, or any non-video format, posts false.
                isAdFinished = (result.Status == AdStatus.OK) && result.Message == "CLOSE_FINISHED";
                break;
        }
        // The next ad is requested with zero delay whether or not the video was finished.
        QuavoLin.NotificationCenter.NotificationCenter.Default.Post("PlayAdResult", null, isAdFinished);
        //拉取下一个广告
        ScheduleRequestVideoAd(0f);
    }

    /// <summary>
    /// Repeats the success branch of RequestVideoAdResult without storing an ad; the object
    /// parameter fits the timer callback shape.
    /// </summary>
    private void RequestVideoAdResultSuccess(object param)
    {
        _currentRetryCount = 0;
        status = AdsStatus.Success;
        QuavoLin.NotificationCenter.NotificationCenter.Default.Post("RequestAdResult", null, null);
    }
    
    /// <summary>
    /// Repeats the failure branch of RequestVideoAdResult, including the growing retry delay, but
    /// leaves the stored ad untouched.
    /// </summary>
    private void RequestVideoAdResultFailed(object param)
    {
        status = AdsStatus.Failed;
        if (_retryCount > _currentRetryCount)
        {
            //延迟重试
            _currentRetryCount++;
            ScheduleRequestVideoAd(_currentRetryCount * _delay);
        }
        QuavoLin.NotificationCenter.NotificationCenter.Default.Post("RequestAdResult", null, null);
    }

    /// <summary>
    /// Posts true without inspecting any result, then requests the next ad immediately.
    /// </summary>
    private void PlayAdFinished(object param)
    {
        QuavoLin.NotificationCenter.NotificationCenter.Default.Post("PlayAdResult", null, true);
        //拉取下一个广告
        ScheduleRequestVideoAd(0f);
    }
    #endregion
}
