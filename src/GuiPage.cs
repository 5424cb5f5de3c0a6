using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A UI page that scales in when pushed and out when popped. The transitions run on real time, so
/// pages also open and close while Time.timeScale is 0.
/// </summary>
public class GuiPage : State
{
    public float mPushPopDelay = 0f;

    public Action EvtOnFinishPush;
    public Action EvtOnFinishPop;

    protected Sequence mPushPopTweenSeq;

    /// <summary>
    /// The page starts at scale 0; the sequence brings it to the scale it was given.
    /// </summary>
    protected virtual void Awake()
    {
        Vector3 scale = transform.localScale;
        transform.localScale = Vector3.zero;
        mPushPopTweenSeq = DOTween.Sequence();
        mPushPopTweenSeq.Append( transform.DOScale( scale, 0.25f ) );
        mPushPopTweenSeq.SetAutoKill( false ).SetUpdate( true ).Pause();
    }

    public override IEnumerator onPush()
    {
        gameObject.SetActive( true );
        // Stepped here rather than started on this page, so the wait belongs to the caller's
        // coroutine.
        IEnumerator wait = waitForSeconds( mPushPopDelay );
        while( wait.MoveNext() )
            yield return wait.Current;

        mPushPopTweenSeq.PlayForward();
        while( mPushPopTweenSeq.IsPlaying() )
            yield return null;

        if( EvtOnFinishPush != null )
            EvtOnFinishPush();
    }

    public override IEnumerator onPop()
    {
        IEnumerator wait = waitForSeconds( mPushPopDelay );
        while( wait.MoveNext() )
            yield return wait.Current;

        mPushPopTweenSeq.PlayBackwards();
        while( mPushPopTweenSeq.IsPlaying() )
            yield return null;

        gameObject.SetActive( false );

        if( EvtOnFinishPop != null )
            EvtOnFinishPop();
    }

    /// <summary>
    /// Waits on real time (Time.realtimeSinceStartup), unaffected by Time.timeScale.
    /// </summary>
    protected IEnumerator waitForSeconds( float seconds )
    {
        float end = Time.realtimeSinceStartup + seconds;
        while( Time.realtimeSinceStartup < end )
            yield return null;
    }
}
