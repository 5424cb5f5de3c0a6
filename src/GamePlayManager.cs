using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELDELOR;
using System;
using SELDELOR.Social;
using SELDELOR.Social.Achievement;
using DG.Tweening;

public class GamePlayManager : MonoBehaviour
{
	/// <summary>
	/// The single instance of this class.
	/// </summary>
	public static GamePlayManager instance
	{
		get;
		private set;
	}

	public static int PlayerLayer
	{
		get;
		private set;
	}

	/// <summary>
	/// Current level.
	/// </summary>
	/// <value>If level less than 0, it is all test level.</value>
	public int Level { get { return GameStats.Instance.Level; } }

	/// <summary>
	/// The instance is set in the constructor, so the last GamePlayManager created is the one kept
	/// in the static field.
	/// </summary>
	public GamePlayManager()
	{
		instance = this;
	}

	public void _registerResettableProp( Prop prop )
	{
		mResettableProp.Add( prop );
	}

	private List<Prop> mResettableProp = new List<Prop>();

	private AccelerometerController mAccelerometerController;
	private float mCurrentTimeScale;

	// Keep record of whether we have complete current level/fail.
	private bool mLevelCompleted = false;

	private bool mIsShowingTutorial = false;

	// Event delegate
	public System.Action EvtOnWin = null;
	public System.Action EvtOnLose = null;

	private void Start()
	{
		PlayerLayer = LayerMask.NameToLayer( "Player" );

		// Both handlers are static events, and OnDestroy removes them so a destroyed manager does
		// not keep receiving calls.
		GoalPost.EvtReachedGoalPost += onReachedGoalPost;
		Pit.EvtOnFallIntoPit += onFallIntoPit;

		StartCoroutine( gameLoop() );
		// ChaseCam must already exist when Start runs. The gameLoop coroutine only uses this
		// controller after the tutorial step, so looking it up after StartCoroutine is in time.
		mAccelerometerController = ChaseCam.instance.GetComponentInChildren<AccelerometerController>();
	}

	private void OnDestroy()
	{
		GoalPost.EvtReachedGoalPost -= onReachedGoalPost;
		Pit.EvtOnFallIntoPit -= onFallIntoPit;
	}

	public void resetLevel()
	{
		GameStats.Instance.reset();

		GoalPost.instance.reset();
		foreach( Prop prop in mResettableProp )
		{
			prop.reset();
		}
	}

	private enum State
	{
		Starting,
		Playing,
		GameOver
	}

	private State mState;

	/// <summary>
	/// Stores the time scale when pausing and puts it back when unpausing. Unpausing without an
	/// earlier pause sets the time scale to the stored field's value, which starts at 0.
	/// </summary>
	public void pause( bool paused )
	{
		// A second pause call in a row keeps the scale stored by the first.
		if( paused == true && Time.timeScale > 0.0f )
		{
			// Keep track of previous time scale
			mCurrentTimeScale = Time.timeScale;
		}

		Time.timeScale = paused == true ? 0.0f : mCurrentTimeScale;
	}

	public void restartLevel()
	{
		// Ends a game loop still running, so only the new one plays.
		StopAllCoroutines();
		GameStats.Instance.timerPause();

		Slinky.instance.gameObject.SetActive( false );

		ChaseCam.instance.setZoomFactor( 0.75f, immediateTransition: true );
		ChaseCam.instance.setTarget( GoalPost.instance.transform, immediateTransition: true );

		Cannon.instance.show();

		// The new game loop sets the state to Starting before resetLevel runs, and its first wait
		// is one frame, so the reset props are in place before the camera pan starts.
		StartCoroutine( gameLoop() );
		resetLevel();
	}

	public void onReachedGoalPost()
	{
		GameStats.Instance.timerPause();

		Slinky.instance.gameObject.SetActive( false );

		ChaseCam.instance.setZoomFactor( 0.75f, immediateTransition: false );
		ChaseCam.instance.setTarget( GoalPost.instance.transform, immediateTransition: false );
		winGame();
	}

