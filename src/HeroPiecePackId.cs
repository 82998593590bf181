/// <summary>
/// Pack ids as in the hero piece pack table ("fid" of heroPiecePack objects).
/// </summary>
public enum HeroPiecePackId
{
}
