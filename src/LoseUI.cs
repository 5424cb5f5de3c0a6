/*
 * On push, the lose page picks the lose sprite for the loaded language and runs the base push. It
 * then fades the sprite in, fades it out while moving it up, restarts the level after 2.8 seconds
 * and pops itself.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SmartLocalization;
using UnityEngine;

public class LoseUI : GuiPage {

	public tk2dBaseSprite 	mLoseSprite;

	public override IEnumerator onPush()
	{
		this.gameObject.SetActive(true);

        mLoseSprite.color = new Color(1f, 1f, 1f, 0f);
		mLoseSprite.transform.localPosition = Vector3.zero;
		string spriteName = "lose_";
		switch (LanguageManager.Instance.LoadedLanguage) {
		case "en": spriteName += "english";break;
		case "fr": spriteName += "french";break;
		case "de": spriteName += "german";break;
		case "it": spriteName += "italian";break;
		case "es": spriteName += "spanish";break;
		// Any language code not listed falls back to the English sprite.
		default:   spriteName += "english";break;
		}
		mLoseSprite.SetSprite (spriteName);

		yield return StartCoroutine(base.onPush ());

		mLoseSprite.DoFade (1f, 1.4f);
        
        // The 1.4 second delays start the fade-out and the upward move when the fade-in ends, and
        // the 2.8 second wait covers both phases.
        mLoseSprite.DoFade(0f, 1.4f)
		           .SetDelay(1.4f);
        
        mLoseSprite.transform.DOLocalMoveY(5f, 1.4f, false)
		                 	.SetDelay(1.4f);
        
		yield return new WaitForSeconds (2.8f);

		GamePlayManager.instance.restartLevel ();
		
		// pop self
		GetComponentInParent<StateMachine>().requestState(null, StateMachine.TransitionMode.Pop, null);
	}
}
