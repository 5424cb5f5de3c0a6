/*
 * Opens mUrl with Application.OpenURL whenever the attached tk2dUIItem is clicked.
 */
using UnityEngine;

public class OpenUrl : MonoBehaviour
{
    public string mUrl = "http://windowsphone.com/help";

    void Awake()
    {
        GetComponent<tk2dUIItem>().OnClick += () =>
        {
            Application.OpenURL( mUrl );
        };
    }
}
