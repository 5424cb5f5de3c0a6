/*
 * Wraps a Google Play Games achievement for AchievementCenter. Id, Completed and Hidden are read
 * from the platform achievement, and TargetValue from AchievementSettings. CurrentValue is a plain
 * property, seeded from the step count and seeded again by refresh, so a local write such as a
 * reset lasts only until the next refresh.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace SELDELOR.Social.Achievement
{
    public class AchievementGPGS : IAchievement
    {
        private GooglePlayGames.BasicApi.Achievement mAchievement;
        private AchievementData mData;

        public AchievementGPGS(string id)
        {
            // Fetched again by refresh after each successful report.
            mAchievement = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement(id);
            mData = AchievementSettings.Instance.getAchievementData(id);

            CurrentValue = mAchievement.CurrentSteps;
        }

        #region IAchievement impl
        public string Id
        {
            get
            {
                return mAchievement.Id;
            }

            set
            {
            }
        }

        public bool Completed
        {
            get
            {
                return mAchievement.IsUnlocked;
            }

            // Writes are ignored, so neither loading a save nor a local reset changes this; it
            // follows the platform achievement.
            set
            {
            }
        }

        public bool Hidden
        {
            get
            {
                // Hidden is the inverse of the platform's revealed flag.
                return !mAchievement.IsRevealed;
            }

            set
            {
            }
        }

        public double TargetValue
        {
            get
            {
                return mData.TargetValue;
            }
        }

        public double CurrentValue
        {
            get; set;
        }
        #endregion

        /// <summary>
        /// Called from AchievementCenterGPGS's report callbacks after a success.
        /// </summary>
        public void refresh()
        {
            mAchievement = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement(Id);
            CurrentValue = mAchievement.CurrentSteps;
        }
    }
}
