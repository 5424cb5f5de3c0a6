using UnityEngine;

public class HomeMenuScreen : GuiPage 
{
    public StateMachine mStateMachine;
    public State mTargetState;
    public StateMachine.TransitionMode mMode = StateMachine.TransitionMode.Replace;

    /// <summary>
    /// Set by the first Escape and cleared each time the page is shown, so Escape triggers at most
    /// one transition each time.
    /// </summary>
    protected bool m_isPressed = false;

    void OnEnable()
    {
        m_isPressed = false;
    }

    void Update()
    {
        if( Input.GetKeyDown( KeyCode.Escape ) && !m_isPressed )
        {
            m_isPressed = true;
            mStateMachine.requestState( mTargetState, mMode );
        }
    }
}
