/// <summary>
/// Result code of a server reply ("ret"), also returned by the local checks. NoError is 0, the
/// code of a reply without "ret". Codes made by the client itself are below 0, so an error popup
/// can still offer a retry for them (see HTTPRequest.ShowErrorWindow); the server's codes are
/// above 0.
/// </summary>
public enum ServerErrorCode
{
    MESSAGE_DECODE_FAIL = -2,
    REQUEST_OVERTIME = -1,
    NoError = 0,
    Unknown = 1,
    GAME_ERR_APPVERSION = 2,
    SERVER_MAINTENANCE = 3,
    GAME_ERR_USER_NOT_FOUND = 4,
    SOCKET_TOKEN_WORNG = 5,
    RESET_USER_SOCKET_CONNECTION = 6,
    VERIFIED_IAP = 7,
    ResourceNotEnough = 8,
    GOLD_NOT_ENOUGH = 9,
    GEM_NOT_ENOUGH = 10,
    ENERGY_NOT_ENOUGH = 11,
    HONOUR_NOT_ENOUGH = 12,
    UNIQUE_HONOUR_NOT_ENOUGH = 13,
    SPACESHIP_PART_STATUS_IS_WRONG = 14,
    SPACESHIP_PART_IS_FULL_LEVEL = 15,
    HAS_ALREADY_BEEN_FRIEND = 16,
    HAS_ALREADY_APPLIED = 17,
}
