/*
 * Google Play Games backend for AchievementCenter. initialize creates one AchievementGPGS for each
 * configured AchievementData. reportProgress clamps the value to the target. It then sends a step
 * increment for incremental achievements, or a percentage for the others. Every success callback
 * refreshes the local wrapper from PlayGamesPlatform.
 */
using UnityEngine;

namespace SELDELOR.Social.Achievement
{
    public class AchievementCenterGPGS : IAchievementCenter
    {
        #region impl
        public void initialize()
        {
            Logger.Log("Initializing AchievementCenter.GPGS...");
            // Dictionary.Add throws on a duplicate id, so ids in the settings list must be unique.
            // It relies on initializeImp having just created an empty dictionary.
            foreach (AchievementData data in AchievementSettings.Instance.mAchievementDataList)
            {
                AchievementCenter.Instance.AchievementDict.Add(data.Id, new AchievementGPGS(data.Id));
            }

            Logger.Log("AchievementCenter.GPGS initialized.");
        }

        public void reportProgress(string id, double value, System.Action<bool> callback = null)
        {
            IAchievement achievement = AchievementCenter.Instance.AchievementDict[id];
            // Clamped to the target through float conversion; a value of 15 with a target of 10
            // gives 10.
            double clampedValue = System.Convert.ToDouble(Mathf.Min(System.Convert.ToSingle(value), System.Convert.ToSingle(achievement.TargetValue)));
            AchievementSaveFile.Instance.save();

            var gpgsAchievement = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement(id);
            if (gpgsAchievement.IsIncremental)
            {
                // The service takes a delta, so the steps already recorded are subtracted: a
                // clamped value of 7 with CurrentSteps 4 sends an increment of 3. Convert.ToInt32
                // rounds to the nearest integer, and halves go to the even number.
                int increment = System.Convert.ToInt32(clampedValue - gpgsAchievement.CurrentSteps);
                Logger.LogFormat("GPGS-IncrementAchievement: {0} {1}", id, increment);
                _incrementAchievementImp(id, increment, callback);
            }
            else
            {
                // Non-incremental achievements take a percentage; a clamped value of 3 with a
                // target of 4 reports 75.
                double percent = clampedValue / achievement.TargetValue * 100;
                Logger.LogFormat("GPGS-ReportProgress: {0} {1}", id, percent);
                _reportProgressImp(id, percent, callback);
            }
        }

        private void _incrementAchievementImp(string id, int increment, System.Action<bool> callback = null)
        {
            // The caller's callback runs before refresh, so it still sees the wrapper's
            // CurrentValue from before the update.
            GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(id, increment, success => {
                if(callback != null)
                {
                    callback(success);
                }

                if (success)
                {
                    IAchievement achievement = AchievementCenter.Instance.AchievementDict[id];
                    achievement.refresh();
                }
            });
        }

        private void _reportProgressImp(string id, double progress, System.Action<bool> callback = null)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress(id, progress, success => {
                if(callback != null)
                {
                    callback(success);
                }

                if (success)
                {
                    IAchievement achievement = AchievementCenter.Instance.AchievementDict[id];
                    achievement.refresh();
                }
            });
        }

        public void reportComplete(string id, System.Action<bool> callback = null)
        {
            // Completion is sent as a 100 percent progress report, the same call used for
            // non-incremental progress.
            GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress(id, 100, success =>
            {
                if (callback != null)
                {
                    callback(success);
                }

                if (success)
                {
                    IAchievement achievement = AchievementCenter.Instance.AchievementDict[id];
                    achievement.refresh();
                }
            });
        }

        public void resetAllAchievements(System.Action<bool> callback = null)
        {
            // No request is made and the callback gets false, so
            // AchievementCenter.resetAllAchievements leaves local progress unchanged.
            Logger.Log("Reset all GPGS achievements: Not implementated.");
            if(callback != null)
            {
                callback(false);
            }
        }
        #endregion
    }
}
