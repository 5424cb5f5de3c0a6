/*
 * Ghost copy of the player whose sprites start partly transparent and fade out. Each enable
 * replays the fade, and the object deactivates itself when the fade ends.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Slinky ghost: follows slinky player, fade away gradually.
/// </summary>
public class SlinkyGhost : MonoBehaviour {

	private const float sAlphaFadeDuration = 1.8f;
	private const float sAlphaFadeDelay = 0.5f;

	private Sequence	mFadeSequence;

	void Awake() {
		mFadeSequence = DOTween.Sequence();
		Color fadeColor = new Color(1.0f, 1.0f, 1.0f, 0.705f);
		tk2dSprite[] sprites = GetComponentsInChildren<tk2dSprite>();
		foreach(tk2dSprite sprite in sprites) {
			sprite.color = fadeColor;
			mFadeSequence.Insert(sAlphaFadeDelay, tk2dTweenUtils.DoFade(sprite, 0.0f, sAlphaFadeDuration));
		}
		// Turning off auto-kill keeps the sequence alive after it completes, so OnEnable can
		// replay it with Restart.
		mFadeSequence.SetAutoKill(false).Pause().OnComplete(()=>{
			gameObject.SetActive(false);
		});
	}

	void OnEnable() {
		mFadeSequence.Restart(true);
	}

	void OnDestroy() {
		mFadeSequence.Kill();
	}
}
