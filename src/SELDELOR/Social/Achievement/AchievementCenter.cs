/*
 * Singleton that owns the achievement dictionary, keyed by id, and sends progress, completion and
 * reset calls to one backend chosen at startup: Google Play Games, Game Center or a local one.
 * activate hooks SocialManager's login and logout events. On login, a coroutine waits for
 * SocialManager to be ready, builds the backend and waits for it to fill the dictionary. It then
 * overlays saved state, builds rules and raises EvtOnLoaded. Each report goes to the backend, and
 * then the whole dictionary is written into AchievementSaveFile's table and saved. Logout clears
 * the dictionary and sets the state back to None, so the next login builds everything again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace SELDELOR.Social.Achievement
{
    public sealed class AchievementCenter
    {
        /// <summary>
        /// Initialization lifecycle. None allows a start. Running blocks a second start while the
        /// coroutine is in progress. Done means the dictionary and the rules are ready.
        /// </summary>
        private enum State
        {
            None,
            Running,
            Done
        }

        private static AchievementCenter sInstance = null;
        /// <summary>
        /// Created on first access. The backends, the rules and the save file all reach the
        /// dictionary through this shared instance.
        /// </summary>
        public static AchievementCenter Instance
        {
            get
            {
                if(sInstance==null)
                {
                    sInstance = new AchievementCenter();
                }

                return sInstance;
            }
        }

        /// <summary>
        /// Chosen in initializeImp and null until then, so the report and reset methods need
        /// initialization to have run first.
        /// </summary>
        private IAchievementCenter mAchievementCenter;
        /// <summary>
        /// Filled by the backend's initialize, after which parseAchievementHashtable overwrites
        /// entries with saved values.
        /// </summary>
        private Dictionary<string, IAchievement> mAchievementDict;
        public Dictionary<string, IAchievement> AchievementDict
        {
            get
            {
                return mAchievementDict;
            }
        }
        /// <summary>
        /// An unknown id throws KeyNotFoundException from the Dictionary indexer.
        /// </summary>
        public IAchievement getAchievementById(string id)
        {
            return mAchievementDict[id];
        }

        private State mState = State.None;
        public bool Initialized
        {
            get
            {
                return mState == State.Done;
            }
        }

        /// <summary>
        /// Raised at the end of each completed initialization, after mState has become Done.
        /// </summary>
        public System.Action EvtOnLoaded;
        /// <summary>
        /// The handlers are subscribed before IsLoggedIn is checked, so a later login still
        /// triggers initialize, and an existing login starts it at once. Each call adds another
        /// pair of handlers.
        /// </summary>
        public void activate()
        {
            SocialManager.Instance.EvtOnLoggedIn += initialize;
            SocialManager.Instance.EvtOnLoggedOut += () =>
            {
                mState = State.None;
                mAchievementDict.Clear();
            };

            if (SocialManager.Instance.IsLoggedIn)
            {
                initialize();
            }
        }

        private void initialize()
        {
            // Stops a second login event from starting a parallel coroutine while one is Running
            // or after Done.
            if (mState != State.None) return;
            if (!SocialManager.Instance.IsLoggedIn) return;

            // Runs on SocialManager's coroutine host, because this class is not a MonoBehaviour.
            SocialManager.Instance.StartCoroutine(initializeImp());
        }

        public IEnumerator initializeImp()
        {
            mState = State.Running;

            // Polls once per frame until SocialManager reports that it is initialized.
            while (!SocialManager.Instance.Initialized)
            {
                yield return null;
            }

            Logger.Log("Initializing AchievementCenter...");
            // Each run gets a new dictionary, so the backend always fills an empty one.
            mAchievementDict = new Dictionary<string, IAchievement>();

            // The Android GPGS setting is checked before the iOS Game Center setting. With neither
            // set, achievements are kept only locally.
            if (SocialSettings.AndroidSettings.UseGPGS)
            {
                mAchievementCenter = new AchievementCenterGPGS();
            }
            else if (SocialSettings.iOSSettings.UseGameCenter) mAchievementCenter = new AchievementCenterGameCenter();
            else mAchievementCenter = new AchievementCenterLocal();

            // With achievements disabled, the dictionary stays empty and no rules are built, but
            // the state still becomes Done and EvtOnLoaded still fires.
            if (SocialManager.Instance.mEnableAchievement)
            {
                mAchievementCenter.initialize();
                // A backend can fill the dictionary from callbacks, as Game Center does. This loop
                // polls every half second until the dictionary holds at least 12 entries, and only
                // then loads the save.
                while (mAchievementDict.Count < 12)
                {
                    yield return new WaitForSeconds(0.5f);
                }

                Debug.Log("Achievement Done");
                // Saved values are applied after the backend has created the entries, because
                // parseAchievementHashtable skips ids that are not in the dictionary. Rules are
                // built last, so achievements the save marks completed get no rule.
                load();
                AchievementRuleHandler.Instance.initializeRule();
            }

            mState = State.Done;

            if (EvtOnLoaded != null)
            {
                EvtOnLoaded();
            }
            Logger.Log("AchievementCenter initialized.");
        }

        /// <summary>
        /// Local data is zeroed and saved only when the backend reports success. The caller's
        /// callback receives the same flag in either case.
        /// </summary>
        public void resetAllAchievements(System.Action<bool> callback = null)
        {
            mAchievementCenter.resetAllAchievements(success => {
                if (success)
                {
                    _resetData();
                    save();
                }

                if(callback!=null)
                {
                    callback(success);
                }
            });
        }

        /// <summary>
        /// Zeroes CurrentValue only. Completed and Hidden are left to each achievement class.
        /// AchievementSaveFile.onReset also calls this method.
        /// </summary>
        public void _resetData()
        {
            foreach (IAchievement achievement in mAchievementDict.Values)
            {
                achievement.CurrentValue = 0;
            }
        }

        /// <summary>
        /// When the user is not logged in, nothing happens and the callback is never called. The
        /// save runs as soon as the backend call returns, which can be before an asynchronous
        /// backend has answered.
        /// </summary>
        public void reportProgress(string id, double value, System.Action<bool> callback = null)
        {
            if(SocialManager.Instance.IsLoggedIn)
            {
                mAchievementCenter.reportProgress(id, value, callback);
                save();
            }
        }

        public void reportComplete(string id, System.Action<bool> callback = null)
        {
            if (SocialManager.Instance.IsLoggedIn)
            {
                mAchievementCenter.reportComplete(id, callback);
                save();
            }
        }

        public void load()
        {
            loadFromHashtable(AchievementSaveFile.Instance.AchievementHashtable);
        }

        /// <summary>
        /// Expects the "achievements" key to hold an ArrayList of Hashtables, which is the shape
        /// saveToHashtable writes.
        /// </summary>
        private void loadFromHashtable(Hashtable hashtable)
        {
            if(!hashtable.ContainsKey("achievements"))
            {
                Logger.Log("No achievement save found!");
                return;
            }

            ArrayList achievementArrayList = (ArrayList)hashtable["achievements"];
            foreach (object achievementObj in achievementArrayList)
            {
                Hashtable achievementHashtable = achievementObj as Hashtable;
                parseAchievementHashtable(achievementHashtable);
            }
        }

        private void parseAchievementHashtable(Hashtable hashtable)
        {
            string id = hashtable["id"] as string;
            // A saved id that is not in the dictionary is skipped.
            if (!mAchievementDict.ContainsKey(id)) return;
            var achievement = getAchievementById(id);
            // Completed is read first. A completed entry was saved without currentValue or hidden,
            // so it gets CurrentValue set to TargetValue instead; with TargetValue 10, a saved
            // completed entry loads as 10.
            achievement.Completed = System.Convert.ToBoolean(hashtable["completed"]);
            if (!achievement.Completed)
            {
                // Only the keys that are present get applied, so a partial entry keeps the
                // backend's values for the missing ones.
                foreach (string key in hashtable.Keys)
                {
                    switch (key)
                    {
                        case "currentValue":
                            achievement.CurrentValue = System.Convert.ToDouble(hashtable[key]);
                            break;

                        case "hidden":
                            achievement.Hidden = System.Convert.ToBoolean(hashtable[key]);
                            break;
                    }
                }
            }
            else
            {
                achievement.CurrentValue = achievement.TargetValue;
            }
        }

        public void save()
        {
            saveToHashtable(AchievementSaveFile.Instance.AchievementHashtable);
            AchievementSaveFile.Instance.save();
        }

        /// <summary>
        /// The whole "achievements" list is replaced each time, so every entry in the dictionary is
        /// written, not only the ones that changed.
        /// </summary>
        private void saveToHashtable(Hashtable hashtable)
        {
            ArrayList achievementArrayList = new ArrayList();
            foreach(IAchievement achievement in Instance.AchievementDict.Values)
            {
                achievementArrayList.Add(achievementToHashtable(achievement));
            }

            hashtable["achievements"] = achievementArrayList;
        }

        /// <summary>
        /// A completed entry stores only id and completed; its progress is rebuilt from the target
        /// on load.
        /// </summary>
        private Hashtable achievementToHashtable(IAchievement achievement)
        {
            Hashtable hashtable = new Hashtable();
            hashtable["id"] = achievement.Id;
            hashtable["completed"] = achievement.Completed;
            if (!achievement.Completed)
            {
                hashtable["currentValue"] = achievement.CurrentValue;
                hashtable["hidden"] = achievement.Hidden;
            }
            return hashtable;
        }
    }
}
