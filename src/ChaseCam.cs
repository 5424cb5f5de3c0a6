using DG.Tweening;
using UnityEngine;

/// <summary>
/// The level camera: follows its target inside the level's map range and zooms through its
/// tk2dCamera.
/// </summary>
public class ChaseCam : MonoBehaviour
{
    public static ChaseCam instance { get; private set; }

    // Each frame the camera closes sFollowSpeed * deltaTime of the distance left to its target (a tenth at 0.02 s).
    const float sFollowSpeed = 5f;
    const float sZoomDuration = 1f;

    tk2dCamera mCamera;
    Tweener mZoomTween;
    Transform mTarget;

    public Rect mapRange { get { return LevelSettings.instance.mMapRange; } }

    void Awake()
    {
        instance = this;
        mCamera = GetComponent<tk2dCamera>();
    }

    public void setZoomFactor( float zoom, bool immediateTransition )
    {
        if( mZoomTween != null )
            mZoomTween.Kill();
        mZoomTween = null;

        if( immediateTransition )
            mCamera.ZoomFactor = zoom;
        else
            mZoomTween = mCamera.DoZoomFactor( zoom, sZoomDuration );
    }

    /// <summary>
    /// A null target, or one destroyed later, leaves the camera where it is.
    /// </summary>
    public void setTarget( Transform target, bool immediateTransition )
    {
        mTarget = target;
        if( immediateTransition && target != null )
            transform.position = clampToMap( target.position );
    }

    void LateUpdate()
    {
        if( mTarget == null )
            return;

        transform.position = Vector3.Lerp( transform.position, clampToMap( mTarget.position ), Mathf.Min( 1f, sFollowSpeed * Time.deltaTime ) );
    }

    Vector3 clampToMap( Vector3 position )
    {
        Rect range = mapRange;
        return new Vector3( Mathf.Clamp( position.x, range.xMin, range.xMax ), Mathf.Clamp( position.y, range.yMin, range.yMax ), transform.position.z );
    }
}
