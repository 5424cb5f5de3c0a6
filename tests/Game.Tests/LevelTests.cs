using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using SELDELOR.Social;
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// A level scene entered as the stage map enters it (the chosen stage in StaticGameData), its
/// first-run tutorial already seen. The host's layout: cannon at (0, 0), goal at (10, 0), pit at
/// y = -10, wall at x = -4, grab point at (5, 3), missile launcher above the cannon.
/// </summary>
public abstract class LevelWorld : World
{
    /// <summary>
    /// Loads level n. setup runs once the scene is built and before its objects' Start, as the
    /// editor's values would; then the opening pan is waited out (pan seconds).
    /// </summary>
    protected void play( int n, Action setup = null, float pan = 6 )
    {
        StaticGameData.sCurrentLevel = n - 1;
        ProgressTracker.Instance.StoryInfo[n - 1].FirstRun = false;
        SceneManager.LoadScene( "level" + n );
        Engine.Step();
        if( setup != null )
            setup();
        run( "wait " + pan );
    }

    /// <summary>
    /// Runs frames for the given seconds; returns the names of the cues heard meanwhile.
    /// </summary>
    protected static HashSet<string> listen( float seconds )
    {
        var heard = new HashSet<string>();
        for( int i = 0; i < Mathf.CeilToInt( seconds / 0.02f - 1e-3f ); ++i )
        {
            Engine.Step();
            heard.UnionWith( SoundManager.Instance.mActiveSFX.Select( s => s.name.Substring( "SFX-".Length ) ) );
        }
        return heard;
    }

    protected static Slinky slinky { get { return Slinky.instance; } }

    protected static Vector2 camera { get { return Camera.main.transform.position; } }

    protected static void near( Vector2 expected, Vector2 actual, float within = 0.05f )
    {
        Assert.True( Vector2.Distance( expected, actual ) < within, "expected " + expected + ", was " + actual );
    }
}

/// <summary>
/// Playing a level: firing, grappling, tilting, falling, pickups, winning, pausing.
/// </summary>
public class LevelTests : LevelWorld
{
    [Fact]
    public void TheCameraPansToTheCannonAndATapFiresTheSlinkyAndStartsTheClock()
    {
        play( 1, pan: 0.1f );
        near( new Vector2( 10, 0 ), camera );
        Assert.Equal( "/ 1:00", text( "TimerMax" ) );   // the map's time target
        Assert.Equal( "arena1", SoundManager.Instance.mAudioSourceMusic.clip.name );

        run( "wait 6" );
        near( new Vector2( 0, -2 ), camera );   // the cannon's x at the map's lowest y, the cannon in view
        Assert.False( slinky.gameObject.activeSelf );

        run( "tap 3 8" );
        Assert.True( slinky.gameObject.activeSelf );
        Assert.True( Vector2.Dot( slinky.rigidBody.velocity.normalized, new Vector2( 3, 8 ).normalized ) > 0.998f );
        run( "wait 1.5" );
        Assert.Equal( "0:01", text( "TimerValue" ) );
        Assert.True( camera.y > -4 );   // following the Slinky up
    }

    [Fact]
    public void NearTheLimitTheClockTicksThenRingsThenThePerfectTimeMarkIsLost()
    {
        play( 1, () => find<GameStats>( "GameStats" ).mTimeLimit = 22 );   // ticking from 2 s, ringing from 12 s
        Assert.Equal( "/ 0:22", text( "TimerMax" ) );
        run( "tap 10 5", "wait 0.2", "hold 0 0" );   // kept aloft on the grab point

        Assert.DoesNotContain( "timer_tick", listen( 1.5f ) );
        HashSet<string> ticking = listen( 3 );
        Assert.Contains( "timer_tick", ticking );
        Assert.DoesNotContain( "timer_ring", ticking );

        run( "wait 8" );
        HashSet<string> ringing = listen( 2 );
        Assert.Contains( "timer_ring", ringing );
        Assert.DoesNotContain( "timer_tick", ringing );
        Assert.True( GameStats.Instance.IsPerfectTime );

        run( "wait 7" );
        Assert.Contains( "crowd_aww", listen( 2 ) );
        Assert.False( GameStats.Instance.IsPerfectTime );
        Assert.Null( find( "TimerPerfect" ) );
        Assert.Empty( listen( 2 ).Intersect( new[] { "timer_tick", "timer_ring", "crowd_aww" } ) );
        Assert.Equal( "0:25", text( "TimerValue" ) );
    }

    /// <summary>
    /// The Slinky's place seen from the grab point.
    /// </summary>
    static Vector2 fromGrabber { get { return slinky.rigidBody.position - (Vector2)find( "Grabber" ).transform.position; } }

