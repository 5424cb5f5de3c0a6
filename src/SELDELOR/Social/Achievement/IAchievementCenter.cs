/*
 * An achievement backend's contract: progress, completion and reset requests each take a callback
 * that receives a bool result.
 */
using System;

namespace SELDELOR.Social.Achievement
{
    /// <summary>
    /// An achievement backend; initialize fills AchievementCenter.Instance.AchievementDict.
    /// </summary>
    public interface IAchievementCenter
    {
        void initialize();
        void reportProgress(string id, double value, Action<bool> callback);
        void reportComplete(string id, Action<bool> callback);
        void resetAllAchievements(Action<bool> callback);
    }
}
