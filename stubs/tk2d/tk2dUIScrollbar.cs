// Stand-in for 2D Toolkit's tk2dUIScrollbar: a value from 0 to 1; every set raises OnScroll.
using System;
using UnityEngine;

public class tk2dUIScrollbar : MonoBehaviour
{
    [SerializeField] float mValue;

    public event Action<tk2dUIScrollbar> OnScroll;

    public float Value {
        get { return mValue; }
        set {
            mValue = Mathf.Clamp01(value);
            if (OnScroll != null) OnScroll(this);
        }
    }
}
