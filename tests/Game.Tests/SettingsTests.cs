/*
 * Drives the settings, credits and tutorial screens from the main menu. Slider values must reach
 * both the master mixer and ProgressTracker, and they must be applied again after a PlayerPrefs
 * save and a restart. Page arrows wrap at both ends on the settings, credits and tutorial screens,
 * and the language button cycles through five languages. A level's first run opens its tutorial
 * and refuses taps until the tutorial is closed.
 */
using System.Collections.Generic;
using System.Linq;
using SmartLocalization;
using UnityEngine;
using Xunit;

public class SettingsTests : World
{
    /// <summary>
    /// GetFloat returns false for a parameter the mixer does not expose, and the assert then fails
    /// the test instead of returning 0.
    /// </summary>
    static float mixer( string name )
    {
        float value;
        Assert.True( AudioAssetData.Instance.mMasterMixer.GetFloat( name, out value ) );
        return value;
    }

    [Fact]
    public void SlidersSetTheMixerAndAreKeptWhenTheScreenCloses()
    {
        menu();
        run( "click SettingsButton", "wait 1" );
        tk2dUIScrollbar effects = find<tk2dUIScrollbar>( "EffectsSlider" ), music = find<tk2dUIScrollbar>( "MusicSlider" );
        Assert.Equal( 1f, effects.Value );
        effects.Value = 0.5f;
        music.Value = 0.25f;
        // Both values equal -80 + 80 × slider: 0.5 gives -40 and 0.25 gives -60.
        Assert.Equal( -40f, mixer( "Effects" ) );
        Assert.Equal( -60f, mixer( "Music" ) );
        Assert.NotNull( find( "SFX-star_4" ) );
        // The vibration toggle sits on the second page, reached with RightButton, and one click
        // turns it off.
        run( "click RightButton", "wait 1", "click VibrationToggle", "click BackButton", "wait 1" );
        Assert.Equal( "MainMenu", top( "MenuUI" ) );
        ProgressTracker p = ProgressTracker.Instance;
        Assert.Equal( new object[] { 0.5f, 0.25f, false }, new object[] { p.SoundEffectsVolume, p.MusicVolume, p.EnableRumble } );

        // The program writes its preferences when it ends; the next run applies and shows the values.
        PlayerPrefs.Save();
        restart();
        menu();
        run( "click SettingsButton", "wait 1" );
        Assert.Equal( -60f, mixer( "Music" ) );
        // The new run applies the saved values but opens on Page1 again.
        Assert.Equal( 0.5f, find<tk2dUIScrollbar>( "EffectsSlider" ).Value );
        Assert.False( find<tk2dUIToggleButton>( "VibrationToggle" ).IsOn );
        Assert.NotNull( find( "Page1" ) );
    }

    [Fact]
    public void PagesWrapBothWays()
    {
        menu();
        run( "click SettingsButton", "wait 1" );
        var shown = new List<string>();
        // With two pages, Right, Right, Left from Page1 shows Page2, then Page1 by wrapping
        // forward, then Page2 by wrapping back.
        foreach( string arrow in new[] { "RightButton", "RightButton", "LeftButton" } )
        {
            run( "click " + arrow, "wait 1" );
            shown.Add( find( "Page1" ) != null ? "Page1" : "" + (find( "Page2" ) != null ? "Page2" : "") );
        }
        Assert.Equal( new[] { "Page2", "Page1", "Page2" }, shown );
    }

