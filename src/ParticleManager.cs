/*
 * Provides shared particle bursts: each method moves one of four assigned systems to the point and
 * emits a fixed count. That is 5 smoke, 6 confetti, 10 sparks, and 20 stars times the multiplier,
 * truncated, so 1.5 gives 30.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour
{
    public static ParticleManager instance { get; private set; }

	void Awake()
	{
        instance = this;
	}

    public ParticleSystem mSmokeParticleSystem;
    public ParticleSystem mConfettiParticleSystem;
    public ParticleSystem mStarParticleSystem;
    public ParticleSystem mSparksParticleSystem;

    public void spawnSmoke(Vector3 pos)
    {
        mSmokeParticleSystem.transform.position = pos;
        mSmokeParticleSystem.Emit(5);
    }

    public void spawnConfetti(Vector3 pos)
    {
        mConfettiParticleSystem.transform.position = pos;
        mConfettiParticleSystem.Emit(6);
    }

    public void spawnStars(Vector3 pos, float multiplier = 1.0f)
    {
        mStarParticleSystem.transform.position = pos;
        mStarParticleSystem.Emit((int)(20 * multiplier));
    }

    public void spawnSparks(Vector3 pos)
    {
        mSparksParticleSystem.transform.position = pos;
        mSparksParticleSystem.Emit(10);
    }
}
