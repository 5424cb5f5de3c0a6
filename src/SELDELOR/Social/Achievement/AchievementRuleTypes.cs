using System.Collections;

namespace SELDELOR.Social.Achievement
{
    // The rules named by AchievementData.mRuleType, created by full type name through reflection.

    /// <summary>
    /// A rule fed with the report of a finished level (see GamePlayManager.updateAchievements).
    /// </summary>
    public abstract class LevelReportRule : AchievementRule
    {
        /// <summary>
        /// Adds amount to the achievement when the report is of a completed level, revealing it if
        /// hidden, and reports it complete once the target is reached.
        /// </summary>
        protected void addProgress(Hashtable report, double amount)
        {
            if (Achievement.Completed || amount <= 0 || count(report, "levelCompleted") == 0)
                return;

            double value = CurrentValue + amount;
            reveal();
            Achievement.Hidden = false;

            if (value >= TargetValue)
                reportComplete();
            else
                reportProgress(value);
        }

        /// <summary>
        /// A number is read as its value; flags give 1 if every one is true, else 0.
        /// </summary>
        protected double count(Hashtable report, params string[] keys)
        {
            foreach (string key in keys)
            {
                object value = report[key];
                if (!(value is bool))
                    return System.Convert.ToDouble(value);
                if (!(bool)value)
                    return 0;
            }
            return 1;
        }
    }

    public class LevelCompletedRule : LevelReportRule
    {
        public override void reportProgress(Hashtable report) { addProgress(report, count(report, "levelCompleted")); }
    }

    public class OnTimeRule : LevelReportRule
    {
        public override void reportProgress(Hashtable report) { addProgress(report, count(report, "onTime")); }
    }

    public class CleanFinishRule : LevelReportRule
    {
        public override void reportProgress(Hashtable report) { addProgress(report, count(report, "cleanFinish")); }
    }

    public class CollectedAllRule : LevelReportRule
    {
        public override void reportProgress(Hashtable report) { addProgress(report, count(report, "collectedAll")); }
    }

    public class SpecialStarRule : LevelReportRule
    {
        public override void reportProgress(Hashtable report) { addProgress(report, count(report, "specialStar")); }
    }

    public class OverTheTopRule : LevelReportRule
    {
        public override void reportProgress(Hashtable report) { addProgress(report, count(report, "overTheTop")); }
    }

    public class FlawlessRunRule : LevelReportRule
    {
        public override void reportProgress(Hashtable report) { addProgress(report, count(report, "onTime", "cleanFinish", "collectedAll", "specialStar")); }
    }

    public class RocketsUsedRule : LevelReportRule
    {
        public override void reportProgress(Hashtable report) { addProgress(report, count(report, "rocketsUsed")); }
    }

    public class PowerUpRule : LevelReportRule
    {
        public override void reportProgress(Hashtable report) { addProgress(report, count(report, "powerUpCollected")); }
    }
}
