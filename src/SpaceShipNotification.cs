/// <summary>
/// String constants used as notification names for spaceship, production, social, revenge, friends,
/// record, share and surprise-attack events. Most values carry a "Notification" suffix, but
/// ReloadProduction and SocialDataReload do not. Several constants are named without the suffix
/// while their values include it. Subscribers and posters should therefore use these constants
/// rather than retyping the names.
/// </summary>
public class SpaceShipNotification
{
    public const string SpaceShipDataReloadNotification = "SpaceShipDataReloadNotification";
    public const string ReloadProduction = "ReloadProduction";
    public const string SocialDataReload = "SocialDataReload";
    public const string UpgradePartResultNotification = "UpgradePartResultNotification";
    public const string FixPartResultNotification = "FixPartResultNotification";
    public const string ClaimProductionResultNotification = "ClaimProductionResultNotification";
    /// <summary>
    /// The value ends in "Notification" though the constant name does not, so a listener keyed on
    /// the bare name would never match.
    /// </summary>
    public const string RevengeListReload = "RevengeListReloadNotification";
    public const string RevengeSelect = "RevengeSelectNotification";
    public const string RevengeEnd = "RevengeEndNotification";
    public const string FriendsListReload = "FriendsListReloadNotification";
    public const string RecordListReload = "RecordListReloadNotification";
    public const string FacebookShareNotification = "FacebookShareNotification";
    public const string SurpriseAttackFinishNotification = "SurpriseAttackFinishNotification";
    public const string SurpriseAttackSelectNotification = "SurpriseAttackSelectNotification";
    public const string SurpriseAttackSelectFinishNotification = "SurpriseAttackSelectFinishNotification";
}
