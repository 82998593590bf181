/*
 * Display stages of the area like button: box, like, end, hiding box.
 */
namespace Desc_AreaMap
{
    public enum FacebookAreaLikeButtonStatus
    {
        None = 0,
        ShowBox,
        ShowLike,
        ShowEnd,
        ShowHideBox,
    }
}
