using UnityEngine;

namespace SELDELOR.Social{
	/// <summary>
	/// Inspector-edited asset that must sit in a Resources folder under the name "SocialSettings".
	/// </summary>
	public class SocialSettings : ScriptableObject {

		#region Vars
		// Regular variables
		[SerializeField] AndroidSettingsClass mAndroidSettings = new AndroidSettingsClass();

		[SerializeField] iOSSettingsClass miOSSettings = new iOSSettingsClass();

		[SerializeField] GPGSSettingsClass mGPGSSettingsClass = new GPGSSettingsClass();

		// Regular variables - Exposed
		public bool mEnableLog;

		// Static variables
		private static SocialSettings sInstance = null;
		#endregion Vars

		#region Properties

		// Static Instance - use this!
		public static SocialSettings Instance{
			get{
				if(sInstance == null)
				{
					string objName = "SocialSettings";
					// Loaded by name, so renaming or moving the asset out of Resources breaks this
					// lookup.
					sInstance = Resources.Load<SocialSettings>(objName);
					if(sInstance == null){
						Debug.Log(objName + "is missing! If you have moved it, please put it back!");
						// Nothing is cached on failure, so every later access tries the load
						// again.
						return null;
					}
				}
				return sInstance;
			}
		}

		#endregion Properties

		#region Method
		/// <summary>
		/// These static accessors read through Instance, so they need the asset to load.
		/// </summary>
		public static AndroidSettingsClass AndroidSettings{
			get { return Instance.mAndroidSettings; }

		}

		public static iOSSettingsClass iOSSettings{
			get { return Instance.miOSSettings; }
		}

		public static GPGSSettingsClass GPGSSettings {
			get { return Instance.mGPGSSettingsClass; }
		}

		#endregion

		#region Internal Class
		// This section is much better to keep track of the variables you want to show up in the inspector
		// while being able to keep track of where it came from

		[System.Serializable]
		public class AndroidSettingsClass{
			/// <summary>
			/// Serialized but exposed read-only; the value comes only from the asset.
			/// </summary>
			[SerializeField] bool mUseGPGS;

			public bool UseGPGS{
				get { return mUseGPGS; }
			}
		}
		[System.Serializable]
		public class iOSSettingsClass{
			[SerializeField] bool mUseGPGS;
			[SerializeField] bool mUseGameCenter;

			public bool UseGPGS{
				get { return mUseGPGS; }
			}

			public bool UseGameCenter{
				get{ return mUseGameCenter; }
			}

		}

		[System.Serializable]
		public class GPGSSettingsClass{

			[SerializeField] bool mUseCloudSave;

			public bool UseCloudSave {
				get { return mUseCloudSave; }
			}

		}
		#endregion
	}
}
