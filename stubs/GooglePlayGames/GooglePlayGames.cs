// Stand-in for the Google Play Games plugin, a sign-in service: the profile and status types the scripts use.
namespace GooglePlayGames
{
    public class PlayGamesUserProfile
    {
        protected PlayGamesUserProfile(string displayName, string playerId, string avatarUrl) { }
    }
}

namespace GooglePlayGames.OurUtils
{
    public enum ResponseStatus
    {
        Success = 1,
        SuccessWithStale = 2,
        Timeout = -5
    }
}
