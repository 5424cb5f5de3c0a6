/*
 * Loading overlay driven by the static loadLevel calls. Each call instantiates the LoadingScreen
 * prefab from Resources and keeps it alive across the scene change. A coroutine on it fades the
 * overlay in and loads the scene asynchronously with activation held back. It waits for a minimum
 * display time and, optionally, a tap before activating the scene, then fades out and destroys
 * itself. PreviousLevel records the scene that was active when loading began.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScreen : MonoBehaviour {
	public tk2dTextMesh mText = null;
	public tk2dBaseSprite mSlinkyIcon = null;
    public tk2dUIItem mTapToContinueBtn = null;
    
	public Vector2 mProgressStartClip = new Vector2(0, 1);
	public Vector2 mProgressEndClip = new Vector2(1, 1);
	public float mFadeDuration = 0.25f;
    public string mLevelFormat = "level{0}";
    public float mMinimumLoadingScreenDuration = 1.0f;
    
    private int mTargetLevel = -1;
    private bool mTapToContinue = false;

    public static string PreviousLevel { get; private set; }

    private IEnumerator loadLevelAsync(string levelName, Action onFadeInComplete) {
        float timeStart = Time.realtimeSinceStartup;

        // -1 means the load was requested by scene name, so a generic message is shown; otherwise
        // the level number is put into the localized format.
        if (mTargetLevel == -1) {
            mText.text = LanguageManager.Instance.GetTextValue("loading_progress");
        } else {
            string levelFormat = LanguageManager.Instance.GetTextValue("loading_level");
            mText.text = String.Format(levelFormat, mTargetLevel);
        }
        mText.Commit();
        Bounds textBounds = mText.GetComponent<Renderer>().bounds;
        // Places the icon just right of the text: text centre plus the text's half-width plus the
        // icon's half-width plus a 0.1 gap.
        mSlinkyIcon.transform.position = mText.transform.position + new Vector3(textBounds.extents.x + mSlinkyIcon.CurrentSprite.GetBounds().extents.x + 0.1f, 0);

        tk2dBaseSprite[] sprites = GetComponentsInChildren<tk2dBaseSprite>();
        foreach (tk2dBaseSprite sprite in sprites) {
            sprite.DoFade(1.0f, mFadeDuration);
        }
        tk2dTextMesh[] textMeshes = GetComponentsInChildren<tk2dTextMesh>();
        foreach (tk2dTextMesh textMesh in textMeshes) {
            textMesh.DoFade(1.0f, mFadeDuration);
        }
		
        yield return new WaitForSeconds(mFadeDuration);
        // Runs once the overlay is fully faded in, before the scene load starts.
        if (onFadeInComplete != null) {
            onFadeInComplete();
        }

        PreviousLevel = SceneManager.GetActiveScene().name;
		AsyncOperation async = SceneManager.LoadSceneAsync(levelName);
        // With activation held back, Unity stops reporting progress at 0.9, so the loop waits for
        // 0.9 rather than isDone.
        async.allowSceneActivation = false;
        while (async.progress < 0.9f) {
            yield return null;
        }

        // Timed in real seconds from the start of the coroutine, including the fade-in: with the
        // default 1.0, a fast load still keeps the screen up for at least one second.
        while (Time.realtimeSinceStartup - timeStart < mMinimumLoadingScreenDuration) {
            yield return null;
        }

        if (mTapToContinue) {
            mText.gameObject.SetActive(false);
            mTapToContinueBtn.gameObject.SetActive(true);
            bool isPressed = false;
            // The lambda sets the local flag that the loop below polls each frame.
            mTapToContinueBtn.OnClick += () => isPressed = true;
            while (!isPressed) {
                yield return null;
            }
        }
        async.allowSceneActivation = true;

        while (!async.isDone) {
            yield return null;
        }

        // These arrays were gathered before the load; the overlay kept by DontDestroyOnLoad still
        // owns those sprites, so they can be faded out in the new scene.
        foreach (tk2dBaseSprite sprite in sprites) {
            sprite.DoFade(0f, mFadeDuration);
        }
        foreach (tk2dTextMesh textMesh in textMeshes) {
            textMesh.DoFade(0f, mFadeDuration);
        }
        yield return new WaitForSeconds(mFadeDuration);

        Destroy(gameObject);
    }

    private void loadLevelImpl(string levelName, bool tapToContinue, Action onFadeInComplete) {
        mTapToContinue = tapToContinue;
        StartCoroutine(loadLevelAsync(levelName, onFadeInComplete));
    }

    /// <summary>
    /// Builds the scene name from mLevelFormat, so level 3 with the default "level{0}" loads
    /// "level3". The same number appears in the loading text.
    /// </summary>
    private void loadLevelImpl(int level, bool tapToContinue, Action onFadeInComplete) {
        mTargetLevel = level;
        string levelName = String.Format(mLevelFormat, level);
        loadLevelImpl(levelName, tapToContinue, onFadeInComplete);
    }

    public static void loadLevel(int level, bool tapToContinue = false, Action onFadeInComplete = null) {
        GameObject goLoadingScreen = Instantiate(Resources.Load<GameObject>("LoadingScreen"));
        LoadingScreen loadingScreen = goLoadingScreen.GetComponent<LoadingScreen>();
        loadingScreen.loadLevelImpl(level, tapToContinue, onFadeInComplete);
        // Called right after the coroutine starts; the coroutine waits through the fade before
        // loading, so the object is already kept when the scene changes.
        DontDestroyOnLoad(goLoadingScreen);
    }
	
    public static void loadLevel(string levelName, bool tapToContinue = false, Action onFadeInComplete = null) {
        GameObject goLoadingScreen = Instantiate(Resources.Load<GameObject>("LoadingScreen"));
        LoadingScreen loadingScreen = goLoadingScreen.GetComponent<LoadingScreen>();
        loadingScreen.loadLevelImpl(levelName, tapToContinue, onFadeInComplete);
        DontDestroyOnLoad(goLoadingScreen);
    }
}
