/*
 * A rocket that stays hidden until fire, flies along its up axis for mDuration seconds, then
 * bursts into stars and resets to its start pose.
 */
using UnityEngine;

public class RocketFX : Prop
{
    public float mRocketForce = 1;
    public float mRocketMaxVelocity = 0.1125f;
    public float mDuration = 1.0f;

    float mExplodeTime;
    Rigidbody2D mRigidBody;
    float mDamper;

    protected override bool needReset { get { return true; } }

	void Start()
	{
        gameObject.SetActive(false);
		mRigidBody = GetComponent<Rigidbody2D>();

        // Subtracting velocity times force over max velocity cancels the thrust at
        // mRocketMaxVelocity; the defaults give 1 / 0.1125, about 8.9.
        mDamper = mRocketForce / mRocketMaxVelocity;
	}

    protected override void onReset()
    {
        gameObject.SetActive(false);
    }

	public void fire()
	{
		gameObject.SetActive(true);
        mExplodeTime = Time.fixedTime + mDuration;
	}

	void FixedUpdate()
	{
		if (Time.fixedTime > mExplodeTime)
		{
            ParticleManager.instance.spawnStars(transform.position, 1.5f);
			gameObject.SetActive(false);
			reset();
			return;
		}
        else
        {
            Vector2 force = transform.up * mRocketForce;
            force -= mRigidBody.velocity * mDamper;
            mRigidBody.AddForce(force);

            Vector2 vel = mRigidBody.velocity;
            // The body turns to face its velocity: moving right at (1, 0) gives -90°, pointing up
            // toward the right; near-zero speeds are skipped.
            if (vel.sqrMagnitude < 0.00001f) return;

            float angle = Mathf.Atan2(-vel.x, vel.y) * Mathf.Rad2Deg;
            mRigidBody.rotation = angle;
        }
	}
}
