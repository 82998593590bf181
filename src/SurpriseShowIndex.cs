/// <summary>
/// Stored as "showIndex"; a stored value above ShowRevenge starts again at ShowFriends (0).
/// </summary>
public enum SurpriseShowIndex
{
    ShowFriends = 0,
    ShowRevenge = 1,
}
