/*
 * A MonoBehaviour with an empty Awake and an empty nested AchievementItem class.
 */
using UnityEngine;
using SmartLocalization;


public class AchievementScreen : MonoBehaviour {
	void Awake() {
	}

	public class AchievementItem {
	}
}
