/*
 * A GUI page that, on entering, replaces itself in the parent StateMachine with mNextState.
 */
using System;
using System.Collections;
using UnityEngine;

public class DebugState : GuiPage
{
    public State mNextState;

    public override IEnumerator onEnter()
    {
        GetComponentInParent<StateMachine>().requestState( mNextState, StateMachine.TransitionMode.Replace );

        yield return null;
    }
}
