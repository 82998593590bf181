/// <summary>
/// Runs when the upgrade-ship story has ended.
/// </summary>
public delegate void UpgradeShipStoryEnd();
