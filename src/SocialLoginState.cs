/*
 * Runs a social login once the page finishes being pushed, then replaces the current state with
 * mNextState. The first run in the process waits for the login callback for up to
 * mTimedOutDuration real seconds. If that login fails or times out, it shows the sign-in screen
 * until it reports back. Later runs start the login without waiting for it.
 */
using UnityEngine;
using System.Collections;
using SELDELOR.Social;


public class SocialLoginState : MonoBehaviour
{
	//nextState
	public State mNextState;
	private float mTimedOutDuration = 10.0f;
	private static bool sRunOnce = false;

	private void Awake()
	{
		this.GetComponent<GuiPage>().EvtOnFinishPush += ()=> StartCoroutine(socialLoginImp());
	}

	private IEnumerator socialLoginImp()
	{
		StateMachine sm = GetComponentInParent<StateMachine>();
		if (sRunOnce)
		{
			SocialManager.Instance.login(null, true);
			sm.requestState(mNextState,
			                StateMachine.TransitionMode.Replace,
			                null);

			yield break;
		}

		sRunOnce = true;

		bool success = false;
		bool completed = false;
		float timeStart = Time.realtimeSinceStartup;
		SocialManager.Instance.login((bool result) =>
		                                 {
			success = result;
			completed = true;
		}, true);

		bool timedOut = false;
		while (!completed && !timedOut)
		{
			if (Time.realtimeSinceStartup - timeStart > mTimedOutDuration)
			{
				timedOut = true;
			}
			yield return null;
		}

		if (!success)
		{
			// The completion flag is reused for the sign-in screen. A timeout leaves success
			// false, so a timeout also leads here.
			completed = false;
			SignInScreen.Instance.show((bool result) =>
			                           {
				completed = true;
			});

			while (!completed)
			{
				yield return null;
			}
		}

		sm.requestState(mNextState,
		                StateMachine.TransitionMode.Replace,
		                null);

		yield return null;
	}
}
