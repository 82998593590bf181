/// <summary>
/// Notification name keys posted by SpaceShipRewardDataHandler after status reloads and successful
/// reward claims.
/// </summary>
public class SpaceShipRewardNotification
{
    public const string SpaceShipRewardReloasStatusNotification = "SpaceShipRewardReloasStatusNotification";
    public const string SpaceShipRewardGetFinishNotification = "SpaceShipRewardGetFinishNotification";
}
