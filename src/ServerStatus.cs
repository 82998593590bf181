/// <summary>
/// Server state as sent in "status".
/// </summary>
public enum ServerStatus
{
    None = 0,
    WillMaintenance = 1,    //即将维护
    InMaintenance = 2,      //维护中
}