	public void onFallIntoPit()
	{
		GameStats.Instance.timerPause();

		Slinky.instance.gameObject.SetActive( false );

		ChaseCam.instance.setZoomFactor( 0.75f, immediateTransition: false );

		// The camera and timer steps above still run after game over, but life loss and respawn
		// are skipped, so a fall after a win or a loss costs no life.
		if( mState == State.GameOver )
			return;

		GameStats.Instance.minusLife( 1 );

		// A fall that leaves one or more lives respawns at the cannon; a fall that reaches zero
		// lives ends the game.
		if( GameStats.Instance.Life > 0 )
		{
			ChaseCam.instance.setTarget( Cannon.instance.transform, immediateTransition: false );
			Cannon.instance.show();

			mAccelerometerController.recalibrate();
		}
		else
		{
			ChaseCam.instance.setTarget( null, immediateTransition: false );
			loseGame();
		}
	}

	public void startTutorial()
	{
		TutorialScreen.sFirstRunTutorial = mIsShowingTutorial = true;
		Hud.Instance.showTutorial();
	}

	public void endTutorial()
	{
		TutorialScreen.sFirstRunTutorial = mIsShowingTutorial = false;
	}

	IEnumerator showFirstTimeTutorial()
	{
		// Must wait until other custom update methods (such as ChaseCam, SpecLockController, Slinky, etc) have run once at least:
		// This will allow all important init information to be generated --
		// such as the locations of BBTriggers and Prop locations.
		yield return null;

		// Test levels are negative and have no StoryInfo entry, so the Level check must come first
		// to keep the index in range.
		if( Level >= 0 && ProgressTracker.Instance.StoryInfo[ Level ].FirstRun )
		{
			// Clears FirstRun before showing the tutorial, so a restart or replay of this level
			// does not show it again.
			ProgressTracker.Instance.StoryInfo[ Level ].FirstRun = false;
			startTutorial();
		}

		// Waits here until endTutorial clears the flag. If it is never called, the game loop never
		// reaches Playing.
		while( mIsShowingTutorial == true )
		{
			yield return null;
		}

		yield return new WaitForSeconds( 0.5f );
	}

	IEnumerator gameLoop()
	{
		mState = State.Starting;

		SoundManager.Instance.stopAll();
		if( Level >= 0 )
		{
			if( ProgressTracker.Instance.StoryInfo[ Level ].Theme == "casino" )
				SoundManager.Instance.playMusic( "game", "arena2" );
			else
				SoundManager.Instance.playMusic( "game", "arena1" );
		}

		// Create a dummy target to show the map range
		GameObject dummyTarget = new GameObject();
		Transform dummyTransform = dummyTarget.transform;
		dummyTransform.position = GoalPost.instance.transform.position;

		ChaseCam.instance.setZoomFactor( 0.75f, immediateTransition: true );
		ChaseCam.instance.setTarget( dummyTransform, immediateTransition: true );

		yield return StartCoroutine( showFirstTimeTutorial() );

		Vector3 endPosition = Cannon.instance.transform.position;
		// The pan ends at the cannon's x and z at the lowest y of the map range.
		endPosition.y = ChaseCam.instance.mapRange.yMin;
		dummyTransform.DOMove( endPosition, duration: 3.5f ).SetEase( Ease.InOutQuad );
		// Waits 1.5 seconds longer than the 3.5 second tween, so the camera settles at the end of
		// the pan before play starts.
		yield return new WaitForSeconds( 5.0f );
		// Destroying the dummy leaves the camera without a live target until something sets a new
		// one.
		Destroy( dummyTarget );

		mAccelerometerController.recalibrate();
		mState = State.Playing;
	}

	IEnumerator endGameLoop()
	{
		// Wait for a bit before restart level
		yield return new WaitForSeconds( 3.0f );

		StartCoroutine( gameLoop() );
		resetLevel();
	}

	public void winGame()
	{
		// If we've already won the game, there's no need to do them
		if( mState == State.GameOver )
			return;

		// Set first so that a second goal or pit event cannot run the win steps again.
		mState = State.GameOver;
		mLevelCompleted = true;

		SoundManager.Instance.stopAll();
		SoundManager.Instance.playCue( "game", "victory_cheers" );

		// Runs before updateProgress, so updateProgress saves any ability bits added here.
		unlockAbilities();
		updateAchievements();
		updateLeaderboard();
		updateProgress();

		if( EvtOnWin != null )
		{
			EvtOnWin.Invoke();
		}
	}

