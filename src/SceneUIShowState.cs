/// <summary>
/// One bit per corner, combined with |; None = 0 sets no corner.
/// </summary>
[System.Flags]
public enum SceneUIShowState
{
    None = 0,
    CornerLeftTop = 1 << 0,
    CornerRightTop = 1 << 1,
    CornerLeftBottom = 1 << 2,
    CornerRightBottom = 1 << 3,
}
