/*
 * Spins its rigidbody at mRotationSpeed degrees per second through MoveRotation, e.g. one turn
 * every 8 seconds at 45, and restarts from 0 on reset.
 */
using UnityEngine;

public class Rotator : Prop
{
    float mCurrRotation;
    Rigidbody2D mRigidBody;

    public float mRotationSpeed = 45.0f;

    protected override bool needReset { get { return true; } }

	void Start()
	{
        mRigidBody = GetComponent<Rigidbody2D>();
	}

    protected override void onReset()
    {
        mCurrRotation = 0;
    }

	void FixedUpdate()
	{
        mCurrRotation += mRotationSpeed * Time.fixedDeltaTime;
        mRigidBody.MoveRotation(mCurrRotation);
	}
}
