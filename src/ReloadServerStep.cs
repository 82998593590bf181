/// <summary>
/// Steps of the resync in ServerInterface, in the order they run: the next step is the current
/// value plus one.
/// </summary>
public enum ReloadServerStep
{
    StepNone = 0,
    StepGetResource,
    StepCheckResource,
    StepGetSpaceShip,
    StepGetRecordList,
    StepGetFriendBossOfMine,
    StepGetFriendBossOfFriend,
    StepGetMail,
    StepGetSurpriseFriendsList,
    StepGetSurpriseRevengeList,
    StepGetFostering,
    StepGetFosterageSlot,
    StepFinish,
}
