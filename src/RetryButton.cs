/*
 * Press-scaled button that restarts the level and then pops the state that holds it from the
 * nearest parent StateMachine.
 */
using UnityEngine;

public class RetryButton : MonoBehaviour {

	void Awake() {
		tk2dUITweenItem itemTween = gameObject.AddComponent<tk2dUITweenItem>();
		itemTween.onDownScale = Vector3.one * 1.1f;
		itemTween.uiItem = GetComponent<tk2dUIItem>();
		itemTween.enabled = false;
		itemTween.enabled = true;

		GetComponent<tk2dUIItem>().OnClick += delegate {
			// retry
			GamePlayManager.instance.restartLevel();
			
			GetComponentInParent<StateMachine>().requestState(null, StateMachine.TransitionMode.Pop, null);
		};
	}
}
