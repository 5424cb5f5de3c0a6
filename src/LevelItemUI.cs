/*
 * A level button that shows as locked or unlocked and reports clicks through EvtOnSelected. Every
 * lock change calls refresh, which toggles the "Locked" and "Unlocked" children and turns the
 * Collider2D off while the item is locked.
 */
using System;
using UnityEngine;

public class LevelItemUI : MonoBehaviour
{
    public bool mIsLocked = true;
    public int mLevel = 0;

    public Action<LevelItemUI> EvtOnSelected;

    void Awake()
    {
        GetComponent<tk2dUIItem>().OnClick += select;
        refresh();
    }

    public void setLockStatus( bool isLocked )
    {
        mIsLocked = isLocked;
        refresh();
    }

    public void unlock()
    {
        mIsLocked = false;
        refresh();
    }

    void refresh()
    {
        transform.Find( "Locked" ).gameObject.SetActive( mIsLocked );
        transform.Find( "Unlocked" ).gameObject.SetActive( !mIsLocked );
        GetComponent<Collider2D>().enabled = !mIsLocked;
    }

    void select()
    {
        if( EvtOnSelected != null )
            EvtOnSelected( this );
    }
}
