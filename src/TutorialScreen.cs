/*
 * Shows tutorial pages as a horizontal strip that the left and right buttons scroll one page at a
 * time. setupPage builds the page lists from TutorialManager, localizes title and description
 * keys, and clones the template page as needed. refreshPage positions the strip and tints the
 * pages, and changePage tweens the strip to the new index. Navigation wraps when mLoop is set and
 * otherwise stops at either end, and the pages are rebuilt whenever the language changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using SmartLocalization;

public class TutorialScreen : MonoBehaviour {
	
	public GameObject mGlobalNoClick;
	public GameObject mPopButton;
	public GameObject mTapToContinue;

	public tk2dUIItem mButtonLeft;
	private tk2dBaseSprite mButtonSpriteL;
	public tk2dUIItem mButtonRight;
	private tk2dBaseSprite mButtonSpriteR;
	

	/// <summary>
	/// Page objects are reused across rebuilds. The template occupies slot 0, and extra clones are
	/// deactivated rather than removed when the page count shrinks.
	/// </summary>
	private List<GameObject> mPageGOs = new List<GameObject>();
	private int mMaxPage;
	private int mCurrentPageIndex;
	private GameObject mCurrentPageGO;
	public GameObject mBasePageGO;
	public Transform mPageHolder;
	private List<string> mTitles;
	private List<string> mDescriptions;
	private List<string> mPanels;
	public bool mIsInGame;
	
	public float mDistBetweenPage = 9.5f;
	public float mChangePageDuration = 0.5f;
	public float mPageFadeDuration = 0.1f;
	
	public string mTutorialXMLPath = "xml/tutorials";
	public bool mLoop = true;

	public static bool sFirstRunTutorial = false;
	
	
	#region Init
	private void Awake()
	{
		//get sprite button
		mButtonSpriteL = mButtonLeft.GetComponentInChildren<tk2dBaseSprite>();
		mButtonSpriteR = mButtonRight.GetComponentInChildren<tk2dBaseSprite>();

		mButtonLeft.OnClick += () =>
		{
			if (mLoop)
			{
				// Going left from page 0 wraps to the last page, mMaxPage - 1.
				mCurrentPageIndex--;
				if (mCurrentPageIndex < 0)
				{
					mCurrentPageIndex = mMaxPage - 1;
				}
			}
			else
			{
				if (mCurrentPageIndex > 0)
				{
					mCurrentPageIndex--;
				}
				else
				{
					return;
				}
			}
			// The opposite arrow is hidden during the move, and refreshNavigateButton restores it
			// when the tween completes.
			mButtonSpriteR.gameObject.SetActive(false);
			changePage();
		};

		mButtonRight.OnClick += () =>
		{
			if (mLoop)
			{
				// With 3 pages, index 2 advances to 3 and wraps to 0.
				mCurrentPageIndex = (++mCurrentPageIndex) % mMaxPage;
			}
			else
			{
				if (mCurrentPageIndex + 1 < mMaxPage)
				{
					mCurrentPageIndex++;
				}
				else
				{
					return;
				}
			}
			mButtonSpriteL.gameObject.SetActive(false);
			changePage();
		};

		//generate page
		setupPage();

		//listen events
		SmartLocalization.LanguageManager.Instance.OnChangeLanguage += onLanguageChange;
	}

	

	private void OnDestroy()
	{

		//unlisten events
		if (LanguageManager.HasInstance)
		{
			LanguageManager.Instance.OnChangeLanguage -= onLanguageChange;
		}
	}
	#endregion
	
	#region MonoBehaviour
	private void onLanguageChange(LanguageManager languageManager = null)
	{
		setupPage();
	}
	
	private void OnEnable()
	{
		mTapToContinue.SetActive(false);
		// The close button is hidden during the first-run tutorial. refreshPage and changePage
		// show the tap-to-continue prompt on its last page.
		mPopButton.SetActive(!sFirstRunTutorial);

		// In game, setupPage already set the index to the first page of the current level's
		// tutorial, so that index is kept.
		if (!mIsInGame)
		{
			mCurrentPageIndex = 0;
		}
		refreshPage();

		StartCoroutine(waitNextFrame(()=>refreshNavigateButton()));
	}

	private IEnumerator waitNextFrame(Action callback)
	{
		yield return null;
		callback();
	}

	#endregion
	
	#region Private
	private void refreshPage()
	{
		//move page
		Vector3 pos = mPageHolder.localPosition;
		// Page i sits at x = i * mDistBetweenPage, so shifting the holder by -index * distance
		// brings the current page to the holder parent's origin. For example, index 2 with spacing
		// 9.5 gives -19.
		pos.x = mCurrentPageIndex * -mDistBetweenPage;
		mPageHolder.localPosition = pos;

		for (int i = 0; i < mMaxPage; i++)
		{
			if (mPageGOs[i].activeSelf)
			{
				mPageGOs[i].GetComponent<TutorialPage>().setPageData(mTitles[i], mDescriptions[i], mPanels[i]);
				tk2dBaseSprite[] sprites = mPageGOs[i].GetComponentsInChildren<tk2dBaseSprite>(true);

				for (int j = 0; j < sprites.Length; j++) 
				{
					// Every page except the current one is tinted gray, and each sprite keeps its
					// own alpha.
					Color color = (mCurrentPageIndex != i) ? Color.gray : Color.white;
					color.a = sprites[j].color.a;
					sprites[j].color = color;
				}
			}
		}

		mCurrentPageGO = mPageGOs[mCurrentPageIndex];
		
		//change text for First run
		if (sFirstRunTutorial && mCurrentPageIndex == mMaxPage - 1)
		{
			mTapToContinue.SetActive(true);
		}
	}
	
	private void setupPage()
	{
		// Without GameStats, the last level is used as the upper bound.
		int displayLevel = GameStats.Instance == null ? (ProgressTracker.Instance.TotalLevels - 1) :  GameStats.Instance.Level;
		var maxTutorialLevel = TutorialManager.Instance.GetLatestTutorial(displayLevel);
		
		//generate title
		mTitles = new List<string>();
		var titleKeys = TutorialManager.Instance.GetTutorialTitlesBefore(maxTutorialLevel);
		titleKeys.AddRange(TutorialManager.Instance.GetTutorialTitle(maxTutorialLevel));
		titleKeys.AddRange(TutorialManager.Instance.GetTutorialTitlesAfter(maxTutorialLevel));
		for (int i = 0; i < titleKeys.Count; i++)
		{
			mTitles.Add(string.Empty);
			// Empty keys, such as those from entries without a title, stay empty instead of being
			// looked up.
			if (titleKeys[i] != string.Empty)
			{
				mTitles[i] = SmartLocalization.LanguageManager.Instance.GetTextValue(titleKeys[i]);
			}
		}
		
		//generate description
		mDescriptions = new List<string>();
		var descriptionKeys = TutorialManager.Instance.GetTutorialDescriptionsBefore(maxTutorialLevel);
		descriptionKeys.AddRange(TutorialManager.Instance.GetTutorialDescription(maxTutorialLevel));
		descriptionKeys.AddRange(TutorialManager.Instance.GetTutorialDescriptionsAfter(maxTutorialLevel));
		for (int i = 0; i < descriptionKeys.Count; i++)
		{
			mDescriptions.Add(string.Empty);
			if (descriptionKeys[i] != string.Empty)
			{
				mDescriptions[i] = SmartLocalization.LanguageManager.Instance.GetTextValue(descriptionKeys[i]);
			}
		}
		
		//generate panel
		mPanels = TutorialManager.Instance.GetTutorialPanelsBefore(maxTutorialLevel);
		if (mIsInGame)
		{
			// The index is recorded before the current level's panels are appended, so it points
			// at that level's first panel. For example, 4 earlier panels give index 4.
			mCurrentPageIndex = mPanels.Count;
		}
		mPanels.AddRange(TutorialManager.Instance.GetTutorialPanels(maxTutorialLevel));
		mPanels.AddRange(TutorialManager.Instance.GetTutorialPanelsAfter(maxTutorialLevel));
		if (mPageGOs.Count == 0)
		{
			mPageGOs.Add(mBasePageGO);
		}
		
		//create page go
		for (int i = 0; i < mPanels.Count; i++)
		{
			// Clones are made only for indices not yet backed by an object, and they are placed
			// mDistBetweenPage apart under mPageHolder.
			if (mPageGOs.Count == i)
			{
				mPageGOs.Add(GameObject.Instantiate(mBasePageGO));
				mPageGOs[i].transform.parent = mPageHolder;
				mPageGOs[i].transform.localPosition = new Vector3(mDistBetweenPage * i, 0f, 0f);	
			}
		}
		
		//set max page
		mMaxPage = mPanels.Count;
		
		//turn off additional page
		for (int i = mMaxPage; i < mPageGOs.Count; i++)
		{
			// Pages past the current count are hidden, and refreshPage fills only pages that are
			// active.
			mPageGOs[i].SetActive(false);
		}
	}
	
	private void changePage()
	{
		SoundManager.Instance.playCue("menu","PageFlip");
		//move page
		float pos = mCurrentPageIndex * -mDistBetweenPage;
		// Blocks input until the tween finishes; the OnComplete callback turns it back off.
		mGlobalNoClick.SetActive(true);
		
		//fade out
		tk2dBaseSprite[] sprites = mCurrentPageGO.GetComponentsInChildren<tk2dBaseSprite>();
		foreach (tk2dBaseSprite sprite in sprites)
		{
			// The page being left fades to gray while the strip moves, and the new page fades to
			// white once the move completes.
			tk2dTweenUtils.DoColor(sprite, Color.gray, mPageFadeDuration);
		}
		
		//set current active page go
		mCurrentPageGO = mPageGOs[mCurrentPageIndex];
		
		mPageHolder.DOLocalMoveX(pos, mChangePageDuration)
			.SetEase(Ease.InOutBack)
			.OnComplete(()=>
				{
					refreshNavigateButton();
					mGlobalNoClick.SetActive(false);
					sprites = mCurrentPageGO.GetComponentsInChildren<tk2dBaseSprite>();
					foreach (tk2dBaseSprite sprite in sprites)
					{
						tk2dTweenUtils.DoColor(sprite, Color.white, mPageFadeDuration);
					}
					
					//change text for first run
					if (sFirstRunTutorial && mCurrentPageIndex == mMaxPage - 1)
					{
						mTapToContinue.SetActive(true);
					}
				});
	}
	
	/// <summary>
	/// Refreshes visible state of the navigation buttons.
	/// </summary>
	private void refreshNavigateButton()
	{
		if (mLoop)
		{
			mButtonSpriteL.gameObject.SetActive(true);
			mButtonSpriteR.gameObject.SetActive(true);
		}
		else
		{
			mButtonSpriteL.gameObject.SetActive(mCurrentPageIndex != 0);
			mButtonSpriteR.gameObject.SetActive(mCurrentPageIndex != mMaxPage - 1);
		}
	}
	#endregion
}
