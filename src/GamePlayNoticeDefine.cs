/// <summary>
/// Lists notification names for gameplay events: unit deletion, hero body display and take-off,
/// space node changes, battle start, finish and wave updates, attacks, touches and monster skill
/// interrupts. Each value equals its field name, and each field is a public static string that can
/// be reassigned at runtime.
/// </summary>
public static class GamePlayNoticeDefine
{
    /// <summary>
    /// Matching is by exact, case-sensitive string, so a literal with different spelling or case is
    /// a different name.
    /// </summary>
    public static string PrepareDeleteUnitNotification = "PrepareDeleteUnitNotification";
    public static string HeroShowBodyNotification = "HeroShowBodyNotification";
    public static string HeroCheckShowBodyStatusNotification = "HeroCheckShowBodyStatusNotification";
    public static string GameBattleFinishNotification = "GameBattleFinishNotification";
    public static string SpaceNodeStartChangeNotification = "SpaceNodeStartChangeNotification";
    public static string SpaceNodeStopChangeNotification = "SpaceNodeStopChangeNotification";
    public static string BattleCompleteUpdateWaveNotification = "BattleCompleteUpdateWaveNotification";
    public static string ShipBattleBeginNotification = "ShipBattleBeginNotification";
    public static string HeroBattleBeginNotification = "HeroBattleBeginNotification";
    public static string TouchButtonNotification = "TouchButtonNotification";
    public static string UnitOnAttackNotification = "UnitOnAttackNotification";
    public static string UnitUnderAttackNotification = "UnitUnderAttackNotification";
    public static string HeroTakeOffNotification = "HeroTakeOffNotification";
    public static string MonsterSkillInterruptNotification = "MonsterSkillInterruptNotification";
}
