/*
 * Builds the main menu scene, which Game.Setup registers as "main_menu" and Game.Start loads. It
 * first adds the shared camera and managers and the decor. Then it builds one state machine whose
 * pages all start hidden, and wires each page's next page and buttons. It ends by requesting the
 * Start page, so this is the only page the machine shows until a transition runs. Every field is
 * set while building, before the objects get their first message.
 */
using UnityEngine;
using static Make;
using Mode = StateMachine.TransitionMode;

/// <summary>
/// The "main_menu" scene: one state machine whose pages lead from the splash to the main menu and
/// from there to the stage map, settings, credits, tutorial and the game service.
/// </summary>
public static class MenuScene
{
    public static void Build()
    {
        // The returned camera is not needed here; only the level scene adds a chase script to it.
        common();
        make( "FPS", null, typeof( tk2dTextMesh ), typeof( FPSCounter ) );
        sprite( "Background", null, "menu_background" ).gameObject.AddComponent<SpriteRescale>();
        sprite( "Clouds", null, "clouds" ).gameObject.AddComponent<BGScrolling>().mResetThreshold = 20;

        // The machine gets an inactive GlobalNoClick ScreenCover; while that cover is active,
        // Game.covered refuses clicks on anything outside it.
        StateMachine sm = machine( "MenuUI", null );
        Transform ui = sm.transform;

        // The pages first, so buttons can point at any of them.
        StateRequestFromOthersScene start = page<StateRequestFromOthersScene>( "Start", ui );
        SplashScreen splashScreen = page<SplashScreen>( "SplashScreen", ui );
        Splash splash = page<Splash>( "Splash", ui );
        GuiPage login = page<GuiPage>( "Login", ui );
        MenuFirstRunState firstRun = page<MenuFirstRunState>( "FirstRun", ui );
        MainMenuScreen main = page<MainMenuScreen>( "MainMenu", ui );
        AdventureScreen map = page<AdventureScreen>( "Adventure", ui );
        RankScreen rank = page<RankScreen>( "Rank", ui );
        GuiPage rankUp = page<GuiPage>( "RankUp", ui );
        GuiPage settings = page<GuiPage>( "Settings", ui );
        HomeMenuScreen credits = page<HomeMenuScreen>( "Credits", ui );
        GuiPage tutorial = page<GuiPage>( "Tutorial", ui );
        OpenAchievementUI achievements = page<OpenAchievementUI>( "Achievements", ui );
        OpenLeaderboardUI leaderboards = page<OpenLeaderboardUI>( "Leaderboards", ui );
        DebugState debug = page<DebugState>( "Debug", ui );
        GotoScene gotoLevel = page<GotoScene>( "GotoLevel1", ui );
        SignInScreen signIn = page<SignInScreen>( "SignIn", ui );
        messageBox( ui );

        // The name "Adventure" matches the mStateRequest that the level's BackToMap page sends
        // along with "main_menu", so a return from a level is tied to the map page; otherwise
        // Start leads on to the splash screen.
        start.mTargetStateData = new[] { new StateRequestFromOthersScene.StateData { mName = "Adventure", mState = map } };
        start.mNextState = splashScreen;
        // The start-up chain runs Start, SplashScreen, Splash (2 second delay), Login, FirstRun,
        // then MainMenu.
        splashScreen.mStateMachine = sm;
        splashScreen.mSplashState = splash;
        splash.mStateMachine = sm;
        splash.mTargetState = login;
        splash.mDelay = 2f;
        login.gameObject.AddComponent<SocialLoginState>().mNextState = firstRun;
        firstRun.mTargetState = main;

        // Main menu, with swinging spotlights shown only while it is on top.
        Transform m = main.transform;
        // The spotlights are a child of the machine, not of the main page, so the page's own
        // activation does not hide them; the StateGOActiveRule does.
        MainMenuSpotlight spot = make( "Spotlights", ui, typeof( MainMenuSpotlight ), typeof( StateGOActiveRule ) ).GetComponent<MainMenuSpotlight>();
        spot.GetComponent<StateGOActiveRule>().mTargetState = main;
        spot.mSpotlightL = sprite( "SpotlightL", spot.transform, "spotlight" ).transform;
        spot.mSpotlightR = sprite( "SpotlightR", spot.transform, "spotlight" ).transform;
        with( sprite( "Logo", m, "logo" ).gameObject, typeof( SL_tk2dSprite ), typeof( TransformRescale ) ).GetComponent<SL_tk2dSprite>().mOriginalName = "logo";
        sprite( "Glow", m, "glow" ).gameObject.AddComponent<TweenItemFade>();
        // The play glow sits under the PlayButton, so it moves and hides with the button; Play
        // replaces the main menu with the map.
        sprite( "PlayGlow", go( "PlayButton", m, "btn_play", map, Mode.Replace ).transform, "play_glow" ).gameObject.AddComponent<TweenItemScale>();
        go( "SettingsButton", m, "btn_settings", settings, Mode.Replace );
        go( "CreditsButton", m, "btn_credits", credits, Mode.Replace );
        go( "TutorialButton", m, "btn_tutorial", tutorial, Mode.Replace );
        // This builds AchievementsButton and AchievementsButton's sprite "btn_achievements", and
        // the same for leaderboards. They push rather than replace, so a pop returns to the main
        // menu.
        foreach( State s in new State[] { achievements, leaderboards } )
        {
            NeedLoginTransitionButton b = button( s.name + "Button", m, "btn_" + s.name.ToLower(), typeof( NeedLoginTransitionButton ) ).GetComponent<NeedLoginTransitionButton>();
            b.mTargetState = s;
            b.mMode = Mode.Push;
            add<tk2dSpriteOnOS>( "Icon", b.transform ).m_androidName = "gpgs_icon";
        }
        button( "HelpButton", m, "btn_help", typeof( OpenUrl ) );
        button( "ExitButton", m, "btn_exit", typeof( ExitGameButton ) );
        // The debug button has no label, so show lists no text for it. The debug page leads to
        // GotoLevel1, which loads the "level1" scene registered by Game.Setup.
        go( "DebugButton", m, null, debug, Mode.Replace );
        debug.mNextState = gotoLevel;
        gotoLevel.mLevel = "level1";
        gotoLevel.mUseLoadingScreen = true;
        gotoLevel.mManualAdvance = true;

        buildMap( map, main, rank, rankUp );
        buildSettings( settings, main, sm );

        Transform c = credits.transform;
        credits.mStateMachine = sm;
        credits.mTargetState = main;
        go( "BackButton", c, "btn_back", main, Mode.Replace );
        label( "Title", c, "credits_title" );
        CreditScreen creditScreen = c.gameObject.AddComponent<CreditScreen>();
        // The credit screen shares the machine's click blocker rather than owning one.
        creditScreen.mGlobalNoClick = sm.mGlobalNoClick;
        arrows( c, out creditScreen.mButtonLeft, out creditScreen.mButtonRight );
        creditScreen.mCreditText = text( "CreditText", c );
        FitTextInBox box = creditScreen.mCreditText.gameObject.AddComponent<FitTextInBox>();
        box.mWidth = 10;
        box.mHeight = 5;
        creditScreen.mPageNumberIndicator = text( "PageNumber", c );

        // Here tap-to-continue is a plain label that stays active, unlike the level HUD's inactive
        // button. The back button also answers Escape.
        Make.tutorial( tutorial, sm, go( "BackButton", tutorial.transform, "btn_back", main, Mode.Replace, true ), label( "TapToContinue", tutorial.transform, "tap_to_continue" ).gameObject );

        signIn.mDesc = label( "Desc", signIn.transform, "msg_sign_in" );
        // The No button calls onNo on the sign-in page's own object.
        send( "SignInNoButton", signIn.transform, "btn_no", signIn.gameObject, "onNo" );

        // A push from an empty machine makes Start the only page; Game.Start then steps once so it
        // takes effect.
        sm.requestState( start, Mode.Push );
    }

