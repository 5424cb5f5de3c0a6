/*
 * Shrinks a tk2dTextMesh uniformly so its text fits inside an mWidth by mHeight box, starting from
 * mDefaultScale. A check runs on enable and on every language change. It waits for the end of
 * frame twice and calls resize whenever the text differs from mCacheText. Because resize begins by
 * resetting the scale, it is never compounded across repeated calls.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(tk2dTextMesh))]
public class FitTextInBox : MonoBehaviour {

	public float mDefaultScale = 1.5f;
	public float mWidth = 1.0f;
	public float mHeight = 1.0f;
	public bool mFitWidth = true;
	public bool mFitHeight = true;

	private string mCacheText = string.Empty;

    void Awake()
    {
        SmartLocalization.LanguageManager.Instance.OnChangeLanguage += resizeCheck;
    }

	void OnDestroy()
	{
		// The handler is removed only while a manager instance exists.
		if (SmartLocalization.LanguageManager.HasInstance) {
			SmartLocalization.LanguageManager.Instance.OnChangeLanguage -= resizeCheck;
		}
	}
    
    void OnEnable() 
    {
		resizeCheck();
    }
    
    private void resizeCheck(SmartLocalization.LanguageManager languageManager = null) 
    {         
        // StartCoroutine cannot run on an inactive object, so language events that arrive while
        // the object is disabled are ignored until the next OnEnable.
        if (!this.isActiveAndEnabled)  return;
        StartCoroutine(textCheck());
    }
    
    private IEnumerator textCheck() 
    {    
        tk2dTextMesh text = GetComponent<tk2dTextMesh>();
    
        // Two passes, one frame apart, also catch text that other scripts set during the next
        // frame.
        for (int i=0; i < 2; i++) {
            yield return new WaitForEndOfFrame();
            
            if (string.Compare(mCacheText, text.text) != 0)
            {
            	resize();
            } 

            yield return null; 
        }
    }
    
    public void resize()
	{
		tk2dTextMesh text = GetComponent<tk2dTextMesh>();
		text.scale = new Vector3(mDefaultScale, mDefaultScale, 1.0f);
		// The text is committed at the default scale before its bounds are measured.
		text.Commit();
		var bnd = text.GetEstimatedMeshBoundsForString(text.text);

		float w = bnd.size.x;
		float h = bnd.size.y;
		// A disabled axis or one that already fits gets factor 1. For example, w = 2 with mWidth =
		// 1 gives 0.5.
		float newTextWidthScaleTimes = (mFitWidth) ? (w > mWidth) ? mWidth / w : 1 : 1;
		float newTextHeightScaleTimes = (mFitHeight) ? (h > mHeight) ? mHeight / h : 1 : 1;
		// The smaller factor wins so both axes fit. For example, 0.5 and 1 become 0.5 × 1.5 =
		// 0.75.
		float minSizeOfWidthAndHeight = Mathf.Min(newTextWidthScaleTimes, newTextHeightScaleTimes);
		minSizeOfWidthAndHeight *= mDefaultScale;
		text.scale = new Vector3(minSizeOfWidthAndHeight, minSizeOfWidthAndHeight, 1);
	}
}
