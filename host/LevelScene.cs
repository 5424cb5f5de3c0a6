using UnityEngine;
using static Make;
using Mode = StateMachine.TransitionMode;

/// <summary>
/// A "levelN" scene. The layout: the cannon at (0, 0), the goal post at (10, 0), a wide pit at
/// y = -10, a wall behind the cannon, a grab point at (5, 3) above the way to the goal, a rotator below
/// it and a missile launcher high above the cannon firing down. With mLaunchSpeed 12, "tap 10 5" lands
/// in the goal, taking the two balloons on its way, at (1.5, 0.65) and (2.2, 0.9), and those at the
/// bottom of a ring round the grab point: the secret star at the ring's top, then the extra lives and
/// the map's other balloons spread evenly anticlockwise at the grabber's arm length (1.155), so a held
/// touch that grabs the Slinky on that shot swings it through them all.
/// </summary>
public static class LevelScene
{
    public static void Build( int level )
    {
        Camera cam = common();
        cam.gameObject.AddComponent<ChaseCam>();
        make( "Accelerometer", cam.transform, typeof( AccelerometerController ) );
        box( button( "BackgroundUI", cam.transform, null ), 1000, 1000, true );

        LevelSettings settings = add<LevelSettings>( "LevelSettings", null );
        settings.mMapRange = new Rect( -5, -2, 30, 17 );
        settings.mGPGSLeaderboardID = (string)typeof( CarneyvaleGPGS ).GetField( "leaderboard_level_" + level + "__5_stars" ).GetValue( null );
        make( "GamePlayManager", null, typeof( GamePlayManager ) );
        LevelData map = ProgressTracker.Instance.StoryInfo[level - 1];
        GameStats stats = add<GameStats>( "GameStats", null );
        stats.mMaxBaloons = (int)map.CollectableCount;
        stats.mTimeLimit = map.TimeTarget;
        add<GrappleManager>( "GrappleManager", null ).mGrappleMask = LayerMask.GetMask( "Grapple" );
        ParticleManager particles = add<ParticleManager>( "ParticleManager", null );
        particles.mSmokeParticleSystem = add<ParticleSystem>( "Smoke", particles.transform );
        particles.mConfettiParticleSystem = add<ParticleSystem>( "Confetti", particles.transform );
        particles.mStarParticleSystem = add<ParticleSystem>( "Stars", particles.transform );
        particles.mSparksParticleSystem = add<ParticleSystem>( "Sparks", particles.transform );

        // Decor.
        ParallaxTiles parallax = add<ParallaxTiles>( "Parallax", null );
        parallax.mSprite = sprite( "Tile", parallax.transform, "bg_tile" );
        tk2dSprite arena = sprite( "Arena", null, "arena" );
        sprite( "ArenaGlow", null, "arena_glow" ).gameObject.AddComponent<ArenaGlow>().mTargetFollowSprite = arena;
        thing( "Crowd", null, "crowd_a", 0, 0, typeof( RandomSprite ) ).GetComponent<RandomSprite>().mSpriteNames = new[] { "crowd_a", "crowd_b" };

        // The level.
        thing( "Cannon", null, "cannon", 0, 0, typeof( Cannon ) ).GetComponent<Cannon>().mLaunchSpeed = 12;

        GameObject slinky = off( make( "Slinky", null, typeof( Rigidbody2D ), typeof( CircleCollider2D ), typeof( Slinky ) ) );
        slinky.layer = LayerMask.NameToLayer( "Player" );
        // Light enough that the first commit's forces tell: a wall's impulse sends it back at 1.5 m/s, the
        // grabber keeps it swinging at about 15 m/s, a tilt of 0.5 nudges it by 1.5 m/s each second.
        slinky.GetComponent<Rigidbody2D>().mass = 0.05f;
        slinky.GetComponent<Slinky>().mSlinklyGhost = Resources.Load<GameObject>( "SlinkyGhost" );
        sprite( "Body", slinky.transform, "slinky" );

        GoalPost goal = box( at( make( "GoalPost", null, typeof( BoxCollider2D ), typeof( GoalPost ) ), 10, 0 ), 2, 4, true ).GetComponent<GoalPost>();
        goal.mRocket1 = rocket( "Rocket1", goal.transform, -1 );
        goal.mRocket2 = rocket( "Rocket2", goal.transform, 1 );

        box( at( make( "Pit", null, typeof( BoxCollider2D ), typeof( Pit ) ), 0, -10 ), 200, 2, true );
        box( thing( "Wall", null, "wall", -4, 0, typeof( BoxCollider2D ), typeof( Wall ) ), 1, 8 );
        box( thing( "Rotator", null, "rotator", 5, -5, typeof( Rigidbody2D ), typeof( BoxCollider2D ), typeof( Rotator ) ), 3, 0.5f ).GetComponent<Rigidbody2D>().isKinematic = true;

        MissleLauncher launcher = thing( "MissileLauncher", null, "missile_launcher", 0, 14, typeof( MissleLauncher ) ).GetComponent<MissleLauncher>();
        launcher.mBulletPrefab = Resources.Load<GameObject>( "Missile" );
        launcher.mBarrelPoint = at( make( "Barrel", launcher.transform ), 0, -1 ).transform;
        launcher.mSpawnPoint = at( make( "Spawn", launcher.transform ), 0, -1.5f ).transform;
        launcher.mSpawnPoint.localRotation = Quaternion.Euler( 0, 0, 180 );

        Grabber grabber = at( make( "Grabber", null, typeof( CircleCollider2D ), typeof( Grabber ) ), 5, 3 ).GetComponent<Grabber>();
        grabber.gameObject.layer = LayerMask.NameToLayer( "Grapple" );
        grabber.GetComponent<CircleCollider2D>().isTrigger = true;
        grabber.mStretchSpeed = 20;
        grabber.mPullSpeed = 2;
        grabber.mForeground = make( "Foreground", grabber.transform ).transform;
        grabber.mArm = sprite( "Arm", grabber.mForeground, "grabber_arm" );
        grabber.mHand = sprite( "Hand", grabber.mForeground, "texture\\props\\grabber\\grabber_hand_open.png" );

        pickup( Collectable.Kind.Baloon, 1.5f, 0.65f );
        pickup( Collectable.Kind.Baloon, 2.2f, 0.9f );
        int lives = (int)map.PowerUpCollectableCount, round = (int)map.CollectableCount - 2 + 1 + lives;
        for( int i = 0; i < round; ++i )
        {
            float a = System.MathF.PI * (0.5f + 2f * i / round);
            pickup( i == 0 ? Collectable.Kind.SecretStar : i <= lives ? Collectable.Kind.Life : Collectable.Kind.Baloon, 5 + 1.155f * System.MathF.Cos( a ), 3 + 1.155f * System.MathF.Sin( a ) );
        }

        buildHud( level );
    }

