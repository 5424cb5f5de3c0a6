/*
 * Offline ISocial that simulates login with a half-second delay on SocialManager's coroutine host
 * and keeps the logged-in flag in memory. The leaderboard and progress calls only log, and the
 * ones with callbacks report failure.
 */
using System;
using System.Collections;
using UnityEngine;

namespace SELDELOR.Social
{
    public class SocialLocal : ISocial
    {
        /// <summary>
        /// Held in memory only, so every new instance starts logged out.
        /// </summary>
        private bool mIsLoggedIn = false;

        public bool IsLoggedIn
        {
            get
            {
                return mIsLoggedIn;
            }
        }

        public void login(Action<bool> callback = null, bool silent = false)
        {
            SocialManager.Instance.StartCoroutine(loginImp(callback, silent));
        }

        private IEnumerator loginImp(Action<bool> callback = null, bool silent = false)
        {
            // Silent login always fails here, so only an explicit login succeeds. The callback
            // runs synchronously inside StartCoroutine, before its first yield.
            if (silent)
            {
                if(callback != null)
                {
                    callback(false);
                }
                yield break;
            }

            // The flag changes only after a half-second delay, so callers see an asynchronous
            // login.
            yield return new WaitForSeconds(0.5f);

            mIsLoggedIn = true;
            if (callback != null)
            {
                callback(true);
            }
        }

        public void logout(Action callback = null)
        {
            // Synchronous: the flag is cleared and the callback runs before this method returns.
            mIsLoggedIn = false;
            if (callback != null)
            {
                callback();
            }
        }

        public void openAchievements()
        {
            Logger.Log("SocialLocal.openAchievements: Not Implemented!");
        }

        public void reportProgress(string achievementId, double progress, Action<bool> callback = null)
        {
            Logger.Log("SocialLocal.reportProgress: Not Implemented!");
            // The callback receives false.
            if(callback!=null)
            {
                callback(false);
            }
        }

        public void openLeaderboard(string leaderboardId = null)
        {
            Logger.Log("SocialLocal.openLeaderboard: Not Implemented!");
        }

        public void reportScore(long score, string leaderboardId, Action<bool> callback = null)
        {
            Logger.Log("SocialLocal.reportScore: Not Implemented!");
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}
