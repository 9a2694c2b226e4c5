// Stand-in for UnityEngine.SocialPlatforms (Unity is not on this machine). src only imports the
// namespace (GameOverMenu.cs); the leaderboard goes through GameCenterAndroid, so one type keeps it.
namespace UnityEngine.SocialPlatforms
{
    public enum TimeScope
    {
        Today,
        Week,
        AllTime
    }
}
