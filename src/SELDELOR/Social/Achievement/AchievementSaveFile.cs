/*
 * Stores achievement state as one ISave section under the key "AchievementSaveFile".
 * AchievementCenter writes its list into AchievementHashtable, calls save, and reads the same
 * table back in load.
 */
using System.Collections;

namespace SELDELOR.Social.Achievement
{
    public class AchievementSaveFile : SELDELOR.Save.ISave
    {
        private static AchievementSaveFile sInstance = null;
        public static AchievementSaveFile Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = new AchievementSaveFile();
                }

                return sInstance;
            }
        }
        public Hashtable AchievementHashtable
        {
            get
            {
                // The stored table itself, so AchievementCenter.save writes into the section it saves.
                return mHashtable;
            }
        }

        protected override string SAVE_KEY
        {
            get{
                return "AchievementSaveFile";
            }
        }

        /// <summary>
        /// A reset puts in an empty table and zeroes CurrentValue on every loaded achievement, so
        /// the in-memory values match the cleared save.
        /// </summary>
        protected override void onReset()
        {
            base.onReset();
            mHashtable = new Hashtable();
            AchievementCenter.Instance._resetData();
        }

        protected override void onLoad()
        {
            base.onLoad();
        }

        protected override void onSave()
        {
            base.onSave();
        }

        /// <summary>
        /// Called by AchievementCenter and by each backend after a change.
        /// </summary>
        public new void save()
        {
            base.save();
        }
    }
}
