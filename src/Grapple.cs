/*
 * Draws an arm and hand that aim at Slinky, or at the cannon when Slinky is missing or inactive,
 * and lets GrappleManager attach Slinky here. beginGrapple runs a coroutine that stretches the
 * hand out and calls GrappleManager.resetGrapple if Slinky is beyond mMaxStretchDist. Otherwise it
 * ties Slinky on with a DistanceJoint2D that it then eases toward mMinHandLength. endGrapple stops
 * that coroutine, removes the joint and reopens the hand; subclasses react through onGrappleStart
 * and onGrappleEnd.
 */
using UnityEngine;

public class Grapple : MonoBehaviour
{
    public tk2dSprite mHand;
    public tk2dSprite mArm;
    public Transform mForeground;

    protected DistanceJoint2D mGrappleJoint;
    protected float mArmLengthScaleFactor;
    protected float mHandLength;
    protected bool mGrapple;
    int mHandOpenSprite;
    int mHandCloseSprite;

    public float mMaxStretchDist = 3.15f;
    public float mMinHandLength = 1.155f;
    public float mDefaultLength = 1.155f;
    public float mStretchSpeed = 0.075f;
    public float mPullSpeed = 0.006f;

    protected virtual void onGrappleStart() { }
    protected virtual void onGrappleEnd() { }

    void Start()
    {
        mHandLength = mDefaultLength;
        // Inverting the sprite height lets updateGrabber set the arm's y scale so the arm spans
        // mHandLength.
        mArmLengthScaleFactor = 1 / mArm.CurrentSprite.GetUntrimmedBounds().size.y;

        mHandOpenSprite = mHand.GetSpriteIdByName("texture\\props\\grabber\\grabber_hand_open.png");
        mHandCloseSprite = mHand.GetSpriteIdByName("texture\\props\\grabber\\grabber_hand_closed.png");
    }

    public void beginGrapple()
    {
        StartCoroutine(grappleImpl());
    }

    public void endGrapple()
    {
        StopAllCoroutines();

        mHand.SetSprite(mHandOpenSprite);
        if (mGrappleJoint != null) Destroy(mGrappleJoint);
        mGrapple = false;

        onGrappleEnd();
    }

    System.Collections.IEnumerator grappleImpl()
    {
        Vector2 slinkyPos = Slinky.instance.transform.position;
        Vector2 ownPos = transform.position;
        float length = Vector3.Distance(slinkyPos, ownPos);

        // too far away
        if (length > mMaxStretchDist)
        {
            GrappleManager.instance.resetGrapple();
            yield break;
        }

        mGrapple = true;

        // spawn slowly to Slinky
        while (length > mHandLength && length < mMaxStretchDist)
        {
            yield return new WaitForFixedUpdate();

            // The hand grows by mStretchSpeed per second while the distance is rechecked, so a
            // Slinky that moves past mMaxStretchDist ends the loop as a failed connection.
            mHandLength += mStretchSpeed * Time.fixedDeltaTime;
            slinkyPos = Slinky.instance.transform.position;
            length = Vector3.Distance(slinkyPos, ownPos);
        }

        // failed to connect
        if (length > mMaxStretchDist)
        {
            GrappleManager.instance.resetGrapple();
            mGrapple = false;
            yield break;
        }

        // close hand
        mHand.SetSprite(mHandCloseSprite);

        // create grapple joint
        mGrappleJoint = gameObject.AddComponent<DistanceJoint2D>();
        mGrappleJoint.connectedBody = Slinky.instance.rigidBody;
        // The joint starts at the current distance, and the loops below then change it gradually.
        mGrappleJoint.distance = length;
        mHandLength = length;

        onGrappleStart();

        // slowly pull it
        if (length > mMinHandLength)
        {
            while (length > mMinHandLength)
            {
                yield return new WaitForFixedUpdate();

                length -= mPullSpeed * Time.fixedDeltaTime;
                mGrappleJoint.distance = length;
                mHandLength = length;
            }

            mGrappleJoint.distance = mMinHandLength;
            mHandLength = mMinHandLength;
        }
        else if (length < mMinHandLength)
        {
            while (length < mMinHandLength)
            {
                yield return new WaitForFixedUpdate();

                length += mPullSpeed * Time.fixedDeltaTime;
                mGrappleJoint.distance = length;
                mHandLength = length;
            }

            mGrappleJoint.distance = mMinHandLength;
            mHandLength = mMinHandLength;
        }
    }

    void updateGrabber()
    {
        mArm.scale = new Vector3(1, mHandLength * mArmLengthScaleFactor, 1);
        mHand.transform.localPosition = new Vector3(0, mHandLength);
    }

    protected virtual void Update()
    {
        Transform target = (Slinky.instance != null && Slinky.instance.gameObject.activeSelf) ? Slinky.instance.transform : Cannon.instance.transform;
        Vector2 diffPos = target.position - transform.position;
        // Atan2(x, y) measures from the up axis, and rotating about Vector3.back turns positive
        // angles clockwise. A target directly to the right gives 90°, which turns the foreground's
        // up toward it.
        float radians = Mathf.Atan2(diffPos.x, diffPos.y);
        float angle = radians * Mathf.Rad2Deg;

        mForeground.rotation = Quaternion.AngleAxis(angle, Vector3.back);

        if (!mGrapple)
        {
            // Outside a grapple the hand reaches toward the target but never past mDefaultLength.
            mHandLength = Mathf.Min(diffPos.magnitude, mDefaultLength);
        }

        updateGrabber();
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, mMaxStretchDist);
    }
}
