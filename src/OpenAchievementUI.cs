/*
 * A state that, when pushed, opens the achievements UI through SocialManager and then pops itself
 * straight away.
 */
using SELDELOR.Social;
using System.Collections;
using UnityEngine;

public class OpenAchievementUI : State
{
    public override IEnumerator onPush()
    {
        SocialManager.Instance.openAchievements();
        
        GetComponentInParent<StateMachine>().requestState( null, StateMachine.TransitionMode.Pop );
        yield return null;
    }
}
