/*
 * Scales this transform from mStartValue to mEndValue with DOTween, replaying on every enable.
 * Awake sets the start scale and builds a paused sequence of pre-delay, scale and post-delay.
 */
using UnityEngine;
using DG.Tweening;

public class TweenItemScale : MonoBehaviour 
{
	private Sequence mSeq;

	public Ease mEase = Ease.Linear;
	public float mPreDelay = 0.0f;
	public float mPostDelay = 0.0f;
	public float mDuration = 0.5f;
	public Vector3 mStartValue = Vector3.zero;
	public Vector3 mEndValue = Vector3.one;
	/// <summary>
	/// In DOTween, -1 loops forever.
	/// </summary>
	public int mLoopCount = -1;
	public LoopType mLoopType = LoopType.Restart;
  public bool mUseUnscaledTime = false;

	void Awake() 
	{
    this.transform.localScale = mStartValue;

    // The sequence is kept after completion so OnEnable can restart it.
    mSeq = DOTween.Sequence().Pause().SetAutoKill(false).SetUpdate( mUseUnscaledTime );
		mSeq.AppendInterval( mPreDelay );
		mSeq.Append( this.transform.DOScale( mEndValue, mDuration ).SetEase( mEase ) );
		mSeq.AppendInterval( mPostDelay );
		mSeq.SetLoops( mLoopCount, mLoopType );
	}
	
	void OnEnable() 
	{
		mSeq.Restart(true);
	}
}
