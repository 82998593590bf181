namespace AttackUI
{
    /// <summary>
    /// Which fuel bar a FuelNode shows; InitFuelProtocol and UpdateFuelProtocol carry it as an int.
    /// </summary>
    public enum FuelNodeType
    {
        Hero = 0,
        Ship,
        Reward
    }

    // Status lists of single battle UI nodes, in the pattern of BehaviorConstant.cs:
    // None = 0 first, so a status field that was never assigned reads as None and the first real
    // assignment is not taken for the current value; the other members follow the order the class
    // goes through them.

    public enum BuffBoxSpriteStatus
    {
        None = 0,
        Stay,
        Tap1,
        Cooldown,
        Over
    }

    public enum BuffNodeStatus
    {
        None = 0,
        Prepare,
        Stay,
        Over
    }

    public enum BuffSelectNodeStatus
    {
        None = 0,
        Remain,
        Select,
        Trigger,
        Move,
        MoveOver
    }

    public enum EventNodeStatus
    {
        None = 0,
        Stay1,
        Stay2,
        Over
    }

    public enum EventRewardObjectStatus
    {
        None = 0,
        Stay,
        Reward,
        Move,
        Disappear,
        Over
    }

    public enum FuelNodeStatus
    {
        None = 0,
        Clear,
        Yellow,
        Red
    }

    public enum HeroSkillBoxSpriteStatus
    {
        None = 0,
        Appear,
        Stay,
        Energy,
        Full,
        MaxFull,
        MaxStay,
        Touch
    }

    public enum ItemBoxSpriteStatus
    {
        None = 0,
        Stay,
        Touch,
        Pick,
        Over
    }

    public enum WaveNodeStatus
    {
        None = 0,
        Prepare,
        Anime,
        Stay,
        Over
    }
}
