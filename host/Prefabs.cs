using System;
using System.Reflection;
using SELDELOR.Social;
using UnityEngine;

/// <summary>
/// Small makers for the objects the scenes and prefabs hold. Fields are set right after, as the
/// editor's serialized values would be, before the objects get their first message.
/// </summary>
public static class Make
{
    static readonly MethodInfo sAddComponent = typeof( GameObject ).GetMethod( "AddComponent", Type.EmptyTypes );

    /// <summary>
    /// A new object under parent with the given components, added in order.
    /// </summary>
    public static GameObject make( string name, Transform parent, params Type[] comps )
    {
        GameObject go = new GameObject( name );
        if( parent != null )
            go.transform.SetParent( parent, false );
        return with( go, comps );
    }

    /// <summary>
    /// Adds the components in order.
    /// </summary>
    public static GameObject with( GameObject go, params Type[] comps )
    {
        foreach( Type t in comps )
            sAddComponent.MakeGenericMethod( t ).Invoke( go, null );
        return go;
    }

    public static T add<T>( string name, Transform parent ) where T : Component
    {
        return make( name, parent, typeof( T ) ).GetComponent<T>();
    }

    public static GameObject at( GameObject go, float x, float y )
    {
        go.transform.localPosition = new Vector3( x, y, 0 );
        return go;
    }

    public static GameObject off( GameObject go )
    {
        go.SetActive( false );
        return go;
    }

    public static tk2dTextMesh text( string name, Transform parent, string value = "" )
    {
        tk2dTextMesh t = add<tk2dTextMesh>( name, parent );
        t.text = value;
        return t;
    }

    /// <summary>
    /// A text localized by key (SL_tk2dLabel).
    /// </summary>
    public static tk2dTextMesh label( string name, Transform parent, string key )
    {
        tk2dTextMesh t = text( name, parent );
        t.gameObject.AddComponent<SL_tk2dLabel>().localizedKey = key;
        return t;
    }

    public static tk2dSprite sprite( string name, Transform parent, string spriteName )
    {
        tk2dSprite s = add<tk2dSprite>( name, parent );
        s.SetSprite( spriteName );
        return s;
    }

    /// <summary>
    /// A button (tk2dUIItem + BoxCollider2D, then the handlers), with a "Label" text when key is given.
    /// </summary>
    public static GameObject button( string name, Transform parent, string key, params Type[] handlers )
    {
        GameObject go = with( make( name, parent, typeof( tk2dUIItem ), typeof( BoxCollider2D ) ), handlers );
        if( key != null )
            label( "Label", go.transform, key );
        return go;
    }

    /// <summary>
    /// A button that calls a method by name on target (tk2dUIItem's send message).
    /// </summary>
    public static GameObject send( string name, Transform parent, string key, GameObject target, string method )
    {
        GameObject go = button( name, parent, key );
        tk2dUIItem item = go.GetComponent<tk2dUIItem>();
        item.sendMessageTarget = target;
        item.SendMessageOnClickMethodName = method;
        return go;
    }

    /// <summary>
    /// A button to a state (CarneyvaleTransitionButton); with back, Escape presses it too.
    /// </summary>
    public static GameObject go( string name, Transform parent, string key, State target, StateMachine.TransitionMode mode, bool back = false )
    {
        GameObject b = button( name, parent, key, typeof( CarneyvaleTransitionButton ) );
        CarneyvaleTransitionButton t = b.GetComponent<CarneyvaleTransitionButton>();
        t.mTargetState = target;
        t.mMode = mode;
        t.mTriggerOnBackButton = back;
        return b;
    }

    /// <summary>
    /// A page of a state machine: hidden until pushed.
    /// </summary>
    public static T page<T>( string name, Transform parent ) where T : State
    {
        T p = add<T>( name, parent );
        p.gameObject.SetActive( false );
        return p;
    }

    /// <summary>
    /// A state machine with its click blocker.
    /// </summary>
    public static StateMachine machine( string name, Transform parent )
    {
        StateMachine sm = add<StateMachine>( name, parent );
        sm.mGlobalNoClick = off( make( "GlobalNoClick", sm.transform, typeof( ScreenCover ) ) );
        return sm;
    }

    /// <summary>
    /// What both kinds of scene hold: the camera, the UI manager, the sound and social managers
    /// (a second copy removes itself when one came along from an earlier scene).
    /// </summary>
    public static Camera common()
    {
        Camera cam = make( "Main Camera", null, typeof( Camera ), typeof( tk2dCamera ) ).GetComponent<Camera>();
        cam.orthographicSize = 3.6f;
        cam.transform.position = new Vector3( 0, 0, -10 );
        make( "UIManager", null, typeof( tk2dUIManager ) );

        SoundManager sound = add<SoundManager>( "SoundManager", null );
        sound.mAudioSourceMusic = sound.gameObject.AddComponent<AudioSource>();
        sound.mAudioSourceMusic.loop = true;
        sound.mSFX2DPrefab = Resources.Load<GameObject>( "SFX2D" );
        sound.mSFX3DPrefab = Resources.Load<GameObject>( "SFX3D" );
        add<SocialManager>( "SocialManager", null ).mEnableAchievement = true;
        return cam;
    }