	public void loseGame()
	{
		if( mState == State.GameOver )
			return;

		mState = State.GameOver;

		GameStats.Instance.timerPause();

		SoundManager.Instance.stopAll();
		SoundManager.Instance.playCue( "game", "lose_cheers" );

		if( EvtOnLose != null )
		{
			EvtOnLose.Invoke();
		}
	}

	/// <summary>
	/// Unlock player abilites by the rules same as level design document.
	/// </summary>
	private void unlockAbilities()
	{
		// Abilities are stored as bitflags in ProgressTracker
		int abilities = ProgressTracker.Instance.Abilities;

		// Only a completed level adds bits. Slinky is still given the stored abilities in every
		// case.
		if( mLevelCompleted == true )
		{
			// If we master level till this point, then turn on all related abilities
			if( Level == 0 )
			{
				// Finishing level 0 unlocks nudging, finishing level 1 switching the grab
				// direction. Other levels add nothing.
				abilities |= (int)AbilityType.NUDGE;
				ProgressTracker.Instance.Abilities = abilities;
			}
			else if( Level == 1 )
			{
				abilities |= (int)AbilityType.GRABBER_CHANGE_DIR;
				ProgressTracker.Instance.Abilities = abilities;
			}
		}

		Slinky.instance.setAbility( abilities );
	}

	/// <summary>
	/// Updates the achievements for this game.
	/// </summary>
	private void updateAchievements()
	{
		Hashtable achievementCriteria = new Hashtable();

		achievementCriteria[ "level" ] = GameStats.Instance.Level;//The current level index
		achievementCriteria[ "levelCompleted" ] = mLevelCompleted;//Whether or not the level has been completed
		achievementCriteria[ "onTime" ] = GameStats.Instance.IsPerfectTime;//If the level has been finished completed on time
		achievementCriteria[ "cleanFinish" ] = GameStats.Instance.IsPerfectLife;//If the level was completed with full lives remaining
		achievementCriteria[ "collectedAll" ] = GameStats.Instance.IsPerfectBaloons;//If every baloon was collected
		achievementCriteria[ "specialStar" ] = GameStats.Instance.IsSecretStarCollected;//If the secret star was collected
		achievementCriteria[ "timeElapsed" ] = GameStats.Instance.TimeElapsed;//The elapsed time of the level
		achievementCriteria[ "rocketsUsed" ] = GameStats.Instance.RocketsUsed;//The number of rockects used for this level
		achievementCriteria[ "powerUpCollected" ] = GameStats.Instance.PowerUpCollected;//The number of special powerups collected
		achievementCriteria[ "overTheTop" ] = GameStats.Instance.IsOverTheTop;//Flag for if the user got that achievement

		AchievementRuleHandler.Instance.reportProgress( achievementCriteria );
	}

