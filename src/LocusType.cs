/// <summary>
/// Gives each kind of movement track a string key that other code can compare against. Every value
/// is its field name with Locus appended, except DecliningParabolaLocus, whose field name already
/// carries that suffix and so equals its value. No two fields share a value, so each key stands for
/// exactly one track kind. The fields are static but neither const nor readonly, so an assignment
/// anywhere would change the key seen by every later reader, and none of them can serve where C#
/// needs a constant, such as a switch case label.
/// </summary>
public static class LocusType
{
    public static string Line = "LineLocus";
    public static string Parabola = "ParabolaLocus";
    public static string DirectFollow = "DirectFollowLocus";
    public static string HomingFollow = "HomingFollowLocus";
    public static string Rotate = "RotateLocus";
    public static string Sin = "SinLocus";
    public static string Z = "ZLocus";
    public static string Paratrooper = "ParatrooperLocus";
    public static string Vertical = "VerticalLocus";
    public static string PollVertical = "PollVerticalLocus";
    public static string Bezier = "BezierLocus";
    public static string CrossCircle = "CrossCircleLocus";
    public static string DecliningParabolaLocus = "DecliningParabolaLocus";
    public static string CircleLine = "CircleLineLocus";
    public static string SA = "SALocus";
    public static string Exchange = "ExchangeLocus";
    public static string Round = "RoundLocus";
    public static string Combine = "CombineLocus";
    public static string Stay = "StayLocus";
    public static string Reflect = "ReflectLocus";
    public static string Path = "PathLocus";
    public static string MultiPath = "MultiPathLocus";

    //锁定路线
    public static string SaPath = "SaPathLocus";

    //锁定运动路线
    public static string SaMovePath = "SaMovePathLocus";
    public static string MutiplyLine = "MutiplyLineLocus";
    public static string GridLine = "GridLineLocus";
    public static string GridPoint = "GridPointLocus";
    public static string Surround = "SurroundLocus";
    public static string FlyToward = "FlyTowardLocus";
    public static string FlyLeftToward = "FlyLeftTowardLocus";
    public static string FlyBack = "FlyBackLocus";
    public static string FlyFollow = "FlyFollowLocus";
    public static string FlyLeftFollow = "FlyLeftFollowLocus";
    public static string FlyBlinkToward = "FlyBlinkTowardLocus";
    public static string FlyBlinkBack = "FlyBlinkBackLocus";
}
