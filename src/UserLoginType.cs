/// <summary>
/// Two login types; a new field reads as Normal = 0.
/// </summary>
public enum UserLoginType
{
    Normal = 0,
    Custom,     //指定用户id登录
}
