/// <summary>
/// Honour give/accept state as sent in "status".
/// </summary>
public enum FriendDataDonateStatus
{
    Normal = 0,     //未赠送
    Donated = 1,    //已赠送
}
