/*
 * The width-only variant of the box fitter. It scales a tk2dTextMesh down from mDefaultScale until
 * its estimated text width is no more than mWidth, and leaves height unconstrained. Like the box
 * version, it rechecks on enable and on language change, across two end-of-frame passes.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(tk2dTextMesh))]
public class FitTextInWidth : MonoBehaviour {

	public float mDefaultScale = 1.5f;
	public float mWidth = 1.0f;

	private string mCacheText = string.Empty;

    void Awake()
    {
        SmartLocalization.LanguageManager.Instance.OnChangeLanguage += resizeCheck;
    }

	void OnDestroy()
	{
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
        // Coroutines cannot start on an inactive object, so the check is skipped until the next
        // OnEnable.
        if (!this.isActiveAndEnabled)  return;
        StartCoroutine(textCheck());
    }
    
    private IEnumerator textCheck() 
    {    
        tk2dTextMesh text = GetComponent<tk2dTextMesh>();
    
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
		// Resetting and committing first means the bounds are measured at the default scale, not
		// at the result of a previous fit.
		text.Commit();
		var bnd = text.GetEstimatedMeshBoundsForString(text.text);

		float w = bnd.size.x;
		// For example, a width of 3 against mWidth 1.5 gives 0.5; with the default scale of 1.5
		// that becomes 0.75. Text that already fits keeps mDefaultScale.
		float newTextWidthScaleTimes = (w > mWidth) ? mWidth / w : 1;
		newTextWidthScaleTimes *= mDefaultScale;
		text.scale = new Vector3(newTextWidthScaleTimes, newTextWidthScaleTimes, 1);
	}
}
