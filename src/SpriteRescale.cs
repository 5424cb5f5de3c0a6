/*
 * Shrinks the attached tk2d sprite by screen aspect over mDefaultRatio: 4:3 gives 1.33 / 1.67,
 * about 0.8; wider screens keep their scale.
 */
using UnityEngine;

public class SpriteRescale : MonoBehaviour {

    public float mDefaultRatio = 1.67f;

    // Use this for initialization
    void Start () {
        float ratio = (float)Camera.main.pixelWidth / (float)Camera.main.pixelHeight;
        float scale_down = Mathf.Min(ratio / mDefaultRatio, 1.0f);
        tk2dBaseSprite spr = this.GetComponent<tk2dBaseSprite>();
        spr.scale = spr.scale * scale_down;
	}
}
