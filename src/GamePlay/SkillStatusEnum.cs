/*
 * Holds the state enums that GamePlay skills, bullets, rules and the win sequence step through,
 * with one type for each user and each type starting at None = 0. Every enum is its own type.
 * Values of two enums can't be compared with or assigned to each other without a cast, even where
 * their member names and numbers match.
 */
namespace GamePlay
{
    // Status lists of single skill, bullet and rule classes, in the pattern of BehaviorConstant.cs:
    // None = 0 first, so a status field that was never assigned reads as None and the first real
    // assignment is not taken for the current value; the other members follow the order the class
    // goes through them.

    public enum BezierLocusStatus
    {
        None = 0,
        /// <summary>
        /// Stay takes 1 and Over takes 2 from their declaration order. A member inserted before
        /// them renumbers them and every member after them, which changes any status that is kept
        /// or compared as an int.
        /// </summary>
        Stay,
        Over
    }

    public enum BossSuicideManagerStatus
    {
        None = 0,
        Stay,
        Wait,
        Over
    }

    public enum FollowMasterStatus
    {
        None = 0,
        Move,
        Follow
    }

    /// <summary>
    /// The three TheSinger skill enums share the same six members with the same numbers, from
    /// Prepare = 1 to Over = 5. So do the ToadChild, ToadMom, Warrior and Weatherman skill enums.
    /// </summary>
    public enum TheSingerFirstSkillStatus
    {
        None = 0,
        Prepare,
        Stay,
        Wait,
        WaitOver,
        Over
    }

    public enum TheSingerSecondSkillStatus
    {
        None = 0,
        Prepare,
        Stay,
        Wait,
        WaitOver,
        Over
    }

    public enum TheSingerThirdSkillStatus
    {
        None = 0,
        Prepare,
        Stay,
        Wait,
        WaitOver,
        Over
    }

    public enum TheSingerPatternBulletStatus
    {
        None = 0,
        Prepare,
        Animate,
        Over
    }

    /// <summary>
    /// TheSingerSkillNodeStatus and TheSingerSkillEffectStatus list the same members in the same
    /// order, so a cast between them keeps each name; for example, Bomb = 4 in both.
    /// </summary>
    public enum TheSingerSkillNodeStatus
    {
        None = 0,
        Prepare,
        Effect,
        Warning,
        Bomb,
        Safe
    }

    public enum TheSingerSkillEffectStatus
    {
        None = 0,
        Prepare,
        Effect,
        Warning,
        Bomb,
        Safe
    }

    /// <summary>
    /// ThroughRuleStatus has no Over member; its last two members are EndOver = 8 and Stop = 9.
    /// </summary>
    public enum ThroughRuleStatus
    {
        None = 0,
        Start,
        Prepare,
        DashBegin,
        Dash,
        DashOver,
        EndPrepare,
        End,
        EndOver,
        Stop
    }

    public enum ToadChildFirstSkillStatus
    {
        None = 0,
        Prepare,
        Stay,
        Wait,
        WaitOver,
        Over
    }

    public enum ToadKnightFirstSkillStatus
    {
        None = 0,
        Prepare,
        Stay,
        Over
    }

    /// <summary>
    /// This run ends at DashOver = 6, and there is no Over member.
    /// </summary>
    public enum ToadKnightSecondSkillStatus
    {
        None = 0,
        Prepare,
        Stay,
        StayOver,
        Dash,
        DashStay,
        DashOver
    }

    public enum ToadMomFirstSkillStatus
    {
        None = 0,
        Prepare,
        Stay,
        Wait,
        WaitOver,
        Over
    }

    public enum ToadMomMirrorBulletStatus
    {
        None = 0,
        Prepare,
        Stay,
        Leave
    }

    public enum ToadMomMirrorShotBulletStatus
    {
        None = 0,
        Move,
        Stay
    }

    public enum ToadMomSecondSkillStatus
    {
        None = 0,
        Prepare,
        Stay,
        StayOver,
        Repair,
        Over
    }

    public enum VikingDisplayShipStatus
    {
        None = 0,
        In,
        Stay,
        Shot,
        Out,
        Over
    }

    public enum VikingDropBulletStatus
    {
        None = 0,
        Prepare,
        Stay
    }

    public enum VikingFirstSkillStatus
    {
        None = 0,
        Stay,
        StayOver
    }

    public enum VikingFollowBulletStatus
    {
        None = 0,
        Move,
        Stay
    }

    public enum VikingReboundBulletStatus
    {
        None = 0,
        Move,
        Stay,
        Over
    }

    public enum VikingSecondSkillStatus
    {
        None = 0,
        Prepare,
        PrepareOver,
        Stay,
        StayOver,
        Over
    }

    public enum VikingStage3PrepareChaseStatus
    {
        None = 0,
        Prepare,
        Stay
    }

    public enum VikingThirdSkillStatus
    {
        None = 0,
        Prepare,
        PrepareOver,
        Stay,
        Wait,
        WaitOver,
        Over
    }

    /// <summary>
    /// Both Waiter skill enums put StayStart = 2 before Stay = 3, unlike the Prepare, Stay, Wait
    /// run of most skill enums here.
    /// </summary>
    public enum WaiterFirstSkillStatus
    {
        None = 0,
        Prepare,
        StayStart,
        Stay,
        StayOver,
        Over
    }

    public enum WaiterSecondSkillStatus
    {
        None = 0,
        Prepare,
        StayStart,
        Stay,
        StayOver,
        Over
    }

    public enum WaiterTrayBulletStatus
    {
        None = 0,
        Move,
        Stay
    }

    public enum WarriorFirstSkillStatus
    {
        None = 0,
        Prepare,
        Stay,
        Wait,
        WaitOver,
        Over
    }

    /// <summary>
    /// The warning run takes values 1 to 3 (WarnPrepare, WarnStay, WarnOver), and the main run
    /// takes 4 to 6 (Prepare, Stay, Over).
    /// </summary>
    public enum WarriorLightningBulletStatus
    {
        None = 0,
        WarnPrepare,
        WarnStay,
        WarnOver,
        Prepare,
        Stay,
        Over
    }

    public enum WarriorSecondSkillStatus
    {
        None = 0,
        Prepare,
        Stay,
        Wait,
        WaitOver,
        Over
    }

    public enum WeathermanFirstSkillStatus
    {
        None = 0,
        Prepare,
        Stay,
        Wait,
        WaitOver,
        Over
    }

    public enum WeathermanSecondSkillStatus
    {
        None = 0,
        Prepare,
        Stay,
        Wait,
        WaitOver,
        Over
    }

    /// <summary>
    /// Values run None 0, Prepare 1, PrepareOver 2, Win 3, Over 4.
    /// </summary>
    public enum WinStatus
    {
        None = 0,
        Prepare,
        PrepareOver,
        Win,
        Over
    }
}
