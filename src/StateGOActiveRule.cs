using UnityEngine;

/// <summary>
/// This script is for state to turn on/off object 
/// in specific stage
/// </summary>
public class StateGOActiveRule : MonoBehaviour
{
	/*****************************************************
 	 * Private: Init & Deinit
	 *****************************************************/
	#region Init

	private StateMachine mStateMachine;

	public State mTargetState;

	private void Awake()
	{
		mStateMachine = GetComponentInParent<StateMachine>();
		// Both push and pop re-check visibility, so the object follows mTargetState whichever way
		// the stack changes. A StateMachine must exist in a parent.
		mStateMachine.EvtOnPush += StateActiveRule_EvtOnPush;
		mStateMachine.EvtOnPop += sm_EvtOnPop;
	}
	#endregion

	/*****************************************************
	 * Private: Event handlers 
	 *****************************************************/
	#region Evnet handlers


	private void StateActiveRule_EvtOnPush (State state, object userData)
	{
		gameObject.SetActive (mStateMachine.isActiveState (mTargetState));
	}

	private void sm_EvtOnPop (State oldState, State newState)
	{
		gameObject.SetActive (mStateMachine.isActiveState (mTargetState));
	}

	
	#endregion
	

}
