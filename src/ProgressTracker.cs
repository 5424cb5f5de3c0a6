/*
 * Keeps the player's progress (ability and achievement bit sets, rank, achievement counters,
 * per-level story results and audio and control settings) in one lazily created instance, and
 * stores it as one JSON document under one preferences key. Construction runs Init, which builds
 * the twelve-entry achievement table and then either loads the stored JSON or builds defaults from
 * the bundled level maps and saves them. load hands each of six root sections to its own loader,
 * and saveImp writes the same six sections back. mEncrypt chooses SecuredPlayerPrefs or Unity's
 * PlayerPrefs for both reading and writing.
 */
using UnityEngine;

using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using SELDELOR.Encryption;
using SmartLocalization;
using System.Security.Cryptography;
using System.Globalization;

public partial class ProgressTracker {

    /// <summary>
    /// Per-achievement progress counter; Key holds the display key that
    /// GenerateAchievementEnumToKeyMap fills in.
    /// </summary>
    private class AchievementData {
        public int Value;
        public int Target;
        public string Key;

        public AchievementData() {}

		/// <summary>
		/// True once Value reaches Target; with both at their default of 0 this is already true.
		/// </summary>
		public bool Completed {
			get { return Value >= Target; }
		}
    }

    private const string SAVE_KEY = "ProgressTracker";
    /// <summary>
    /// "o" is the .NET round-trip date format, so loadInfo's ParseExact reads back the same value
    /// that saveInfo wrote.
    /// </summary>
    private const string TIME_FORMAT_STRING = "o";
    private readonly CultureInfo TIME_FORMAT_CULTURE = new CultureInfo("en-US");

    private static ProgressTracker sInstance = null;
    /// <summary>
    /// Created on first access; the constructor runs Init, so callers get an object that has
    /// already loaded or generated its data.
    /// </summary>
    public static ProgressTracker Instance {
        get {
            if (sInstance == null) {
                sInstance = new ProgressTracker();
            }
            return sInstance; 
        }
    }

    private bool mInit = false;
    public bool FirstRun {
        get { return mFirstRun; }
        set { mFirstRun = value; }
    }
    public DateTime FirstRunTime {
        get { return mFirstRunTime; }
    }
    public List<LevelData> StoryInfo {
        get { return mStoryInfo; }
    }
	
	/// <summary>
	/// These values bound the Count loops, which index mStoryInfo directly, so the story list must
	/// hold at least this many entries or those calls throw ArgumentOutOfRangeException.
	/// </summary>
	public int TotalLevels = 15;
	public int Arena2Levels = 15;
	public int Arena1Levels = 7;
	
    /// <summary>
    /// Read by both Init and saveImp; it changes where the JSON is kept, not its layout.
    /// </summary>
    private bool mEncrypt = true;
    /// <summary>
    /// Written as info.version; on load the stored number is only logged, not kept.
    /// </summary>
    private int mVersion = 0;
    private int mAbilities = 0;
    private Rank mRank = Rank.UNKNOWN;
    /// <summary>
    /// Bit set of unlocked achievements with one bit per Achievements value (1 &lt;&lt; i for i
    /// from 0 to 11), kept apart from the counters in mAchievementData.
    /// </summary>
    private int mAchievements = 0;
    private bool mFirstRun = true;
    private DateTime mFirstRunTime = DateTime.MinValue;
    /// <summary>
    /// After Init it holds the twelve entries made by GenerateAchievementEnumToKeyMap;
    /// loadAchievements and saveAchievements index it directly by those bit values.
    /// </summary>
    private Dictionary<Achievements, AchievementData> mAchievementData;
    /// <summary>
    /// Ordered story levels: index 0 is map1, and the arena star counts read two index ranges of
    /// this list.
    /// </summary>
    private List<LevelData> mStoryInfo;

    // Settings
    private float mSfxVolume = 1.0f;
    private float mMusicVolume = 1.0f;
    private bool mEnableRumble = true;
    private Vector3 mAccelerometerCalibration = Vector3.zero;
    
    private bool mRun = false;

    private ProgressTracker() {
        Init();
    }

    public int Abilities {
        get { return mAbilities; }
        set { mAbilities = value; }
    }

    /// <summary>
    /// Can be set directly, but load and every RefreshRank call recompute it from the star total.
    /// </summary>
    public Rank Rank {
        get { return mRank; }
        set { mRank = value; }
    }

