/*
 * Splash page that, once the base enter finishes, waits mDelay seconds and then requests
 * mTargetState using mMode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Splash : GuiPage {
	public StateMachine mStateMachine;
	public State mTargetState;
    
	// StateMachine state transition mode
    public StateMachine.TransitionMode mMode = StateMachine.TransitionMode.Replace;
	
	public float mDelay = 3f;

	private void changeState()
	{
		mStateMachine.requestState(mTargetState, mMode, null);
	}
	
	public override IEnumerator onEnter ()
	{
		yield return StartCoroutine(base.onEnter ());

		// Invoke looks changeState up by its name string, so renaming the method stops the
		// transition without a compile error.
		this.Invoke("changeState", mDelay);
	}
}
