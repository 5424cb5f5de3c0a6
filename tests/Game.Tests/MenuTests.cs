/*
 * Drives the menu's StateMachine with clicks, Escape and waits, checking which page is on top of
 * MenuUI after each step. A bare machine built with Make shows that push, replace and pop requests
 * are queued, wait for the next frames and then run in order. The message box's layouts with two,
 * one or no buttons, the exit prompt, going to level1 with and without a loading screen, and a
 * page request left by another scene are covered too.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Mode = StateMachine.TransitionMode;

public class MenuTests : World
{
    [Fact]
    public void ButtonsAndEscapeMoveBetweenPages()
    {
        menu();
        StateMachine sm = find<StateMachine>( "MenuUI" );
        run( "click SettingsButton", "wait 1" );
        Assert.Equal( "Settings", top( "MenuUI" ) );
        // Once the move is over, the blocker that stops clicks during transitions is off again.
        Assert.False( sm.mGlobalNoClick.activeSelf );
        // The main menu's spotlights are gone while Settings is shown and come back with MainMenu.
        Assert.Null( find( "Spotlights" ) );
        run( "key Escape", "wait 1" );
        Assert.Equal( "MainMenu", top( "MenuUI" ) );
        Assert.NotNull( find( "Spotlights" ) );
    }

    [Fact]
    public void EscapeActsOnlyForTheTopPage()
    {
        menu();
        run( "click PlayButton", "wait 1", "click RankButton", "wait 1" );
        Assert.Equal( "Rank", top( "MenuUI" ) );
        run( "key Escape", "wait 1" );
        Assert.Equal( "Adventure", top( "MenuUI" ) );
        run( "key Escape", "wait 1" );
        Assert.Equal( "MainMenu", top( "MenuUI" ) );
        // The credits page answers Escape each time it is shown.
        run( "click CreditsButton", "wait 1", "key Escape", "wait 1" );
        Assert.Equal( "MainMenu", top( "MenuUI" ) );
        run( "click CreditsButton", "wait 1", "key Escape", "wait 1" );
        Assert.Equal( "MainMenu", top( "MenuUI" ) );
    }

    [Fact]
    public void MachineRunsRequestsInOrder()
    {
        StateMachine sm = Make.machine( "SM", null );
        State a = Make.page<State>( "A", sm.transform ), b = Make.page<State>( "B", sm.transform ), c = Make.page<State>( "C", sm.transform );
        var log = new List<string>();
        sm.EvtOnPush += ( s, data ) => log.Add( "push " + s.name + data );
        sm.EvtOnPop += ( o, n ) => log.Add( "pop " + o.name + ">" + (n == null ? "-" : n.name) );
        // Switched on by hand so the last assert shows the machine turns it off after draining its
        // queue.
        sm.mGlobalNoClick.SetActive( true );
        sm.requestState( a, Mode.Push, 1 );
        sm.requestState( b, Mode.Push, 2 );
        sm.requestState( c, Mode.Replace, 3 );
        sm.requestState( null, Mode.Pop );
        // Nothing runs on the calls themselves; the four requests wait for frames.
        Assert.Empty( log );
        run( "wait 1" );
        // Replace shows up as a pop of B back to A followed by the push of C, and the final Pop
        // goes from C back to A.
        Assert.Equal( new[] { "push A1", "push B2", "pop B>A", "push C3", "pop C>A" }, log );
        Assert.True( sm.isActiveState( a ) && a.gameObject.activeSelf );
        Assert.False( b.gameObject.activeSelf || c.gameObject.activeSelf );
        // The blocker is cleared once the queue is empty, even though it was set before any
        // request.
        Assert.False( sm.mGlobalNoClick.activeSelf );
    }

    [Fact]
    public void ExitAsksAndOnlyTheFirstButtonQuits()
    {
        menu();
        run( "click ExitButton", "wait 1" );
        // The click is refused because the box covers the menu, and the page stays put.
        Assert.Contains( "refused", run( "click SettingsButton", "wait 1" ) );   // the box covers the menu
        Assert.Equal( "MessageBox", top( "MenuUI" ) );
        Assert.Equal( en( "msg_exit" ), text( "Message" ) );
        // With two buttons, Yes and No sit either side of centre at 1.35 units.
        Assert.Equal( new Vector3( -1.35f, -2.025f, 0 ), find( "YesButton" ).transform.localPosition );
        Assert.Equal( new Vector3( 1.35f, -2.025f, 0 ), find( "NoButton" ).transform.localPosition );
        run( "click NoButton", "wait 1" );
        Assert.Equal( "MainMenu", top( "MenuUI" ) );
        Assert.False( Engine.QuitRequested );
        run( "key Escape", "wait 1" );
        Assert.Equal( "MessageBox", top( "MenuUI" ) );
        run( "key Escape", "wait 1" );   // closes the box, though the menu under it answers Escape too
        Assert.Equal( "MainMenu", top( "MenuUI" ) );
        run( "key Escape", "wait 1" );
        // The third Escape reopened the box, so this Yes is the first button and quits.
        run( "click YesButton" );
        Assert.True( Engine.QuitRequested );
    }

    [Fact]
    public void MessageWithOneOrNoButton()
    {
        menu();
        bool dismissed = false;
        MessageBox.showButtonMessage( "one", true, () => dismissed = true );
        run( "wait 1" );
        // A lone Yes button moves to the centre and No is removed.
        Assert.Equal( new Vector3( 0, -2.025f, 0 ), find( "YesButton" ).transform.localPosition );
        Assert.Null( find( "NoButton" ) );
        run( "click YesButton", "wait 1" );
        Assert.True( dismissed );
        Assert.Equal( "MainMenu", top( "MenuUI" ) );
        // Hiding while the box is not on top leaves the page under it alone.
        MessageBox.hideMessage();
        run( "wait 1" );
        Assert.Equal( "MainMenu", top( "MenuUI" ) );
        run( "click SettingsButton", "wait 1" );
        // A No callback answered by Yes is not left for a later message without that button.
        bool no = false;
        // The No callback is given but Yes answers, so it must not fire later.
        MessageBox.showButtonMessage( "two", true, true, null, () => no = true );
        run( "wait 1", "click YesButton", "wait 1" );
        MessageBox.showButtonMessage( "yes only", true, false );
        run( "wait 1" );
        Assert.Null( find( "NoButton" ) );
        run( "key Escape", "wait 1" );
        MessageBox.showMessage( "none" );
        run( "wait 1" );
        Assert.Equal( "none", text( "Message" ) );
        // A plain message has neither button.
        Assert.Null( find( "YesButton" ) ?? find( "NoButton" ) );
        run( "key Escape", "wait 1" );
        Assert.Equal( "Settings", top( "MenuUI" ) );
        // The stale No callback never ran, though later boxes were shown and closed.
        Assert.False( no );
    }

    [Fact]
    public void DebugPassesOnToALevelBehindTapToContinue()
    {
        menu();
        run( "click DebugButton", "wait 3" );
        Assert.Equal( "main_menu", SceneManager.GetActiveScene().name );
        // The debug button leads to the GotoLevel1 page in the menu scene, which waits for a tap
        // before loading.
        Assert.Equal( "GotoLevel1", top( "MenuUI" ) );
        run( "click TapToContinue", "wait 1" );
        Assert.Equal( "level1", SceneManager.GetActiveScene().name );
        run( "wait 1" );
        // The loading screen's clone is gone once the level is running.
        Assert.Null( find<LoadingScreen>( "LoadingScreen(Clone)" ) );
    }

    [Fact]
    public void GotoSceneCanLoadStraightAway()
    {
        menu();
        // With the loading screen off, the scene changes straight away and no LoadingScreen object
        // is ever made.
        find<GotoScene>( "GotoLevel1" ).mUseLoadingScreen = false;
        run( "click DebugButton", "wait 2" );
        Assert.Equal( "level1", SceneManager.GetActiveScene().name );
        Assert.DoesNotContain( Engine.SceneObjects, go => go.GetComponent<LoadingScreen>() != null );
    }

    [Fact]
    public void AnotherScenesRequestForAnUnknownPageEndsOnTheMainMenu()
    {
        // Set before the menu loads, as a level would set it when returning to the map.
        StateRequestFromOthersScene.TargetState = "Nowhere";
        menu();
        Assert.Equal( "MainMenu", top( "MenuUI" ) );
        // The request is cleared after it is read, even when no page matches it.
        Assert.Equal( "", StateRequestFromOthersScene.TargetState );
    }
}
