/*
 * Slides this transform along x every frame and shifts it back by mResetThreshold once it passes
 * the threshold, producing a looping scroll.
 */
using UnityEngine;

public class BGScrolling : MonoBehaviour {
	public float mResetThreshold;
	public bool mToRight = true;

	public float mSpeed = 0.5f;

	/// Ratio between bg and top 
	public float mDistRatio = 1.0f;

	private float mMoveSpeed = 0;

	void Awake() {
		// Speed falls with the square of the distance ratio: mSpeed 0.5 with ratio 2 gives 0.125
		// units per second.
		mMoveSpeed = mSpeed / (mDistRatio * mDistRatio);
	}
	
	void Update() {
		transform.Translate(mMoveSpeed * Time.deltaTime, 0, 0);
        if (mToRight) {
            if (transform.localPosition.x > mResetThreshold) {
                transform.localPosition -= new Vector3(mResetThreshold, 0, 0);
            }
        } else if (!mToRight) {
            if (transform.localPosition.x < -mResetThreshold) {
                transform.localPosition += new Vector3(mResetThreshold, 0, 0);
            }
        }
	}
}
