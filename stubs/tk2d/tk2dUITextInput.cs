// Stand-in for 2D Toolkit's tk2dUITextInput: only the placeholder shown while the input is empty.
using UnityEngine;

public class tk2dUITextInput : MonoBehaviour
{
    public string emptyDisplayText = string.Empty;
    public tk2dTextMesh emptyDisplayLabel;
}
