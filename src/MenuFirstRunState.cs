/*
 * On entering, starts the main menu music and then replaces itself in the parent StateMachine with
 * mTargetState.
 */
using System;
using System.Collections;
using UnityEngine;

public class MenuFirstRunState : GuiPage
{
    public State mTargetState;

    public override IEnumerator  onEnter()
    {
        SoundManager.Instance.playMusic( "menu", "Main_Menu" );

        GetComponentInParent<StateMachine>().requestState( mTargetState, StateMachine.TransitionMode.Replace );
 
        yield return null;
    }
}
