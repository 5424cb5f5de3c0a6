/*
 * Applies the same aspect-based shrink to localScale; a 16:9 screen (1.78) is wider than 1.67, so
 * the scale stays unchanged.
 */
using UnityEngine;

public class TransformRescale : MonoBehaviour {

    public float mDefaultRatio = 1.67f;

    // Use this for initialization
    void Start () {
        float ratio = (float)Camera.main.pixelWidth / (float)Camera.main.pixelHeight;
        float scale_down = Mathf.Min(ratio / mDefaultRatio, 1.0f);
        transform.localScale = transform.localScale * scale_down;
	}
}