    /// <summary>
    /// A BalloonPickup, StarPickup or LifePickup: a small trigger.
    /// </summary>
    static void pickup( Collectable.Kind kind, float x, float y )
    {
        string name = kind == Collectable.Kind.Baloon ? "Balloon" : kind == Collectable.Kind.SecretStar ? "Star" : "Life";
        GameObject go = thing( name + "Pickup", null, name.ToLower(), x, y, typeof( CircleCollider2D ), typeof( Collectable ) );
        go.GetComponent<CircleCollider2D>().isTrigger = true;
        go.GetComponent<Collectable>().mKind = kind;
    }

    /// <summary>
    /// A sprite at a local position, with the given components.
    /// </summary>
    static GameObject thing( string name, Transform parent, string spriteName, float x, float y, params System.Type[] comps )
    {
        return with( at( sprite( name, parent, spriteName ).gameObject, x, y ), comps );
    }

    /// <summary>
    /// Sizes the object's BoxCollider2D, a trigger if asked.
    /// </summary>
    static GameObject box( GameObject go, float width, float height, bool trigger = false )
    {
        BoxCollider2D c = go.GetComponent<BoxCollider2D>();
        c.size = new Vector2( width, height );
        c.isTrigger = trigger;
        return go;
    }

    static RocketFX rocket( string name, Transform parent, float x )
    {
        GameObject r = thing( name, parent, "rocket", x, 2, typeof( Rigidbody2D ), typeof( RocketFX ) );
        r.GetComponent<Rigidbody2D>().gravityScale = 0;
        return r.GetComponent<RocketFX>();
    }

