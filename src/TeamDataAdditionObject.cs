/// <summary>
/// Bonuses a battle team adds, summed over its heroes and monsters by
/// BattlePrepareDataHandler.GetTeamDataAddition.
/// </summary>
public class TeamDataAdditionObject
{
    public float addFuelRate;
    public float addScoreRate;
    public float addGoldRate;
    public float addFuel;
    public int addGold;
    public int addScore;
}
