/// <summary>
/// Holds notification name strings for reloading rank data and for loading rank info.
/// </summary>
public class RankNotification
{
    // 通知的名字
    public const string ReloadData = "ReloadData";

    public const string RankListReloadData = "RankListReloadData";

    public const string LoadGetRankInfo = "LoadGetRankInfoNotification";

    public const string GameOverGetRankInfo = "GameOverGetRankInfoNotification";
}
