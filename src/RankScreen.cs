/*
 * Shows the player's rank from their total stars, then counts in the stars from
 * PostLevelData.sStarToAdd one at a time. refresh derives the rank from the total minus the
 * pending stars and restyles the rank objects when the rank changes. On any change after the
 * first, it also pushes mRankupNotification. rankupImp runs after the base push and pauses while
 * mIsRankNotifying is set; any pop on the parent StateMachine clears that flag.
 */
using System.Collections;
using UnityEngine;

public class RankScreen : GuiPage
{
    public GameObject[] mRankGOs;
    public GameObject mToNextRankGO;
    public tk2dTextMesh mText_StarToNextRank;

    int mCurrentRank = 0;
    int mCurrentStarEarned = 30;
    int mPreviousRank = -1;
    /// <summary>
    /// Cumulative thresholds, where rank r needs STAR_REQUIRED_RANK[r-1] stars. For example, 12
    /// stars passes 5 and 10 but not 20, giving rank 2 with 20 - 12 = 8 stars to go. int.MaxValue
    /// stops the search, so the top rank is index 6.
    /// </summary>
    readonly int[] STAR_REQUIRED_RANK = new int[] { 5, 10, 20, 35, 50, 75, int.MaxValue };

    public GameObject mPopButton;
    public GameObject mTapToContinue;

    public State mRankupNotification;

    public Color mActiveRankColor = new Color(1f, 0.64f, 0f, 1f);
    public Color mInactiveRankColor = new Color(0.32f, 0.2f, 0f, 1f);

    bool mIsRankNotifying = false;

    protected override void Awake()
    {
        base.Awake();
        GetComponentInParent<StateMachine>().EvtOnPop += RankScreen_EvtOnPop;
    }

    void RankScreen_EvtOnPop(State oldState, State newState)
    {
        if( !mIsRankNotifying )
            return;

        mIsRankNotifying = false;
    }

    public override IEnumerator onPush()
    {
        gameObject.SetActive( true );

        // The pop button appears at once only when no stars are pending; otherwise rankupImp shows
        // tap-to-continue when it finishes.
        showPopButton( PostLevelData.sStarToAdd == 0 );
        showTapToContinue( false );

        refresh();

        yield return StartCoroutine( base.onPush() );

        StartCoroutine( rankupImp() );
    }

    void showPopButton( bool visible)
    {
        mPopButton.SetActive( visible );
    }

    void showTapToContinue( bool visible )
    {
        mTapToContinue.SetActive( visible );
    }

    void refresh()
    {
        // Pending stars are left out, so the count starts at the pre-level total and rises as
        // rankupImp decrements sStarToAdd.
        mCurrentStarEarned = ProgressTracker.Instance.CountTotalStars() - PostLevelData.sStarToAdd;

        // Find current rank
        mCurrentRank = 0;
        while( mCurrentStarEarned >= STAR_REQUIRED_RANK[mCurrentRank] )
        {
            ++mCurrentRank;
        }

        mText_StarToNextRank.text = (STAR_REQUIRED_RANK[mCurrentRank] - mCurrentStarEarned).ToString();

        if( mPreviousRank == mCurrentRank )
            return;

        // refresh active rank look
        for( int i = 0; i < mRankGOs.Length; ++i )
        {
            // Ranks up to the current one are shown, the current one in the active colour and
            // holding the next-rank marker at its origin; higher ranks are hidden.
            if( mCurrentRank >= i )
            {
                mRankGOs[i].SetActive( true );

                // Look effect
                tk2dTextMesh text = mRankGOs[i].GetComponentInChildren<tk2dTextMesh>();
                if( text != null )
                {
                    text.color = (mCurrentRank == i) ? mActiveRankColor : mInactiveRankColor;
                }

                if( mCurrentRank == i )
                {
                    // set parent to mRankGOs[i].transform
                    mToNextRankGO.transform.parent = mRankGOs[i].transform;
                    mToNextRankGO.transform.localPosition = Vector3.zero;
                }
            }
            else
            {
                mRankGOs[i].SetActive( false );
            }
        }

        // Hide star to next star at last rank
        mToNextRankGO.SetActive( mCurrentRank != STAR_REQUIRED_RANK.Length - 1);
        mText_StarToNextRank.gameObject.SetActive( mCurrentRank != STAR_REQUIRED_RANK.Length - 1 );

        // -1 means no rank seen yet, so the first refresh only records the rank; later rank
        // changes push the notification.
        if( mPreviousRank == -1 )
        {
            mPreviousRank = mCurrentRank;
        }
        else
        {
            // Prompt rankup
            mPreviousRank = mCurrentRank;
            showRankupNotification();
        }
    }

    IEnumerator rankupImp()
    {
        if( PostLevelData.sStarToAdd == 0 )
            yield break;

        yield return new WaitForSeconds( 0.1f );

        // One star per step: refresh, wait out any notification, then 0.25 s. Three pending stars
        // take about 0.1 + 3 × 0.25 = 0.85 s when no rank-up occurs.
        while( PostLevelData.sStarToAdd > 0 )
        {
            --PostLevelData.sStarToAdd;
            refresh();
            while( mIsRankNotifying ) yield return null;
            yield return new WaitForSeconds( 0.25f );
        }

        showTapToContinue( true );
    }

    void showRankupNotification()
    {
        Debug.Log( "Show Rankup Notification" );

        mIsRankNotifying = true;
        GetComponentInParent<StateMachine>().requestState( mRankupNotification, StateMachine.TransitionMode.Push );

        SoundManager.Instance.playCue( "menu", "achievement_unlocked" );
    }
}
