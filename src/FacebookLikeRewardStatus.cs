/// <summary>
/// The user's "facebookLikeReward": 0 none, 1 not liked yet, 2 reward to claim, 3 claimed.
/// </summary>
public enum FacebookLikeRewardStatus
{
    GetReward = 2,
    Finish = 3,
}
