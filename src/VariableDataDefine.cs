/// <summary>
/// Defines the three comparison signs in ComparisonResult and, in Lowercase, lower-case string keys
/// for sides, body parts, sizes and config flags. The first twenty keys also get a hash code,
/// computed once when the class is first used.
/// </summary>
public static class ComparisonResult
{
	/// <summary>
	/// Values are -1, 0 and 1; a CompareTo result may be any negative or positive number, so check
	/// its sign, not its value, against Ascending and Descending.
	/// </summary>
	public static int Same = 0;
	public static int Ascending = -1;
	public static int Descending = 1;
}

public static class Lowercase
{
	public static string Left = "left";
	public static string Right = "right";
	public static string Top = "top";
	public static string Bottom = "bottom";
	public static string AdaptTop = "adaptTop";
	public static string AdaptBottom = "adaptBottom";
	public static string Range = "range";
	public static string Head = "head";
	public static string Foot = "foot";
	public static string Body = "body";
	public static string Gun = "gun";
	public static string Center = "center";
	public static string Other = "other";
	public static string Big = "big";
	public static string Small = "small";
	public static string ExtraLeft = "extraLeft";
	public static string ExtraRight = "extraRight";
	public static string ExtraTop = "extraTop";
	public static string ExtraBottom = "extraBottom";
    public static string None = "none";
    /// <summary>
    /// Config keys read by the boss code.
    /// </summary>
    public static string Count = "count";
    public static string Min = "min";
    public static string Max = "max";
    public static string Void = "void";
    public static string DisableEnergy = "disableEnergy";
    public static string PrepareChase = "prepareChase";
    public static string TransformChase = "transformChase";
    public static string RetransformChase = "retransformChase";
    public static string Chase = "chase";
    public static string UpdateChangeFixtureSensor = "updateChangeFixtureSensor";
    public static string BoomAnime = "boomAnime";
    public static string BossData = "bossData";
    public static string ResetScale = "resetScale";
    public static string BossIndex = "bossIndex";
    public static string RobotIndex = "robotIndex";
    public static string CommunityControl = "communityControl";

    /// <summary>
    /// Static initializers run in text order, so these fields read the strings above after those
    /// are set; moving them higher would call GetHashCode on null and fail type initialisation.
    /// Each hash is taken once, so reassigning a string later leaves its hash stale.
    /// string.GetHashCode is not guaranteed stable across runtimes or processes, so these values
    /// should not be saved, and equal hashes do not prove equal strings.
    /// </summary>
    public static int LeftHashCode = Left.GetHashCode();
    public static int RightHashCode = Right.GetHashCode();
    public static int TopHashCode = Top.GetHashCode();
    public static int BottomHashCode = Bottom.GetHashCode();
    public static int AdaptTopHashCode = AdaptTop.GetHashCode();
    public static int AdaptBottomHashCode = AdaptBottom.GetHashCode();
    public static int RangeHashCode = Range.GetHashCode();
    public static int HeadHashCode = Head.GetHashCode();
    public static int FootHashCode = Foot.GetHashCode();
    public static int BodyHashCode = Body.GetHashCode();
    public static int GunHashCode = Gun.GetHashCode();
    public static int CenterHashCode = Center.GetHashCode();
    public static int OtherHashCode = Other.GetHashCode();
    public static int BigHashCode = Big.GetHashCode();
    public static int SmallHashCode = Small.GetHashCode();
    public static int ExtraLeftHashCode = ExtraLeft.GetHashCode();
    public static int ExtraRightHashCode = ExtraRight.GetHashCode();
    public static int ExtraTopHashCode = ExtraTop.GetHashCode();
    public static int ExtraBottomHashCode = ExtraBottom.GetHashCode();
    public static int NoneHashCode = None.GetHashCode();
}
