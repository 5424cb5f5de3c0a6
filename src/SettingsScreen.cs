/*
 * Settings panel with pages shown one at a time and controls for effects volume, music volume and
 * vibration. The volume sliders apply changes to SoundManager live. OnEnable loads all three
 * values from ProgressTracker, and OnDisable writes them back and saves. The left and right
 * buttons cycle through mPageGOs with wraparound, fading the current page out and the new one in
 * while mGlobalNoClick blocks input.
 */
using System.Collections;
using UnityEngine;

using DG.Tweening;

public class SettingsScreen : MonoBehaviour 
{
    public GameObject mGlobalNoClick;

    public tk2dUIItem mButtonLeft;
    tk2dBaseSprite mButtonSpriteL;
    public tk2dUIItem mButtonRight;
    tk2dBaseSprite mButtonSpriteR;

    int mMaxPage;
    int mCurrentPageIndex;

    public GameObject[] mPageGOs;

    GameObject mCurrentPageGO;

    // Instances
    public tk2dUIScrollbar mEffectsControl;
    public tk2dUIScrollbar mMusicControl;
    public tk2dUIToggleButton mVibrationToggle;

    public float mChangePageDuration = 0.5f;
    
    /// <summary>
    /// Gates the effects preview cue. It is false during a cue's 1.2 s cooldown and while
    /// loadSettings sets the effects slider.
    /// </summary>
    bool mPlayAdjustSFXFeedback = true;

    void Awake()
    {
        mMaxPage = mPageGOs.Length;

        mButtonSpriteL = mButtonLeft.GetComponentInChildren<tk2dBaseSprite>();
        mButtonSpriteR = mButtonRight.GetComponentInChildren<tk2dBaseSprite>();

        mButtonLeft.OnClick += delegate
        {
            --mCurrentPageIndex;
            if( mCurrentPageIndex < 0 )
                mCurrentPageIndex = mMaxPage - 1;

            mButtonSpriteR.gameObject.SetActive( false );
            changePage();
        };

        mButtonRight.OnClick += delegate
        {
            // Right wraps from the last page to 0: with 3 pages, index 2 becomes 3 % 3 = 0.
            // mPageGOs must not be empty, because Awake reads element 0.
            mCurrentPageIndex = ++mCurrentPageIndex % mMaxPage;

            mButtonSpriteL.gameObject.SetActive( false );
            changePage();
        };

        // These defaults are set before the OnScroll handlers are attached, so they reach no
        // SoundManager call and play no cue.
        mEffectsControl.Value = 1f;
        mMusicControl.Value = 1f;
        mVibrationToggle.IsOn = true;

        mEffectsControl.OnScroll += delegate( tk2dUIScrollbar scrollbar )
        {
            SoundManager.Instance.setEffectVolume( scrollbar.Value );

            StartCoroutine( soundOnAdjustSFX() );
        };

        mMusicControl.OnScroll += delegate( tk2dUIScrollbar scrollbar )
        {
            SoundManager.Instance.setMusicVolume( scrollbar.Value );
        };

        mCurrentPageGO = mPageGOs[0];
        for( int i = 0; i < mPageGOs.Length; ++i )
        {
            mPageGOs[i].SetActive( i == 0 );
        }
    }

    /// <summary>
    /// Each OnScroll call starts this, but calls that arrive while the flag is false end at once,
    /// so the cue plays at most once per 1.2 s.
    /// </summary>
    IEnumerator soundOnAdjustSFX()
    {
        if( !mPlayAdjustSFXFeedback )
            yield break;

        mPlayAdjustSFXFeedback = false;

        SoundManager.Instance.playCue( "menu", "star_4" );
        yield return new WaitForSeconds( 1.2f );

        mPlayAdjustSFXFeedback = true;
    }

    void changePage()
    {
        SoundManager.Instance.playCue( "menu", "PageFlip" );

        float subDuration = mChangePageDuration / 2.0f;
        mGlobalNoClick.SetActive( true );
        // DoFade on a GameObject returns an indexed set of tweens; only the first one's completion
        // drives the page swap and the fade-in.
        tk2dTweenUtils.DoFade( mCurrentPageGO, 0f, subDuration )[0].OnComplete( () =>
        {
            mCurrentPageGO.SetActive( false );
            mCurrentPageGO = mPageGOs[mCurrentPageIndex];
            mCurrentPageGO.SetActive( true );

            tk2dTweenUtils.DoFade( mCurrentPageGO, 1f, subDuration )[0].OnComplete( () => 
            {
                // Enable back button after done
                mButtonSpriteL.gameObject.SetActive( true );
                mButtonSpriteR.gameObject.SetActive( true );
                mGlobalNoClick.SetActive( false );

            }); 
        } );
    }

    /// <summary>
    /// Runs after Awake has set mCurrentPageGO, so it can hide whichever page was left showing and
    /// reopen on page 0.
    /// </summary>
    void OnEnable()
    {
        // Refresh At least Every time trigger page to main page
        mCurrentPageIndex = 0;
        mCurrentPageGO.SetActive( false );
        mCurrentPageGO = mPageGOs[mCurrentPageIndex];
        mCurrentPageGO.SetActive( true );

        // User possibly changed the preference previously, refresh every time
        loadSettings();
    }

    void OnDisable()
    {
        saveSettings();
    }

    void loadSettings()
    {
        // The flag is off during the effects assignment, so if loading the saved value raises
        // OnScroll, soundOnAdjustSFX returns before playing a cue.
        mPlayAdjustSFXFeedback = false;

        mEffectsControl.Value = ProgressTracker.Instance.SoundEffectsVolume;

        mPlayAdjustSFXFeedback = true;

        mMusicControl.Value = ProgressTracker.Instance.MusicVolume;
        mVibrationToggle.IsOn = ProgressTracker.Instance.EnableRumble;
    }

    void saveSettings()
    {
        ProgressTracker.Instance.SoundEffectsVolume = mEffectsControl.Value;
        ProgressTracker.Instance.MusicVolume = mMusicControl.Value;
        ProgressTracker.Instance.EnableRumble = mVibrationToggle.IsOn;

        ProgressTracker.Instance.Save();
    }

    /// <summary>
    /// Cycles the loaded language en, fr, de, it, es, then back to en; any other language switches
    /// to en.
    /// </summary>
    void switchLanguage()
    {
        switch( SmartLocalization.LanguageManager.Instance.LoadedLanguage )
        {
            case "en":
                SmartLocalization.LanguageManager.Instance.ChangeLanguage( "fr" );
            break;

            case "fr":
                SmartLocalization.LanguageManager.Instance.ChangeLanguage( "de" );
            break;

            case "de":
                SmartLocalization.LanguageManager.Instance.ChangeLanguage( "it" );
            break;

            case "it":
                SmartLocalization.LanguageManager.Instance.ChangeLanguage( "es" );
            break;

            case "es":
                SmartLocalization.LanguageManager.Instance.ChangeLanguage( "en" );
            break;

            default:
                SmartLocalization.LanguageManager.Instance.ChangeLanguage( "en" );
            break;
        }
    }
}
