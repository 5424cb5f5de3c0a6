/*
 * Main menu page. While mSkipPop is set, a pop waits mPushPopDelay, plays its push/pop tween
 * sequence backwards, completes it at once and deactivates the object instead of running the base
 * pop. Each Escape press asks in a two-button message box whether to quit; only the first button's
 * callback quits.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using DG.Tweening;

using SmartLocalization;

public class MainMenuScreen : GuiPage
{
    bool mSkipPop = true;

    public override IEnumerator onPop()
    {
        if( mSkipPop )
        {
            yield return StartCoroutine( waitForSeconds( mPushPopDelay ) );
            mPushPopTweenSeq.PlayBackwards();
            mPushPopTweenSeq.Complete();
            this.gameObject.SetActive( false );
            yield break;
        }
        else
        {
            yield return StartCoroutine(base.onPop());
        }
    }

    void Update()
    {
        if( Input.GetKeyDown( KeyCode.Escape ) )
        {
            string desc = LanguageManager.Instance.GetTextValue("msg_exit");
            MessageBox.showButtonMessage(desc, true, true, () =>
            {
                Debug.Log("Quit");
                Application.Quit();
            });
        }
    }

}
