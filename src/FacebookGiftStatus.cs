/// <summary>
/// Gift action kinds, bind and invite, numbered from zero.
/// </summary>
public enum FacebookGiftStatus
{
    Bind = 0,   //绑定
    Invite,     //邀请
}
