using UnityEngine;

/// <summary>
/// The bullet a MissleLauncher fires: it flies along its up axis, and hitting the Slinky is a fatal hit.
/// </summary>
public class Missile : Prop
{
    public float mSpeed = 12f;

    void Start()
    {
        GetComponent<Rigidbody2D>().velocity = transform.up * mSpeed;
    }

    protected override void onPlayerHit(Collision2D collision)
    {
        Slinky.instance.doFatalHit();
        Destroy(gameObject);
    }
}
