using UnityEngine;

/*! \brief Example script for adapting SmartLocalization_tk2d
 *
 *  Place this in your project and update the inspector values. There is a option to enable(true)/disable(false) uppercasing of the text. 
 * 
 */

public class SL_tk2dLabel : MonoBehaviour {
	
	tk2dTextMesh mUILabel;

	//! bool on whether to show text in all uppcase
	public bool uppercaseAll = false;
	//! Localized key which should be translated
	public string localizedKey = "INSERT_KEY_HERE";
	
	/// Initialize pointer
	void Awake() {
		// Needs a tk2dTextMesh on the same GameObject.
		mUILabel = GetComponent<tk2dTextMesh> ();
	}

	/// Subscribe to the changeLanguage event
	void Start () {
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
		// Runs again on every language change, so uppercasing is reapplied to fresh text.
		mUILabel.text = SmartLocalization.LanguageManager.Instance.GetTextValue(localizedKey);
		
		// If the option is selected upper case all text
		if(uppercaseAll == true){
			// ToUpper uses the current culture, so the result can vary with the device locale.
			mUILabel.text =	mUILabel.text.ToUpper();
		}
	}
	
}
