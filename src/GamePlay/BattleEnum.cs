/// <summary>
/// The unit lists of UnitManager, indexed by value up to Count; None (-1) is a unit in no list.
/// BuffSelectNode reads the BuffHero list as (UnitGroup)7. Every bullet, whoever fires it, is in
/// the Bullet list and tells its side by sourceGroup.
/// </summary>
public enum UnitGroup
{
    None = -1,
    Hero,
    Monster,
    Bullet,
    Boss,
    Ship,
    Resource,
    Space,
    BuffHero,
    Count
}

/// <summary>
/// How DamageObject deals damage: Single once per touch, Continue once when a unit starts
/// touching, multiple every damageFrequency while touching, multipleSingle once per unit.
/// </summary>
public enum DamageType
{
    None = 0,
    Single,
    Continue,
    multiple,
    multipleSingle
}

/// <summary>
/// The animation a bullet plays when it is deleted (Bullet.playDeleteAnimate).
/// </summary>
public enum BulletDeleteAnimeType
{
    None = 0,
    Valid,
    Invalid,
    Suck
}

/// <summary>
/// How Unit.fixAngle turns the node: Skeleton rotates, Sprite rotates and flips, BehindShoulder
/// only flips.
/// </summary>
public enum FixAngleType
{
    None = 0,
    Skeleton,
    Sprite,
    BehindShoulder
}

/// <summary>
/// SkillBox.updateSkillBoxOption flags, one per counter step. All enables attack, hero skill and
/// items; Open holds both sides of those three, so All ^ Open disables them.
/// </summary>
[System.Flags]
public enum SkillBoxOption
{
    None = 0,
    EnableAttack = 1 << 0,
    DisableAttack = 1 << 1,
    EnableHeroSkill = 1 << 2,
    DisableHeroSkill = 1 << 3,
    ShowHeroSkill = 1 << 4,
    HideHeroSkill = 1 << 5,
    EnableItem = 1 << 6,
    DisableItem = 1 << 7,
    ShowItem = 1 << 8,
    HideItem = 1 << 9,
    EnablePassiveSkill = 1 << 10,
    DisablePassiveSkill = 1 << 11,
    ShowOperation = 1 << 12,
    HideOperation = 1 << 13,
    EnableShip = 1 << 14,
    DisableShip = 1 << 15,
    ShowShip = 1 << 16,
    HideShip = 1 << 17,
    All = EnableAttack | EnableHeroSkill | EnableItem,
    Open = All | DisableAttack | DisableHeroSkill | DisableItem
}

/// <summary>
/// Physics layers 8 to 27 in UnitIgnoreLayer's order (its loop runs from ControlBody while the
/// value is below 28). ControlBody collides with nothing; a hidden unit is put on it.
/// </summary>
public enum UnitLayer
{
    ControlBody = 8,
    Hero,
    HeroOnlyBoss,
    HeroCenter,
    HeroAsSource,
    Boss,
    Space,
    SpaceOnlyHero,
    Item,
    Monster,
    AttackBullet,
    AttackBulletIgnoreSpecial,
    SpecialAttackBullet,
    SpecialAttackBulletIgnoreSpecial,
    SpecialAttackBulletOnlyBullet,
    DefenseBullet,
    DefenseBulletIgnoreSpecial,
    SpecialDefenseBullet,
    SpecialDefenseBulletIgnoreSpecial,
    VikingFollowBullet
}

public enum HeroDirect
{
    None = 0,
    Left,
    Right
}

/// <summary>
/// None and Normal are one state: the effects that end with None (HeroActivateAnimation,
/// HeroDecelerate, HeroFrog) leave the hero free to act, which checkCanTriggerSkill tests as
/// Normal. HeroFuel and HeroCarry wait for a status above 0 and HeroCarry's pet is refused unless
/// the hero is Normal, so the statuses before the entrance ends (Unknow, the field's default, and
/// HeroActivateBegin) lie at or below 0 and Normal above it.
/// </summary>
public enum HeroStatus
{
    HeroActivateBegin = -1,
    Unknow = 0,
    None,
    Normal = None,
    Enter,
    Live,
    Static,
    Invisible,
    LimitMove,
    HDecelerate,
    DashMove,
    SkinSkill1,
    WillBlack,
    OutOfElectricity,
    OutOfTime,
    Defeated,
    Dying
}

/// <summary>
/// The resources a boss drops, one bit per kind of its "resource" config.
/// </summary>
[System.Flags]
public enum BossResourceType
{
    None = 0,
    Gold = 1 << 0,
    Score = 1 << 1,
    Energy = 1 << 2,
    Item = 1 << 3,
    Fuel = 1 << 4,
    ShipEnergy = 1 << 5,
    Magnet = 1 << 6,
    BoxItemMissile = 1 << 7,
    BoxItemShield = 1 << 8
}

/// <summary>
/// Battle switches of BattleDataHandler.option, set from the test window in this order. HeroFuel
/// tests the hero fuel bits as 0x0080, 0x0100 and 0x0200 and its label as 0x2000, which fixes
/// the seven bits below them and the ship's three after them.
/// </summary>
[System.Flags]
public enum BattleOption
{
    None = 0,
    LivesDisplay = 1 << 0,
    DamageDisplay = 1 << 1,
    ScoreDisplay = 1 << 2,
    WaveDisplay = 1 << 3,
    DebugMode = 1 << 4,
    InvincibleMonster = 1 << 5,
    InvincibleUntilBattleOver = 1 << 6,
    DebugHeroFuelMax = 1 << 7,
    DebugHeroFuelTwice = 1 << 8,
    DebugHeroFuelTenfold = 1 << 9,
    DebugShipFuelMax = 1 << 10,
    DebugShipFuelTwice = 1 << 11,
    DebugShipFuelTenfold = 1 << 12,
    FuelDisplay = 1 << 13,
    FastForwardPass = 1 << 14,
    QuicklyPass = 1 << 15
}

