/// <summary>
/// Gets the monster picked in FriendBossSacrificeSelectWindow.
/// </summary>
public delegate void FriendBossSacrificeSelectEvent(MonsterInstanceData monsterData);
