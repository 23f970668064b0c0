/*
 * Two leaderboard collection kinds valued 1 and 2; zero names none.
 */
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardCollection
    {
        Public = 1,
        Social
    }
}
