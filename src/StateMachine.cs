using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A stack of states. Requests are queued and run one at a time, in order, on this machine's own
/// coroutine.
/// </summary>
public class StateMachine : MonoBehaviour
{
    public enum TransitionMode
    {
        Push,
        Pop,
        Replace
    }

    /// <summary>
    /// Callers switch it on to block clicks during a transition; it is switched off once the queue
    /// is empty.
    /// </summary>
    public GameObject mGlobalNoClick;

    public Action<State, object> EvtOnPush;
    public Action<State, State> EvtOnPop;

    class Request
    {
        public State mState;
        public TransitionMode mMode;
        public object mUserData;
    }

    Stack<State> mStack = new Stack<State>();
    Queue<Request> mRequests = new Queue<Request>();
    bool mEnabled = false;
    bool mRunning = false;

    /// <summary>
    /// Queues a transition. The state is ignored for Pop.
    /// </summary>
    public void requestState( State state, TransitionMode mode, object userData = null )
    {
        mRequests.Enqueue( new Request { mState = state, mMode = mode, mUserData = userData } );
        run();
    }

    public bool isActiveState( State state )
    {
        return mStack.Count > 0 && mStack.Peek() == state;
    }

    // Requests made before the machine is enabled (e.g. while its scene is built) wait for OnEnable;
    // disabling ends its coroutine, so the next OnEnable starts a new one.
    void OnEnable()
    {
        mEnabled = true;
        run();
    }

    void OnDisable()
    {
        mEnabled = mRunning = false;
    }

    void run()
    {
        if( mRunning || !mEnabled || mRequests.Count == 0 )
            return;

        mRunning = true;
        StartCoroutine( processRequests() );
    }

    IEnumerator processRequests()
    {
        // The first transition runs on the next frame, once every object of a new scene is awake.
        yield return null;

        while( mRequests.Count > 0 )
        {
            Request request = mRequests.Dequeue();

            // A page is on the stack once: pushing the top again (e.g. Escape re-asking the box it
            // closes in the same frame) changes nothing.
            if( request.mMode == TransitionMode.Push && isActiveState( request.mState ) )
                continue;

            if( request.mMode != TransitionMode.Push && mStack.Count > 0 )
            {
                State oldState = mStack.Pop();
                yield return StartCoroutine( oldState.onPop() );

                if( EvtOnPop != null )
                    EvtOnPop( oldState, mStack.Count > 0 ? mStack.Peek() : null );
            }

            if( request.mMode != TransitionMode.Pop )
            {
                mStack.Push( request.mState );

                if( EvtOnPush != null )
                    EvtOnPush( request.mState, request.mUserData );

                yield return StartCoroutine( request.mState.onPush() );
                yield return StartCoroutine( request.mState.onEnter() );
            }
        }

        if( mGlobalNoClick != null )
            mGlobalNoClick.SetActive( false );

        mRunning = false;
    }
}
