// Stands in for the Google Play Games plugin types that the project's own GooglePlayGames and
// Com.Google.Android.Gms files name (the user profile base class, the response status, the Play
// services JNI wrapper classes); there is no Play services device here.
namespace GooglePlayGames
{
    public class PlayGamesUserProfile
    {
        internal PlayGamesUserProfile(string displayName, string playerId, string avatarUrl)
        {
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    // Positive values are successes (CommonTypesUtil.StatusIsSuccess).
    public enum ResponseStatus
    {
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    public class GoogleApiClient
    {
    }

    public class PendingResult<R>
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface PlayerStats
    {
    }

    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
