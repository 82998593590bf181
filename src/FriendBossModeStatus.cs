/// <summary>
/// Friend boss mode: none, can open, opened or cooling down.
/// </summary>
public enum FriendBossModeStatus
{
    None = 0,
    CanOpen,    //可开启
    Opened,     //已开启
    Cooldown,   //冷却中
}
