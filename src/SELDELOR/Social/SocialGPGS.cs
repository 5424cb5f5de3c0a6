/*
 * Google Play Games implementation of ISocial. The constructor configures and activates the Play
 * Games platform, with saved games enabled optionally. The other members pass straight through to
 * PlayGamesPlatform.
 */
using System;

namespace SELDELOR.Social
{
    public class SocialGPGS : ISocial
    {
        public SocialGPGS()
        {
            var builder = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder();
            // Saved games are enabled only when cloud save is switched on in SocialSettings.
            if (SocialSettings.GPGSSettings.UseCloudSave)
            {
                builder = builder.EnableSavedGames();
            }
            var config = builder.Build();
            GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
            // Activate makes Play Games the platform behind UnityEngine.Social, which IsLoggedIn
            // reads.
            GooglePlayGames.PlayGamesPlatform.Activate();
        }

        public bool IsLoggedIn
        {
            get
            {
                return UnityEngine.Social.localUser.authenticated;
            }
        }

        public void login(System.Action<bool> callback = null, bool silent = false)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.Authenticate(callback, silent);
        }

        public void logout(System.Action callback = null)
        {
            // The callback runs as soon as SignOut returns.
            GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
            if(callback != null)
            {
                callback();
            }
        }

        public void openAchievements()
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ShowAchievementsUI();
        }

        public void reportProgress(string achievementId, double progress, Action<bool> callback = null)
        {
            // Progress is a percentage, as AchievementCenterGPGS computes it.
            GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress(achievementId, progress, callback);
        }

        public void openLeaderboard(string leaderboardId = null)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardId);
        }

        public void reportScore(long score, string leaderboardId, Action<bool> callback = null)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(score, leaderboardId, callback);
        }
    }
}
