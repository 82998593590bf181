/// <summary>
/// Unlock state of an area mode or system, see AreaData.HasUnlockMode.
/// </summary>
public enum UnlockStatus
{
    Locked = 0,     //未解锁
    Unlocked,       //已解锁
    ThisArea,       //在本区域解锁
}