	/// <summary>
	/// update leaderboard scores
	/// </summary>
	private void updateLeaderboard()
	{
		// If OnTime, CleanFinish, CollectedAll and SpecialStar all achieved, then submit score to leaderboard
		if( mLevelCompleted == true &&
			GameStats.Instance.IsSecretStarCollected &&
			GameStats.Instance.IsPerfectBaloons &&
			GameStats.Instance.IsPerfectTime &&
			GameStats.Instance.IsPerfectLife )
		{
			string leaderboardID = LevelSettings.instance.mGPGSLeaderboardID;
			// The leaderboard score is the elapsed seconds in milliseconds. Example: 42.5 seconds
			// gives 42500.
			long score = (long)TimeSpan.FromSeconds( GameStats.Instance.TimeElapsed ).TotalMilliseconds;
			SocialManager.Instance.reportScore( score, leaderboardID, null );
			Debug.Log( string.Format( "Submit to leaderboard of Level: {0}, score: {1}", Level, score ) );
		}

		// Collected 5 stars for each level => All 5 Stars Leaderboard
		if( ProgressTracker.Instance.CountTotalStars() >= ProgressTracker.Instance.TotalLevels * 5 )
		{
			string leaderboardID = CarneyvaleGPGS.leaderboard_all_levels__5_stars;
			// The score is the wall-clock time since the first run, so an earlier finish gives a
			// smaller value.
			long score = (long)( System.DateTime.Now - ProgressTracker.Instance.FirstRunTime ).TotalMilliseconds;
			SocialManager.Instance.reportScore( score, leaderboardID, null );
			Debug.Log( string.Format( "Submit to leaderboard of All 5 Stars, score: {0}", score ) );
		}

		// All achievement are accomplished => All Achievement Leaderboard
		if( ProgressTracker.Instance.IsAllAchievementCompleted() == true )
		{
			string leaderboardID = CarneyvaleGPGS.leaderboard_all_achievements_unlock;
			long score = (long)( System.DateTime.Now - ProgressTracker.Instance.FirstRunTime ).TotalMilliseconds;
			SocialManager.Instance.reportScore( score, leaderboardID, null );
			Debug.Log( string.Format( "Submit to leaderboard of All Achievement Earned, score: {0}", score ) );
		}
	}

	/// <summary>
	/// Update the player's game progress into game progress tracker.
	/// </summary>
	private void updateProgress()
	{
		if( mLevelCompleted == false )
		{
			return;
		}

		if( Level < 0 )
		{
			Debug.Log( "Test-Level, do not update progress." );
			return;
		}

		LevelData storyData = ProgressTracker.Instance.StoryInfo[ Level ];

		if( storyData.Completed == false )
		{
			storyData.Completed = true;
			// Each star index is awarded once per level, the first time its flag changes from
			// false to true.
			PostLevelData.NewStar( 0 );
		}

		if( GameStats.Instance.IsPerfectBaloons == true && storyData.CollectedAll == false )
		{
			storyData.CollectedAll = true;
			PostLevelData.NewStar( 1 );
		}

		// Note: This ugliness is to update collected balloons count since
		// when exit the game, the current game info is discarded.
		if( GameStats.Instance.BaloonsCollected >= storyData.Collected )
		{
			storyData.Collected = (uint)GameStats.Instance.BaloonsCollected;
		}

		// Note: This ugliness is to update collected powerups count since
		// when exit the game, the current game info is discarded.
		if( GameStats.Instance.PowerUpCollected >= storyData.PowerUpCollected )
		{
			storyData.PowerUpCollected = (uint)GameStats.Instance.PowerUpCollected;
		}

		if( GameStats.Instance.IsPerfectTime == true && storyData.FinishOnTime == false )
		{
			storyData.FinishOnTime = true;
			PostLevelData.NewStar( 2 );
		}

		// Note: This ugliness is to update the time spent since
		// when exit the game, the current game info is discarded.
		// The best time is kept; 0 means the level has no time yet.
		storyData.TimeElapsed = (int)Mathf.Min( Mathf.Round( GameStats.Instance.TimeElapsed ), storyData.TimeElapsed == 0 ? float.MaxValue : storyData.TimeElapsed );

		if( GameStats.Instance.IsSecretStarCollected == true && storyData.SpecialStar == false )
		{
			storyData.SpecialStar = true;
			PostLevelData.NewStar( 3 );
		}

		if( GameStats.Instance.IsPerfectLife == true && storyData.CleanFinish == false )
		{
			storyData.CleanFinish = true;
			PostLevelData.NewStar( 4 );
		}

		// Completing this level => free next level
		if( mLevelCompleted == true && Level + 1 < ProgressTracker.Instance.StoryInfo.Count && ProgressTracker.Instance.StoryInfo[ Level + 1 ].Locked == true )
		{
			ProgressTracker.Instance.StoryInfo[ Level + 1 ].Locked = false;
			PostLevelData.SelectNextLevel( Level + 1 );
		}

		// Update rank
		ProgressTracker.Instance.RefreshRank();

		// Save the game progress.
		ProgressTracker.Instance.Save();
	}
}
