/*
 * Reports Game Center achievement progress through a native iOS function when running on an iPhone
 * with Game Center active, and through Unity's Social.ReportProgress otherwise.
 */
using System.Runtime.InteropServices;

namespace UnityEngine.SocialPlatforms
{
    public class GKAchievementReporter
    {
        /// <summary>
        /// "__Internal" binds this to a native symbol linked into the iOS player.
        /// </summary>
        [DllImport("__Internal")]
        private static extern void _ReportAchievement(string achievementID, float progress, bool showsCompletionBanner);

        public static void ReportAchievement(string achievementID, float progress, bool showsCompletionBanner)
        {
            if (Social.Active is GameCenter.GameCenterPlatform && Application.platform == RuntimePlatform.IPhonePlayer)
            {
                _ReportAchievement(achievementID, progress, showsCompletionBanner);
            }
            else
            {
                // This path passes no callback, so iOSAchievementManager is not notified and the
                // handler set by AchievementCenterGameCenter does not run.
                Social.ReportProgress(achievementID, progress, null);
            }
        }
    }
}
