/// <summary>
/// Friend request reward: none, claimable or claimed.
/// </summary>
public enum FriendRequestRewardStatus
{
    None = 0,
    HasCompleted,   //可领取
    HasClaimed,     //已领取
}
