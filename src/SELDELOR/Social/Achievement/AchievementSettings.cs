/*
 * Designer-edited list of achievements, loaded from a Resources asset named "AchievementSettings".
 * Each entry holds the store ids, target, default hidden flag and rule type name. Backends,
 * wrappers and rules all look up entries by Id.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SELDELOR.Social.Achievement
{
    [System.Serializable]
    public class AchievementData
    {
        public string mTitle;
        public string mDescription;
        public string mAndroidId;
        public string miOSId;
        public double mTargetValue;
        public bool mHidden;

        /// <summary>
        /// Holds the type name that AchievementRule.getRule instantiates. An empty value makes
        /// getRule skip the achievement.
        /// </summary>
        [AchievementRulePopup]
        public string mRuleType = string.Empty;

        /// <summary>
        /// Id is the Android id on every platform, so Game Center ids and save entries must match
        /// it for lookups to succeed.
        /// </summary>
        public string Id
        {
            get
            {
                return mAndroidId;
            }
        }

        public double TargetValue
        {
            get
            {
                return mTargetValue;
            }
        }
    }
    public class AchievementSettings : ScriptableObject
    {
        private static AchievementSettings sInstance;
        public List<AchievementData> mAchievementDataList = new List<AchievementData>();

        public static AchievementSettings Instance
        {
            get
            {
                if (sInstance == null)
                {
                    string path = "AchievementSettings";
                    // Loaded once and cached. A missing asset logs a message and returns null, and
                    // the next access tries to load it again.
                    sInstance = Resources.Load<AchievementSettings>(path);
                    if (sInstance == null)
                    {
                        Debug.Log(path + "is missing! If you have moved it, please put it back!");
                        return null;
                    }
                }

                return sInstance;
            }
        }

        /// <summary>
        /// Returns the first entry with this id, or null.
        /// </summary>
        public AchievementData getAchievementData(string id)
        {
            foreach(AchievementData data in mAchievementDataList)
            {
                if(data.Id == id)
                {
                    return data;
                }
            }
            return null;
        }
    }
}
