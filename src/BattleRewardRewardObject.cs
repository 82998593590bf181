using System.Collections.Generic;

/// <summary>
/// One reward of a reward round ("reward" list of the round's config). type 1 is gold, 2 score
/// and 3 fuel; count is the amount of that resource. It is paid once completeRate passes rate
/// (a fraction of the bar); id is set by BattleRewardLevelGroup and reward marks it paid.
/// </summary>
public class BattleRewardRewardObject
{
	public byte type;
	public byte id;
	public float rate;
	public float count;
	public bool reward;

	public BattleRewardRewardObject()
	{
	}

	public BattleRewardRewardObject(Dictionary<string, object> config)
	{
		type = (byte)DictionaryConvert.intValue(config, "type");
		rate = DictionaryConvert.floatValue(config, "rate");
		count = DictionaryConvert.floatValue(config, "count");
	}

	public int gold
	{
		get { return (int)count; }
	}

	public float fuel
	{
		get { return count; }
	}

	public float score
	{
		get { return count; }
	}
}
