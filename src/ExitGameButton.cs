/*
 * On click, plays the click effect on this button and then asks whether to exit in a two-button
 * message box.
 */
using UnityEngine;

using SmartLocalization;

public class ExitGameButton : MonoBehaviour 
{

	// Use this for initialization
	void Awake ()
	{
        GetComponent<tk2dUIItem>().OnClick += () =>
        {
            CarneyvaleEffect.onClicked(this.transform, () =>
            {
                string desc = LanguageManager.Instance.GetTextValue("msg_exit");
                // Only the first button has a callback, which quits; the second just closes the
                // box.
                MessageBox.showButtonMessage(desc, true, true, () =>
                {
                    Debug.Log("Quit");
                    Application.Quit();
                });
            });
        };
	}
}
