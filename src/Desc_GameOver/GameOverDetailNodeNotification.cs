/*
 * Holds one notification name as a shared string constant.
 */
namespace Desc_GameOver
{
    public class GameOverDetailNodeNotification
    {
        public static readonly string GameOverDetailNodePlayEndNotification = "GameOverDetailNodePlayEndNotification";
    }
}
