/*
 * A state that, when pushed, opens the leaderboard UI through SocialManager with a null argument
 * and then pops itself.
 */
using SELDELOR.Social;
using System.Collections;

using UnityEngine;

public class OpenLeaderboardUI : State
{
    public override IEnumerator onPush()
    {
        SocialManager.Instance.openLeaderboard( null );
        
        
        GetComponentInParent<StateMachine>().requestState( null, StateMachine.TransitionMode.Pop );
        yield return null;
    }
}
