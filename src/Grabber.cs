/*
 * A grapple point that, once holding Slinky, pushes it around the grab point each physics step to
 * keep it swinging one way at about mMaxSpeed. The direction is taken from Slinky's motion when
 * the grab starts. If sAllowSwitchDirection is set, a second finger or a right mouse click flips
 * it.
 */
using UnityEngine;

public class Grabber : Grapple
{
    float mTooFastSpeed;
    int mGrappleFingerID;
    float mDirection;

    public float mForcePower = 1.5f;
    public float mMaxSpeed = 86;

    public static bool sAllowSwitchDirection = false;

    void Awake()
    {
        mTooFastSpeed = mMaxSpeed * 1.1f;
    }

    protected override void onGrappleStart()
    {
        Vector2 velocity = Slinky.instance.rigidBody.velocity;
        Vector2 grabPointPos = (Vector2)transform.position - Slinky.instance.rigidBody.position;
        Vector2 clockwise = new Vector2(grabPointPos.y, -grabPointPos.x);
        // The vector (y, -x) is the offset turned 90° clockwise. A grab point at (0, 1) from
        // Slinky gives (1, 0), so moving right at (2, 0) gives d 2 and direction +1; Mathf.Sign of
        // 0 also gives +1.
        float d = Vector2.Dot(velocity, clockwise);
        mDirection = Mathf.Sign(d);
        mGrappleFingerID = GrappleManager.instance.touchState.fingerId;

        SoundManager.Instance.playCue("game", "grabber_grab");
    }

    protected override void Update()
    {
        base.Update();
        if (mGrappleJoint == null) return;

        if (!sAllowSwitchDirection) return;

        // switch direction
        bool switchDir = false;
        if (Input.touchCount == 2)
        {
            foreach (Touch touch in Input.touches)
            {
                if (touch.fingerId == mGrappleFingerID) continue;

                switchDir = touch.phase == TouchPhase.Began;
                break;
            }
        }
        if (switchDir || Input.GetMouseButtonDown(1))
        {
            mDirection = -mDirection;
        }
    }

    void FixedUpdate()
    {
        if (mGrappleJoint == null) return;

        Vector2 velocity = Slinky.instance.rigidBody.velocity;
        Vector2 grabPointPos = (Vector2)transform.position - Slinky.instance.rigidBody.position;
        Vector2 clockwise = new Vector2(grabPointPos.y, -grabPointPos.x) * mDirection;
        clockwise.Normalize();
        float d = Vector2.Dot(velocity, clockwise);
        // Below zero, Slinky moves against the chosen direction and gets triple force, and below
        // mMaxSpeed it gets normal force. Above 1.1 times that (94.6 with defaults) it is braked,
        // and between the two no force is added.
        if (d < 0)
        {
            Slinky.instance.addForce(clockwise * mForcePower * 3);
        }
        else if (d < mMaxSpeed)
        {
            Slinky.instance.addForce(clockwise * mForcePower);
        }
        else if (d > mTooFastSpeed)
        {
            Slinky.instance.addForce(clockwise * mForcePower * -2);
        }
    }
}
