// Game-server stand-in: the result codes the stand-in answers with ("ret"), the numbers of the
// game's ServerErrorCode enum (src/ServerErrorCode.cs).
namespace GameServer
{
    public static class ErrorCode
    {
        public const int SUCCESS = 0;
        public const int Unknown = 1;
        public const int GAME_ERR_APPVERSION = 2;
        public const int SERVER_MAINTENANCE = 3;
        public const int GAME_ERR_USER_NOT_FOUND = 4;
        public const int SOCKET_TOKEN_WORNG = 5;
        public const int RESET_USER_SOCKET_CONNECTION = 6;
        public const int ResourceNotEnough = 8;
        public const int GOLD_NOT_ENOUGH = 9;
        public const int GEM_NOT_ENOUGH = 10;
        public const int ENERGY_NOT_ENOUGH = 11;
        public const int HONOUR_NOT_ENOUGH = 12;
        public const int UNIQUE_HONOUR_NOT_ENOUGH = 13;
        public const int SPACESHIP_PART_STATUS_IS_WRONG = 14;
        public const int SPACESHIP_PART_IS_FULL_LEVEL = 15;
        public const int HAS_ALREADY_BEEN_FRIEND = 16;
        public const int HAS_ALREADY_APPLIED = 17;
    }
}