    /// <summary>
    /// Signed speed round the grab point: above zero anticlockwise.
    /// </summary>
    static float swing
    {
        get
        {
            Vector2 r = fromGrabber, v = slinky.rigidBody.velocity;
            return r.x * v.y - r.y * v.x;
        }
    }

    /// <summary>
    /// Angle of the Slinky round the grab point, in degrees from 0 to 360.
    /// </summary>
    static float angle { get { return (Mathf.Atan2( fromGrabber.y, fromGrabber.x ) * Mathf.Rad2Deg + 360) % 360; } }

    [Fact]
    public void HoldingNearAGrabPointGrabsItAndReleasingLetsGo()
    {
        play( 1 );
        run( "tap 10 5", "hold 0 0" );   // still 5 m away: the held touch waits for the grab point to come in reach
        Grabber grabber = find<Grabber>( "Grabber" );
        Assert.Null( grabber.GetComponent<DistanceJoint2D>() );

        HashSet<string> heard = listen( 1.5f );
        DistanceJoint2D joint = grabber.GetComponent<DistanceJoint2D>();
        Assert.Same( slinky.rigidBody, joint.connectedBody );
        Assert.Equal( 1.155f, joint.distance, 3 );   // pulled in to the hand's length
        Assert.Equal( 1.155f, Vector2.Distance( slinky.transform.position, grabber.transform.position ), 2 );
        Assert.EndsWith( "grabber_hand_closed.png", find<tk2dSprite>( "Hand" ).CurrentSprite.name );
        Assert.Contains( "grabber_grab", heard );
        Assert.True( swing > 0 );   // swung on the way it came
        run( "wait 5" );
        Assert.True( slinky.rigidBody.velocity.magnitude > 10 );   // the grabber keeps it swinging

        run( "release" );
        Assert.Null( grabber.GetComponent<DistanceJoint2D>() );
        Assert.EndsWith( "grabber_hand_open.png", find<tk2dSprite>( "Hand" ).CurrentSprite.name );
        run( "wait 0.5" );
        Assert.True( Vector2.Distance( slinky.transform.position, grabber.transform.position ) > 2 );
    }

    [Theory]
    [InlineData( 0, false )]
    [InlineData( 1 << 4, true )]
    public void WithTheLevel2AbilityASecondFingerReversesTheSwing( int abilities, bool reverses )
    {
        ProgressTracker.Instance.Abilities = abilities;
        play( 1 );
        run( "tap 10 5", "hold 0 0", "wait 1", "hold 0 0" );
        float least = float.MaxValue;
        for( int i = 0; i < 25; ++i )
        {
            run( "wait 0.2" );
            least = Mathf.Min( least, swing );
        }
        Assert.Equal( reverses, least < -1 );
    }

    [Theory]
    [InlineData( 0, false )]
    [InlineData( 1 << 3, true )]
    public void WithTheLevel1AbilityTiltingNudgesTheSlinky( int abilities, bool nudges )
    {
        ProgressTracker.Instance.Abilities = abilities;
        play( 1, () => run( "tilt 0.3 -0.9 0" ) );   // the tilt held when play starts is the zero
        run( "tap 4 20" );
        float vx = slinky.rigidBody.velocity.x;
        run( "wait 0.5" );
        Assert.Equal( vx, slinky.rigidBody.velocity.x, 4 );
        run( "tilt 0.8 -0.9 0", "wait 0.5" );
        Assert.Equal( nudges, slinky.rigidBody.velocity.x > vx + 0.5f );   // 0.75 m/s more after half a second
    }

    [Fact]
    public void APitCostsALifeAndTheCannonIsArmedAgain()
    {
        play( 1 );
        run( "tap 1 -5" );
        HashSet<string> heard = listen( 1.5f );
        Assert.False( slinky.gameObject.activeSelf );
        Assert.Equal( "2", text( "LifeValue" ) );
        Assert.Contains( "life_down", heard );
        Assert.False( GameStats.Instance.IsPerfectLife );
        Assert.Null( find( "LifePerfect" ) );
        Assert.NotNull( find( "LifePerfect(Clone)" ) );   // the mark flies off and fades

        float clock = GameStats.Instance.TimeElapsed;
        run( "wait 2" );
        Assert.Null( find( "LifePerfect(Clone)" ) );
        near( Vector2.zero, camera );
        Assert.Equal( clock, GameStats.Instance.TimeElapsed );
        run( "tap 1 -5" );
        Assert.True( slinky.gameObject.activeSelf );
    }

