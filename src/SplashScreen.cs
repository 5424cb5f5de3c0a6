using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SplashScreen : GuiPage {
    public StateMachine mStateMachine;

	// Your first state (target to change)
	public State mSplashState;

	// StateMachine state transition mode
    public StateMachine.TransitionMode mMode = StateMachine.TransitionMode.Replace;

	public int	mTargetFPS = 60;

    // Use this for initialization
    void Start () {
        // First Launch, set FPS to mTargetFPS.
        Application.targetFrameRate = mTargetFPS;
    }

    public override IEnumerator onEnter ()
	{
		// The state change is requested as soon as this page enters, with no delay.
		changeState(mSplashState);

		yield break;
	}

	private void changeState(State state)
	{
		mStateMachine.requestState(state, mMode, null);
	}
}
