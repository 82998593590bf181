/// <summary>
/// Ids of the scheduled local notifications.
/// </summary>
public enum LocalNotificationId
{
    LocalNotificationNameLogin = 1,
    LocalNotificationNameEnergyRecover = 2,
    LocalNotificationNameEventFreeEnergy = 3,
    LocalNotificationNameSpaceShipProduction = 4,
    LocalNotificationNameFriendBossOpen = 5,
}