    /// <summary>
    /// Looks up the localized name of the current rank; UNKNOWN and any value not listed here both
    /// use "rank_unknown".
    /// </summary>
    public string RankName {
        get {
            switch (mRank) {
                case Rank.LEGEND:           return LanguageManager.Instance.GetTextValue("rank_legend");
                case Rank.MAGNIFICENT:      return LanguageManager.Instance.GetTextValue("rank_magnificent");
                case Rank.AWESOME:          return LanguageManager.Instance.GetTextValue("rank_awesome");
                case Rank.GREAT:            return LanguageManager.Instance.GetTextValue("rank_great");
                case Rank.ACROBAT:          return LanguageManager.Instance.GetTextValue("rank_acrobat");
                case Rank.NEWBIE:           return LanguageManager.Instance.GetTextValue("rank_newbie");
                case Rank.UNKNOWN:
                default:                    return LanguageManager.Instance.GetTextValue("rank_unknown");
            }
        }
    }

    public float SoundEffectsVolume {
        get { return mSfxVolume; }
        set { mSfxVolume = value; }
    }
    public float MusicVolume {
        get { return mMusicVolume; }
        set { mMusicVolume = value; }
    }
    public bool EnableRumble {
        get { return mEnableRumble; }
        set { mEnableRumble = value; }
    }
    public Vector3 AccelerometerCalibration {
        get { return mAccelerometerCalibration; }
        set { mAccelerometerCalibration = value; }
    }
    

    public void Init() {
        // Repeat calls return here without reloading, since the constructor has already run Init.
        if (mInit == true) {
            return;
        }

        mInit = true;
        mStoryInfo = new List<LevelData>();

        // The achievement table must exist before load or GenerateDefaultFile, because both read
        // or reset its entries.
        mAchievementData = new Dictionary<Achievements, AchievementData>();
        GenerateAchievementEnumToKeyMap();

        if (mEncrypt) {
            // A missing key means a first launch or cleared storage, so defaults are built and
            // written at once.
            if (!SecuredPlayerPrefs.hasKey(SAVE_KEY)) {
                GenerateDefaultFile();
            }
            else {
                string json = SecuredPlayerPrefs.getString(SAVE_KEY, string.Empty);
                load(json);
            }
        }
        else {
            if (!PlayerPrefs.HasKey(SAVE_KEY)) {
                GenerateDefaultFile();
            }
            else {
                string json = PlayerPrefs.GetString(SAVE_KEY);
                load(json);
            }
        }
    }

    /// <summary>
    /// Returns the key set in GenerateAchievementEnumToKeyMap, or an empty string for a value that
    /// is not one of the twelve bits.
    /// </summary>
    public string AchievementKey(Achievements achievement) {
        if (mAchievementData.ContainsKey(achievement)) {
            return mAchievementData[achievement].Key;
        }
        return string.Empty;
    }

    public void Save() {
        // Before Init the achievement table is null, and saveAchievements would fail while
        // indexing it.
        if (mInit == false) {
            throw new Exception("Progress Tracker not initialized!");
        }
        saveImp();
    }

    /// <summary>
    /// Wipes abilities, rank, achievements and story results, rebuilds the level list from the map
    /// resources and saves; volumes, rumble and calibration are not reset.
    /// </summary>
    public void reset() {
        GenerateDefaultFile();
    }

    private void load(string json) {
        // Emptied first because loadStoryMode only appends, so a second load would otherwise
        // duplicate every level.
        if (mStoryInfo != null) {
            mStoryInfo.Clear();
        }
        else {
            mStoryInfo = new List<LevelData>();
        }
        Hashtable root = json.hashtableFromJson();
        // Sections are matched by name, so their order in the JSON does not matter, unknown
        // sections are ignored and a missing section leaves its fields as they were.
        foreach (string key in root.Keys) {
            switch (key) {
                case "info":
                    loadInfo((Hashtable)root[key]);
                    break;
                case "Abilities":
                    loadAbilities((Hashtable)root[key]);
                    break;
                case "Ranking":
                    loadRanking((Hashtable)root[key]);
                    break;
                case "Achievements":
                    loadAchievements((Hashtable)root[key]);
                    break;
                case "StoryMode":
                    loadStoryMode((Hashtable)root[key]);
                    break;
                case "Settings":
                    loadSettings((Hashtable)root[key]);
                    break;
            }
        }

        // Recomputes rank from the loaded stars, replacing the value loadRanking read.
        RefreshRank();
    }

