/*
 * Offline backend for AchievementCenter. It keeps all progress in AchievementLocal objects built
 * from AchievementSettings and persists it through the save files. Every operation finishes
 * synchronously and reports success to its callback.
 */
using UnityEngine;

namespace SELDELOR.Social.Achievement
{
    public class AchievementCenterLocal : IAchievementCenter
    {
        public void initialize()
        {
            Logger.Log("Initializing AchievementCenter.Local...");
            foreach (AchievementData data in AchievementSettings.Instance.mAchievementDataList)
            {
                // The AchievementData constructor copies the id and target straight from the
                // settings entry.
                AchievementCenter.Instance.AchievementDict.Add(data.Id, new AchievementLocal(data));
            }

            Logger.Log("AchievementCenter.Local initialized.");
        }

        public void reportProgress(string id, double value, System.Action<bool> callback = null)
        {
            IAchievement achievement = AchievementCenter.Instance.AchievementDict[id];
            // Clamped to the target, so a value of 20 with a target of 5 stores 5. Setting
            // CurrentValue also recomputes Completed.
            achievement.CurrentValue = Mathf.Min(System.Convert.ToSingle(value), System.Convert.ToSingle(achievement.TargetValue));
            AchievementSaveFile.Instance.save();
            if(callback!=null)
            {
                callback(true);
            }
        }

        public void reportComplete(string id, System.Action<bool> callback = null)
        {
            IAchievement achievement = AchievementCenter.Instance.AchievementDict[id];
            achievement.CurrentValue = achievement.TargetValue;
            AchievementSaveFile.Instance.save();
            if (callback != null)
            {
                callback(true);
            }
        }

        public void resetAllAchievements(System.Action<bool> callback = null)
        {
            foreach (IAchievement achievement in AchievementCenter.Instance.AchievementDict.Values)
            {
                achievement.CurrentValue = 0;
                achievement.Completed = false;
                // Hidden goes back to the default stored in AchievementSettings.
                achievement.Hidden = AchievementSettings.Instance.getAchievementData(achievement.Id).mHidden;
            }

            // Writes the table into AchievementSaveFile, then calls forceSave on the main
            // SaveFile.
            AchievementCenter.Instance.save();
            SELDELOR.Save.SaveFile.Instance.forceSave(null, false);

            if(callback!=null)
            {
                callback(true);
            }
        }
    }
}
