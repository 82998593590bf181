/// <summary>
/// Lists monster and pet state names as strings, grouped as combine movement, follow and appear
/// states, events, shooting, the three attack phases and seven numbered skills, alongside the
/// lower-case type values in MonsterType.
/// </summary>
public static class MonsterTrack
{
    public static string PetCombineMove = "PetCombineMove";
    public static string PetCombineFloat = "PetCombineFloat";
    public static string PetCombineMoveToFloat = "PetCombineMoveToFloat";
    public static string PetCombineFloatToMove = "PetCombineFloatToMove";

    public static string PetFollow = "PetFollow";
    /// <summary>
    /// PetAppearShow and PetDisappearShow hold "PetAppear" and "PetDisappear", without "Show", so
    /// data must use those shorter strings.
    /// </summary>
    public static string PetAppearShow = "PetAppear";
    public static string PetDisappearShow = "PetDisappear";
    public static string PetMove = "PetMove";
    public static string PetMoveToFollow = "PetMoveToFollow";
    public static string PetFollowToMove = "PetFollowToMove";
    public static string EventActivate = "EventActivate";
    public static string EventDeactivate = "EventDeactivate";
    public static string PetShoot = "PetShoot";

    public static string PetAttackPrepare = "PetAttackPrepare";
    public static string PetAttack = "PetAttack";
    public static string PetAttackOver = "PetAttackOver";

    public static string PetSkill1 = "PetSkill1";
    public static string PetSkill2 = "PetSkill2";
    public static string PetSkill3 = "PetSkill3";
    public static string PetSkill4 = "PetSkill4";
    public static string PetSkill5 = "PetSkill5";
    public static string PetSkill6 = "PetSkill6";
    public static string PetSkill7 = "PetSkill7";
}

public static class MonsterType
{
    /// <summary>
    /// Type values are lower case, unlike the capitalised track names above.
    /// </summary>
    public static string Follower = "follower";
    public static string Combiner = "combiner";
}
