/*
 * Each late frame, multiplies this sprite's alpha by mTargetFollowSprite's alpha.
 */
using UnityEngine;

public class ArenaGlow : TweenItemFade {
	public tk2dBaseSprite mTargetFollowSprite;

	void LateUpdate() {
		Color c = mSprite.color;
		c.a *= mTargetFollowSprite.color.a;
		mSprite.color = c;
	}
}
