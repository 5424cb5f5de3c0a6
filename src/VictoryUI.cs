/*
 * Results page for a won level: on push it clears old stamps and stars, localizes the title and
 * victory sprite, runs the base push and then plays the results sequence. The sequence stamps
 * completion and then, in order, the perfect balloon, time, secret star and life bonuses that were
 * earned. Completion counts one star and each bonus one more. It then spawns that many stars in a
 * centered row, plays star sounds, saves progress and shows the tap-to-continue prompt.
 */
using System.Collections;
using DG.Tweening;
using SmartLocalization;
using UnityEngine;

public class VictoryUI : GuiPage {
	public tk2dTextMesh		mTitle;

	public tk2dBaseSprite 	mVictorySprite;
	public tk2dBaseSprite	mComplete;
	public tk2dBaseSprite	mBaloons;
	public tk2dBaseSprite	mTimer;
	public tk2dBaseSprite	mSecretStar;
	public tk2dBaseSprite	mLifePerfect;
	public Transform		mStarEarnedHolder;
	public GameObject		mStarEarnedGO;
	public GameObject		mTapToContinueGO;
	
	public float			mInitialDelay = 0.9f;
	public float			mAwesomeInterval = 0.4f;
	public float			mAwesomeDuration = 0.4f;
	public float			mGapsBetweenStarEarned = 0.5f;
	public float			mStarEarnedShowDelay = 1.0f;
	public float			mStarInterval = 0.35f;
	public float			mStarDuration = 0.35f;
	
	private void reset() {
		mComplete.gameObject.SetActive(false);
		mBaloons.gameObject.SetActive(false);
		mTimer.gameObject.SetActive(false);
		mSecretStar.gameObject.SetActive(false);
		mLifePerfect.gameObject.SetActive(false);
		
		// Each child is detached before Destroy because Destroy waits until the end of the frame.
		// Without that, childCount would not drop and the loop would not end.
		while (mStarEarnedHolder.childCount > 0)
		{
			Transform star = mStarEarnedHolder.GetChild(0);
			star.parent = null;
			GameObject.Destroy(star.gameObject);
		}	
		
		mTitle.text = "~ " + LanguageManager.Instance.GetTextValue("results_title") + " ~";
		string spriteName = "victory_";
		switch (LanguageManager.Instance.LoadedLanguage) {
		case "en": spriteName += "english";break;
		case "fr": spriteName += "french";break;
		case "de": spriteName += "german";break;
		case "it": spriteName += "italian";break;
		case "es": spriteName += "spanish";break;
		// Any language code not listed falls back to the English sprite.
		default:   spriteName += "english";break;
		}
		mVictorySprite.SetSprite (spriteName);
	}
	
	public override IEnumerator onPush ()
	{
		// Reset runs before the page is activated and before the base push.
		reset();

		this.gameObject.SetActive (true);

		yield return StartCoroutine(base.onPush());

		// Execute starts from Coroutine.
		yield return StartCoroutine(onReachGoalPostImp());
	}
	
