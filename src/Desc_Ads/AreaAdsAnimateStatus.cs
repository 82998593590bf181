namespace Desc_Ads
{
    //播放地图广告动画的状态
    public enum AreaAdsAnimateStatus 
    {
        /// <summary>
        /// Values count up in order from Init as 1 to Leave as 5.
        /// </summary>
        None = 0,
        Init,       //广告初始化状态
        Enter,      //进入状态
        Stay,       //停留状态
        Request,    //请求状态
        Leave,      //离开状态
    }
}
