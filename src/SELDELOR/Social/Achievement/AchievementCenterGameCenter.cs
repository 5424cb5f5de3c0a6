/*
 * Game Center backend for AchievementCenter, built on Unity's Social API. initialize loads
 * achievement descriptions and adds one AchievementGameCenter per description. It then loads the
 * player's achievements and attaches each to its wrapper. Both steps finish in callbacks, which is
 * why AchievementCenter polls the dictionary size afterwards. Progress and completion go out
 * through GKAchievementReporter. Their result comes back through the single EvtOnProgressReport
 * delegate on iOSAchievementManager.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace SELDELOR.Social.Achievement
{
    public class AchievementCenterGameCenter : IAchievementCenter
    {
        /// <summary>
        /// Receives native report results. It is set in initialize, so reports need initialize to
        /// have run first.
        /// </summary>
        private iOSAchievementManager mIOSAchievementManager;

        #region Implementation
        public void initialize()
        {
            Logger.Log("Initializing AchievementCenter.GameCenter...");
            mIOSAchievementManager = iOSAchievementManager.Instance;

            // Asynchronous: the closing log line below runs before these callbacks fill the
            // dictionary.
            UnityEngine.Social.LoadAchievementDescriptions(achievementDescs =>
            {
                // A null or empty description list adds nothing.
                if (achievementDescs != null && achievementDescs.Length > 0)
                {
                    Logger.LogFormat("LoadAchievementDescriptions: {0}s achievementDescriptions loaded!", achievementDescs.Length);
                    foreach (IAchievementDescription desc in achievementDescs)
                    {
                        // Ids here come from the Game Center descriptions. Each wrapper still
                        // looks up its AchievementSettings entry by this same id.
                        AchievementCenter.Instance.AchievementDict.Add(desc.id, new AchievementGameCenter(desc.id));
                    }

                    // Nested inside the first callback, so the player's records load only after
                    // the wrappers exist to receive them.
                    UnityEngine.Social.LoadAchievements(achievements => {
                        if (achievements != null && achievements.Length > 0)
                        {
                            Logger.LogFormat("LoadAchievements: {0}s achievements loaded: ", achievements.Length);
                            foreach (UnityEngine.SocialPlatforms.IAchievement ach in achievements)
                            {
                                // Records with no matching description are skipped.
                                if (AchievementCenter.Instance.AchievementDict.ContainsKey(ach.id))
                                {
                                    (AchievementCenter.Instance.AchievementDict[ach.id] as AchievementGameCenter).setAchievement(ach);
                                }
                            }
                        }
                        else
                        {
                            Logger.LogFormat("No Achivements!");
                        }
                    });
                }
            }
            );

            Logger.Log("AchievementCenter.GameCenter initialized.");
        }

        public void reportProgress(string id, double value, System.Action<bool> callback = null)
        {
            IAchievement achievement = AchievementCenter.Instance.AchievementDict[id];
            // The clamp goes through float; a value of 12 with a target of 8 gives 8.
            double clampedValue = Mathf.Min(System.Convert.ToSingle(value), System.Convert.ToSingle(achievement.TargetValue));
            AchievementSaveFile.Instance.save();
            // Game Center takes a percentage; a clamped value of 2 with a target of 8 reports 25.
            double percent = clampedValue / achievement.TargetValue * 100;
            Logger.LogFormat("GameCenter.reportProgress: {0} {1}%", id, percent);
            _reportProgressImp(id, percent, callback);
        }

        private void _reportProgressImp(string id, double progress, System.Action<bool> callback = null)
        {
            // The handler is assigned rather than added, so each report replaces the handler of
            // any report still waiting for its result.
            mIOSAchievementManager.EvtOnProgressReport = success => {
                if (success)
                {
                    IAchievement achievement = AchievementCenter.Instance.AchievementDict[id];
                    achievement.refresh();
                }

                if(callback != null)
                {
                    callback(success);
                }
            };
            // The third argument asks Game Center to show its completion banner.
            GKAchievementReporter.ReportAchievement(id, (float)progress, true);
        }

        public void reportComplete(string id, System.Action<bool> callback = null)
        {
            mIOSAchievementManager.EvtOnProgressReport = success => {
                if (success)
                {
                    IAchievement achievement = AchievementCenter.Instance.AchievementDict[id];
                    achievement.refresh();
                }

                if (callback != null)
                {
                    callback(success);
                }
            };
            GKAchievementReporter.ReportAchievement(id, 100, true);
        }

        public void resetAllAchievements(System.Action<bool> callback = null)
        {
            // Only resets the Game Center side. AchievementCenter.resetAllAchievements zeroes the
            // local values when this reports success.
            UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ResetAllAchievements(success => {
                if (success)
                {
                    Logger.Log("GameCenter: Successfully reset all achievements.");
                }
                else
                {
                    Logger.Log("GameCenter: Failed to reset all achievements.");
                }

                if(callback!=null)
                {
                    callback(success);
                }
            });
        }
        #endregion
    }
}
