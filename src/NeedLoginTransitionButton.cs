/*
 * Button that moves its parent StateMachine to mTargetState with mMode, signing the player in
 * first when needed. Awake adds a tk2dUITweenItem that scales the button to 1.1 while pressed. The
 * click handler is added in Start. It blocks input with the machine's mGlobalNoClick, then
 * requests the state at once if the player is logged in, or otherwise after a successful
 * SignInScreen sign-in.
 */
using SELDELOR.Social;
using UnityEngine;

[RequireComponent( typeof( tk2dUIItem ) )]
public class NeedLoginTransitionButton : MonoBehaviour
{
	public State mTargetState;
	public StateMachine.TransitionMode mMode = StateMachine.TransitionMode.Replace;

	// Use this for initialization
	void Awake()
	{
        tk2dUITweenItem tweenItem = gameObject.AddComponent<tk2dUITweenItem>();
        tweenItem.onDownScale = Vector3.one * 1.1f;
        tweenItem.uiItem = this.GetComponent<tk2dUIItem>();

        // Toggling enabled reruns the tween item's enable handling now that uiItem has been
        // assigned.
        tweenItem.enabled = false;
        tweenItem.enabled = true;
	}

    void Start()
    {
        GetComponent<tk2dUIItem>().OnClick += () =>
        {
            StateMachine sm = GetComponentInParent<StateMachine>();
    
            sm.mGlobalNoClick.SetActive( true );

            if( SocialManager.Instance.IsLoggedIn )
                sm.requestState( mTargetState, mMode );
            else
            {
                // A successful sign-in moves on to the target; a failed one stays here.
                SignInScreen.Instance.show( (bool success) =>
                {
                    if( success )
                        sm.requestState( mTargetState, mMode );
                } );
            }                
        };
    }
}
