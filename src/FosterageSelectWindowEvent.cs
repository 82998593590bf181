/// <summary>
/// Gets the crew member picked in FosterageSelectWindow.
/// </summary>
public delegate void FosterageSelectWindowEvent(MonsterInstanceData instanceData);
