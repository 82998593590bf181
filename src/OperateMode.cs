/// <summary>
/// How a battle is driven. Normal, the default, is the local game; Operator and Observer are the
/// two sides of a networked battle.
/// </summary>
public enum OperateMode
{
    Normal = 0,
    None,
    Operator,
    Observer,
    Mixed,
    MixedNetwork,
    MixedLocal,
    LocalOperate,
    UISkillMode,
}
