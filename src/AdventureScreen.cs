/*
 * Level-select page that builds one LevelItemUI per child of mLevelHolder and keeps the chosen
 * level in StaticGameData.sCurrentLevel. It shows that level's act number, rank title and
 * earned-award icons. When pushed, it stamps in each award recorded in
 * PostLevelData.sNewEarnedFlags, then moves the selection to PostLevelData.sNextLevel if one is
 * pending. It pushes mRankScreen when stars remain to be added. Tapping the already-selected level
 * loads its scene through LoadingScreen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SmartLocalization;
using UnityEngine;

public class AdventureScreen : GuiPage {
    public GameObject mInputBlock = null;
    public GameObject mPopButton = null;
    public GameObject mArena2 = null;
    public Transform mLevelHolder = null;
	public tk2dUIToggleButtonGroup mToggleGroup = null;
    public string mLevelName = "level{0}";

    public tk2dTextMesh mText_Act;
    public tk2dTextMesh mText_Title;
    public GameObject mIcon_Baloons;
    public GameObject mIcon_Timer;
    public GameObject mIcon_Star;
    public GameObject mIcon_PerfectRun;
    public State mRankScreen;

    public float mNewEarnTweenDuration = 0.40f;
    
    private LevelItemUI[] mLevelItemUIs = null;
    private bool mPreventToggleCallback = false;

	protected override void Awake() {
		base.Awake();
        setupLevelItemUI();

        // -1 means no level has been chosen yet; it falls back to 0 so the StoryInfo lookup below
        // has a valid index.
        StaticGameData.sCurrentLevel = StaticGameData.sCurrentLevel == -1 ? 0 : StaticGameData.sCurrentLevel;
        refreshLevelInfo(ProgressTracker.Instance.StoryInfo[StaticGameData.sCurrentLevel]);
	}

    public override IEnumerator onPush() {
        gameObject.SetActive(true);
        yield return StartCoroutine(base.onPush());
        StartCoroutine(animateNewStar());
    }

    private IEnumerator animateNewStar() {
        // Bits 1 to 4 of the flags map to the balloons, timer, star and perfect-run icons; bit 0
        // has no icon or sound. Each handled bit is cleared so refreshLevelInfo shows that icon
        // normally afterwards. Example: flags 10 (bits 1 and 3) stamps balloons, waits 0.4 s,
        // stamps the star, waits 0.4 s, and leaves the flags at 0.
        if (PostLevelData.sNewEarnedFlags != 0) {
            // Input is blocked and the pop button hidden for the whole sequence; both are restored
            // at the end of this coroutine.
            mInputBlock.SetActive(true);
            showPopButton(false);
            int star = 0;
            while (star < 5) {
                int starflag = 1 << star;
                if ((PostLevelData.sNewEarnedFlags & starflag) > 0) {
                    if (star > 0) {
                        SoundManager.Instance.playCue("menu", "stamp_awesome");
                    }
                    switch (star) {
                        case 0: break;
                        case 1: animateNewEarn(mIcon_Baloons.transform); break;
                        case 2: animateNewEarn(mIcon_Timer.transform); break;
                        case 3: animateNewEarn(mIcon_Star.transform); break;
                        case 4: animateNewEarn(mIcon_PerfectRun.transform); break;
                    }
                    PostLevelData.sNewEarnedFlags &= ~starflag;
                    yield return new WaitForSeconds(0.4f);
                }
                ++star;
            }
        }
        // -1 means no pending next level. It is reset to -1 before refresh so that level stops
        // being forced locked and becomes selectable.
        if (PostLevelData.sNextLevel != -1) {
            StaticGameData.sCurrentLevel = PostLevelData.sNextLevel;
            PostLevelData.sNextLevel = -1;
            refresh();
            mToggleGroup.SelectedIndex = StaticGameData.sCurrentLevel;
            refreshLevelInfo(ProgressTracker.Instance.StoryInfo[StaticGameData.sCurrentLevel]);
        }

        // Runs after the stamps and level change, so the rank screen is pushed on top of an
        // up-to-date page.
        if (PostLevelData.sStarToAdd > 0) {
            GetComponentInParent<StateMachine>().requestState(mRankScreen, StateMachine.TransitionMode.Push);
        }

        mInputBlock.SetActive(false);
        showPopButton(true);
    }
    
    private void showPopButton(bool visible) {
        mPopButton.SetActive(visible);
    }

	private void setupLevelItemUI() {
		// The child count of mLevelHolder decides how many items exist, and StoryInfo must hold at
		// least that many entries. Child i is treated as level i.
		mLevelItemUIs = new LevelItemUI[mLevelHolder.childCount];
		for (int i = 0; i < mLevelHolder.childCount; ++i) {
            LevelData levelData = ProgressTracker.Instance.StoryInfo[i];
			mLevelItemUIs[i] = mLevelHolder.GetChild(i).GetComponent<LevelItemUI>();
			mLevelItemUIs[i].mLevel = i;
            // A level equal to sNextLevel stays shown as locked until animateNewStar consumes it,
            // so its unlock appears after the award stamps.
            mLevelItemUIs[i].setLockStatus(levelData.Locked || PostLevelData.sNextLevel == i);
			mLevelItemUIs[i].EvtOnSelected += select;
		}
		// Keeps onToggleChanged silent until OnEnable has set the initial selection.
		mPreventToggleCallback = true;
		tk2dUIToggleButtonGroup toggleGroup = mLevelHolder.GetComponent<tk2dUIToggleButtonGroup>();
		toggleGroup.OnChange += onToggleChanged;
	}

	void OnEnable() {
        showPopButton(true);
        refresh();
        // Setting SelectedIndex raises OnChange, so the flag is raised around it to keep
        // onToggleChanged from reacting to a code-driven change.
        mPreventToggleCallback = true;
		mToggleGroup.SelectedIndex = StaticGameData.sCurrentLevel;
		refreshLevelInfo(ProgressTracker.Instance.StoryInfo[StaticGameData.sCurrentLevel]);
		mPreventToggleCallback = false;
	}

	/// <summary>
	/// Clears every toggle and recomputes each lock state. Only unlocked toggles are handed to the
	/// group, and the group's SelectedIndex is then read and written as a level number.
	/// </summary>
	private void refresh() {
        List<tk2dUIToggleButton> toggleButtons = new List<tk2dUIToggleButton>();
		foreach (LevelItemUI levelItem in mLevelItemUIs) {
			tk2dUIToggleButton toggle = levelItem.GetComponent<tk2dUIToggleButton>();
            toggle.IsOn = false;
            levelItem.setLockStatus(ProgressTracker.Instance.StoryInfo[levelItem.mLevel].Locked || levelItem.mLevel == PostLevelData.sNextLevel);
            if (!levelItem.mIsLocked) {
                toggleButtons.Add(toggle);
            }
		}
        
        // The second arena object is shown once the level at index Arena1Levels is unlocked.
        mArena2.SetActive(!ProgressTracker.Instance.StoryInfo[ProgressTracker.Instance.Arena1Levels].Locked);

        tk2dUIToggleButtonGroup group = mLevelHolder.GetComponent<tk2dUIToggleButtonGroup>();
        group.AddNewToggleButtons(toggleButtons.ToArray());
    }

    private void refreshLevelInfo(LevelData levelData) {
        string textAct = LanguageManager.Instance.GetTextValue("worldmap_act");
        string textTitle = LanguageManager.Instance.GetTextValue("worldmap_prefix");

        // The act number is 1-based: sCurrentLevel 0 shows the act text followed by 1.
        string currentAct = textAct + " " + (StaticGameData.sCurrentLevel + 1);
        string currentTitle = textTitle + " " + ProgressTracker.Instance.RankName;

        mText_Act.text = currentAct;
        mText_Act.Commit();
        mText_Act.GetComponent<FitTextInWidth>().resize();
        
        mText_Title.text = currentTitle;
        mText_Title.Commit();
        mText_Title.GetComponent<FitTextInWidth>().resize();


        // An icon is shown only if the level earned it and its bit (2, 4, 8 or 16, matching star
        // indices 1 to 4 above) is not still waiting for its stamp animation.
        mIcon_Baloons.SetActive(levelData.CollectedAll && ((PostLevelData.sNewEarnedFlags & 2) == 0));
        mIcon_Timer.SetActive(levelData.FinishOnTime && ((PostLevelData.sNewEarnedFlags & 4) == 0));
        mIcon_Star.SetActive(levelData.SpecialStar && ((PostLevelData.sNewEarnedFlags & 8) == 0));
        mIcon_PerfectRun.SetActive(levelData.CleanFinish && ((PostLevelData.sNewEarnedFlags & 16) == 0));
    }

	/// <summary>
	/// Updates the current level and info panel, then plays the click pulse on the newly selected
	/// button.
	/// </summary>
	private void onToggleChanged(tk2dUIToggleButtonGroup group) {
		if (mPreventToggleCallback) return;
        StaticGameData.sCurrentLevel = group.SelectedIndex;
		refreshLevelInfo(ProgressTracker.Instance.StoryInfo[StaticGameData.sCurrentLevel]);
        group.SelectedToggleButton.transform.onClicked();
	}

    /// <summary>
    /// A tap on the level that is already current starts it; any other tap only plays the move
    /// sound. The scene number is level + 1, so level 0 loads the scene built from the loading
    /// screen's format with 1.
    /// </summary>
    public void select(LevelItemUI levelItem) {
		if (levelItem.mLevel == StaticGameData.sCurrentLevel) {
            SoundManager.Instance.playCue("menu", "MenuSelect");
			Debug.Log("Change scene to level " + StaticGameData.sCurrentLevel);
            LoadingScreen.loadLevel(StaticGameData.sCurrentLevel + 1);
		} else {
			SoundManager.Instance.playCue("menu", "MenuMove");
		}
    }

    /// <summary>
    /// The icon starts at twice its size and shrinks to 1 over mNewEarnTweenDuration with an
    /// overshooting ease. The callback is optional; calls in this file pass none.
    /// </summary>
    private void animateNewEarn(Transform icon, Action callback = null) {
        icon.gameObject.SetActive(true);
        icon.localScale = Vector3.one * 2.0f;
        icon
            .DOScale(1.0f, mNewEarnTweenDuration)
            .SetEase(Ease.OutBack)
            .OnComplete(() => {
                if (callback != null) {
                    callback();
                }
            });
    }
}
