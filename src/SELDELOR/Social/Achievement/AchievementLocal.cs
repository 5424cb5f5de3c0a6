/*
 * In-memory achievement for the offline backend, with every value stored on the object. Setting
 * CurrentValue also sets Completed from the target.
 */
using UnityEngine;

namespace SELDELOR.Social.Achievement
{
    public class AchievementLocal : IAchievement
    {
        public AchievementLocal(AchievementData data)
        {
            Id = data.Id;
            TargetValue = data.TargetValue;
        }

        /// <summary>
        /// Looks up the target in AchievementSettings by id. AchievementCenterLocal uses the other
        /// constructor.
        /// </summary>
        public AchievementLocal(string id)
        {
            Id = id;
            TargetValue = AchievementSettings.Instance.getAchievementData(id).TargetValue;
        }

        #region IAchievement implement
        public string Id
        {
            get; private set;
        }

        public bool Completed
        {
            get; set;
        }

        public bool Hidden
        {
            get; set;
        }

        public double TargetValue
        {
            get; set;
        }

        private double _CurrentValue;
        public double CurrentValue
        {
            get
            {
                return _CurrentValue;
            }

            set
            {
                _CurrentValue = value;
                // Completed is recomputed on every set. With a target of 10, setting 10 or 12
                // marks it complete and setting 0 clears it. A direct write to Completed lasts
                // only until the next CurrentValue set.
                Completed = _CurrentValue >= TargetValue;
            }
        }
        #endregion

        public void refresh()
        {

        }
    }
}
