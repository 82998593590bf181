/// <summary>
/// Holds an ad type with its cooldown, limit, reward id and remaining count.
/// </summary>
public class AdsData
{
	public string adsType;

	public int coolDown;

	public int limit;

	public int rewardId;

	public int remainCount;
}
