// Stand-in for Unity's Social API: opening the leaderboard prints that it opened.
namespace UnityEngine
{
    public static class Social
    {
        public static void ShowLeaderboardUI() => Debug.Log("LEADERBOARD: opened");
    }
}
