/*
 * Fires the bullet prefab every 5 seconds while Slinky is active and within about 49.2 units, and
 * puffs smoke at the barrel. Start and each reset set a random delay of up to one interval before
 * the first shot.
 */
using UnityEngine;

public class MissleLauncher : Prop
{
	public GameObject mBulletPrefab;
    public Transform mBarrelPoint;
    public Transform mSpawnPoint;

    const float sFireInterval = 5;
    const float sActiveDistanceSqr = 2420.6401f;

    float mNextFireTime;

    protected override bool needReset { get { return true; } }

    void Start()
    {
        onReset();
    }

    protected override void onReset()
    {
        mNextFireTime = Time.fixedTime + Random.Range(0, sFireInterval);
    }

	void FixedUpdate()
	{
        if (!Slinky.isActive || mNextFireTime > Time.fixedTime) return;

        float distance = (Slinky.instance.rigidBody.position - (Vector2)transform.position).sqrMagnitude;
        if (distance > sActiveDistanceSqr) return;

        Instantiate(mBulletPrefab, mSpawnPoint.position, mSpawnPoint.rotation);
        ParticleManager.instance.spawnSmoke(mBarrelPoint.position);

        mNextFireTime = Time.fixedTime + sFireInterval;
	}
}