    /// <summary>
    /// The HUD (lives, balloons, secret star, timer, pause button) and its state machine's pages:
    /// victory, lose, tutorial, pause, back to the map, message box. Kept far from the level so its
    /// buttons' colliders never meet the Slinky.
    /// </summary>
    static void buildHud( int level )
    {
        StateMachine sm = machine( "Hud", null );
        Transform t = sm.transform;
        t.position = new Vector3( 0, 1000, 0 );
        Hud hud = sm.gameObject.AddComponent<Hud>();

        VictoryUI victory = page<VictoryUI>( "Victory", t );
        LoseUI lose = page<LoseUI>( "Lose", t );
        GuiPage tutorial = page<GuiPage>( "Tutorial", t );
        GuiPage pause = page<GuiPage>( "Pause", t );
        GotoSceneWithStateRequest backToMap = page<GotoSceneWithStateRequest>( "BackToMap", t );
        messageBox( t );

        hud.mLife = new Hud.Life { mPefectSprite = sprite( "LifePerfect", t, "perfect_life" ), mValue = text( "LifeValue", t ) };
        Transform balloons = make( "Balloons", t ).transform;
        hud.mBaloon = new Hud.Baloon { mPefectSprite = sprite( "BalloonPerfect", balloons, "perfect_balloons" ), mValue = text( "BalloonValue", balloons ), mMaxValue = text( "BalloonMax", balloons ) };
        hud.mSecretStar = new Hud.SecretStar { mSprite = sprite( "SecretStar", t, "secret_star" ) };
        hud.mTimer = new Hud.Timer { mPefectSprite = sprite( "TimerPerfect", t, "perfect_time" ), mValue = text( "TimerValue", t ), mMaxValue = text( "TimerMax", t ) };
        hud.mVictoryUI = victory;
        hud.mLoseUI = lose;
        hud.mTutorialUI = tutorial;
        hud.mPauseUI = pause;
        hud.mBackMainMenu = backToMap;
        go( "PauseButton", t, null, pause, Mode.Push );

        Transform v = victory.transform;
        victory.mTitle = text( "Title", v );
        victory.mVictorySprite = sprite( "VictorySprite", v, "victory_english" );
        victory.mComplete = sprite( "Complete", v, "stamp_complete" );
        victory.mBaloons = sprite( "BalloonsStamp", v, "stamp_balloons" );
        victory.mTimer = sprite( "TimerStamp", v, "stamp_timer" );
        victory.mSecretStar = sprite( "StarStamp", v, "stamp_star" );
        victory.mLifePerfect = sprite( "LifeStamp", v, "stamp_life" );
        victory.mStarEarnedHolder = make( "StarHolder", v ).transform;
        victory.mStarEarnedGO = Resources.Load<GameObject>( "StarEarned" );
        victory.mTapToContinueGO = hud.mTapToBackMainMenuObj = off( go( "TapToContinue", v, "tap_to_continue", backToMap, Mode.Push ) );

        lose.mLoseSprite = sprite( "LoseSprite", lose.transform, "lose_english" );

        GameObject tap = off( button( "TapToContinue", tutorial.transform, "tap_to_continue", typeof( EndFirstTimeTutorialButton ) ) );
        Make.tutorial( tutorial, sm, go( "BackButton", tutorial.transform, "btn_back", null, Mode.Pop ), tap ).mIsInGame = true;

        Transform p = pause.transform;
        pause.gameObject.AddComponent<PauseUI>();
        label( "Title", p, "pause_title" );
        go( "ResumeButton", p, "btn_resume", null, Mode.Pop );
        button( "RetryButton", p, "btn_retry", typeof( RetryButton ) );
        button( "MapButton", p, "btn_map", typeof( BackToWorldButton ) );

        backToMap.mLevel = "main_menu";
        backToMap.mStateRequest = "Adventure";
    }
}