	public IEnumerator onReachGoalPostImp()
	{
		yield return new WaitForSeconds(mInitialDelay);
		
		// let's earn at least 1 star for safety purpose.
		int starEarned = 1;
		
		// awesome
		mComplete.gameObject.SetActive(true);
		mComplete.scale = new Vector3(2.0f, 2.0f, 1.0f);
		// Each stamp starts at double size and settles to 1 with an overshooting ease.
		mComplete.DoScale(1.0f, mAwesomeDuration).SetEase(Ease.OutBack);
		
		SoundManager.Instance.playCue ("menu", "stamp_awesome");
		
		// Stamps are mAwesomeInterval apart, and a skipped bonus adds no wait.
		yield return new WaitForSeconds(mAwesomeInterval);
		
		// baloon awesome, and earnStar
		if (GameStats.Instance.IsPerfectBaloons)
		{
			++starEarned;
			
			mBaloons.gameObject.SetActive(true);
			mBaloons.scale = new Vector3(2.0f, 2.0f, 1.0f);
			mBaloons.DoScale(1.0f, mAwesomeDuration).SetEase(Ease.OutBack);
			SoundManager.Instance.playCue ("menu", "stamp_awesome");
			
			yield return new WaitForSeconds(mAwesomeInterval);
		}
		
		// timer awesome, and earnStar
		if (GameStats.Instance.IsPerfectTime)
		{
			++starEarned;
			
			mTimer.gameObject.SetActive(true);
			mTimer.scale = new Vector3(2.0f, 2.0f, 1.0f);
			mTimer.DoScale(1.0f, mAwesomeDuration).SetEase(Ease.OutBack);
			SoundManager.Instance.playCue ("menu", "stamp_awesome");
			
			yield return new WaitForSeconds(mAwesomeInterval);
		}
		
		// secret star awesome, and earnStar
		if (GameStats.Instance.IsSecretStarCollected)
		{
			++starEarned;
			
			mSecretStar.gameObject.SetActive(true);
			mSecretStar.scale = new Vector3(2.0f, 2.0f, 1.0f);
			mSecretStar.DoScale(1.0f, mAwesomeDuration).SetEase(Ease.OutBack);
			SoundManager.Instance.playCue ("menu", "stamp_awesome");
			
			yield return new WaitForSeconds(mAwesomeInterval);
		}
		
		// lifePerfect awesome, and earnStar
		if (GameStats.Instance.IsPerfectLife)
		{
			++starEarned;
			
			mLifePerfect.gameObject.SetActive(true);
			mLifePerfect.scale = new Vector3(2.0f, 2.0f, 1.0f);
			mLifePerfect.DoScale(1.0f, mAwesomeDuration).SetEase(Ease.OutBack);
			SoundManager.Instance.playCue ("menu", "stamp_awesome");
			
			yield return new WaitForSeconds(mAwesomeInterval);
		}
		
		yield return new WaitForSeconds(mStarEarnedShowDelay);
		
		// earned stars
		for (int i = 0; i < starEarned; ++i)
		{
			GameObject starGO = GameObject.Instantiate(mStarEarnedGO);
			starGO.transform.parent = mStarEarnedHolder;
			// Stars are laid out left to right from the holder's origin, mGapsBetweenStarEarned
			// apart.
			starGO.transform.localPosition = new Vector3(i * mGapsBetweenStarEarned, 0f, 0f);
			starGO.SetActive(true);
			tk2dBaseSprite starSprite = starGO.GetComponent<tk2dBaseSprite>();
			starSprite.scale = new Vector3(2.0f, 2.0f, 1.0f);
			starSprite.DoScale(1.0f, mStarDuration).SetEase(Ease.OutBack);
		}
		
		// Moving the holder left by half the row width centers the row. For example, 3 stars with
		// a gap of 0.5 sit at 0, 0.5 and 1, and the holder moves to -0.5.
		mStarEarnedHolder.localPosition = new Vector3((starEarned - 1) * (-mGapsBetweenStarEarned/2), 0f, 0f);
		
		// The three star sounds play whatever the count. star_4 and star_5 are added only when 4
		// or 5 stars were earned.
		SoundManager.Instance.playCue ("menu", "star_1");
		yield return new WaitForSeconds(0.18f);
		SoundManager.Instance.playCue ("menu", "star_2");
		yield return new WaitForSeconds(0.18f);
		SoundManager.Instance.playCue ("menu", "star_3");
		if (starEarned >= 4) {
			yield return new WaitForSeconds(0.16f);
			SoundManager.Instance.playCue ("menu", "star_4");
			if (starEarned >= 5) {
				yield return new WaitForSeconds(0.16f);
				SoundManager.Instance.playCue ("menu", "star_5");
			}
		}
		
		// Progress is saved at the end of the sequence, just before the continue prompt appears.
		ProgressTracker.Instance.Save();
		
		mTapToContinueGO.SetActive(true);
	}
}
