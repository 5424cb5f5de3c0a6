/*
 * Game Center implementation of ISocial, built on Unity's Social API. The constructor makes
 * GameCenterPlatform the active platform and turns on the default completion banner. The remaining
 * members forward to UnityEngine.Social.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

namespace SELDELOR.Social
{
    public class SocialGameCenter : ISocial
    {
        public SocialGameCenter()
        {
            // Setting Social.Active to GameCenterPlatform is what makes GKAchievementReporter take
            // its native path.
            UnityEngine.Social.Active = new GameCenterPlatform();
            GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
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
            UnityEngine.Social.localUser.Authenticate(callback);
        }

        public void logout(System.Action callback = null)
        {
            Logger.Log("GameCenter.logout: Not Implemented");
        }

        public void openAchievements()
        {
            UnityEngine.Social.ShowAchievementsUI();
        }

        public void reportProgress(string achievementId, double progress, Action<bool> callback = null)
        {
            // Progress is a percentage from 0 to 100.
            UnityEngine.Social.ReportProgress(achievementId, progress, callback);
        }

        public void openLeaderboard(string leaderboardId = null)
        {
            UnityEngine.Social.ShowLeaderboardUI();
        }

        public void reportScore(long score, string leaderboardId, Action<bool> callback = null)
        {
            UnityEngine.Social.ReportScore(score, leaderboardId, callback);
        }
    }
}
