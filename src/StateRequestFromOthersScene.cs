/*
 * Routes entry to a state chosen by name through the static TargetState, which other code can set
 * before this page is entered. On enter, the name is read and cleared, then matched against
 * mTargetStateData. The first match replaces the current state, and an empty name or no match
 * falls back to mNextState.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class StateRequestFromOthersScene : GuiPage 
{

	[Serializable]
	public class StateData
	{
		public string mName;
		public State mState;
	}

	public StateData[] mTargetStateData;
	public State mNextState;

	public static string TargetState{get;set;}

	
	public override IEnumerator onEnter ()
	{
		string targetStateName = TargetState;
		TargetState = string.Empty;

		if (!String.IsNullOrEmpty(targetStateName))
		{
			foreach (StateData data in mTargetStateData)
			{
				if (data.mName == targetStateName)
				{
					GetComponentInParent<StateMachine>().requestState(data.mState,
					                                                  StateMachine.TransitionMode.Replace,
					                                                  null);
					yield break;
				}
			}
		}

		GetComponentInParent<StateMachine>().requestState(mNextState,
		                                                  StateMachine.TransitionMode.Replace,
		                                                  null);

	}
}
