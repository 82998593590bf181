/// <summary>
/// Egg ids as in the monster egg table ("fid" of monsterEgg objects).
/// </summary>
public enum MonsterEggId
{
    EggIdNormal = 1,    //普通蛋
}
