using UnityEngine;

/// <summary>
/// Global access point for the local player "slinky".
/// </summary>
public class Slinky : MonoBehaviour {

	/// <summary>
	/// Length of the post-hit invincibility window in fixed-time seconds; FixedUpdate blinks the
	/// sprites for as long as it lasts.
	/// </summary>
	private const float sInvincibleDuration = 2f;

	private Rigidbody2D[] rigidBodies;

	// Sporadic effects
	public GameObject	mSlinklyGhost;
	private GameObject	mSlinklyGhostInstance;
	private float		mInvincibleEndTime;
	private tk2dSprite[] mSprites;

	/// <summary>
	/// Singleton. May be null.
	/// </summary>
	public static Slinky instance {
		get;
		private set;
	}

	public float				mNudgeForce = 0.15f;

	public bool					mAllowNudge = false;

	public bool					mIsAccelerating = false;
	private float				mAccelerateDuration = 0.0f;
	private SFX					mEnterCue;
	private SFX					mSustainCue;
	private SFX					mExitCue;

	private AccelerometerController	mAccelerometerController;

	/// <summary>
	/// Returns true if there is a slinky available in the world.
	/// </summary>
	/// <remarks>
	/// Will return false if a Slinky is being destroyed.
	/// </remarks>
	public static bool isActive {
		get {
			return instance != null && instance.gameObject.activeSelf;
		}
	}

	public Rigidbody2D rigidBody {
		get;
		private set;
	}

	/// <summary>
	/// The constructor sets the singleton, so instance points at the most recently constructed
	/// Slinky even before Awake runs.
	/// </summary>
	public Slinky() {
		instance = this;
	}

	void Awake() {
		rigidBody = GetComponent<Rigidbody2D>();
		rigidBodies = GetComponentsInChildren<Rigidbody2D>();
		// ChaseCam.instance must already exist when Awake runs, or this line throws.
		mAccelerometerController = ChaseCam.instance.GetComponentInChildren<AccelerometerController>();

		// The ghost is created once and reused for every hit, not spawned per hit.
		mSlinklyGhostInstance = Instantiate(mSlinklyGhost);
		mSlinklyGhostInstance.SetActive(false);
		mSprites = GetComponentsInChildren<tk2dSprite>();

		// Abilities are applied once at Awake; later changes to the flags need another setAbility
		// call.
		setAbility(ProgressTracker.Instance.Abilities);
	}

	/// <summary>
	/// Applies a force onto the player, modifying its velocity.
	/// </summary>
	/// <param name='force'>
	/// Force to apply. See also Rigidbody2D.AddForce.
	/// </param>
	public void addForce(Vector2 force) {
		rigidBody.AddForce(force);
	}

	/// <summary>
	/// Modifies the velocity of the player magnitude directly.
	/// </summary>
	/// <param name='vel'>
	/// Vector delta (m/s) to modify the local velocity by.
	/// </param>
	public void addVelocity(Vector2 vel) {
		rigidBody.velocity += vel;
	}

	/// <summary>
	/// Apply an impulse to all physics components of the player.
	/// </summary>
	/// <param name='impulse'>
	/// Impulse to apply to each rigidbody.
	/// </param>
	public void addImpulseWhole(Vector2 impulse) {
		foreach (Rigidbody2D body in rigidBodies) {
			body.AddForce(impulse, ForceMode2D.Impulse);
		}
	}

	/// <summary>
	/// Sets all velocity and angular velocity to zero. 
	/// Useful to stop momentum from continuing in new directions.
	/// </summary>
	public void resetVelocities() {
		foreach(Rigidbody2D body in rigidBodies) {
			body.velocity = Vector2.zero;
			body.angularVelocity = 0f;
		}
	}

	public void resetSlinkySpriteColors() {
		foreach(tk2dSprite sprite in mSprites) {
			sprite.color = Color.white;
		}
	}

	public void doFatalHit() {
		// A hit during the invincibility window is ignored entirely, so no life is lost and no
		// ghost appears.
		if (mInvincibleEndTime > Time.fixedTime) {
			return;
		}

		Transform ghostTransform = mSlinklyGhostInstance.transform;
		// The ghost is deactivated before its state is copied so that activating it again fires
		// SlinkyGhost.OnEnable and restarts its fade.
		mSlinklyGhostInstance.SetActive(false);

		mInvincibleEndTime = Time.fixedTime + sInvincibleDuration;
		PrefabHelper.CopyState(ghostTransform, this.transform, (uint)PrefabHelper.CopyMode.TRANSFORM);
		ghostTransform.localPosition = this.transform.localPosition;
		ghostTransform.localRotation = this.transform.localRotation;

		mSlinklyGhostInstance.SetActive(true);

		GameStats.Instance.minusLife(1);
	}

	void FixedUpdate() {
		// Blink while invincible: iRem counts tenths of a second, so the alpha flips every 0.1 s.
		// With 1.25 s left, iRem is 12 (even), giving full alpha.
		float fCountDown = mInvincibleEndTime - Time.fixedTime;
		if (fCountDown > 0) {
			int iRem = (int)(fCountDown * 10);
			Color colorFade = Color.white;
			colorFade.a = ((iRem & 1) == 0)? 1 : 0.196f;
			foreach(tk2dSprite sprite in mSprites) {
				sprite.color = colorFade;
			}
		}

		if (mAllowNudge) {
			float roll = mAccelerometerController.getAnalogValue().x;
			// A zero roll adds no force; updateAccelerating still runs for that step.
			if (roll != 0) {
				// nudge player left or right
				addForce(Vector2.right * roll * mNudgeForce);
			}
		}
		updateAccelerating();
	}

	private void updateAccelerating() {
		// special FX while using the accelerator ability
		if (mIsAccelerating) {
			if (mAccelerateDuration <= 0) {
				if (mEnterCue == null) {
					mEnterCue = SoundManager.Instance.playCue("game", "accelerator_start").onKill(delegate(SFX sfx) {
						this.mEnterCue = null;
					});
				}
			}
			else {
				if (mSustainCue == null) {
					mSustainCue = SoundManager.Instance.playCue("game", "accelerator_sustain").onKill(delegate(SFX sfx) {
						this.mSustainCue = null;
					});
				}
			}
			// The accelerating time grows by Time.deltaTime here; inside FixedUpdate that is the
			// fixed timestep.
			mAccelerateDuration += Time.deltaTime;
		}
		else if (mAccelerateDuration > 0) {
			mAccelerateDuration = 0;

			if (mSustainCue != null) {
				mSustainCue.kill();
			}
			if (mExitCue == null) {
				mExitCue = SoundManager.Instance.playCue("game", "accelerator_exit").onKill(delegate(SFX sfx) {
					this.mExitCue = null;
				});
			}
		}
		// The flag is cleared every step, so callers must set mIsAccelerating each fixed step to
		// keep the boost going; one missed step plays the exit cue.
		mIsAccelerating = false;
	}

	public void setAbility(int flags) {
		// NUDGE only ever turns nudging on and never clears it, while GRABBER_CHANGE_DIR is always
		// written either way.
		if ((flags & (int)AbilityType.NUDGE) != 0) {
			mAllowNudge = true;
		}
		if ((flags & (int)AbilityType.GRABBER_CHANGE_DIR) != 0) {
			Grabber.sAllowSwitchDirection = true;
		}
		else {
			Grabber.sAllowSwitchDirection = false;
		}
	}

}
