/*
 * Keeps the in-game HUD in step with game events: Awake registers the singleton, subscribes
 * handlers to GamePlayManager and GameStats events, and resets the display. Stat events rewrite
 * the life, balloon and timer text. Losing a perfect spawns a clone of its icon that drops,
 * shrinks and fades, and gaining one spawns a shrinking, fading clone. Win, lose, pause, tutorial
 * and back-to-menu screens are pushed onto a stack state machine and popped to leave them, and
 * Escape and application pause route into the same pause handling.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class Hud : MonoBehaviour {
	[Serializable]
	public class Life
	{
		public tk2dBaseSprite	mPefectSprite;
		public tk2dTextMesh		mValue;
	}
	
	[Serializable]
	public class Baloon
	{
		public tk2dBaseSprite	mPefectSprite;
		public tk2dTextMesh		mValue;
		public tk2dTextMesh		mMaxValue;
	}
	
	[Serializable]
	public class SecretStar
	{
		public tk2dBaseSprite	mSprite;
	}	
	
	[Serializable]
	public class Timer
	{
		public tk2dBaseSprite	mPefectSprite;
		public tk2dTextMesh		mValue;
		public tk2dTextMesh		mMaxValue;
	}
	
	public Life					mLife;
	public Baloon				mBaloon;
	public SecretStar			mSecretStar;
	public Timer				mTimer;
	public State				mVictoryUI;
	public State				mLoseUI;
	public State				mTutorialUI;
	public State				mPauseUI;
	public State				mBackMainMenu;
	public GameObject			mTapToBackMainMenuObj;
	protected StateMachine		mStackSM;
	public Ease					mEase;
	/// <summary>
	/// Lose-perfect clone: scale goes from 2.4 to 1.2 while it moves 1.25 units down from its start
	/// and fades out, all over 1.5 seconds.
	/// </summary>
	private float				mLoseScaleInitial = 2.4f;
	private float				mLoseScaleFinal = 1.2f;
	private float				mLoseDuration = 1.5f;
	private float				mLoseMoveY = -1.25f;
	/// <summary>
	/// The gain-perfect clone shrinks from scale 4 to 1.8 over 2 seconds (1.5 + 0.5), but it is
	/// destroyed when the 1.5 second fade ends, before that scale tween ends.
	/// </summary>
	private float				mGainsScaleInitial = 4.0f;
	private float				mGainsScaleFinal = 1.8f;
	private float				mGainsDuration = 1.5f;

	//
	// properties
	//
	
	public static Hud Instance {
		get;
		private set;
	}	
	
	//
	// monobehaviour methods
	//
	
	void Awake () {
		Instance = this;
		
		// The StateMachine on this same object holds the overlay stack and the mGlobalNoClick
		// blocker used by the pause handlers.
		mStackSM = GetComponent<StateMachine>();
		
		//
		// subscribe to game events
		//
		
		GamePlayManager.instance.EvtOnWin			+= onWin;
		GamePlayManager.instance.EvtOnLose			+= onLose;
		
		GameStats.Instance.EvtOnLifeChange          += onLifeChange;
        GameStats.Instance.EvtOnLifeLosePerfect  	+= onLifeLosePerfect;
		GameStats.Instance.EvtOnBaloonCollected  	+= onBaloonCollected;
		GameStats.Instance.EvtOnMaxBaloonSet     	+= onMaxBaloonSet;
		GameStats.Instance.EvtOnAllBaloonsCollected += onAllBaloonsCollected;
		GameStats.Instance.EvtOnSecretStarCollected	+= onSecretStarCollected;
		GameStats.Instance.EvtOnTimeLimitSet     	+= onTimeLimitSet;
		GameStats.Instance.EvtOnTimerTick        	+= onTimerTick;
		GameStats.Instance.EvtOnTimedOut			+= onTimedOut;
        // EvtOnReset reuses reset, so a stats reset also restores the icons and zeroes the balloon
        // and timer text.
        GameStats.Instance.EvtOnReset        		+= reset;

		initializeTutorialScreen();

		// reset UI initially
		reset();
	}
	
	void Update() {
		// Escape closes an open pause screen. Otherwise it triggers back-to-menu when the tap
		// prompt is showing, and otherwise it opens pause.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (mPauseUI.gameObject.activeSelf)
				onUnPause();
			else if (mTapToBackMainMenuObj.activeSelf)
				onBackToMainMenu();
			else
				onPause();
		}
	}

	private void OnApplicationPause(bool _isPause)
	{
		// Pauses only when the app goes to the background and the pause screen is not already up,
		// so pause is not pushed a second time.
		if (_isPause == true)
		{
            if (mPauseUI.gameObject.activeSelf == false)
            {
                onPause();
            }
        }
	}

	/// <summary>
	/// Reset the UI to its starting state.
	/// </summary>
	private void reset() {
		// Life and timer perfect icons start visible and are hidden when lost, while balloon and
		// secret star icons start hidden and are shown when earned.
		mLife.mPefectSprite.gameObject.SetActive(true);
		mBaloon.mPefectSprite.gameObject.SetActive(false);
		mSecretStar.mSprite.gameObject.SetActive(false);
		mTimer.mPefectSprite.gameObject.SetActive(true);
		mBaloon.mValue.text = "0";
		mTimer.mValue.text = String.Format ("{0}:{1:0#}", 0, 0);
	}

	private void onPause() {
		// Pause is ignored while the victory, lose or tutorial screen is active, so it never
		// stacks over them.
		if (!mVictoryUI.gameObject.activeSelf 
			&& !mLoseUI.gameObject.activeSelf
			&& !mTutorialUI.gameObject.activeSelf)
		{
			if (mStackSM.mGlobalNoClick.activeSelf != true)
			{
				mStackSM.mGlobalNoClick.SetActive(true);
			}

			mStackSM.requestState(mPauseUI, StateMachine.TransitionMode.Push, null);
		}	
	}
	
	private void onUnPause() {
		// The pop proceeds only when the click blocker is off. If it is already on, this Escape
		// press does nothing.
		if (mStackSM.mGlobalNoClick.activeSelf != true)
		{
			mStackSM.mGlobalNoClick.SetActive(true);

			mStackSM.requestState(null, StateMachine.TransitionMode.Pop, null);
		}	
	}
	
	private void onWin() {
		mStackSM.requestState(mVictoryUI, StateMachine.TransitionMode.Push, null);
	}
	
	private void onLose() {
		mStackSM.requestState(mLoseUI, StateMachine.TransitionMode.Push, null);
	}

	private void onBackToMainMenu() {
		mStackSM.requestState(mBackMainMenu, StateMachine.TransitionMode.Push, null);
	}

	private void onLifeChange(int life) {
		mLife.mValue.text = life.ToString();
	}

	private void onLifeLosePerfect() {
		onLosePerfect(mLife.mPefectSprite.gameObject);
	}

	private void onBaloonCollected(int baloons) {
		mBaloon.mValue.text = baloons.ToString();
	}
	
	private void onMaxBaloonSet(int maxBaloon) {
		// Written as a suffix to the collected count, for example 12 gives "/ 12".
		mBaloon.mMaxValue.text = string.Format("/ {0}", maxBaloon.ToString());
	}
	
	private void onAllBaloonsCollected() {
		mBaloon.mPefectSprite.gameObject.SetActive(true);
		
		// The parent of the balloon perfect sprite is cloned, so the whole icon group animates and
		// not just that sprite.
		onGainsPerfect(mBaloon.mPefectSprite.transform.parent.gameObject);
	}
	
	private void onSecretStarCollected() {
		mSecretStar.mSprite.gameObject.SetActive(true);
		
		onGainsPerfect(mSecretStar.mSprite.gameObject);
	}
	
	private void onTimeLimitSet(float timeLimit) {
		// TimeSpan splits seconds into minutes and two-digit seconds, so 95.4 gives "/ 1:35".
		// Hours are dropped, so a limit of 3600 reads "/ 0:00".
		TimeSpan ts = TimeSpan.FromSeconds(timeLimit);
	    mTimer.mMaxValue.text = string.Format("/ {0}:{1:0#}", ts.Minutes, ts.Seconds);
	}
	
	private void onTimerTick(float duration) {
		TimeSpan ts = TimeSpan.FromSeconds(duration);
		// Seconds are truncated, not rounded: 7.9 shows 0:07.
		mTimer.mValue.text = string.Format ("{0}:{1:0#}", ts.Minutes, ts.Seconds);
	}
	
	private void onTimedOut() {
		onLosePerfect(mTimer.mPefectSprite.gameObject);
	}

	private void onLosePerfect(GameObject targetPerfectGO)
	{
		// clone
		GameObject perfectGO = GameObject.Instantiate(targetPerfectGO);
		// Instantiate without a parent puts the clone at the scene root, so the original's world
		// position is copied over.
		perfectGO.transform.position = targetPerfectGO.transform.position;
		tk2dBaseSprite perfect = perfectGO.GetComponent<tk2dBaseSprite>();
		perfect.scale = new Vector3(mLoseScaleInitial, mLoseScaleInitial, 1f);
		
		// hide
		targetPerfectGO.SetActive(false);
		
		// fly anim
		perfectGO.transform.DOLocalMoveY(mLoseMoveY, mLoseDuration).SetRelative(true).SetEase(mEase);
        perfect.DoFade(0f, mLoseDuration).SetEase(mEase);
		// All three tweens share mLoseDuration and end together; only the scale tween's completion
		// destroys the clone.
		perfect.DoScale(mLoseScaleFinal, mLoseDuration).SetEase(mEase).OnComplete(delegate() {
			GameObject.Destroy(perfectGO);
		});
	}
	
	private void onGainsPerfect(GameObject targetOverlayIconGO)
	{
		// clone
		GameObject cloneGO = GameObject.Instantiate(targetOverlayIconGO);
		cloneGO.transform.position = targetOverlayIconGO.transform.position;
		cloneGO.SetActive(true);
		cloneGO.transform.localScale = new Vector3(mGainsScaleInitial, mGainsScaleInitial, 1f);
		
		// fly anim
		cloneGO.transform.DOScale(mGainsScaleFinal, mGainsDuration + 0.5f).SetEase(mEase);
		// fade, sorting
		tk2dBaseSprite[] sprites = cloneGO.GetComponentsInChildren<tk2dBaseSprite>();
		for (int i = 0; i < sprites.Length; ++i)
		{
			// Raising each sprite's sorting order by 10 draws the clone above the original icons.
			sprites[i].SortingOrder += 10;
			Tween t = sprites[i].DoFade(0f, mGainsDuration).SetEase(mEase);
			// Every fade has the same duration, so completion of the last sprite's fade destroys
			// the clone; a clone with no sprites is never destroyed here.
			if (i == sprites.Length - 1)
			{
				t.OnComplete(delegate() {
					GameObject.Destroy(cloneGO);
				});
			}
		}
	}

	public void showTutorial()
	{
		mStackSM.requestState(mTutorialUI, StateMachine.TransitionMode.Push, null);
	}
	
	public void endTutorial()
	{
		mStackSM.requestState(null, StateMachine.TransitionMode.Pop, null);
	}
	
	private void initializeTutorialScreen()
	{
		// GamePlayManager.endTutorial runs when the tutorial page finishes popping, not when
		// endTutorial requests the pop.
		mTutorialUI.GetComponent<GuiPage>().EvtOnFinishPop += GamePlayManager.instance.endTutorial;
	}
}