    /// <summary>
    /// The stage map: 15 stages in a toggle group, the selected stage's act, rank title and earned
    /// icons; arena 2; the rank screen and its rank-up notice.
    /// </summary>
    static void buildMap( AdventureScreen map, State main, RankScreen rank, GuiPage rankUp )
    {
        Transform t = map.transform;
        // The map's back button replaces the map with the main menu and also answers Escape.
        map.mPopButton = go( "BackButton", t, "btn_back", main, Mode.Replace, true );
        go( "RankButton", t, null, rank, Mode.Push );
        // The input block starts inactive; while AdventureScreen has it active, Game.covered
        // refuses every touch not on a cover.
        map.mInputBlock = off( make( "InputBlock", t, typeof( ScreenCover ) ) );
        map.mArena2 = sprite( "Arena2", t, "arena2" ).gameObject;
        map.mToggleGroup = add<tk2dUIToggleButtonGroup>( "Stages", t );
        map.mLevelHolder = map.mToggleGroup.transform;
        for( int i = 1; i <= 15; ++i )
        {
            // Stage i sits at x = i, so Stage1 to Stage15 line up one unit apart, matching the 15
            // level scenes Game.Setup registers.
            GameObject stage = at( button( "Stage" + i, map.mLevelHolder, null, typeof( LevelItemUI ), typeof( tk2dUIToggleButton ) ), i, 0 );
            sprite( "Locked", stage.transform, "stage_locked" );
            text( "Unlocked", stage.transform, i.ToString() );
        }
        map.mText_Act = text( "Act", t );
        map.mText_Act.gameObject.AddComponent<FitTextInWidth>().mWidth = 4;
        map.mText_Title = text( "RankTitle", t );
        map.mText_Title.gameObject.AddComponent<FitTextInWidth>().mWidth = 6;
        map.mIcon_Baloons = sprite( "IconBalloons", t, "icon_balloons" ).gameObject;
        map.mIcon_Timer = sprite( "IconTimer", t, "icon_timer" ).gameObject;
        map.mIcon_Star = sprite( "IconStar", t, "icon_star" ).gameObject;
        map.mIcon_PerfectRun = sprite( "IconPerfectRun", t, "icon_perfect_run" ).gameObject;
        map.mRankScreen = rank;

        Transform r = rank.transform;
        // The array index is the rank index: Rank0 ("rank_unknown") is at y = 0 and Rank6
        // ("rank_legend") is at y = 6.
        string[] ranks = { "rank_unknown", "rank_newbie", "rank_acrobat", "rank_great", "rank_awesome", "rank_magnificent", "rank_legend" };
        rank.mRankGOs = new GameObject[ranks.Length];
        for( int i = 0; i < ranks.Length; ++i )
            label( "Label", (rank.mRankGOs[i] = at( make( "Rank" + i, r ), 0, i )).transform, ranks[i] );
        rank.mToNextRankGO = make( "ToNextRank", r );
        label( "Label", rank.mToNextRankGO.transform, "rank_to_next" );
        rank.mText_StarToNextRank = text( "StarsToNextRank", rank.mToNextRankGO.transform );
        // Its target is null with Pop, so it drops the rank page and reveals the map that
        // RankButton pushed it over.
        rank.mPopButton = go( "BackButton", r, "btn_back", null, Mode.Pop, true );
        rank.mTapToContinue = go( "TapToContinue", r, "tap_to_continue", null, Mode.Pop );
        // Find("Label") works only because go was given a key and so made a "Label" child; without
        // a key it returns null and this line throws.
        rank.mTapToContinue.transform.Find( "Label" ).gameObject.AddComponent<TweenTextItemFade>();
        rank.mRankupNotification = rankUp;
        label( "Title", rankUp.transform, "msg_rank_up" );
        go( "OkButton", rankUp.transform, "btn_ok", null, Mode.Pop );
    }

