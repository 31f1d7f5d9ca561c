/*
 * Leaderboard scope, public or social; numbered from 1, so no member is 0.
 */
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardCollection
    {
        Public = 1,

        Social = 2
    }
}
