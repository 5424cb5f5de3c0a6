/*
 * Extension that pulses a transform on click: it scales to 1.1 over 0.1 s, then after a 0.2 s
 * delay scales back to 1.0 over 0.1 s. The optional callback runs when the shrink finishes, about
 * 0.3 s after the call.
 */
using System;
using DG.Tweening;
using UnityEngine;

public static class CarneyvaleEffect {
	private static float mFlashDelay = 0.1f;
	private static float mScaleStart = 1.0f;
	private static float mScaleFinal = 1.1f;

    public static void onClicked(
			this Transform item,
			Action finishCallback = null) {
        item.DOScale(mScaleFinal, mFlashDelay);
        item.DOScale(mScaleStart, mFlashDelay).SetDelay(mFlashDelay*2).OnComplete(() => {
            if (finishCallback != null) {
                finishCallback();
            }
        });
    }
}
