/// <summary>
/// Build environment; its name is compared with the user's "env".
/// </summary>
public enum ClientEnv
{
    test = 0,
    Production,
}