    [Fact]
    public void LanguageCyclesAndTextsFollow()
    {
        menu();
        run( "click SettingsButton", "wait 1", "click RightButton", "wait 1" );
        tk2dTextMesh title = find( "Settings" ).transform.Find( "Title" ).GetComponent<tk2dTextMesh>();
        var titles = new List<string>();
        // Five clicks run through fr, de, it and es, then back to en. Requiring five distinct
        // titles catches any text that fails to follow the language.
        foreach( string code in new[] { "fr", "de", "it", "es", "en" } )
        {
            run( "click LanguageButton", "wait 0.1" );
            Assert.Equal( code, LanguageManager.Instance.LoadedLanguage );
            Assert.Equal( en( "btn_settings" ), title.text );
            Assert.Equal( en( "language_name" ), find( "LanguageButton" ).GetComponentInChildren<tk2dTextMesh>().text );
            Assert.Equal( en( "settings_language" ), find<tk2dUITextInput>( "NameInput" ).emptyDisplayText );
            titles.Add( title.text );
        }
        Assert.Equal( 5, titles.Distinct().Count() );
    }
}

public class BrowserTests : World
{
    [Fact]
    public void CreditPagesWrapWithTheirNumber()
    {
        menu();
        run( "click CreditsButton", "wait 1" );
        // Left from page 1 wraps to 3/3. Two Rights then pass through page 1 and stop on 2/3.
        Assert.Equal( "1/3", text( "PageNumber" ) );
        Assert.Equal( en( "credits_title" ) + "\n\n" + en( "credits_made_by" ), text( "CreditText" ) );
        run( "click LeftButton", "wait 1" );
        Assert.Equal( "3/3", text( "PageNumber" ) );
        Assert.Equal( en( "credits_thanks" ), text( "CreditText" ) );
        run( "click RightButton", "wait 1", "click RightButton", "wait 1" );
        Assert.Equal( "2/3", text( "PageNumber" ) );
        Assert.Equal( en( "credits_libraries" ) + "\n2D Toolkit\nDOTween\nSmart Localization\nBouncy Castle", text( "CreditText" ) );
    }

    [Fact]
    public void TutorialShowsPagesOfPlayedStagesAndLoops()
    {
        List<LevelData> story = ProgressTracker.Instance.StoryInfo;
        story[1].Locked = story[2].Locked = false;
        story[0].FirstRun = story[1].FirstRun = false;
        menu();
        run( "click TutorialButton", "wait 1" );
        TutorialPage[] pages = find( "Pages" ).GetComponentsInChildren<TutorialPage>();
        Assert.Equal( new[] { "tutorial_cannon_title", "tutorial_grapple_title", "tutorial_tilt_title" }.Select( en ), pages.Select( p => p.mTitle.text ) );
        // The sprite colour marks the page in view: white for the current page and gray for the
        // rest. pages[2] turns white after Left wraps to the last page.
        Assert.Equal( new[] { Color.white, Color.gray, Color.gray }, pages.Select( p => p.mSprite.color ) );
        run( "click LeftButton", "wait 1" );
        Assert.Equal( -19f, find( "Pages" ).transform.localPosition.x );
        Assert.Equal( Color.white, pages[2].mSprite.color );
        Assert.NotNull( find( "BackButton" ) );
        Assert.Null( find( "TapToContinue" ) );
    }

    [Fact]
    public void FirstRunOfALevelOpensItsTutorialUntilClosed()
    {
        menu();
        // Stage 1 still has FirstRun set, so the level opens its tutorial, and the flag is cleared
        // while the tutorial shows.
        run( "click PlayButton", "wait 1", "click Stage1", "wait 4" );
        Assert.Equal( "Tutorial", top( "Hud" ) );
        Assert.False( ProgressTracker.Instance.StoryInfo[0].FirstRun );
        Assert.Null( find( "BackButton" ) ?? find( "TapToContinue" ) );
        // Taps are refused while the tutorial covers the level, and its TapToContinue appears only
        // after moving to the next page.
        Assert.Contains( "refused", run( "tap 10 5" ) );
        run( "click RightButton", "wait 1", "click TapToContinue", "wait 2" );
        Assert.Null( top( "Hud" ) );
        Assert.DoesNotContain( "refused", run( "tap 10 5" ) );
        Assert.True( find<Slinky>( "Slinky" ).gameObject.activeSelf );
    }
}
