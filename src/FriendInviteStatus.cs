/// <summary>
/// Friend invite progress: none, invited, then helped.
/// </summary>
public enum FriendInviteStatus
{
    None = 0,
    Invited,    //已邀请
    Helped,     //已帮助
}
