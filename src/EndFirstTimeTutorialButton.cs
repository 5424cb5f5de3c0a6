/*
 * Clicking this tk2d UI item ends the tutorial through the Hud singleton.
 */
using UnityEngine;

public class EndFirstTimeTutorialButton : MonoBehaviour {
	
	void Awake() {
		GetComponent<tk2dUIItem>().OnClick += OnClick;
	}

	void OnClick() {
		Hud.Instance.endTutorial();
	}
}
