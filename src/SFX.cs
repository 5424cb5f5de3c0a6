/*
 * Pooled one-shot player: playOneShot starts a clip and a timer coroutine that calls kill after
 * the clip's length. kill hands the object back to SoundManager's cache, then fires the optional
 * callback. SoundManager returns the player after playOneShot, so an onKill chained on that result
 * survives the reset.
 */
using System;
using System.Collections;
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class SFX : MonoBehaviour
{
	public AudioSource mAudioSource;
	private Transform mTargetTransform;
	public bool mIs3D = false;
	public bool IsPlaying {get;private set;}
	private Action<SFX> evtOnKill;

	void OnDestroy()
	{				
		SoundManager.Instance.mActiveSFX.Remove(this);
	}

	public void playOneShot(AudioClip clip, float volume=1)
	{
		// A reused player starts without the callback its last user set.
		evtOnKill = null;
		mAudioSource.volume = volume;
		mAudioSource.PlayOneShot(clip);
		StartCoroutine(life(clip.length));
		IsPlaying = true;
	}

	IEnumerator life (float lifeTime)
	{
		yield return new WaitForSeconds(lifeTime);
		kill();
	}

	public SFX onKill(Action<SFX> action)
	{
		evtOnKill = action;
		return this;
	}

	public SFX follow(Transform target)
	{
		mTargetTransform = target;
		return this;
	}
	void Update()
	{
		if (mTargetTransform == null) 
			return;
		transform.position = mTargetTransform.position;
	}

	public void kill()
	{
		// The guard makes a second kill, from the timer or a caller, do nothing.
		if(!IsPlaying)
			return;
		IsPlaying = false;
		StopAllCoroutines();
		SoundManager.Instance.returnSFX(this);
		mTargetTransform = null;
		
		if (evtOnKill != null) 
			evtOnKill( this);

	}
}
