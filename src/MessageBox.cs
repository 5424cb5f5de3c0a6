/*
 * Modal message page driven through its parent StateMachine. The static show methods pack the
 * message, the buttons to show and their callbacks into a MessageInfo, then push this page with it
 * as user data. handleEvtOnPush unpacks that into the text, button visibility, layout and the
 * dismiss callbacks. Each button pops the page and then runs its own callback. A MessageBox must
 * have been constructed before any static method is called.
 */
using System;
using UnityEngine;

public class MessageBox : GuiPage
{
    public tk2dTextMesh mText;
    public GameObject mButton;
    public GameObject mButton2;

    Action mOnDismiss;
    Action mOnDismiss2;

    /// <summary>
    /// Carries one request as push user data. Only whether each button text is null is read: null
    /// keeps that button hidden.
    /// </summary>
    class MessageInfo
    {
        public string message;
        public string buttonText;
        public string buttonText2;

        public Action onDismiss;
        public Action onDismiss2;


        public MessageInfo( string message, string buttonText, Action onDismiss )
        {
            this.message = message;
            this.buttonText = buttonText;
            this.onDismiss = onDismiss;
        }

        public MessageInfo( string message, string buttonText, string buttonText2, Action onDismiss, Action onDismiss2 )
        {
            this.message = message;
            this.buttonText = buttonText;
            this.buttonText2 = buttonText2;

            this.onDismiss = onDismiss;
            this.onDismiss2 = onDismiss2;
        }
    }

    /// <summary>
    /// Records the most recently constructed MessageBox as instance, which every static method goes
    /// through.
    /// </summary>
    public MessageBox()
    {
        instance = this;
    }

    public static MessageBox instance { get; private set; }

    StateMachine mStateMachine;

    Vector3[] mDefaultButtonPosition = new Vector3[2] { new Vector3( -1.35f, -2.025f, 0f ), new Vector3( 1.35f, -2.025f, 0f ) };

    /// <summary>
    /// Looked up once. The first read also subscribes handleEvtOnPush, which happens inside the
    /// first show call, before its requestState.
    /// </summary>
    StateMachine _stateMachine
    {
        get
        {
            if( mStateMachine == null )
            {
                mStateMachine = GetComponentInParent<StateMachine>();

                mStateMachine.EvtOnPush += handleEvtOnPush;
            }

            return mStateMachine;
        }
    }

    void handleEvtOnPush( State state, object userData )
    {
        if( state != this )
            return;

        MessageInfo messageInfo = userData as MessageInfo;
        mText.text = messageInfo.message;
        bool showButton = (messageInfo.buttonText != null);
        mButton.SetActive( showButton );
        // A hidden button drops the callback left from an earlier message.
        if( showButton )
            mOnDismiss = messageInfo.onDismiss;
        else
            mOnDismiss = null;

        bool showButton2 = (messageInfo.buttonText2 != null);
        mButton2.SetActive( showButton2 );

        if( showButton2 )
            mOnDismiss2 = messageInfo.onDismiss2;
        else
            mOnDismiss2 = null;

        // Two buttons take the two default slots side by side; a lone first button is centred at
        // the same height.
        if( showButton && showButton2 )
        {
            mButton.transform.localPosition = mDefaultButtonPosition[0];
            mButton2.transform.localPosition = mDefaultButtonPosition[1];
        }
        else if( showButton && !showButton2 )
        {
            mButton.transform.localPosition = new Vector3( 0f, mDefaultButtonPosition[0].y, 0f );
        }
    }

    /// <summary>
    /// The pop is requested before the callback runs.
    /// </summary>
    public void onClick()
    {
        hideMessage();

        if( mOnDismiss != null )
            mOnDismiss();
    }

    public void onClick2()
    {
        hideMessage();

        if( mOnDismiss2 != null )
            mOnDismiss2();
    }

    public static void showMessage( string message )
    {
        instance._stateMachine.requestState( instance, StateMachine.TransitionMode.Push, new MessageInfo( message, null, null ) );
    }

    public static void showButtonMessage( string message, bool showYes, Action onDismiss = null )
    {
        // An empty string rather than null makes the button show.
        instance._stateMachine.requestState( instance, StateMachine.TransitionMode.Push, new MessageInfo( message, showYes ? string.Empty : null, onDismiss ) );
    }

    public static void showButtonMessage( string message, bool showYes, bool showNo, Action onDismiss = null, Action onDismiss2 = null )
    {
        instance._stateMachine.requestState( instance, StateMachine.TransitionMode.Push, new MessageInfo( message, showYes ? string.Empty : null, showNo ? string.Empty : null, onDismiss, onDismiss2 ) );
    }

    /// <summary>
    /// Does nothing unless this page is the active state, so a repeated click or Escape cannot pop
    /// a different page.
    /// </summary>
    public static void hideMessage()
    {
        if( !instance._stateMachine.isActiveState( instance ) )
            return;

        instance._stateMachine.requestState( null, StateMachine.TransitionMode.Pop );
    }

    /// <summary>
    /// Escape acts as the second button. With only one button shown there is no second callback, so
    /// Escape just closes the box.
    /// </summary>
    void Update()
    {
        if( Input.GetKeyDown( KeyCode.Escape ) )
        {
            onClick2();
        }
    }
}
