/*
 * Serializable progress record for one level: lock and first-run state, score, collection and time
 * counters, and a StarFlag bit field. Each of the five bool properties reads or sets one StarType
 * bit without touching the others. TotalStars counts the set bits among them, giving 0 to 5.
 */
using UnityEngine;
using System.Security.Cryptography;

[System.Serializable]
public class LevelData {
	[System.Serializable]
	public enum StarType {
		COMPLETED = 1 << 0,
		SPECIAL_STAR = 1 << 1,
		COLLECTION = 1 << 2,
		TIME = 1 << 3,
		CLEAN_FINISH = 1 << 4
	};

	public bool Locked = true;
	public bool FirstRun = true;
	public uint Score = 0;
	/// <summary>
	/// Bit field of StarType values. Example: 5 means COMPLETED and COLLECTION are set, so
	/// TotalStars returns 2.
	/// </summary>
	public int StarFlag = 0;
    public uint Collected = 0;
    public uint CollectableCount = 0;
    public uint PowerUpCollected = 0;
    public uint PowerUpCollectableCount = 0;
    public int TimeElapsed = 0;
    public int TimeTarget = 0;
    public string Name = "NOT SET";
	public string Theme = "NONE";

	public bool Completed {
		get { return (StarFlag & (int)StarType.COMPLETED) != 0; }
		set {
			if (value) {
				StarFlag |= (int)StarType.COMPLETED;
			} else {
				StarFlag &= ~(int)StarType.COMPLETED;
			}
		}
	}

	public bool SpecialStar {
		get { return (StarFlag & (int)StarType.SPECIAL_STAR) != 0; }
		set {
			if (value) {
				StarFlag |= (int)StarType.SPECIAL_STAR;
			} else {
				StarFlag &= ~(int)StarType.SPECIAL_STAR;
			}
		}
	}

	public bool CollectedAll {
		get { return (StarFlag & (int)StarType.COLLECTION) != 0; }
		set {
			if (value) {
				StarFlag |= (int)StarType.COLLECTION;
			} else {
				StarFlag &= ~(int)StarType.COLLECTION;
			}
		}
	}

	public bool FinishOnTime {
		get { return (StarFlag & (int)StarType.TIME) != 0; }
		set {
			if (value) {
				StarFlag |= (int)StarType.TIME;
			} else {
				StarFlag &= ~(int)StarType.TIME;
			}
		}
	}

	public bool CleanFinish {
		get { return (StarFlag & (int)StarType.CLEAN_FINISH) != 0; }
		set {
			if (value) {
				StarFlag |= (int)StarType.CLEAN_FINISH;
			} else {
				StarFlag &= ~(int)StarType.CLEAN_FINISH;
			}
		}
	}

	private string mFile = "";
	public string File { get { return mFile; } set { mFile = value; } }

	/// <summary>
	/// Counts only the five named bits; any other bits set in StarFlag are ignored.
	/// </summary>
	public int TotalStars {
		get {
			int count = 0;
			if (Completed) ++count;
			if (SpecialStar) ++count;
			if (CollectedAll) ++count;
			if (FinishOnTime) ++count;
			if (CleanFinish) ++count;
			return count;
		}
	}
}
