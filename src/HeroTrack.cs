/// <summary>
/// Names the hero flight phases as strings: prepare, move, over and float, then the matching
/// fly-back sequence.
/// </summary>
public static class HeroTrack
{
	public static string FlyPrepare = "FlyPrepare";
	public static string FlyMove = "FlyMove";
	public static string FlyOver = "FlyOver";
	public static string FlyFloat = "FlyFloat";
	public static string FlyBackPrepare = "FlyBackPrepare";
	public static string FlyBack = "FlyBack";
	public static string FlyBackOver = "FlyBackOver";
}
