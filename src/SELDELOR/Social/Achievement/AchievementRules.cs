/*
 * Base for per-achievement rules. A subclass reads the event Hashtable in reportProgress and turns
 * it into progress, completion or reveal calls through the protected helpers, which go to
 * AchievementCenter. getRule creates the subclass named by the achievement's mRuleType through
 * reflection and attaches the achievement. Every subclass therefore needs a public parameterless
 * constructor and must be in this class's assembly. AchievementRulePopup marks the settings field
 * that holds the type name.
 */
using UnityEngine;
using System.Collections;
using System.Reflection;

namespace SELDELOR.Social.Achievement
{
    public abstract class AchievementRule
    {
        /// <summary>
        /// Cached on first use; rule types are looked up in this assembly.
        /// </summary>
        private static Assembly sAssembly = null;
        private static Assembly Assembly
        {
            get
            {
                if(sAssembly == null)
                {
                    sAssembly = Assembly.GetAssembly(typeof(AchievementRule));
                }

                return sAssembly;
            }
        }

        public static AchievementRule getRule(IAchievement achievement)
        {
            AchievementData data = null;
            // Linear search by id, the same match that AchievementSettings.getAchievementData
            // performs.
            foreach(AchievementData dataTmp in AchievementSettings.Instance.mAchievementDataList)
            {
                if (dataTmp.Id == achievement.Id)
                {
                    data = dataTmp;
                    break;
                }
            }

            if (data == null)
            {
                Debug.LogErrorFormat("Achievement id: {0} not found in AchievementSettings!", achievement.Id);
                return null;
            }

            if(string.IsNullOrEmpty(data.mRuleType))
            {
                Debug.LogErrorFormat("Achievement {0}'s RuleType not set! Please set it at AchievementSettings!", data.Id);
                return null;
            }

            // mRuleType must be a full type name, namespace included, in this assembly.
            // CreateInstance calls its public parameterless constructor and throws for an unknown
            // name.
            var objHandle = System.Activator.CreateInstance(Assembly.FullName, data.mRuleType);
            AchievementRule rule = objHandle.Unwrap() as AchievementRule;
            // Set here rather than passed to a constructor, so subclasses never take the
            // achievement as an argument.
            rule.mAchievement = achievement;
            return rule;
        }

        #region virtual functions
        public abstract void reportProgress(Hashtable hashtable);
        #endregion

        protected AchievementRule()
        {
        }

        private IAchievement mAchievement;

        protected IAchievement Achievement
        {
            get
            {
                return mAchievement;
            }
        }

        protected string Id
        {
            get
            {
                return mAchievement.Id;
            }
        }

        protected bool IsHidden
        {
            get
            {
                return mAchievement.Hidden;
            }
        }

        protected double CurrentValue
        {
            get
            {
                return mAchievement.CurrentValue;
            }
        }

        protected double TargetValue
        {
            get
            {
                return mAchievement.TargetValue;
            }
        }

        protected void reportProgress(double value, System.Action<bool> callback = null)
        {
            AchievementCenter.Instance.reportProgress(Id, value, callback);
        }

        protected void reportComplete(System.Action<bool> callback = null)
        {
            Logger.Log("Achievement completed: " + Id);
            AchievementCenter.Instance.reportComplete(Id, callback);
        }

        /// <summary>
        /// Sends a zero progress report only for a hidden achievement; nothing is sent when it is
        /// already visible.
        /// </summary>
        protected void reveal(System.Action<bool> callback = null)
        {
            if (mAchievement.Hidden)
            {
                AchievementCenter.Instance.reportProgress(Id, 0, callback);
            }
        }

        /// <summary>
        /// Returns false with the default value when the key is absent. A value of another type
        /// throws InvalidCastException from the unboxing cast, for example an int stored under a
        /// key read as double.
        /// </summary>
        protected bool tryGetValue<T>(Hashtable hashtable, string key, out T value)
        {
            if (!hashtable.ContainsKey(key))
            {
                value = default(T);
                return false;
            }

            value = (T)hashtable[key];
            return true;
        }
    }

    public class AchievementRulePopup : PropertyAttribute
    {

    }
}
