/// <summary>
/// Groups seventeen string constants whose values are spelled exactly like their own identifiers,
/// covering login, registration, third-party id binding, renaming, sync, visit and summary results,
/// and several reward acceptance events. Because each value equals its name, code that refers to
/// the constant and code that matches the raw string agree; renaming an identifier without changing
/// its value, or the reverse, breaks that match.
/// </summary>
public class UserDataNotification
{
	public const string UserBindThirdIdCompleteNotification = "UserBindThirdIdCompleteNotification";

	public const string UserBindThirdIdConfirmNotification = "UserBindThirdIdConfirmNotification";

	public const string UserShowLoginNotification = "UserShowLoginNotification";

	public const string UserHideLoginNotification = "UserHideLoginNotification";

	public const string UserLoginSuccessfulNotification = "UserLoginSuccessfulNotification";

	public const string UserLoginEndNotification = "UserLoginEndNotification";

	public const string UserRegisterEndNotification = "UserRegisterEndNotification";

	public const string UserUpdateNameNotification = "UserUpdateNameNotification";

	public const string SyncDataResult = "SyncDataResult";

	public const string VisitResult = "VisitResult";

	public const string SummaryResult = "SummaryResult";

	public const string UserAcceptOfflineRewardNotification = "UserAcceptOfflineRewardNotification";

	public const string UserAcceptAttackedRewardNotification = "UserAcceptAttackedRewardNotification";

	public const string UpdateAcceptAttackedRewardNotification = "UpdateAcceptAttackedRewardNotification";

	public const string UserAcceptBindThirdIdRewardNotification = "UserAcceptBindThirdIdRewardNotification";

	public const string UserLikeFacebookNotification = "UserLikeFacebookNotification";

	public const string UserGetLikeFacebookRewardNotification = "UserGetLikeFacebookRewardNotification";
}