    private void loadInfo(Hashtable hashtable) {
        foreach (string key in hashtable.Keys) {
            switch (key) {
                case "version":
                    int version = Convert.ToInt32(hashtable[key]);
                    Debug.Log("Do something to ProgressTracker's version? " + version);
                    break;
                case "firstRun":
                    mFirstRun = Convert.ToBoolean(hashtable[key]);
                    break;
                case "firstRunTime":
                    // Expects the round-trip text written by saveInfo; any other format makes
                    // ParseExact throw FormatException.
                    mFirstRunTime = DateTime.ParseExact((string)hashtable[key],
                        TIME_FORMAT_STRING, TIME_FORMAT_CULTURE);
                    break;
            }
        }
    }

    private void loadAbilities(Hashtable hashtable) {
        foreach (string key in hashtable.Keys) {
            switch (key) {
                case "flag":
                    mAbilities = Convert.ToInt32(hashtable[key]);
                    break;
            }
        }
    }

    private void loadRanking(Hashtable hashtable) {
        foreach (string key in hashtable.Keys) {
            switch (key) {
                case "flag":
                    mRank = (Rank)Convert.ToInt32(hashtable[key]);
                    break;
            }
        }
    }

    private void loadAchievements(Hashtable hashtable) {
        foreach (string key in hashtable.Keys) {
            switch (key) {
                case "flag":
                    mAchievements = Convert.ToInt32(hashtable[key]);
                    break;
                case "achievementList":
                    // Each entry holds an achievement bit, its counter and its target; a missing
                    // field stays 0.
                    ArrayList list = (ArrayList)hashtable[key];
                    foreach (object item in list) {
                        Hashtable entry = (Hashtable)item;
                        int achievement = 0;
                        int value = 0;
                        int target = 0;
                        foreach (string field in entry.Keys) {
                            switch (field) {
                                case "achievement":
                                    achievement = Convert.ToInt32(entry[field]);
                                    break;
                                case "value":
                                    value = Convert.ToInt32(entry[field]);
                                    break;
                                case "target":
                                    target = Convert.ToInt32(entry[field]);
                                    break;
                            }
                        }

                        // An entry without an achievement field (0) is skipped. Any other value
                        // must be one of the twelve bit values, such as 16 for the fifth
                        // achievement, or the dictionary indexer throws KeyNotFoundException.
                        if (achievement >= 1) {
                            mAchievementData[(Achievements)achievement].Value = value;
                            mAchievementData[(Achievements)achievement].Target = target;
                        }
                    }
                    break;
            }
        }
    }

    private void loadStoryMode(Hashtable hashtable) {
        foreach (string key in hashtable.Keys) {
            switch (key) {
                case "storyList":
                    ArrayList list = (ArrayList)hashtable[key];
                    foreach (object item in list) {
                        Hashtable entry = (Hashtable)item;
                        // Levels are appended in file order, so the saved order becomes the story
                        // index used by the star and score counts.
                        LevelData level = new LevelData();
                        mStoryInfo.Add(level);

                        foreach (string field in entry.Keys) {
                            switch (field) {
                                case "locked":
                                    level.Locked = Convert.ToBoolean(entry[field]);
                                    break;
                                case "firstRun":
                                    level.FirstRun = Convert.ToBoolean(entry[field]);
                                    break;
                                case "name":
                                    level.Name = (string)entry[field];
                                    break;
                                case "theme":
                                    level.Theme = (string)entry[field];
                                    break;
                                case "score":
                                    level.Score = Convert.ToUInt32(entry[field]);
                                    break;
                                case "flag":
                                    level.StarFlag = Convert.ToInt32(entry[field]);
                                    break;
                                case "collected":
                                    level.Collected = Convert.ToUInt32(entry[field]);
                                    break;
                                case "collectableCount":
                                    level.CollectableCount = Convert.ToUInt32(entry[field]);
                                    break;
                                case "powerUpCollected":
                                    level.PowerUpCollected = Convert.ToUInt32(entry[field]);
                                    break;
                                case "powerUpCollectableCount":
                                    level.PowerUpCollectableCount = Convert.ToUInt32(entry[field]);
                                    break;
                                case "timeElapsed":
                                    level.TimeElapsed = Convert.ToInt32(entry[field]);
                                    break;
                                case "timeTarget":
                                    level.TimeTarget = Convert.ToInt32(entry[field]);
                                    break;
                                case "xml":
                                    level.File = (string)entry[field];
                                    break;
                            }
                        }
                    }

                    break;
            }
        }
    }

