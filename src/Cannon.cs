/*
 * Fires the Slinky from the cannon toward the tapped point whenever the level background is
 * clicked. The cannon must be armed and the Slinky inactive. After each shot it stays disarmed
 * until show() re-arms it.
 */
using UnityEngine;

/// <summary>
/// Launches the Slinky. While armed and the Slinky is inactive, a tap on the level's background
/// fires it from here toward the tapped point.
/// </summary>
public class Cannon : MonoBehaviour
{
    public static Cannon instance { get; private set; }

    public float mLaunchSpeed = 10f;

    bool mArmed = true;
    tk2dUIItem mBackgroundUI;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Done in Start because ChaseCam.instance is only set in ChaseCam's Awake, which runs
        // before any Start.
        mBackgroundUI = ChaseCam.instance.transform.FindChild( "BackgroundUI" ).GetComponent<tk2dUIItem>();
        mBackgroundUI.OnClick += fire;
    }

    public void show()
    {
        mArmed = true;
    }

    void fire()
    {
        if( !mArmed || Slinky.isActive )
            return;

        Vector3 point = Camera.main.ScreenToWorldPoint( mBackgroundUI.Touch.position );
        // The cast to Vector2 drops z, so the camera's depth does not shorten the aim.
        Vector2 direction = ( (Vector2)( point - transform.position ) ).normalized;

        Slinky slinky = Slinky.instance;
        slinky.transform.position = transform.position;
        slinky.gameObject.SetActive( true );
        slinky.resetVelocities();
        slinky.resetSlinkySpriteColors();
        // Every child body gets the same velocity, so the Slinky leaves as one piece: with
        // direction (0.6, 0.8) and speed 10, each moves at (6, 8).
        foreach( Rigidbody2D body in slinky.GetComponentsInChildren<Rigidbody2D>() )
            body.velocity = direction * mLaunchSpeed;

        ChaseCam.instance.setTarget( slinky.transform, immediateTransition: false );
        GameStats.Instance.timerStart();
        // Further taps are ignored until show() is called.
        mArmed = false;
    }
}
