/// <summary>
/// Six states; Prepare = 0 is the default and Finished = 5 is the last.
/// </summary>
public enum PhotonUtilsStatus
{
    Prepare = 0,    //等待玩家进入
    Wait,           //玩家已到齐
    Success,
    LocalReady,     //本地就绪
    Stay,           //进行中
    Finished,       //结束
}
