using UnityEngine;

/*! \brief Example script for adapting SmartLocalization_tk2d
 *
 *  Place this in your project and update the inspector values.
 * 
 */

public class SL_tk2dInput : MonoBehaviour {


	tk2dUITextInput mUIInput;

	//! Localized key which should used for translation
	public string emptyLocalizedKey = "INSERT_KEY_HERE";

	/// Initialize pointer
	void Awake(){
		// Needs a tk2dUITextInput on the same GameObject.
		mUIInput = GetComponent<tk2dUITextInput>();
	}

	/// Subscribe to the changeLanguage event
	void Start(){
		SmartLocalization.LanguageManager languageManager = SmartLocalization.LanguageManager.Instance;
		languageManager.OnChangeLanguage += OnChangeLanguage;
		
		// Apply the current language now, since the event only reports later changes.
		OnChangeLanguage(languageManager);
	}
	
	/// Unsubscribe from the changeLanguage event
	void OnDestroy(){
		// Unsubscribe only if the manager still exists; it may be torn down first.
		if (SmartLocalization.LanguageManager.HasInstance) {
			SmartLocalization.LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;	
		}
	}

	/// Event which is called when the language is changed.
	void OnChangeLanguage(SmartLocalization.LanguageManager languageManager){
		mUIInput.emptyDisplayText = SmartLocalization.LanguageManager.Instance.GetTextValue(emptyLocalizedKey);
        // Set the visible placeholder label as well as the stored empty text.
        mUIInput.emptyDisplayLabel.text = mUIInput.emptyDisplayText;
	}
	
}