    [Fact]
    public void AtZeroLivesTheLosePagePlaysAndTheLevelRestartsWithFullLives()
    {
        play( 1 );
        run( "tap 1 -5", "wait 3", "tap 1 -5", "wait 3", "tap 1 -5" );
        HashSet<string> heard = listen( 1.5f );
        Assert.Equal( "Lose", top( "Hud" ) );
        Assert.Equal( "0", text( "LifeValue" ) );
        Assert.Contains( "lose_cheers", heard );
        Assert.Equal( "lose_english", find<tk2dSprite>( "LoseSprite" ).CurrentSprite.name );

        run( "wait 3" );
        Assert.Null( top( "Hud" ) );
        Assert.Equal( "3", text( "LifeValue" ) );
        Assert.NotNull( find( "LifePerfect" ) );
        near( new Vector2( 10, 0 ), camera, 1 );   // the opening pan again
        LanguageManager.Instance.ChangeLanguage( "de" );   // the victory page follows the language it is shown in
        run( "wait 6", "tap 10 5", "wait 1" );
        Assert.Equal( "Victory", top( "Hud" ) );
        Assert.Equal( "victory_german", find<tk2dSprite>( "VictorySprite" ).CurrentSprite.name );
        Assert.Equal( "~ " + en( "results_title" ) + " ~", find( "Victory" ).transform.Find( "Title" ).GetComponent<tk2dTextMesh>().text );
    }

    [Fact]
    public void EscapeOnTheVictoryPageGoesBackToTheMap()
    {
        play( 1 );
        run( "tap 10 5", "wait 8" );
        Assert.Equal( "Victory", top( "Hud" ) );
        run( "key Escape", "wait 3" );
        Assert.Equal( "main_menu", SceneManager.GetActiveScene().name );
        Assert.NotNull( find( "Adventure" ) );   // under the rank screen counting the new stars
    }

    [Fact]
    public void PickupsAreTakenOnTheShotAndTheSwingAndAFlawlessWinIsStampedSavedAndReported()
    {
        play( 1, () => SocialManager.Instance.login() );
        Assert.Equal( "/ 10", text( "BalloonMax" ) );
        run( "tap 10 5", "wait 0.25" );
        Assert.Equal( "2", text( "BalloonValue" ) );
        run( "key Escape", "wait 0.5", "click RetryButton", "wait 6" );
        Assert.Equal( "0", text( "BalloonValue" ) );
        Assert.Equal( 10, Engine.SceneObjects.Count( go => go.name == "BalloonPickup" && go.activeSelf ) );   // all put back

        // The shot takes the balloons on its way, the grab point's swing all the others, the star and a life.
        run( "tap 10 5", "hold 0 0", "wait 2" );
        Assert.Equal( "10", text( "BalloonValue" ) );
        Assert.NotNull( find( "BalloonPerfect" ) );
        Assert.NotNull( find( "SecretStar" ) );
        Assert.Equal( "4", text( "LifeValue" ) );
        for( int i = 0; i < 100 && !(angle > 250 && angle < 265 && swing > 0); ++i )
            Engine.Step();
        run( "release", "wait 1" );   // let go heading for the goal
        Assert.True( GameStats.Instance.IsOverTheTop );   // entered above the post's middle
        Assert.True( find( "Rocket1" ).transform.position.y > 2.05f && find( "Rocket2" ).transform.position.y > 2.05f );   // rising

        HashSet<string> heard = listen( 7 );
        Assert.Null( find( "Rocket1" ) );   // burnt out and put back
        Assert.Equal( 60, find<ParticleSystem>( "Stars" ).particleCount );
        foreach( string stamp in new[] { "Complete", "BalloonsStamp", "TimerStamp", "StarStamp", "LifeStamp" } )
            Assert.NotNull( find( stamp ) );
        Assert.Equal( 5, find( "StarHolder" ).transform.childCount );
        Assert.Contains( "star_5", heard );
        Assert.Equal( 5, PostLevelData.sStarToAdd );
        Assert.Equal( 31, PostLevelData.sNewEarnedFlags );
        Assert.Equal( 1, PostLevelData.sNextLevel );

        float seconds = GameStats.Instance.TimeElapsed;
        long ms = (long)TimeSpan.FromSeconds( seconds ).TotalMilliseconds;
        Assert.Equal( ms, PlayGamesPlatform.Instance.GetScore( CarneyvaleGPGS.leaderboard_level_1__5_stars ) );
        foreach( string id in new[] { CarneyvaleGPGS.achievement_perfect_runner, CarneyvaleGPGS.achievement_up_the_tempo, CarneyvaleGPGS.achievement_star_dreamer,
                                      CarneyvaleGPGS.achievement_over_the_top, CarneyvaleGPGS.achievement_flawless_run, CarneyvaleGPGS.achievement_elite_mission } )
            Assert.True( PlayGamesPlatform.Instance.GetAchievement( id ).IsUnlocked, id );
        Assert.Equal( 1, PlayGamesPlatform.Instance.GetAchievement( CarneyvaleGPGS.achievement_superstar ).CurrentSteps );
        Assert.Equal( 1, PlayGamesPlatform.Instance.GetAchievement( CarneyvaleGPGS.achievement_life_saver ).CurrentSteps );

        // Saved: a new run finds it; winning again earns no star twice.
        restart();
        Game.Start();
        ProgressTracker progress = ProgressTracker.Instance;
        Assert.Equal( 5, progress.StoryInfo[0].TotalStars );
        Assert.Equal( 10u, progress.StoryInfo[0].Collected );
        Assert.Equal( 1u, progress.StoryInfo[0].PowerUpCollected );
        Assert.Equal( (int)Math.Round( seconds ), progress.StoryInfo[0].TimeElapsed );   // the best time
        Assert.False( progress.StoryInfo[1].Locked );
        Assert.Equal( 1 << 3, progress.Abilities );
        Assert.Equal( Rank.NEWBIE, progress.Rank );
        play( 1 );
        run( "tap 10 5", "wait 1" );
        Assert.Equal( "Victory", top( "Hud" ) );
        Assert.Equal( 0, PostLevelData.sStarToAdd );
        Assert.Equal( 5, ProgressTracker.Instance.StoryInfo[0].TotalStars );
    }

