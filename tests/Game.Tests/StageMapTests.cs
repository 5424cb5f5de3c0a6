/*
 * Drives the adventure map: selecting and then loading a stage, the sequence of icons after a
 * victory, stage unlocking, star counting, the rank-up notice and the mapping from total stars to
 * Rank. Tests prime ProgressTracker.StoryInfo, PostLevelData or StateRequestFromOthersScene before
 * menu(), so the map opens in the wanted state. scene reports the active scene, which shows when a
 * level has loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StageMapTests : World
{
    static string scene { get { return SceneManager.GetActiveScene().name; } }

    [Fact]
    public void FirstTapSelectsAStageAndASecondLoadsIt()
    {
        List<LevelData> story = ProgressTracker.Instance.StoryInfo;
        // Stages 2 and 8 are unlocked but stage 3 is not, so clicking Stage3 is refused. Stage 2
        // has CollectedAll set and shows the balloons icon once selected.
        story[1].Locked = story[7].Locked = false;
        story[1].CollectedAll = true;
        menu();
        run( "click PlayButton", "wait 1" );
        Assert.NotNull( find( "Arena2" ) );
        Assert.Null( find( "IconBalloons" ) );
        Assert.Contains( "refused", run( "click Stage3" ) );
        run( "click Stage2", "wait 0.5" );
        Assert.Equal( en( "worldmap_act" ) + " 2", text( "Act" ) );
        Assert.Equal( en( "worldmap_prefix" ) + " " + en( "rank_unknown" ), text( "RankTitle" ) );
        tk2dTextMesh title = find<tk2dTextMesh>( "RankTitle" );
        // The rank title's estimated text width must be 6 to three decimals.
        Assert.Equal( 6f, title.GetEstimatedMeshBoundsForString( title.text ).size.x, 3 );
        Assert.NotNull( find( "IconBalloons" ) );
        Assert.Null( find( "IconTimer" ) ?? find( "IconStar" ) ?? find( "IconPerfectRun" ) );
        // The first tap only selects the stage; the scene changes after a second tap and the
        // loading screen.
        Assert.Equal( "main_menu", scene );
        run( "click Stage2", "wait 0.5" );
        Assert.Equal( string.Format( en( "loading_level" ), 2 ), text( "Text" ) );
        Assert.Contains( "refused", run( "click Stage2" ) );   // the loading screen covers the map
        run( "wait 2" );
        Assert.Equal( "level2", scene );
    }

    [Fact]
    public void AfterAWinIconsPopInTheNextStageOpensAndStarsAreCounted()
    {
        ProgressTracker.Instance.StoryInfo[0].FirstRun = false;
        menu();
        run( "click PlayButton", "wait 1" );
        Assert.Null( find( "Arena2" ) );
        run( "click Stage1", "wait 4", "tap 10 5", "wait 8" );
        Assert.Equal( "Victory", top( "Hud" ) );
        // 1 | 4 | 16 is 21, meaning three separate flag bits were newly earned.
        Assert.Equal( 1 | 4 | 16, PostLevelData.sNewEarnedFlags );
        run( "click TapToContinue", "wait 0.5" );
        var seen = new List<string>();
        string refused = "";
        // Stepping stops once the Rank screen shows TapToContinue, or after 300 frames. Each event
        // is recorded once, in the order first seen, and clicks made while InputBlock is present
        // are collected.
        for( int i = 0; i < 300 && (top( "MenuUI" ) != "Rank" || find( "TapToContinue" ) == null); ++i )
        {
            Engine.Step();
            if( find( "InputBlock" ) != null )
                refused += run( "click Stage1" );
            LevelItemUI stage2 = find<LevelItemUI>( "Stage2" );
            foreach( string e in new[] { find( "IconTimer" ) != null ? "timer" : null, find( "IconPerfectRun" ) != null ? "perfect run" : null,
                stage2 != null && !stage2.mIsLocked ? "stage 2 open" : null, top( "MenuUI" ) == "Rank" ? "stars " + text( "StarsToNextRank" ) : null } )
                if( e != null && !seen.Contains( e ) )
                    seen.Add( e );
        }
        // The stars-to-next-rank counter is seen falling from 5 to 2.
        Assert.Equal( new[] { "timer", "perfect run", "stage 2 open", "stars 5", "stars 4", "stars 3", "stars 2" }, seen );
        Assert.Contains( "click Stage1: refused, a cover", refused );
        Assert.Equal( en( "worldmap_act" ) + " 2", text( "Act" ) );
        run( "click TapToContinue", "wait 1" );
        Assert.Equal( "Adventure", top( "MenuUI" ) );
        // Continuing clears PostLevelData, leaving no stars or flags to add and no next level.
        Assert.Equal( 0, PostLevelData.sStarToAdd + PostLevelData.sNewEarnedFlags );
        Assert.Equal( -1, PostLevelData.sNextLevel );
        run( "key Escape", "wait 1" );
        Assert.Equal( "MainMenu", top( "MenuUI" ) );
    }

    [Fact]
    public void PassingARankThresholdShowsTheNotice()
    {
        // 31 has five bits set, which counts as five stars for stage 1, and two more stars are
        // pending.
        ProgressTracker.Instance.StoryInfo[0].StarFlag = 31;
        PostLevelData.sStarToAdd = 2;
        StateRequestFromOthersScene.TargetState = "Adventure";
        menu();
        // The notice shows before the Rank screen, and the Rank screen gets TapToContinue only
        // after OK.
        Assert.Equal( "RankUp", top( "MenuUI" ) );
        Assert.Equal( en( "rank_newbie" ), find( "Rank1" ).GetComponentInChildren<tk2dTextMesh>().text );
        Assert.Equal( new Color( 1f, 0.64f, 0f, 1f ), find( "Rank1" ).GetComponentInChildren<tk2dTextMesh>().color );
        Assert.Null( find( "Rank2" ) );
        Assert.Equal( "5", text( "StarsToNextRank" ) );
        Assert.Null( find( "TapToContinue" ) );
        run( "click OkButton", "wait 1" );
        Assert.Equal( "Rank", top( "MenuUI" ) );
        Assert.NotNull( find( "TapToContinue" ) );
    }

    [Theory]
    [InlineData( 4, Rank.UNKNOWN )]
    [InlineData( 5, Rank.NEWBIE )]
    [InlineData( 10, Rank.ACROBAT )]
    [InlineData( 20, Rank.GREAT )]
    [InlineData( 35, Rank.AWESOME )]
    [InlineData( 50, Rank.MAGNIFICENT )]
    [InlineData( 75, Rank.LEGEND )]
    public void RankFollowsTheStarThresholds( int stars, Rank rank )
    {
        ProgressTracker p = ProgressTracker.Instance;
        for( int i = 0; i < 15; ++i, stars -= 5 )
            p.StoryInfo[i].StarFlag = (1 << System.Math.Clamp( stars, 0, 5 )) - 1;
        p.RefreshRank();
        Assert.Equal( rank, p.Rank );
    }
}
