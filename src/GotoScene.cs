/*
 * On entering, loads the scene named mLevel. It goes through LoadingScreen, passing
 * mManualAdvance, when mUseLoadingScreen is set, and otherwise calls SceneManager directly.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GotoScene : GuiPage
{
    public string mLevel = string.Empty;
    public bool mUseLoadingScreen = false;
    public bool mManualAdvance = false;

    public override IEnumerator onEnter()
    {
        if( mUseLoadingScreen )
        {
            LoadingScreen.loadLevel( mLevel, mManualAdvance, null );
        }
        else
        {
            SceneManager.LoadScene( mLevel );
        }

        yield break;
    }
}
