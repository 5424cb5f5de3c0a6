using System;

namespace SELDELOR.Social
{
    /// <summary>
    /// A social platform: sign-in, achievements view, leaderboards.
    /// </summary>
    public interface ISocial
    {
        bool IsLoggedIn { get; }

        void login(Action<bool> callback, bool silent);
        void logout(Action callback);
        void openAchievements();
        void openLeaderboard(string leaderboardId);
        void reportScore(long score, string leaderboardId, Action<bool> callback);
    }
}
