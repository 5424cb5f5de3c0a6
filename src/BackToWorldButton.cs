/*
 * Makes a tk2d UI item a press-scaled button that asks for localized confirmation, then sets the
 * requested state to Adventure and loads mTargetScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using SmartLocalization;

public class BackToWorldButton : MonoBehaviour {

	public string mTargetScene = "main_menu";

	void Awake() {
		tk2dUITweenItem itemTween = gameObject.AddComponent<tk2dUITweenItem>();
		itemTween.onDownScale = Vector3.one * 1.1f;
		itemTween.uiItem = GetComponent<tk2dUIItem>();
		// Toggling enabled off and on re-runs the tween's disable and enable handling now that
		// uiItem is assigned, since AddComponent enabled it before the assignment.
		itemTween.enabled = false;
		itemTween.enabled = true;
		
		GetComponent<tk2dUIItem>().OnClick += delegate {
			string msg = LanguageManager.Instance.GetTextValue("msg_confirm_return");
			MessageBox.showButtonMessage(msg, true, true, delegate {
				Debug.Log("Back To World");
				StateRequestFromOthersScene.TargetState = "Adventure";
				SceneManager.LoadScene(mTargetScene);
			}, null);
		};
	}
}
