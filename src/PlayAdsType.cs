/// <summary>
/// Sent as "adsType" of resource.finishWatchingAds.
/// </summary>
public enum PlayAdsType
{
    Area = 1,   //地图广告
    Relay = 2,  //接力广告
}
