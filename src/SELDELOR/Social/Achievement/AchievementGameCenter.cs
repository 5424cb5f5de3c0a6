/*
 * Wraps a Unity Social API achievement for the Game Center backend. It starts with a zero-percent
 * achievement for the id. setAchievement later puts in the player's loaded record, and from then
 * on Completed and Hidden follow that record. TargetValue comes from AchievementSettings, and
 * CurrentValue is a plain property kept locally.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace SELDELOR.Social.Achievement
{
    public class AchievementGameCenter : IAchievement
    {
        private UnityEngine.SocialPlatforms.IAchievement mAchievement;
        private AchievementData mData;

        public AchievementGameCenter(string id)
        {
            // Stays at zero percent until setAchievement supplies the loaded record. An
            // achievement the player has no record for keeps this one.
            mAchievement = new UnityEngine.SocialPlatforms.Impl.Achievement(id, 0);
            mData = AchievementSettings.Instance.getAchievementData(id);
        }

        #region IAchievement impl
        public string Id
        {
            get
            {
                return mAchievement.id;
            }

            // Unlike the two flags, the id is written through to the wrapped achievement.
            set
            {
                mAchievement.id = value;
            }
        }

        public bool Completed
        {
            get
            {
                return mAchievement.completed;
            }

            // Writes are ignored; the value follows the wrapped achievement.
            set
            {
            }
        }

        public bool Hidden
        {
            get
            {
                return mAchievement.hidden;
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
        /// Does nothing, so CurrentValue is not updated after a successful report.
        /// </summary>
        public void refresh()
        {

        }

        public void setAchievement(UnityEngine.SocialPlatforms.IAchievement achievement)
        {
            mAchievement = achievement;
        }
    }
}
