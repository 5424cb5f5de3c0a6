/*
 * Bounces the player off the wall with a fixed-strength impulse mirrored about the contact normal,
 * and adds smoke and a hit sound.
 */
using UnityEngine;

/// <summary>
/// Walls only hit the player.
/// </summary>
public class Wall : Prop {
	public float mFeedbackForce = 0.075f;

	protected override void onPlayerHit(Collision2D collision) {
		Rigidbody2D body = Slinky.instance.rigidBody;
		Vector2 reflDir = Vector2.Reflect(body.velocity, collision.contacts[0].normal);
		// Normalizing makes the bounce strength independent of impact speed; a zero velocity gives
		// a zero impulse.
		reflDir.Normalize();

		Slinky.instance.resetVelocities();
		Slinky.instance.addImpulseWhole(reflDir * mFeedbackForce);

		ParticleManager.instance.spawnSmoke(collision.contacts[0].point);
		SoundManager.Instance.playCue("game", "wallHit");
	}
}
