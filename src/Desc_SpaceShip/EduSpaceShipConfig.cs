namespace Desc_SpaceShip
{
    //舰艇的进化状态
    public enum SpaceShipEvolveAnimeStatus
    {
        /// <summary>
        /// Anime comes before Input, so touch input is taken only in the later stage.
        /// </summary>
        None = 0,
        Anime,          //播放动画
        Input,          //接受触摸
        Over,           //动画结束
    }

    /// <summary>
    /// 舰艇升级的奖励状态
    /// </summary>
    public enum SpaceShipRewardStatus
    {
        /// <summary>
        /// None is 0 for a reward that has neither been claimed nor is being claimed.
        /// </summary>
        None = 0,
        Claimed,        //已领取
        Current,        //领取中
    }

    /// <summary>
    /// 舰艇进化完成事件委托
    /// </summary>
    public delegate void OnEvolveCompleted();

}
