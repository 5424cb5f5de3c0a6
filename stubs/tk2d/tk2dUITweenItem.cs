// Stand-in for 2D Toolkit's tk2dUITweenItem: the object takes onDownScale while its uiItem is pressed.
using UnityEngine;

public class tk2dUITweenItem : MonoBehaviour
{
    public Vector3 onDownScale = new Vector3(0.9f, 0.9f, 0.9f);
    public tk2dUIItem uiItem;

    Vector3 mUpScale;
    bool mDown;

    void Awake()
    {
        mUpScale = transform.localScale;
    }

    void OnEnable()
    {
        if (uiItem == null) return;
        uiItem.OnDown += down;
        uiItem.OnUp += up;
    }

    void OnDisable()
    {
        if (uiItem == null) return;
        uiItem.OnDown -= down;
        uiItem.OnUp -= up;
        up();
    }

    void down()
    {
        mDown = true;
        // The scale jumps at once here, while 2D Toolkit's tk2dUITweenItem tweens it over
        // tweenDuration.
        transform.localScale = onDownScale;
    }

    void up()
    {
        if (!mDown) return;
        mDown = false;
        transform.localScale = mUpScale;
    }
}
