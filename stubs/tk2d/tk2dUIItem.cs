// Stand-in for 2D Toolkit's tk2dUIItem: a button. There is no hit testing; the host presses and
// clicks items through SimulatePress, SimulateRelease and SimulateClick.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    public GameObject sendMessageTarget;
    public string SendMessageOnClickMethodName = string.Empty;

    public event Action OnDown;
    public event Action OnUp;
    public event Action OnClick;
    // Raised after OnClick; toggle buttons listen here, so OnClick handlers see the state before the toggle.
    public event Action<tk2dUIItem> OnClickUIItem;

    bool mPressed;

    public tk2dUITouch Touch { get; private set; }

    /// <summary>
    /// True when a click can land: the object is active, this item enabled, and its Collider2D, if any, enabled.
    /// </summary>
    bool canTakeClick()
    {
        Collider2D itemCollider = GetComponent<Collider2D>();
        return gameObject.activeInHierarchy && enabled && (itemCollider == null || itemCollider.enabled);
    }

    public bool SimulateClick()
    {
        if (!SimulatePress(Vector2.zero)) return false;
        SimulateRelease();
        return true;
    }

    public bool SimulatePress(Vector2 screenPosition)
    {
        if (!canTakeClick()) return false;
        mPressed = true;
        Touch = new tk2dUITouch(TouchPhase.Began, 0, screenPosition, Vector2.zero, 0);
        if (OnDown != null) OnDown();
        return true;
    }

    public void SimulateRelease()
    {
        if (!mPressed) return;
        mPressed = false;
        Touch = new tk2dUITouch(TouchPhase.Ended, 0, Touch.position, Vector2.zero, 0);
        if (OnUp != null) OnUp();
        if (OnClick != null) OnClick();
        if (OnClickUIItem != null) OnClickUIItem(this);
        if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnClickMethodName)) {
            sendMessageTarget.SendMessage(SendMessageOnClickMethodName);
        }
    }
}
