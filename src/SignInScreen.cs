/*
 * Sign-in page. show stores a callback and pushes this page. On entering, the page starts
 * SocialManager.login, and the login result pops the page and passes success to the callback. onNo
 * pops the page and reports false.
 */
using SELDELOR.Social;
using System.Collections;
using UnityEngine;

public class SignInScreen : GuiPage
{

    System.Action<bool> mOnCompleteCallback;
    public tk2dTextMesh mDesc;

    public static SignInScreen Instance { get; private set; }
    
    /// <summary>
    /// Each construction replaces the static Instance, which other pages use to reach the sign-in
    /// screen.
    /// </summary>
    SignInScreen()
    {
        Instance = this;
    }

    public void show( System.Action<bool> callback )
    {
        mOnCompleteCallback = callback;
        GetComponentInParent<StateMachine>().requestState( this, StateMachine.TransitionMode.Push );
    }

    public override IEnumerator onEnter()
    {
        yield return StartCoroutine( base.onEnter() );

        onYes();
    }

    void onYes()
    {
        SocialManager.Instance.login( (bool success) =>
        {
            GetComponentInParent<StateMachine>().requestState( null, StateMachine.TransitionMode.Pop );

            if( mOnCompleteCallback != null )
                mOnCompleteCallback( success );
        }, false );
    }

    void onNo()
    {
        GetComponentInParent<StateMachine>().requestState( null, StateMachine.TransitionMode.Pop );

        if( mOnCompleteCallback != null )
            mOnCompleteCallback( false );
    }
}