    /// <summary>
    /// Settings: two pages flipped with left/right; effects and music sliders on the first, vibration,
    /// language and a name input on the second.
    /// </summary>
    static void buildSettings( GuiPage page, State main, StateMachine sm )
    {
        Transform t = page.transform;
        go( "BackButton", t, "btn_back", main, Mode.Replace, true );
        label( "Title", t, "btn_settings" );
        SettingsScreen settings = page.gameObject.AddComponent<SettingsScreen>();
        settings.mGlobalNoClick = sm.mGlobalNoClick;
        arrows( t, out settings.mButtonLeft, out settings.mButtonRight );
        Transform p1 = make( "Page1", t ).transform, p2 = make( "Page2", t ).transform;
        // The array order sets the page order the left and right arrows step through: Page1, then
        // Page2.
        settings.mPageGOs = new[] { p1.gameObject, p2.gameObject };
        label( "EffectsLabel", p1, "settings_effects" );
        settings.mEffectsControl = add<tk2dUIScrollbar>( "EffectsSlider", p1 );
        label( "MusicLabel", p1, "settings_music" );
        settings.mMusicControl = add<tk2dUIScrollbar>( "MusicSlider", p1 );
        label( "VibrationLabel", p2, "settings_vibration" );
        settings.mVibrationToggle = button( "VibrationToggle", p2, null, typeof( tk2dUIToggleButton ) ).GetComponent<tk2dUIToggleButton>();
        label( "LanguageLabel", p2, "settings_language" );
        // The language button sends switchLanguage to the settings page object, which carries the
        // SettingsScreen.
        send( "LanguageButton", p2, "language_name", page.gameObject, "switchLanguage" );
        tk2dUITextInput input = add<tk2dUITextInput>( "NameInput", p2 );
        // The placeholder starts empty; SL_tk2dInput fills in its text from the localized key.
        input.emptyDisplayLabel = text( "Placeholder", input.transform );
        input.gameObject.AddComponent<SL_tk2dInput>().emptyLocalizedKey = "settings_language";
    }
}