    [Theory]
    [InlineData( 1, 1 << 3 )]
    [InlineData( 2, 1 << 4 )]
    [InlineData( 3, 0 )]
    public void WinningLevel1Or2UnlocksItsAbility( int level, int abilities )
    {
        play( level );
        run( "tap 10 2", "wait 1" );
        Assert.Equal( "Victory", top( "Hud" ) );
        Assert.False( GameStats.Instance.IsOverTheTop );   // reached from the side
        Assert.Equal( abilities, ProgressTracker.Instance.Abilities );
        Assert.Equal( level == 2, Grabber.sAllowSwitchDirection );
    }

    [Fact]
    public void EscapeOrTheBackgroundPausesAndResumingCarriesOn()
    {
        play( 1 );
        run( "tap 3 8", "key Escape", "wait 0.2" );
        Assert.Equal( "Pause", top( "Hud" ) );
        Assert.Equal( 0, Time.timeScale );
        Vector3 at = slinky.transform.position;
        float clock = GameStats.Instance.TimeElapsed;
        run( "wait 2" );
        Assert.Equal( at, slinky.transform.position );
        Assert.Equal( clock, GameStats.Instance.TimeElapsed );

        run( "key Escape", "wait 0.5" );
        Assert.Null( top( "Hud" ) );
        Assert.Equal( 1, Time.timeScale );
        Assert.NotEqual( at, slinky.transform.position );

        run( "background", "wait 0.5", "background", "wait 0.5" );   // a second one while paused changes nothing
        Assert.Equal( "Pause", top( "Hud" ) );
        run( "click ResumeButton", "wait 0.5" );
        Assert.Null( top( "Hud" ) );
        Assert.Equal( 1, Time.timeScale );
    }

    [Fact]
    public void RetryRestartsTheLevel()
    {
        play( 1 );
        run( "tap 1 -5", "wait 2", "tap 3 8", "wait 1", "key Escape", "wait 0.5", "click RetryButton" );
        Assert.False( slinky.gameObject.activeSelf );
        Assert.Equal( "3", text( "LifeValue" ) );
        Assert.True( GameStats.Instance.IsPerfectLife );
        Assert.Equal( "0:00", text( "TimerValue" ) );
        near( new Vector2( 10, 0 ), camera );
        run( "wait 1" );
        Assert.Null( top( "Hud" ) );
        Assert.Equal( 1, Time.timeScale );
    }

    [Fact]
    public void BackToTheMapAsksFirstThenOpensTheStageMap()
    {
        play( 1 );
        run( "key Escape", "wait 0.5", "click MapButton", "wait 0.5" );
        Assert.Equal( "MessageBox", top( "Hud" ) );
        Assert.Equal( en( "msg_confirm_return" ), text( "Message" ) );

        run( "click NoButton", "wait 0.5" );
        Assert.Equal( "Pause", top( "Hud" ) );

        run( "click MapButton", "wait 0.5", "click YesButton", "wait 3" );
        Assert.Equal( "main_menu", SceneManager.GetActiveScene().name );
        Assert.Equal( "Adventure", top( "MenuUI" ) );
        Assert.Equal( "", StateRequestFromOthersScene.TargetState );   // the request is used once
        Assert.Equal( 1, Time.timeScale );
    }
}
