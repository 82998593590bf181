/// <summary>
/// How often one attacker shows up in the attack records, counted by GiftPackDataHandler.
/// </summary>
public struct RevengeStruct
{
    public string UserId;
    public int Count;
}
