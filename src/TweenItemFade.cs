/*
 * Fades the sibling sprite's alpha from mStartValue to mEndValue with DOTween, replaying whenever
 * the object is enabled. Awake sets the start alpha and builds one paused sequence: pre-delay,
 * fade, post-delay, looped. OnEnable restarts it, relying on Awake running first.
 */
using UnityEngine;
using DG.Tweening;

public class TweenItemFade : MonoBehaviour 
{
	protected Sequence mSeq;
	
	public Ease mEase = Ease.Linear;
	public float mPreDelay = 0.0f;
	public float mPostDelay = 0.0f;
	public float mDuration = 0.5f;
	public float mStartValue = 0.0f;
	public float mEndValue = 1.0f;
	public int mLoopCount = -1;
	public LoopType mLoopType = LoopType.Restart;
  public bool mUseUnscaledTime = false;

  protected tk2dBaseSprite mSprite;

	void Awake() 
	{
    mSprite = this.GetComponent<tk2dBaseSprite>();

    Color c = mSprite.color;
    c.a = mStartValue;
    mSprite.color = c;

    // Auto-kill is off so the finished sequence survives for later restarts.
    mSeq = DOTween.Sequence().Pause().SetAutoKill(false).SetUpdate( mUseUnscaledTime );
		mSeq.AppendInterval( mPreDelay );
    mSeq.Append( mSprite.DoFade( mEndValue, mDuration ).SetEase( mEase ) );
		mSeq.AppendInterval( mPostDelay );
		mSeq.SetLoops( mLoopCount, mLoopType );
	}
	
	void OnEnable() 
	{
		mSeq.Restart(true);
	}
}
