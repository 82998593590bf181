/// <summary>
/// Holds notification name strings for fosterage results and data reloads; each constant's value
/// equals its own name.
/// </summary>
public class FosterageNotification
{
    public const string FosterMonsterResult = "FosterMonsterResult";
    public const string RemoveMonsterResult = "RemoveMonsterResult";
    public const string SettleResult = "SettleResult";
    public const string ExpandSlotResult = "ExpandSlotResult";
    public const string GetFosteringResult = "GetFosteringResult";
    public const string GetFosterageSlotResult = "GetFosterageSlotResult";
    public const string FosteringReloadData = "FosteringReloadData";
}
