/*
 * Button that asks the parent StateMachine to move to mTargetState with mMode, either on click or
 * on Escape. Escape only counts when mTriggerOnBackButton is set and the parent state is active.
 * Both paths first switch on the machine's mGlobalNoClick object. Escape is ignored while that
 * object is active, so repeated presses do not queue further requests.
 */
using UnityEngine;

public class CarneyvaleTransitionButton : MonoBehaviour {
    private StateMachine mStateMachine;
    private State mParentState;

    private GameObject mGlobalNoClick;

    public State mTargetState;
    public StateMachine.TransitionMode mMode = StateMachine.TransitionMode.Replace;

    public bool mTriggerOnBackButton = false;
    
    void Awake() {
        mStateMachine = GetComponentInParent<StateMachine>();
        mParentState = GetComponentInParent<State>();
        mGlobalNoClick = mStateMachine.mGlobalNoClick;
        
        tk2dUITweenItem tweenItem = gameObject.AddComponent<tk2dUITweenItem>();
        tweenItem.onDownScale = Vector3.one * 1.1f;
        tweenItem.uiItem = GetComponent<tk2dUIItem>();
        // AddComponent already ran the tween item's enable step while uiItem was unset; toggling
        // enabled runs it again with uiItem assigned.
        tweenItem.enabled = false;
        tweenItem.enabled = true;

        GetComponent<tk2dUIItem>().OnClick += () => {
            mGlobalNoClick.SetActive(true);
            mStateMachine.requestState(mTargetState, mMode);
        };
    }

    void Update() {
        // With no parent State found, the button reacts to Escape in any state.
        if (!mTriggerOnBackButton || mParentState != null && !mStateMachine.isActiveState(mParentState)) {
            return;
        }
        if (!mGlobalNoClick.activeSelf && Input.GetKeyDown(KeyCode.Escape)) {
            mGlobalNoClick.SetActive(true);
            // On Escape the transition waits for the click pulse to finish, whereas a click
            // requests it immediately.
            transform.onClicked(() => {
                mStateMachine.requestState(mTargetState, mMode);
            });
        }
    }
}
