// Stand-in for SmartLocalization's LanguageManager: a singleton on a DontDestroyOnLoad object that reads
// Resources/Localization/Language.<code>.json (one flat JSON object, key -> text) and starts in "en".
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace SmartLocalization
{
	public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

	public class LanguageManager : MonoBehaviour
	{
		static LanguageManager sInstance;
		Dictionary<string, string> mTexts;

		public event ChangeLanguageEventHandler OnChangeLanguage;
		public string LoadedLanguage { get; private set; }

		public static bool HasInstance { get { return sInstance != null; } }

		public static LanguageManager Instance
		{
			get
			{
				if (sInstance == null)
				{
					GameObject go = new GameObject("LanguageManager");
					DontDestroyOnLoad(go);
					sInstance = go.AddComponent<LanguageManager>();
					sInstance.load("en");
				}
				return sInstance;
			}
		}

		public void ChangeLanguage(string languageCode)
		{
			load(languageCode);
			if (OnChangeLanguage != null) OnChangeLanguage(this);
		}

		// A missing key is logged and comes back as itself, so callers always get text.
		public string GetTextValue(string key)
		{
			string text;
			if (key != null && mTexts.TryGetValue(key, out text)) return text;
			Debug.LogWarning("LanguageManager: no text for key " + key + " in " + LoadedLanguage);
			return key;
		}

		void load(string code)
		{
			TextAsset asset = Resources.Load<TextAsset>("Localization/Language." + code);
			if (asset == null) Debug.LogError("LanguageManager: no language file for " + code);
			mTexts = asset == null ? new Dictionary<string, string>() : JsonSerializer.Deserialize<Dictionary<string, string>>(asset.text);
			LoadedLanguage = code;
		}
	}
}
