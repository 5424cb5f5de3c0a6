using UnityEngine;

/*! \brief Example script for adapting SmartLocalization_tk2d
 *
 *  Place this in your project and update the inspector values.
 * 
 */

public class SL_tk2dSprite : MonoBehaviour {

    tk2dBaseSprite mSprite; /// Pointer to Sprite componet

    /// Initialize pointer
    void Awake() {
        mSprite = GetComponent<tk2dBaseSprite>();
    }

    /// Subscribe to the changeLanguage event
    void Start() {
        SmartLocalization.LanguageManager languageManager = SmartLocalization.LanguageManager.Instance;
        languageManager.OnChangeLanguage += OnChangeLanguage;

        // Apply the current language now, since the event only reports later changes.
        OnChangeLanguage(languageManager);
    }

    /// Unsubscribe from the changeLanguage event
    void OnDestroy() {
        if (SmartLocalization.LanguageManager.HasInstance)
        {
            SmartLocalization.LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
        }
    }

    /// <summary>
    /// Base sprite name; the collection needs both the "_BM" and "_ENG" variants.
    /// </summary>
    public string mOriginalName;
	/// Event which is called when the language is changed.
	void OnChangeLanguage(SmartLocalization.LanguageManager languageManager) {
        
        // Only "ms" and "en" are handled; any other language keeps the current sprite.
        if (languageManager.LoadedLanguage == "ms"){
            mSprite.SetSprite(mOriginalName + "_BM");
        }else if (languageManager.LoadedLanguage == "en")
        {
            mSprite.SetSprite(mOriginalName + "_ENG");
        }
    }

}