/// <summary>
/// A hero's id as the "heroId" config number; -1 is no hero.
/// </summary>
public enum HeroId
{
}

namespace GamePlay
{
    public enum UnitAnimeType
    {
        None = 0,
        Sprite,
        Skeleton
    }

    /// <summary>
    /// A bullet's collision variant; each bullet side maps it to a layer in originLayer.
    /// </summary>
    public enum BulletMaskType
    {
        None = 0,
        BgLessHero,
        BgLessEnemy,
        LessHero,
        LessEnemy,
        DisableAllBulletMask,
        Forbid
    }

    /// <summary>
    /// Boss.updateOption flags: each pair adds (Af) or removes (Di) one hold on a counter:
    /// disappear, level 1 and level 2 defense, ignore bullet, stealth.
    /// </summary>
    [System.Flags]
    public enum BossOption
    {
        None = 0,
        DiAf = 1 << 0,
        AfDi = 1 << 1,
        Lv1Af = 1 << 2,
        Lv1Di = 1 << 3,
        Lv2Af = 1 << 4,
        Lv2Di = 1 << 5,
        IgAf = 1 << 6,
        IgDi = 1 << 7,
        StAf = 1 << 8,
        StDi = 1 << 9
    }

    /// <summary>
    /// Monster.updateOption flags, the monster's twin of BossOption.
    /// </summary>
    [System.Flags]
    public enum MonsterOption
    {
        None = 0,
        optAddDisappear = 1 << 0,
        optRemoveDisappear = 1 << 1,
        optAddLv1Defense = 1 << 2,
        optRemoveLv1Defense = 1 << 3,
        optAddLv2Defense = 1 << 4,
        optRemoveLv2Defense = 1 << 5,
        optAddIgnoreBullet = 1 << 6,
        optRemoveIgnoreBullet = 1 << 7,
        optAddStealth = 1 << 8,
        optRemoveStealth = 1 << 9
    }

    /// <summary>
    /// What a bullet carries into checkBulletHandle.
    /// </summary>
    [System.Flags]
    public enum BulletOption
    {
        None = 0,
        IgnoreStealth = 1 << 0,
        IgnoreDefense = 1 << 1
    }

    /// <summary>
    /// checkBulletHandle's answer: the bullet hits, passes through (stealth) or is blocked
    /// (defense).
    /// </summary>
    public enum BulletHandleState
    {
        Hit = 0,
        Pass,
        Block
    }

    public enum MonsterStatus
    {
        Normal = 0,
        Move,
        Alert,
        ForceMove,
        Idle,
        Attack,
        AttackNone,
        Counter,
        StopAction,
        FollowAttack,
        FollowProp,
        Combiner,
        AnimateEffect,
        MoveCannotReposition,
        DieCannotReposition,
        Die,
        Dead,
        Suicide
    }

    /// <summary>
    /// NotActivated is 0, so a new monster can be activated.
    /// </summary>
    public enum MonsterActivateStatus
    {
        NotActivated = 0,
        Activiting,
        Actived,
        ActiveFail,
        Deactiviting,
        DeactiveCanRemoving,
        WillInDangerRange,
        InDangerZone
    }

    /// <summary>
    /// The basic types BossData reads from the "basic" config.
    /// </summary>
    public enum BossType
    {
        Minion = 0,
        EliteMinion,
        MiniBoss,
        BoxBoss,
        Boss
    }

    /// <summary>
    /// A boss counts as activated once its status is past Suspend.
    /// </summary>
    public enum BossStatus
    {
        None = 0,
        Suspend,
        Activate,
        Normal,
        Stop,
        Dull,
        Rush,
        Hit,
        Attack
    }

    public enum BossExitType
    {
        None = 0,
        Win,
        Fail,
        Death
    }

    /// <summary>
    /// The fuel is drained only while the ship's status is past None.
    /// </summary>
    public enum ShipStatus
    {
        None = 0,
        Ready,
        Ban,
        Floating,
        Fly_moving,
        Fly_static,
        Dash,
        Landing,
        Death,
        Die
    }

    public enum UnitHurtType
    {
        Normal = 0,
        SkillStateHurt,
        Reflect
    }

    public enum UnitHurtSource
    {
        Bullet = 0,
        skill,
        Hero
    }

    /// <summary>
    /// Which side a bullet kills at one hit.
    /// </summary>
    public enum BulletOnePunchType
    {
        None = 0,
        Hero,
        Boss
    }

    /// <summary>
    /// VaryMonster steps the colour down and wraps from 0 to Red, so Red is the highest.
    /// </summary>
    public enum VaryColorIndex
    {
        None = 0,
        Yellow,
        Blue,
        Red
    }

    public enum ParticlePostionType
    {
        NodeWorld = 0
    }

    public enum WinType
    {
        None = 0,
        Move,
        Anime
    }
}
