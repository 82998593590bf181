/// <summary>
/// Holds shared string constants for the boss code: BossTrack names boss states or clips,
/// BossDefine the unit type values, BossBuff the buff keys, BossAction the action names and
/// BossActivate the option values. Each member is a public static string, not const or readonly, so
/// it can be reassigned at runtime and every comparison against it then sees the new value. In
/// BossTrack, WalkJump holds "Jump", not its own name, so data must use "Jump".
/// </summary>
public static class BossTrack
{
	public static string BasePose = "BasePose";
	public static string Die = "Die";
	public static string DiePrepare = "DiePrepare";
	public static string Win = "Win";
	public static string FailPrepare = "FailPrepare";
	public static string Fail = "Fail";
	public static string Activate = "Activate";
	public static string WalkPrepare = "WalkPrepare";
	public static string Walk = "Walk";
	public static string WalkOver = "WalkOver";
	public static string EnterPrepare = "EnterPrepare";
	public static string Enter = "Enter";
	public static string EnterOver = "EnterOver";
	public static string ExitPrepare = "ExitPrepare";
	public static string Exit = "Exit";
	public static string ExitOver = "ExitOver";
	public static string WalkJump = "Jump";
	public static string RollingPrepare = "RollingPrepare";
	public static string Rolling = "Rolling";
	public static string RollingOver = "RollingOver";
	public static string Retransform = "Retransform";
	public static string Disappear = "Disappear";
	public static string Appear = "Appear";
	public static string HoldShow = "HoldShow";
}

/// <summary>
/// Type values are lower camel case, so "miniBoss" and "MiniBoss" do not match under an ordinal
/// comparison.
/// </summary>
public static class BossDefine
{
	public static string TypeBoss = "boss";
	public static string TypeMinion = "minion";
	public static string TypeEliteMinion = "eliteMinion";
	public static string TypeMiniBoss = "miniBoss";
	public static string TypeBoxBoss = "boxBoss";
}

public static class BossBuff
{
	public static string Poison = "poison";
	public static string Electric = "electric";
	public static string Shield = "shield";
	public static string Gold = "gold";
	public static string Energy = "energy";
	public static string Blood = "blood";
	public static string Lightning = "lightning";
	public static string PoisonCloud = "poisonCloud";
}

/// <summary>
/// Action names are capitalised, while the matching config keys in Lowercase (prepareChase, chase
/// and others) start lower case, so the two sets cannot be swapped for each other.
/// </summary>
public static class BossAction
{
	public static string Chase = "Chase";
	public static string Counter = "Counter";
	public static string Dull = "Dull";
	public static string PrepareChase = "PrepareChase";
	public static string TransformChase = "TransformChase";
	public static string RetransformChase = "RetransformChase";
	public static string Transform = "Transform";
	public static string Retransform = "Retransform";
	public static string Slime1Transform = "Slime1Transform";
	public static string Slime2Transform = "Slime2Transform";
	public static string TheSinger1Transform= "TheSinger1Transform";
	public static string TheSinger2Transform= "TheSinger2Transform";
}

public static class BossActivate
{
	/// <summary>
	/// VecTypeNone and FlipTypeNone share the value "none", so the string alone cannot show which
	/// option group it came from.
	/// </summary>
	public static string VecTypeNone = "none";
	public static string VecTypeAdaptDevice = "adaptDevice";
	public static string FlipTypeNone = "none";
	public static string FlipTypeRandomX = "randomX";
	public static string FlipTypeRandomY = "randomY";
}