    /// <summary>
    /// The message box page: its text over a sliced background sized to it, and two buttons.
    /// </summary>
    public static MessageBox messageBox( Transform parent )
    {
        MessageBox box = page<MessageBox>( "MessageBox", parent );
        Transform t = box.transform;
        box.mText = text( "Message", t );
        tk2dSlicedSprite back = add<tk2dSlicedSprite>( "Background", t );
        back.SetSprite( "message_box" );
        back.gameObject.AddComponent<SlicedSpriteDimensionToTextMesh>().mTargetTextMesh = box.mText;
        box.mButton = send( "YesButton", t, "btn_yes", box.gameObject, "onClick" );
        box.mButton2 = send( "NoButton", t, "btn_no", box.gameObject, "onClick2" );
        return box;
    }

    /// <summary>
    /// A tutorial browser on a page (TutorialScreen): arrows, pages built from one base page, a back
    /// button and a "tap to continue" object.
    /// </summary>
    public static TutorialScreen tutorial( GuiPage page, StateMachine sm, GameObject back, GameObject tapToContinue )
    {
        Transform t = page.transform;
        TutorialScreen tutorial = page.gameObject.AddComponent<TutorialScreen>();
        tutorial.mGlobalNoClick = sm.mGlobalNoClick;
        tutorial.mPopButton = back;
        tutorial.mTapToContinue = tapToContinue;
        arrows( t, out tutorial.mButtonLeft, out tutorial.mButtonRight );
        tutorial.mPageHolder = make( "Pages", t ).transform;
        TutorialPage p = add<TutorialPage>( "Page", tutorial.mPageHolder );
        p.mTitle = text( "Title", p.transform );
        p.mDesc = text( "Desc", p.transform );
        p.mSprite = sprite( "Panel", p.transform, "panel" );
        tutorial.mBasePageGO = p.gameObject;
        return tutorial;
    }

    /// <summary>
    /// "LeftButton" and "RightButton", each with an arrow sprite.
    /// </summary>
    public static void arrows( Transform parent, out tk2dUIItem left, out tk2dUIItem right )
    {
        left = button( "LeftButton", parent, null ).GetComponent<tk2dUIItem>();
        sprite( "Arrow", left.transform, "arrow_left" );
        right = button( "RightButton", parent, null ).GetComponent<tk2dUIItem>();
        sprite( "Arrow", right.transform, "arrow_right" );
    }
}

/// <summary>
/// The prefab templates src loads or instantiates.
/// </summary>
public static class Prefabs
{
    public static void Register()
    {
        GameObject loading = Engine.CreatePrefab( "LoadingScreen" );
        loading.AddComponent<ScreenCover>();
        LoadingScreen screen = loading.AddComponent<LoadingScreen>();
        screen.mText = Make.text( "Text", loading.transform );
        screen.mSlinkyIcon = Make.sprite( "Icon", loading.transform, "slinky_icon" );
        GameObject tap = Make.off( Make.button( "TapToContinue", loading.transform, "tap_to_continue" ) );
        screen.mTapToContinueBtn = tap.GetComponent<tk2dUIItem>();

        // SoundManager adds the SFX component to its clones.
        Engine.CreatePrefab( "SFX2D" ).AddComponent<AudioSource>();
        Engine.CreatePrefab( "SFX3D" ).AddComponent<AudioSource>();

        // The ghost has the Slinky's child layout, so PrefabHelper.CopyState can pose it.
        GameObject ghost = Engine.CreatePrefab( "SlinkyGhost" );
        ghost.AddComponent<SlinkyGhost>();
        Make.sprite( "Body", ghost.transform, "slinky" );

        GameObject missile = Engine.CreatePrefab( "Missile" );
        missile.AddComponent<Rigidbody2D>().gravityScale = 0;
        CircleCollider2D c = missile.AddComponent<CircleCollider2D>();
        c.radius = 0.3f;
        missile.AddComponent<Missile>();

        Engine.CreatePrefab( "StarEarned" ).AddComponent<tk2dSprite>().SetSprite( "star_earned" );
    }
}

/// <summary>
/// Stands for a collider over the whole screen: while its object is active, touches not on that
/// object or its children go nowhere (the host refuses them).
/// </summary>
public class ScreenCover : MonoBehaviour
{
}
