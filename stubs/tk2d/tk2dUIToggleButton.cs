// Stand-in for 2D Toolkit's tk2dUIToggleButton and tk2dUIToggleButtonGroup: clicking the tk2dUIItem on
// the toggle's object flips it, or, in a group, selects it there.
using System;
using UnityEngine;

/// <summary>
/// A click arrives through the item's OnClickUIItem and flips IsOn, or has the group select this
/// toggle. Setting IsOn only stores the flag here, unlike 2D Toolkit, which also swaps state
/// objects and raises OnToggle.
/// </summary>
public class tk2dUIToggleButton : MonoBehaviour
{
    [SerializeField] bool mIsOn;
    tk2dUIItem mUIItem;

    internal tk2dUIToggleButtonGroup mGroup;

    public bool IsOn { get { return mIsOn; } set { mIsOn = value; } }

    void OnEnable()
    {
        if (mUIItem == null) mUIItem = GetComponent<tk2dUIItem>();
        if (mUIItem != null) mUIItem.OnClickUIItem += onClick;
    }

    void OnDisable()
    {
        if (mUIItem != null) mUIItem.OnClickUIItem -= onClick;
    }

    void onClick(tk2dUIItem item)
    {
        if (mGroup != null) mGroup.select(this);
        else IsOn = !IsOn;
    }
}

public class tk2dUIToggleButtonGroup : MonoBehaviour
{
    [SerializeField] tk2dUIToggleButton[] mToggleButtons = new tk2dUIToggleButton[0];
    [SerializeField] int mSelectedIndex = -1;

    public event Action<tk2dUIToggleButtonGroup> OnChange;

    /// <summary>
    /// Turns the chosen toggle on and the others off; OnChange is raised when the index changes.
    /// </summary>
    public int SelectedIndex {
        get { return mSelectedIndex; }
        set {
            bool changed = value != mSelectedIndex;
            mSelectedIndex = value;
            for (int i = 0; i < mToggleButtons.Length; ++i) mToggleButtons[i].IsOn = i == value;
            if (changed && OnChange != null) OnChange(this);
        }
    }

    public tk2dUIToggleButton SelectedToggleButton {
        get { return mSelectedIndex >= 0 && mSelectedIndex < mToggleButtons.Length ? mToggleButtons[mSelectedIndex] : null; }
    }

    void Awake()
    {
        link();
    }

    public void AddNewToggleButtons(tk2dUIToggleButton[] toggleButtons)
    {
        foreach (tk2dUIToggleButton toggle in mToggleButtons) toggle.mGroup = null;
        mToggleButtons = toggleButtons;
        link();
    }

    void link()
    {
        for (int i = 0; i < mToggleButtons.Length; ++i) {
            mToggleButtons[i].mGroup = this;
            mToggleButtons[i].IsOn = i == mSelectedIndex;
        }
    }

    internal void select(tk2dUIToggleButton toggle)
    {
        SelectedIndex = Array.IndexOf(mToggleButtons, toggle);
    }
}
