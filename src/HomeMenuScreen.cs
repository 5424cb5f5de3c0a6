using UnityEngine;

public class HomeMenuScreen : GuiPage 
{
    public StateMachine mStateMachine;
    public State mTargetState;
    public StateMachine.TransitionMode mMode = StateMachine.TransitionMode.Replace;

    /// <summary>
    /// The flag is set once and never cleared, so Escape triggers at most one transition for each
    /// instance.
    /// </summary>
    protected bool m_isPressed = false;

    void Update()
    {
        if( Input.GetKeyDown( KeyCode.Escape ) && !m_isPressed )
        {
            m_isPressed = true;
            mStateMachine.requestState( mTargetState, mMode );
        }
    }
}
