using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms.GameCenter;
using SELDELOR.Social.Achievement;

/// <summary>
/// What Unity and the project settings would do: a clean world with the layers, scenes and prefabs,
/// then one typed command at a time (wait, click, key, tap, hold, release, tilt, background,
/// foreground, show, quit).
/// </summary>
public static class Game
{
    static tk2dUIItem sHeld;
    static List<Touch> sTouches = new List<Touch>();

    public static void Setup( string persistentPath )
    {
        Engine.Reset();
        Engine.SetLayerNames( "Default", "Player", "Grapple" );
        Directory.CreateDirectory( persistentPath );
        Engine.SetPersistentDataPath( persistentPath );
        Engine.RegisterScene( "main_menu", MenuScene.Build );
        for( int i = 1; i <= 15; ++i )
        {
            int level = i;
            Engine.RegisterScene( "level" + level, () => LevelScene.Build( level ) );
        }
        Prefabs.Register();
        // Game Center lists the achievements its developer set up on the service: the game's own.
        GameCenterPlatform.SetAchievementDescriptions( AchievementSettings.Instance.mAchievementDataList.Select( d => d.miOSId ).ToArray() );
        sHeld = null;
        sTouches.Clear();
    }

    /// <summary>
    /// Loads the main menu; its builder requests the first state.
    /// </summary>
    public static void Start()
    {
        SceneManager.LoadScene( "main_menu" );
        Engine.Step();
    }

    /// <summary>
    /// Runs one command line. False once the program should end (quit or Application.Quit).
    /// </summary>
    public static bool Command( string line, TextWriter output )
    {
        string[] a = line.Split( new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries );
        if( a.Length == 0 )
            return true;
        Func<int, float> f = i => float.Parse( a[i], CultureInfo.InvariantCulture );
        try
        {
            switch( a[0] )
            {
                case "wait": Engine.Run( f( 1 ) ); break;
                case "click": click( string.Join( " ", a.Skip( 1 ) ), output ); break;
                case "key": Engine.PressKey( (KeyCode)Enum.Parse( typeof( KeyCode ), a[1], true ) ); Engine.Step(); break;
                case "tap":
                    if( press( f( 1 ), f( 2 ), output ) )
                        release();
                    break;
                case "hold": press( f( 1 ), f( 2 ), output ); break;
                case "release":
                    if( sHeld == null ) output.WriteLine( "release: nothing is held" );
                    else release();
                    break;
                case "tilt": Engine.SetAcceleration( new Vector3( f( 1 ), f( 2 ), f( 3 ) ) ); break;
                case "background": Engine.SendApplicationPause( true ); break;
                case "foreground": Engine.SendApplicationPause( false ); break;
                case "show": show( output ); break;
                case "quit": return false;
                default: output.WriteLine( "unknown command: " + a[0] + " (wait S, click NAME, key KEY, tap X Y, hold X Y, release, tilt X Y Z, background, foreground, show, quit)" ); break;
            }
        }
        catch( Exception e )
        {
            // As Unity's input handling would, an exception from a handler is logged and play goes on.
            output.WriteLine( e is FormatException || e is IndexOutOfRangeException || e is ArgumentException ? "bad arguments: " + line : "Exception: " + e );
        }
        return !Engine.QuitRequested;
    }

    static IEnumerable<GameObject> active { get { return Engine.SceneObjects.Where( go => go.activeInHierarchy ); } }

    static IEnumerable<StateMachine> machines { get { return active.Select( go => go.GetComponent<StateMachine>() ).Where( sm => sm != null ); } }

    static State top( StateMachine sm )
    {
        return sm.GetComponentsInChildren<State>( true ).FirstOrDefault( sm.isActiveState );
    }

    /// <summary>
    /// An active cover (a machine's click blocker during a transition, the stage map's input block, the
    /// loading screen) takes every touch that is not on a cover.
    /// </summary>
    static bool covered( tk2dUIItem item ) { return item.GetComponentInParent<ScreenCover>() == null && active.Any( go => go.GetComponent<ScreenCover>() != null ); }

