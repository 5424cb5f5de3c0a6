/*
 * When pushed, stores mStateRequest in the static StateRequestFromOthersScene.TargetState before
 * loading mLevel, so the request outlives the scene change.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GotoSceneWithStateRequest : GuiPage
{
    public string mLevel = "howtoplay";
    public string mStateRequest = string.Empty;

    public override IEnumerator onPush()
    {
        StateRequestFromOthersScene.TargetState = mStateRequest;
        SceneManager.LoadScene( mLevel );

        yield break;
    }
}
