/*
 * Fades the sibling tk2dTextMesh's alpha from mStartValue to mEndValue, replaying on every enable.
 * Awake applies the start alpha and builds one paused, looping sequence of pre-delay, fade and
 * post-delay. OnEnable restarts it from the beginning.
 */
using UnityEngine;
using DG.Tweening;

public class TweenTextItemFade : MonoBehaviour 
{
	private Sequence mSeq;

	public Ease mEase = Ease.Linear;
	public float mPreDelay = 0.0f;
	public float mPostDelay = 0.0f;
	public float mDuration = 0.5f;
	public float mStartValue = 0.0f;
	public float mEndValue = 1.0f;
	public int mLoopCount = -1;
	public LoopType mLoopType = LoopType.Restart;
  public bool mUseUnscaledTime = false;

  private tk2dTextMesh mText;

	void Awake() 
	{
    mText = this.GetComponent<tk2dTextMesh>();

    Color c = mText.color;
    c.a = mStartValue;
    mText.color = c;

    // With auto-kill off, the sequence is kept after completion so it can be restarted.
    mSeq = DOTween.Sequence().Pause().SetAutoKill(false).SetUpdate( mUseUnscaledTime );
		mSeq.AppendInterval( mPreDelay );
    mSeq.Append( mText.DoFade( mEndValue, mDuration ).SetEase( mEase ) );
		mSeq.AppendInterval( mPostDelay );
		mSeq.SetLoops( mLoopCount, mLoopType );
	}
	
	void OnEnable() 
	{
		mSeq.Restart(true);
	}
}
