/*
 * Paged credits viewer: mCreditsScreen holds one list of lines per page, and the shown page's
 * lines are joined with newlines into mCreditText, then fitted by FitTextInBox. The left and right
 * buttons step mCurrentPage with wraparound and call changePage. changePage blocks input with
 * mGlobalNoClick, fades the text out, swaps in the new page and fades it back in. OnEnable jumps
 * back to page 1 without a fade, and a language change reloads the credits.
 */
using System.Collections.Generic;

using UnityEngine;

using DG.Tweening;

using SmartLocalization;

public partial class CreditScreen : MonoBehaviour
{
    public string mCreditXMLPath = "xml/credits";

    public GameObject mGlobalNoClick;

    public tk2dUIItem mButtonLeft;
    tk2dBaseSprite mButtonSpriteL;
    public tk2dUIItem mButtonRight;
    tk2dBaseSprite mButtonSpriteR;

    public tk2dTextMesh mCreditText;
    public tk2dTextMesh mPageNumberIndicator;

    int mMaxPage;
    int mCurrentPage;
    public GameObject mTextPage;

    public float mChangePageDuration = 0.5f;

    /// <summary>
    /// The outer index is the page and the inner index is the line within it; page 0 must exist for
    /// OnEnable.
    /// </summary>
    List<List<string>> mCreditsScreen = new List<List<string>>();

    void Awake()
    {
        loadCredits();

        mButtonSpriteL = mButtonLeft.GetComponentInChildren<tk2dBaseSprite>();
        mButtonSpriteR = mButtonRight.GetComponentInChildren<tk2dBaseSprite>();

        mButtonLeft.OnClick += delegate
        {
            // Left wraps from the first page to the last: with mMaxPage 3, page 0 becomes 2.
            --mCurrentPage;
            if( mCurrentPage < 0 )
            {
                mCurrentPage = mMaxPage - 1;
            }

            // The opposite arrow sprite stays hidden until changePage's fade-in completes and
            // shows both again.
            mButtonSpriteR.gameObject.SetActive( false );
            changePage();
        };

        mButtonRight.OnClick += delegate
        {
            // Prefix increment then modulo wraps the last page back to 0: with mMaxPage 3, page 2
            // becomes 3 % 3 = 0. mMaxPage must be non-zero here.
            mCurrentPage = ++mCurrentPage % mMaxPage;

            mButtonSpriteL.gameObject.SetActive( false );
            changePage();
        };

        mPageNumberIndicator.text = (mCurrentPage+1) + "/" + mMaxPage;


        // Subscribe to languagechange
        LanguageManager.Instance.OnChangeLanguage += new ChangeLanguageEventHandler(onLanguageChange);
    }

    void onLanguageChange(LanguageManager languageManager = null)
    {
        loadCredits();
    }

    void OnEnable()
    {
        resetToFirstPage();
    }

    void resetToFirstPage()
    {
        mCurrentPage = 0;
        mPageNumberIndicator.text = (mCurrentPage+1) + "/" + mMaxPage;

        mCreditText.text = string.Empty;
        List<string> textInPage = mCreditsScreen[mCurrentPage];
        for( int i = 0; i < textInPage.Count; ++i )
        {
            mCreditText.text += textInPage[i];

            // except last line
            if( i != textInPage.Count-1 )
                mCreditText.text += "\n";
        }
        mCreditText.Commit();
        mCreditText.GetComponent<FitTextInBox>().resize();
    }

    void changePage()
    {
        SoundManager.Instance.playCue( "menu", "PageFlip" );

        // Each half of the transition takes half the duration, so 0.25 s each at the default 0.5.
        float subDuration = mChangePageDuration / 2.0f;
        mGlobalNoClick.SetActive( true );
        fadeOutPreviousPage( subDuration ).OnComplete( () =>
        {
            // The page text is swapped only here, after the fade-out completes, so the old page
            // never shows the new text at full opacity.
            fadeInCurrentPage( subDuration ).OnComplete( () => 
            {
                // Enable back button after done
                mButtonSpriteL.gameObject.SetActive( true );
                mButtonSpriteR.gameObject.SetActive( true );
                mGlobalNoClick.SetActive( false );
            }); 
        } );
    }

    DG.Tweening.Tween fadeOutPreviousPage( float duration )
    {
        return tk2dTweenUtils.DoFade( mCreditText, 0f, duration );
    }

    DG.Tweening.Tween fadeInCurrentPage( float duration )
    {
        mPageNumberIndicator.text = (mCurrentPage+1) + "/" + mMaxPage;

        mCreditText.text = string.Empty;
        List<string> textInPage = mCreditsScreen[mCurrentPage];
        for( int i = 0; i < textInPage.Count; ++i )
        {
            mCreditText.text += textInPage[i];

            // except last line
            if( i != textInPage.Count-1 )
                mCreditText.text += "\n";
        }
        mCreditText.Commit();
        mCreditText.GetComponent<FitTextInBox>().resize();

        return tk2dTweenUtils.DoFade( mCreditText, 1f, duration );
    }
}
