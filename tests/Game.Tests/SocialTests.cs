/*
 * Checks sign-in, the achievement screens and achievement progress under three setups. Play Games
 * is the platform these tests start with. Game Center takes over when the GPGS setting is switched
 * off by reflection, and AchievementLocal entries appear when useLocalProvider also switches off
 * the Game Center setting. report builds the hashtable that AchievementRuleHandler.reportProgress
 * takes, console captures what a call prints, and pushes records states pushed on the menu's state
 * machine. Saved achievement data, supplied through SaveFile or carried over a restart, must seed
 * and keep progress.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using SELDELOR.Save;
using SELDELOR.Social;
using SELDELOR.Social.Achievement;
using UnityEngine.SocialPlatforms.GameCenter;
using Xunit;

public class SocialTests : World
{
    static void useLocalProvider()
    {
        BindingFlags f = BindingFlags.NonPublic | BindingFlags.Instance;
        // Both are private instance fields on the settings objects, and with both off the
        // achievements come out as AchievementLocal. Tests apply this before menu() and again
        // after each restart.
        typeof( SocialSettings.AndroidSettingsClass ).GetField( "mUseGPGS", f ).SetValue( SocialSettings.AndroidSettings, false );
        typeof( SocialSettings.iOSSettingsClass ).GetField( "mUseGameCenter", f ).SetValue( SocialSettings.iOSSettings, false );
    }

    /// <summary>
    /// A finished level's report, as GamePlayManager.updateAchievements makes it.
    /// </summary>
    static Hashtable report( bool completed, bool specialStar, int rockets )
    {
        // Only completed, specialStar and rocketsUsed vary; the level is always 0 and the elapsed
        // time 30 seconds.
        return new Hashtable {
            ["level"] = 0, ["levelCompleted"] = completed, ["onTime"] = false, ["cleanFinish"] = false, ["collectedAll"] = false,
            ["specialStar"] = specialStar, ["timeElapsed"] = 30f, ["rocketsUsed"] = rockets, ["powerUpCollected"] = 0, ["overTheTop"] = false };
    }

    static string console( System.Action action )
    {
        System.IO.TextWriter old = System.Console.Out;
        var sw = new System.IO.StringWriter();
        System.Console.SetOut( sw );
        // Output is restored in finally, so a failing action does not leave the console captured.
        try { action(); }
        finally { System.Console.SetOut( old ); }
        return sw.ToString();
    }

    List<string> pushes()
    {
        var pushed = new List<string>();
        // The handler stays subscribed and the list is returned live, filling with state names as
        // later clicks push states.
        find<StateMachine>( "MenuUI" ).EvtOnPush += ( s, d ) => pushed.Add( s.name );
        return pushed;
    }

    [Fact]
    public void ServiceViewsOpenAfterSignIn()
    {
        menu();
        PlayGamesPlatform.Instance.SignOut();   // the session signed in at the start expires
        run( "wait 0.1" );
        Assert.False( SocialManager.Instance.IsLoggedIn );
        List<string> pushed = pushes();
        // While signed out, the click pushes SignIn first, and Achievements only after the sign-in
        // succeeds.
        string printed = console( () => run( "click AchievementsButton", "wait 2" ) );
        Assert.True( SocialManager.Instance.IsLoggedIn );
        Assert.Equal( new[] { "SignIn", "Achievements" }, pushed );
        Assert.Contains( "PlayGamesPlatform: achievements", printed );
        Assert.Equal( "MainMenu", top( "MenuUI" ) );
        pushed.Clear();
        // Already signed in, Leaderboards is pushed without SignIn, and the help link shows up as
        // a printed OpenURL line.
        printed = console( () => run( "click LeaderboardsButton", "wait 1", "click HelpButton" ) );
        Assert.Equal( new[] { "Leaderboards" }, pushed );
        Assert.Contains( "PlayGamesPlatform: leaderboard (all)", printed );
        Assert.Contains( "OpenURL http://windowsphone.com/help", printed );
        Assert.Equal( "MainMenu", top( "MenuUI" ) );
    }

    [Fact]
    public void NoDeclinesTheSignIn()
    {
        useLocalProvider();
        menu();
        SocialManager.Instance.logout();
        List<string> pushed = pushes();
        run( "click AchievementsButton", "wait 0.5", "click SignInNoButton", "wait 0.3" );
        // Declining stops at SignIn: Achievements is never pushed and the menu returns to
        // MainMenu.
        Assert.Equal( new[] { "SignIn" }, pushed );
        Assert.Equal( "MainMenu", top( "MenuUI" ) );
    }

    [Fact]
    public void SignInBuildsTheAchievementsAndLevelResultsAdvanceThemOnTheService()
    {
        // Progress saved by an earlier run, and one achievement the service already has unlocked.
        var saved = new Hashtable { ["id"] = "ACHIEVEMENT_ROCKET_RODEO_ID", ["completed"] = false, ["currentValue"] = 2.0, ["hidden"] = false };
        // currentValue is a double, the numeric type that saved achievement data is read back
        // with.
        SaveFile.Instance.Data["AchievementSaveFile"] = new Hashtable { ["achievements"] = new ArrayList { saved } };
        PlayGamesPlatform service = PlayGamesPlatform.Instance;
        service.ReportProgress( "ACHIEVEMENT_UP_THE_TEMPO_ID", 100, null );
        // An achievement whose rule type is not set gets no rule; the others still take the reports.
        AchievementSettings.Instance.getAchievementData( "ACHIEVEMENT_OVER_THE_TOP_ID" ).mRuleType = "";
        menu();
        run( "click AchievementsButton", "wait 2" );
        AchievementCenter center = AchievementCenter.Instance;
        Assert.True( center.Initialized );
        Assert.Equal( 12, center.AchievementDict.Count );
        // Sign-in builds 12 achievements and 10 rules, and ROCKET_RODEO starts from the saved 2
        // rather than 0.
        Assert.Equal( 2, center.getAchievementById( "ACHIEVEMENT_ROCKET_RODEO_ID" ).CurrentValue );
        Assert.Equal( 10, AchievementRuleHandler.Instance.mAchievementRules.Count );

        AchievementRuleHandler.Instance.reportProgress( report( false, true, 3 ) );
        // An unfinished level adds no rocket steps.
        Assert.Equal( 0, service.GetAchievement( "ACHIEVEMENT_ROCKET_RODEO_ID" ).CurrentSteps );
        AchievementRuleHandler.Instance.reportProgress( report( true, true, 3 ) );
        Assert.True( service.GetAchievement( "ACHIEVEMENT_STAR_DREAMER_ID" ).IsUnlocked );
        Assert.Equal( 1, service.GetAchievement( "ACHIEVEMENT_SUPERSTAR_ID" ).CurrentSteps );
        // The saved 2 plus the report's 3 rockets give 5 steps on the service.
        Assert.Equal( 5, service.GetAchievement( "ACHIEVEMENT_ROCKET_RODEO_ID" ).CurrentSteps );
        Assert.False( service.GetAchievement( "ACHIEVEMENT_FLAWLESS_RUN_ID" ).IsUnlocked );

        // The service offers no reset.
        bool? reset = null;
        center.resetAllAchievements( ok => reset = ok );
        // The callback runs before this line and receives false, while the local value stays at 5.
        Assert.False( reset );
        Assert.Equal( 5, center.getAchievementById( "ACHIEVEMENT_ROCKET_RODEO_ID" ).CurrentValue );
    }

    [Fact]
    public void WithoutTheGameServiceGameCenterListsAndTakesTheAchievements()
    {
        // Only the GPGS setting is turned off, so Game Center becomes the active platform and the
        // entries are AchievementGameCenter.
        typeof( SocialSettings.AndroidSettingsClass ).GetField( "mUseGPGS", BindingFlags.NonPublic | BindingFlags.Instance ).SetValue( SocialSettings.AndroidSettings, false );
        menu();
        run( "click AchievementsButton", "wait 2" );
        Assert.IsType<GameCenterPlatform>( UnityEngine.Social.Active );
        Assert.Equal( 12, AchievementCenter.Instance.AchievementDict.Count );
        Assert.IsType<AchievementGameCenter>( AchievementCenter.Instance.getAchievementById( "ACHIEVEMENT_STAR_DREAMER_ID" ) );
        AchievementRuleHandler.Instance.reportProgress( report( true, true, 3 ) );
        UnityEngine.SocialPlatforms.IAchievement[] reported = null;
        // The callback has to fill reported before the asserts read it.
        UnityEngine.Social.LoadAchievements( a => reported = a );
        Assert.Contains( reported, a => a.id == "ACHIEVEMENT_STAR_DREAMER_ID" && a.completed );
        Assert.Contains( reported, a => a.id == "ACHIEVEMENT_ROCKET_RODEO_ID" && !a.completed );
    }

    [Fact]
    public void LocalAchievementsAdvanceAndResetAll()
    {
        useLocalProvider();
        menu();
        run( "click AchievementsButton", "wait 2" );
        AchievementCenter center = AchievementCenter.Instance;
        Assert.Equal( 12, center.AchievementDict.Count );
        IAchievement rockets = center.getAchievementById( "ACHIEVEMENT_ROCKET_RODEO_ID" ), star = center.getAchievementById( "ACHIEVEMENT_STAR_DREAMER_ID" );
        Assert.IsType<AchievementLocal>( rockets );
        AchievementRuleHandler.Instance.reportProgress( report( true, true, 3 ) );
        // Starting from 0, the report's 3 rockets give 3.
        Assert.Equal( 3, rockets.CurrentValue );
        Assert.True( star.Completed );
        bool? reset = null;
        center.resetAllAchievements( ok => reset = ok );
        Assert.True( reset );
        Assert.Equal( 0, rockets.CurrentValue );
        Assert.False( star.Completed );
        // Besides clearing values, the reset leaves OVER_THE_TOP hidden.
        Assert.True( center.getAchievementById( "ACHIEVEMENT_OVER_THE_TOP_ID" ).Hidden );
        // The reset is saved in the achievements' section, so it survives a restart.
        ArrayList saved = (ArrayList)( (Hashtable)SaveFile.Instance.Data["AchievementSaveFile"] )["achievements"];
        // The saved entry is read with the stored types: one hashtable per achievement and a
        // double currentValue.
        Assert.Contains( saved.Cast<Hashtable>(), h => (string)h["id"] == "ACHIEVEMENT_ROCKET_RODEO_ID" && (double)h["currentValue"] == 0 );
    }

    [Fact]
    public void ProgressFromAWonLevelIsLoadedAtTheNextSignIn()
    {
        useLocalProvider();
        // With FirstRun cleared, stage 1 starts without its tutorial, so the later tap plays the
        // level.
        ProgressTracker.Instance.StoryInfo[0].FirstRun = false;
        menu();
        run( "click AchievementsButton", "wait 2", "click PlayButton", "wait 1", "click Stage1", "wait 4", "tap 10 5", "wait 8" );
        Assert.Equal( 1, AchievementCenter.Instance.getAchievementById( "ACHIEVEMENT_TOP_PERFORMER_ID" ).CurrentValue );
        // Saving PlayerPrefs lets the restarted run read the first run's progress, and the local
        // provider is applied again because the restart begins afresh.
        UnityEngine.PlayerPrefs.Save();
        restart();
        useLocalProvider();
        menu();
        SocialManager.Instance.logout();
        // A level won signed out reports nothing and leaves the saved progress alone.
        AchievementRuleHandler.Instance.reportProgress( report( true, true, 3 ) );
        run( "click AchievementsButton", "wait 2" );
        // TOP_PERFORMER still at 1 shows that the signed-out report added nothing.
        Assert.Equal( 1, AchievementCenter.Instance.getAchievementById( "ACHIEVEMENT_TOP_PERFORMER_ID" ).CurrentValue );
        Assert.True( AchievementCenter.Instance.getAchievementById( "ACHIEVEMENT_UP_THE_TEMPO_ID" ).Completed );
    }
}
