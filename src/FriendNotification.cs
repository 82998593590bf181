/// <summary>
/// Holds the string names of friend-feature notifications as public constants and nothing else.
/// Each value repeats its constant's name, so a post and an observer connect only when they use the
/// same string.
/// </summary>
public class FriendNotification
{
    public const string FriendDataReloadNotification = "FriendDataReloadNotification";						//重設資料
    public const string PendingsDataReloadNotification = "PendingsDataReloadNotification";				    //重設推薦資料
    public const string RequestDataReloadNotification = "RequestDataReloadNotification";						//重訪申請資料
    public const string RecommendFriendReload = "RecommendFriendReload";  //重序推薦資料
    public const string AssistanceDataReloadNotification = "AssistanceDataReloadNotification"; //重訪助力資料
    public const string FriendBossOfMineReloadNotification = "FriendBossOfMineReloadNotification"; //重設自己的讚美王
    public const string FriendBossOfMyFriendReloadNotification = "FriendBossOfMyFriendReloadNotification"; //重設朋友的讚美王

    /// <summary>
    /// From here on, the names mark replies to friend-related requests and reward claims, while the
    /// block above marks data to be reloaded.
    /// </summary>
    public const string FriendGetUserResultNotification = "FriendGetUserResultNotification";					//查詢戰友請求回應
    public const string FriendAddFriendResultNotification = "FriendAddFriendResultNotification";				//新增戰友請求回應
    public const string FriendConfirmFriendResultNotification = "FriendConfirmFriendResultNotification";		//確認新增戰友回應
    public const string FriendInviteFriendResultNotification = "FriendInviteFriendResultNotification";			//邀請戰友結算回應
    public const string FriendGetMyFriendBossResultNotification = "FriendGetMyFriendBossResultNotification";	        // 好友BOSS回應
    public const string BossOfFriendsResultNotification = "BossOfFriendsResultNotification";			    //挑戰好友boss結果回應
    public const string AcceptRewardResultNotification = "AcceptRewardResultNotification";						//獎勵回應
    public const string ClaimInviteRewardResult = "ClaimInviteRewardResult";						            //邀請朋友獎勵回應
    public const string ClaimAddRewardResult = "ClaimAddRewardResult";						                    //增加朋友獎勵回應

}
