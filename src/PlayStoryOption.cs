/// <summary>
/// Bit flags that combine with |; PlayStoryOptionNone = 0 sets neither option.
/// </summary>
[System.Flags]
public enum PlayStoryOption
{
    PlayStoryOptionNone = 0,
    PlayStoryOptionExploreAnimation = 1 << 0,
    PlayStoryOptionUnlockAreaAnimation = 1 << 1,
}
