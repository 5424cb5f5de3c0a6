/*
 * Base for level objects. If needReset returns true, the start pose is saved and the object is
 * registered for reset. Player collisions reach onPlayerHit at most once per mHitDelay seconds of
 * fixed time, and reset reactivates the object and restores the pose before onReset.
 */
using UnityEngine;

public class Prop : MonoBehaviour
{
    public int mScore;
    public float mHitDelay = 0.5f;

    protected Vector3 mResetPos;
    protected Quaternion mResetRot;

    float mLastHit;

    protected virtual bool needReset { get { return false; } }

    void Awake()
    {
        if (needReset)
        {
            mResetPos = transform.position;
            mResetRot = transform.rotation;

            GamePlayManager.instance._registerResettableProp(this);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.layer != GamePlayManager.PlayerLayer) return;

        // mLastHit starts at 0, so hits within the first mHitDelay seconds of fixed time are
        // ignored.
        if (Time.fixedTime - mLastHit > mHitDelay)
        {
            onPlayerHit(collision);
            mLastHit = Time.fixedTime;
        }
    }

   

    public void reset()
    {
        gameObject.SetActive(true);
        transform.position = mResetPos;
        transform.rotation = mResetRot;
        onReset();
    }

    protected virtual void onPlayerHit(Collision2D collision) { }
    protected virtual void onReset() { }
}
