/// <summary>
/// A flag as the server takes it: 0 or 1.
/// </summary>
public enum ServerBoolean
{
}
