/*
 * A MonoBehaviour singleton, kept across scene loads, that picks one ISocial backend once and
 * sends login, logout, UI and score calls to it. mIsLoggedIn records the last state this class
 * saw, while IsLoggedIn asks the backend. Update compares the two each frame and logs out when the
 * backend's session ends on its own.
 */
using UnityEngine;
using SELDELOR.Social;
using System;

namespace SELDELOR.Social{
	public sealed class SocialManager : MonoBehaviour {
		

		#region Vars

		/// <summary>
		/// The first enabled instance sets this, and later copies destroy themselves in OnEnable.
		/// </summary>
		public static SocialManager Instance { get; private set; }
		public bool mEnableAchievement = false;

		private ISocial mSocial;
		private bool mIsLoggedIn;
		private bool mInitialized;
		public bool IsLoggedIn{
			get{ return mSocial != null && mSocial.IsLoggedIn; }
		}
		
		public bool Initialized { 
			get{ return mInitialized; }
			private set{ mInitialized = value; }
		}

		public Action EvtOnLoggedIn;
		public Action EvtOnLoggedOut;

		#endregion

		#region Unity Events
		private void OnEnable(){
			// Destroy this duplicate if an instance already exists
			if (Instance != null){
				DestroyImmediate(gameObject); 
				return;
			}
			Instance = this;
			DontDestroyOnLoad(gameObject);
			initialize();
		}
		#endregion

		#region Methods
		void initialize(){

			// Guards against choosing a backend twice.
			if(Initialized)return;

			Logger.Log("Initializing SocialManager...");

			#region Android

			// This is the only place mSocial is assigned: the game service, else Game Center, else local.
			if(SocialSettings.AndroidSettings.UseGPGS){
				mSocial = new SocialGPGS();
			}
			else if(SocialSettings.iOSSettings.UseGameCenter) mSocial = new SocialGameCenter();
			else mSocial = new SocialLocal();

			#endregion

			Initialized = true;

			// Achievements are activated only after mSocial is assigned and Initialized is true.
			if(mEnableAchievement){
				SELDELOR.Social.Achievement.AchievementCenter.Instance.activate();
			}

			Logger.Log("SocialManager initialized.");
		}

		public void login(Action<bool> callback = null, bool silent = false)
		{
			// Syncing mIsLoggedIn here lets Update detect a later expiry. The backend is not
			// called again.
			if(IsLoggedIn){
				Logger.Log("User already authenticated!");
				mIsLoggedIn = IsLoggedIn;
				if(callback != null) callback(true);
				return;
			}

			// On failure, no event fires and the state is unchanged, but the callback still
			// receives false. On success, EvtOnLoggedIn fires before mIsLoggedIn is set.
			mSocial.login((success)=>{

				if(success){
					if(EvtOnLoggedIn != null) EvtOnLoggedIn();
					mIsLoggedIn = true;
				}

				if(callback != null) callback(success);

				Logger.Log("Login state: "+success);

			}, silent);
		}

		public void logout(Action callback = null){
			
			// The event and the state reset happen only once the backend's callback runs.
			mSocial.logout(()=>{
				if(EvtOnLoggedOut != null) EvtOnLoggedOut();
				mIsLoggedIn = false;
				if(callback != null) callback();
			});
		}

		public void openAchievements(){
			mSocial.openAchievements();
		}

		public void openLeaderboard(string leaderboardId = null){
			mSocial.openLeaderboard(leaderboardId);
		}

		public void reportScore(long score, string leaderboardId, Action<bool> callback = null){

			// When not logged in, the score is dropped and the callback is never called.
			if(Instance.IsLoggedIn){
				mSocial.reportScore(score, leaderboardId, callback);
			}

		}

		#endregion

		#region Private
		void Update(){
			// mIsLoggedIn is true while the backend says false, so the session ended outside login
			// or logout. Running logout clears the flag and raises EvtOnLoggedOut.
			if(mIsLoggedIn && IsLoggedIn == false){
				logout(); // currently logout expired session.
			}
		}

		#endregion
	}
}
