/*
 * While the pause screen is enabled, gameplay is paused and new DOTween tweens default to ignoring
 * time scale. Disabling the screen undoes both.
 */
using DG.Tweening;
using UnityEngine;

public class PauseUI : MonoBehaviour {

	// Cache initial defaultTimeScaleIndependent
	private bool mCacheDefaultTimeScaleIndependent = false;

	void OnEnable()
	{
		// DOTween
		mCacheDefaultTimeScaleIndependent = DOTween.defaultTimeScaleIndependent;
		DOTween.defaultTimeScaleIndependent = true;

		GamePlayManager.instance.pause(true);
	}

	void OnDisable()
	{
		GamePlayManager.instance.pause(false);

		// DOTween
		DOTween.defaultTimeScaleIndependent = mCacheDefaultTimeScaleIndependent;
	}
}