    static bool canTake( tk2dUIItem item )
    {
        Collider2D c = item.GetComponent<Collider2D>();
        return item.enabled && (c == null || c.enabled);
    }

    /// <summary>
    /// An item on the top page of its machine, or on no page: the top page covers the pages beneath it.
    /// </summary>
    static bool onTop( tk2dUIItem item )
    {
        State s = item.GetComponentInParent<State>();
        StateMachine sm = s == null ? null : s.GetComponentInParent<StateMachine>();
        return sm == null || sm.isActiveState( s );
    }

    static void click( string name, TextWriter output )
    {
        List<tk2dUIItem> items = active.Where( go => go.name == name ).Select( go => go.GetComponent<tk2dUIItem>() ).Where( i => i != null && canTake( i ) ).ToList();
        tk2dUIItem item = items.LastOrDefault( onTop );
        if( items.Count == 0 )
            output.WriteLine( "click " + name + ": refused, no active button of that name can take a click" );
        else if( item == null )
            output.WriteLine( "click " + name + ": refused, the button is on a page beneath the top page" );
        else if( covered( item ) )
            output.WriteLine( "click " + name + ": refused, a cover over the screen takes the touch" );
        else
        {
            item.SimulateClick();
            Engine.Step();
        }
    }

    /// <summary>
    /// Presses the level's BackgroundUI at a world point (a first finger), or adds a further finger while
    /// one is held. Refused while a page covers the level.
    /// </summary>
    static bool press( float x, float y, TextWriter output )
    {
        Vector2 screen = Camera.main == null ? Vector2.zero : (Vector2)Camera.main.WorldToScreenPoint( new Vector3( x, y, 0 ) );
        if( sHeld == null )
        {
            GameObject go = active.FirstOrDefault( g => g.name == "BackgroundUI" );
            tk2dUIItem item = go == null ? null : go.GetComponent<tk2dUIItem>();
            if( item == null || covered( item ) || machines.Any( sm => { State s = top( sm ); return s != null && s.gameObject.activeInHierarchy; } ) || !item.SimulatePress( screen ) )
            {
                output.WriteLine( "refused: no level background can take a touch now" );
                return false;
            }
            sHeld = item;
        }
        // A new finger shows as Began for one frame, then stays Stationary.
        sTouches.Add( new Touch { fingerId = sTouches.Count, position = screen, phase = TouchPhase.Began } );
        Engine.SetTouches( sTouches.ToArray() );
        Engine.Step();
        setPhase( TouchPhase.Stationary );
        Engine.SetTouches( sTouches.ToArray() );
        return true;
    }

    static void release()
    {
        sHeld.SimulateRelease();
        sHeld = null;
        setPhase( TouchPhase.Ended );
        Engine.SetTouches( sTouches.ToArray() );
        Engine.Step();
        sTouches.Clear();
        Engine.SetTouches();
    }

    static void setPhase( TouchPhase phase )
    {
        for( int i = 0; i < sTouches.Count; ++i )
            sTouches[i] = new Touch { fingerId = sTouches[i].fingerId, position = sTouches[i].position, phase = phase };
    }

    /// <summary>
    /// The scene, each machine's top state, then every active text and sprite; repeated lines are counted.
    /// </summary>
    static void show( TextWriter output )
    {
        var lines = new List<string> { "scene " + SceneManager.GetActiveScene().name };
        foreach( StateMachine sm in machines )
        {
            State s = top( sm );
            lines.Add( "state " + sm.name + ": " + (s == null ? "-" : s.name) );
        }
        foreach( GameObject go in active )
        {
            string name = (go.transform.parent == null ? "" : go.transform.parent.name + "/") + go.name;
            tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
            if( text != null )
                lines.Add( "text " + name + ": " + text.text.Replace( "\n", " | " ) );
            tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
            if( sprite != null )
                lines.Add( "sprite " + name + ": " + sprite.CurrentSprite.name );
        }
        foreach( var g in lines.GroupBy( l => l ) )
            output.WriteLine( g.Count() > 1 ? g.Key + " (x" + g.Count() + ")" : g.Key );
    }
}
