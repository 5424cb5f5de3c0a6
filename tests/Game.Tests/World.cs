using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// Base of every test: a clean engine world with an empty temporary persistentDataPath and the game's
/// singletons reset, then the host's own scenes driven by the host's own commands.
/// </summary>
public abstract class World : IDisposable
{
    protected readonly string mSaveDir = Path.Combine( Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString( "N" ) );
    protected readonly StringWriter mOutput = new StringWriter();

    static readonly FieldInfo sRunOnce = typeof( SocialLoginState ).GetField( "sRunOnce", BindingFlags.Static | BindingFlags.NonPublic );
    // Read before any test starts the game: the value the field is declared with.
    static readonly object sRunOnceDeclared = sRunOnce.GetValue( null );

    protected World()
    {
        resetStatics();
        Game.Setup( mSaveDir );
    }

    public void Dispose()
    {
        Engine.Reset();
        resetStatics();
        if( Directory.Exists( mSaveDir ) )
            Directory.Delete( mSaveDir, true );
    }

    /// <summary>
    /// A new run of the program over the same save folder: the world and the singletons start again.
    /// </summary>
    protected void restart()
    {
        resetStatics();
        Game.Setup( mSaveDir );
    }

    /// <summary>
    /// Runs host commands, one a line; returns what they printed.
    /// </summary>
    protected string run( params string[] commands )
    {
        var before = mOutput.ToString().Length;
        foreach( string c in commands )
            Game.Command( c, mOutput );
        return mOutput.ToString().Substring( before );
    }

    /// <summary>
    /// Starts the program and waits for its main menu.
    /// </summary>
    protected void menu()
    {
        Game.Start();
        run( "wait 6" );
    }

    protected static string en( string key ) { return SmartLocalization.LanguageManager.Instance.GetTextValue( key ); }

    protected static string text( string name ) { return find<tk2dTextMesh>( name ).text; }

    protected static GameObject find( string name )
    {
        return Engine.SceneObjects.FirstOrDefault( go => go.name == name && go.activeInHierarchy );
    }

    protected static T find<T>( string name ) where T : Component
    {
        return Engine.SceneObjects.Where( go => go.name == name ).Select( go => go.GetComponent<T>() ).FirstOrDefault( c => c != null );
    }

    /// <summary>
    /// The top state of the machine on the object named machine.
    /// </summary>
    protected static string top( string machine )
    {
        StateMachine sm = find<StateMachine>( machine );
        State s = sm.GetComponentsInChildren<State>( true ).FirstOrDefault( sm.isActiveState );
        return s == null ? null : s.name;
    }

    /// <summary>
    /// Static fields of the game assembly go back to their first values: references and events to null,
    /// the few plain values to what their declarations give.
    /// </summary>
    static void resetStatics()
    {
        foreach( Type type in typeof( StateMachine ).Assembly.GetTypes().Where( t => !t.ContainsGenericParameters ) )
            foreach( FieldInfo field in type.GetFields( BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic ) )
            {
                Type ft = field.FieldType;
                if( field.IsLiteral || field.IsInitOnly )
                    continue;
                if( ft == typeof( string ) || ft == typeof( Hashtable ) || typeof( Delegate ).IsAssignableFrom( ft ) || typeof( UnityEngine.Object ).IsAssignableFrom( ft ) || ft.Assembly == type.Assembly && ft.IsClass )
                    field.SetValue( null, null );
            }
        StaticGameData.sCurrentLevel = -1;
        PostLevelData.sNextLevel = -1;
        PostLevelData.sStarToAdd = 0;
        PostLevelData.sNewEarnedFlags = 0;
        TutorialScreen.sFirstRunTutorial = false;
        Grabber.sAllowSwitchDirection = false;
        sRunOnce.SetValue( null, sRunOnceDeclared );
    }
}
