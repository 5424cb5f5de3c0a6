/*
 * Holds one AchievementRule per incomplete achievement and forwards each game event, a Hashtable
 * of values, to all of them. initializeRule runs at the end of AchievementCenter's initialization.
 * reportProgress then forces the main save after every event.
 */
using System.Collections;
using System.Collections.Generic;

namespace SELDELOR.Social.Achievement
{
    public class AchievementRuleHandler
    {
        private static AchievementRuleHandler sInstance = null;
        public static AchievementRuleHandler Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = new AchievementRuleHandler();
                }

                return sInstance;
            }
        }

        /// <summary>
        /// Built by initializeRule and empty until it runs, so events sent before then reach no
        /// rule.
        /// </summary>
        public List<AchievementRule> mAchievementRules = new List<AchievementRule>();
        public void initializeRule()
        {
            Logger.Log("Initializing AchievementRuleHandler...");
            // Cleared first, so a repeat initialization after a new login does not double the
            // rules.
            mAchievementRules.Clear();

            foreach (IAchievement achievement in AchievementCenter.Instance.AchievementDict.Values)
            {
                // Already completed achievements get no rule. One completed during play keeps its
                // rule until the next initializeRule.
                if (achievement.Completed)
                {
                    continue;
                }

                AchievementRule rule = AchievementRule.getRule(achievement);
                // getRule returns null (and logs why) for an achievement it can't make a rule for.
                if (rule != null)
                {
                    mAchievementRules.Add(rule);
                }
            }
        }

        public void reportProgress(Hashtable hashtable)
        {
            foreach (AchievementRule rule in mAchievementRules)
            {
                rule.reportProgress(hashtable);
            }

            // Saved once per event, after every rule has seen it.
            SELDELOR.Save.SaveFile.Instance.forceSave(null, false);
        }

    }
}