    private void loadSettings(Hashtable hashtable) {
        foreach (string key in hashtable.Keys) {
            switch (key) {
                case "SoundEffectVolume":
                    mSfxVolume = Convert.ToSingle(hashtable[key]);
                    // The loaded volume goes to SoundManager right away, so audio matches the save
                    // without a separate apply step.
                    SoundManager.Instance.setEffectVolume(mSfxVolume);
                    break;
                case "MusicVolume":
                    mMusicVolume = Convert.ToSingle(hashtable[key]);
                    SoundManager.Instance.setMusicVolume(mMusicVolume);
                    break;
                case "EnableRumble":
                    mEnableRumble = Convert.ToBoolean(hashtable[key]);
                    Debug.Log("TODO: Set EnableRumble");
                    break;
                case "AccelerometerCalibration":
                    string vector = (string)hashtable[key];
                    // Example: "(0.1, -0.2, 9.8)" loses its parentheses and splits into "0.1", "
                    // -0.2" and " 9.8"; float parsing accepts the leading spaces.
                    vector = vector.Replace("(", string.Empty).Replace(")", string.Empty);
                    string[] tokens = vector.Split(',');
                    // Parsed in the invariant culture saveSettings writes it in, whatever the device's
                    // decimal separator.
                    mAccelerometerCalibration = new Vector3(Convert.ToSingle(tokens[0], CultureInfo.InvariantCulture), Convert.ToSingle(tokens[1], CultureInfo.InvariantCulture), Convert.ToSingle(tokens[2], CultureInfo.InvariantCulture));
                    Debug.Log("TODO: Set AccelerometerCalibration");
                    break;
            }
        }
    }

    private void saveImp() {
        // Section names must match the cases in load, or a section written here will not be read
        // back.
        Hashtable root  = new Hashtable();
        root["info"]            = saveInfo();
        root["Abilities"]       = saveAbilities();
        root["Ranking"]         = saveRanking();
        root["Achievements"]    = saveAchievements();
        root["StoryMode"]       = saveStoryMode();
        root["Settings"]        = saveSettings();

        string json = root.toJson();
        // In the secured store setString only changes the in-memory table; the save call that
        // follows enciphers the table and writes the file.
        if (mEncrypt) {
            SecuredPlayerPrefs.setString(SAVE_KEY, json);
            SecuredPlayerPrefs.save();
        }
        else {
            PlayerPrefs.SetString(SAVE_KEY, json);
            PlayerPrefs.Save();
        }
    }

    private Hashtable saveInfo() {
        Hashtable hashtable = new Hashtable();
        hashtable["version"]        = mVersion;
        hashtable["firstRun"]       = mFirstRun;
        hashtable["firstRunTime"]    = mFirstRunTime.ToString(TIME_FORMAT_STRING, TIME_FORMAT_CULTURE);
        return hashtable;
    }

    private Hashtable saveAbilities() {
        Hashtable hashtable = new Hashtable();
        hashtable["flag"] = mAbilities;
        return hashtable;
    }

    private Hashtable saveRanking() {
        Hashtable hashtable = new Hashtable();
        hashtable["flag"] = (int)mRank;
        return hashtable;
    }

    private Hashtable saveAchievements() {
        ArrayList list = new ArrayList();
        // Writes one entry per bit, from 1 at i = 0 to 2048 at i = 11; each bit exists in
        // mAchievementData because GenerateAchievementEnumToKeyMap added it.
        for (int i = 0; i < 12; ++i) {
            Hashtable hashtable = new Hashtable();
            hashtable["achievement"]    = (1 << i);
            hashtable["value"]          = mAchievementData[(Achievements)(1<<i)].Value;
            hashtable["target"]         = mAchievementData[(Achievements)(1<<i)].Target;
            list.Add(hashtable);
        }

        Hashtable achievements = new Hashtable();
        achievements["flag"]            = mAchievements;
        achievements["achievementList"] = list;
        return achievements;
    }

    private Hashtable saveStoryMode() {
        ArrayList list = new ArrayList();
        // Writes every level in list order, the same order loadStoryMode rebuilds.
        for (int i = 0; i < mStoryInfo.Count; ++i) {
            Hashtable hashtable = new Hashtable();
            hashtable["locked"]                 = mStoryInfo[i].Locked;
            hashtable["firstRun"]               = mStoryInfo[i].FirstRun;
            hashtable["name"]                   = mStoryInfo[i].Name;
            hashtable["theme"]                  = mStoryInfo[i].Theme;
            hashtable["score"]                  = mStoryInfo[i].Score;
            hashtable["flag"]                   = mStoryInfo[i].StarFlag;
            hashtable["collected"]              = mStoryInfo[i].Collected;
            hashtable["collectableCount"]       = mStoryInfo[i].CollectableCount;
            hashtable["powerUpCollected"]       = mStoryInfo[i].PowerUpCollected;
            hashtable["powerUpCollectableCount"] = mStoryInfo[i].PowerUpCollectableCount;
            hashtable["timeElapsed"]            = mStoryInfo[i].TimeElapsed;
            hashtable["timeTarget"]             = mStoryInfo[i].TimeTarget;
            hashtable["xml"]                    = mStoryInfo[i].File;
            list.Add(hashtable);
        }

        Hashtable storyMode = new Hashtable();
        storyMode["storyList"] = list;
        return storyMode;
    }

    private Hashtable saveSettings() {
        Hashtable hashtable = new Hashtable();
        hashtable["SoundEffectVolume"] = mSfxVolume;
        hashtable["MusicVolume"] = mMusicVolume;
        hashtable["EnableRumble"] = mEnableRumble;
        // Stored in the Vector3.ToString form at full precision in the invariant culture, which
        // loadSettings parses back component by component.
        hashtable["AccelerometerCalibration"] = string.Format(CultureInfo.InvariantCulture, "({0:R}, {1:R}, {2:R})", mAccelerometerCalibration.x, mAccelerometerCalibration.y, mAccelerometerCalibration.z);
        return hashtable;
    }

    public bool GetAchievement(Achievements achievement) {
        // Bit test: with mAchievements = 6, achievement value 4 returns true and achievement value
        // 1 returns false.
        return (mAchievements & (int)achievement) != 0;
    }

    public void SetAchievement(Achievements achievement, bool state) {
        // Save runs after the bit changes, so the write holds the flag state being set.
        bool wasSet = GetAchievement(achievement);

        if (state) {
            mAchievements |= (int)achievement;
        }
        else {
            mAchievements &= ~((int)achievement);
        }

        // Writes only when the bit was clear beforehand, so setting a bit that is already set does
        // no write, and clearing a set bit is not stored until the next Save.
        if (!wasSet) {
            Save();
        }
    }

    public bool IsAllAchievementCompleted() {
        // All twelve achievement bits set.
        return mAchievements == (int)Achievements.ACHIEVEMENT_MAX - 1;
    }

    /// <summary>
    /// Values not in the table are ignored; the change stays in memory until Save runs.
    /// </summary>
    public void SetAchievementValue(Achievements achievement, int value) {
        if (mAchievementData.ContainsKey(achievement)) {
            mAchievementData[achievement].Value = value;
        }
    }

    public void SetAchievementTarget(Achievements achievement, int value) {
        if (mAchievementData.ContainsKey(achievement)) {
            mAchievementData[achievement].Target = value;
        }
    }

    /// <summary>
    /// Returns 0 for values not in the table, the same as a counter that has not started.
    /// </summary>
    public int GetAchievementValue(Achievements achievement) {
        if (mAchievementData.ContainsKey(achievement)) {
            return mAchievementData[achievement].Value;
        }
        return 0;
    }

    public int GetAchievementTarget(Achievements achievement) {
        if (mAchievementData.ContainsKey(achievement)) {
            return mAchievementData[achievement].Target;
        }
        return 0;
    }

    /// <summary>
    /// Star thresholds: 0 to 4 UNKNOWN, 5 to 9 NEWBIE, 10 to 19 ACROBAT, 20 to 34 GREAT, 35 to 49
    /// AWESOME, 50 to 74 MAGNIFICENT, exactly 75 LEGEND; for example 22 stars gives GREAT.
    /// </summary>
    public void RefreshRank() {
        int stars = CountTotalStars();
        if (stars < 5) {
            Rank = Rank.UNKNOWN;
        } else if (stars < 10) {
            Rank = Rank.NEWBIE;
        } else if (stars < 20) {
            Rank = Rank.ACROBAT;
        } else if (stars < 35) {
            Rank = Rank.GREAT;
        } else if (stars < 50) {
            Rank = Rank.AWESOME;
        } else if (stars < 75) {
            Rank = Rank.MAGNIFICENT;
        } else if (stars == 75) {
            Rank = Rank.LEGEND;
        }
    }

    /// <summary>
    /// Sums only the first TotalLevels entries; levels loaded beyond that count are left out.
    /// </summary>
    public uint CountTotalPowerUpCollected() {
        uint collected = 0;
        for (int i = 0; i < TotalLevels; ++i) {
            collected += mStoryInfo[i].PowerUpCollected;
        }

        return collected;
    }

    public uint CountTotalPoints() {
        uint score = 0;
        for (int i = 0; i < TotalLevels; ++i) {
            score += mStoryInfo[i].Score;
        }
        return score;
    }

    public int CountTotalStars() {
        return CountStars(0, TotalLevels);
    }

    public int CountArena1Stars() {
        return CountStars(0, Arena1Levels);
    }

    /// <summary>
    /// The arguments are indices, not counts: with Arena1Levels 7 and Arena2Levels 15 this sums
    /// levels 7 to 14, eight levels.
    /// </summary>
    public int CountArena2Stars() {
        return CountStars(Arena1Levels, Arena2Levels);
    }

    /// <summary>
    /// Sums TotalStars from start (inclusive) to end (exclusive); if start is not below end it
    /// returns 0.
    /// </summary>
    private int CountStars(int start, int end) {
        int stars = 0;
        for (int i = start; i < end; ++i) {
            stars += mStoryInfo[i].TotalStars;
        }

        return stars;
    }

    public void GenerateDefaultFile() {
        mAbilities = 0;
        mRank = Rank.UNKNOWN;
        mAchievements = 0;
        // Counters and targets go back to 0, but the entries and their keys stay, so the
        // twelve-entry table remains complete.
        foreach (AchievementData data in mAchievementData.Values) {
            data.Value = data.Target = 0;
        }
        mFirstRun = true;
        // The time of this reset becomes the first-run time, in local time.
        mFirstRunTime = DateTime.Now;

        if (mStoryInfo != null) {
            mStoryInfo.Clear();
        } else {
            mStoryInfo = new List<LevelData>();
        }
        
        // Loads map1, map2 and so on in order until one is missing; Resources.Load returns null
        // for a missing asset, which ends the loop, and the catch also ends it.
        for (int i = 1; ; ++i) {
            string levelFile = "xml/maps/map" + i;
            try {
                TextAsset text = (TextAsset)Resources.Load(levelFile);
                if (text == null) {
                    break;
                }

                // CheckMap fills data from the map bytes; the resource path is then kept on the
                // level and saved as "xml".
                MemoryStream stream = new MemoryStream(text.bytes);
                LevelData data;
                CheckMap(stream, out data);
                data.File = levelFile;
                mStoryInfo.Add(data);
            } catch (FileNotFoundException) {
                break;
            }
        }

        // Unlocks the first level; the other levels keep the lock state CheckMap gave them.
        if (mStoryInfo.Count > 0) {
            mStoryInfo[0].Locked = false;
        }

        // Written at once, so the next Init finds the key and loads it instead of generating
        // defaults again.
        Save();
    }

    private void GenerateAchievementEnumToKeyMap() {
        string[] keys = {
            "Star Dreamer", "Perfect Runner", "Over the Top", "Life Saver", "Up The Tempo", "Flawless Run",
            "Superstar", "Elite Mission", "Rocket Rodeo", "Top Performer", "Ace Performer", "Star Performer"
        };

        // Bit i gets keys[i], so 1 maps to "Star Dreamer" and 2048 to "Star Performer".
        // Dictionary.Add throws on a duplicate key, so this runs once per instance, which Init's
        // guard ensures.
        for (int i = 0; i < 12; ++i) {
            Achievements achievement = (Achievements)(1 << i);
            mAchievementData.Add(achievement, new AchievementData());
            mAchievementData[achievement].Key = keys[i];
        }
    }
}
