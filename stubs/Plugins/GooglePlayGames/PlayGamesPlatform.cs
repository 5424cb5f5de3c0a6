// Stand-in for Google Play Games' PlayGamesPlatform: a plain sign-in and games service kept in memory.
// Interactive sign-in succeeds; silent sign-in succeeds only after an earlier sign-in in this run.
// Achievements are all incremental; scores keep the best per board.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform sInstance;
		static bool sSignedInBefore;
		readonly PlayGamesLocalUser mUser;
		readonly Dictionary<string, Achievement> mAchievements = new Dictionary<string, Achievement>();
		readonly Dictionary<string, long> mScores = new Dictionary<string, long>();

		static PlayGamesPlatform() { Engine.OnReset += () => { sInstance = null; sSignedInBefore = false; }; }

		PlayGamesPlatform() { mUser = new PlayGamesLocalUser(this); }

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (sInstance == null) sInstance = new PlayGamesPlatform();
				return sInstance;
			}
		}

		// Keeps the instance made earlier, as the real service does; Instance makes it when first asked.
		public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return mUser; } }

		public void Authenticate(Action<bool> callback, bool silent)
		{
			bool ok = !silent || sSignedInBefore;
			if (ok) sSignedInBefore = mUser.mAuthenticated = true;
			Debug.Log("PlayGamesPlatform: " + (silent ? "silent " : "") + "sign-in " + (ok ? "succeeded" : "failed"));
			if (callback != null) callback(ok);
		}

		public void SignOut() { mUser.mAuthenticated = false; }

		// Never null: an id met for the first time gets a revealed, locked achievement with no steps.
		public Achievement GetAchievement(string id)
		{
			Achievement a;
			if (!mAchievements.TryGetValue(id, out a)) mAchievements[id] = a = new Achievement { Id = id };
			return a;
		}

		public void IncrementAchievement(string id, int steps, Action<bool> callback)
		{
			if (steps > 0) GetAchievement(id).CurrentSteps += steps;
			if (callback != null) callback(true);
		}

		// 100 or more unlocks, 0 reveals.
		public void ReportProgress(string id, double progress, Action<bool> callback)
		{
			Achievement a = GetAchievement(id);
			if (progress >= 100) a.IsUnlocked = a.IsRevealed = true;
			else if (progress == 0) a.IsRevealed = true;
			if (callback != null) callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			long best;
			if (!mScores.TryGetValue(board, out best) || score > best) mScores[board] = score;
			if (callback != null) callback(true);
		}

		// The best score reported on a board in this run, or null.
		public long? GetScore(string board)
		{
			long best;
			return mScores.TryGetValue(board, out best) ? best : (long?)null;
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("PlayGamesPlatform: achievements");
			foreach (Achievement a in mAchievements.Values)
				Debug.Log("  " + a.Id + " steps " + a.CurrentSteps + (a.IsUnlocked ? " unlocked" : a.IsRevealed ? "" : " hidden"));
		}

		public void ShowLeaderboardUI() { ShowLeaderboardUI(null); }

		public void ShowLeaderboardUI(string leaderboardId)
		{
			Debug.Log("PlayGamesPlatform: leaderboard " + (leaderboardId ?? "(all)"));
			foreach (KeyValuePair<string, long> s in mScores)
				if (leaderboardId == null || leaderboardId == s.Key) Debug.Log("  " + s.Key + " best " + s.Value);
		}

		public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { callback(new IAchievementDescription[0]); }
		public void LoadAchievements(Action<UnityEngine.SocialPlatforms.IAchievement[]> callback) { callback(new UnityEngine.SocialPlatforms.IAchievement[0]); }
	}

	public class PlayGamesLocalUser : ILocalUser
	{
		public class PlayerStats { }

		readonly PlayGamesPlatform mPlatform;
		internal bool mAuthenticated;

		internal PlayGamesLocalUser(PlayGamesPlatform platform) { mPlatform = platform; }

		public bool authenticated { get { return mAuthenticated; } }
		public void Authenticate(Action<bool> callback) { mPlatform.Authenticate(callback, false); }
	}

	public interface TokenClient { }
}

namespace GooglePlayGames.BasicApi
{
	public class Achievement
	{
		public string Id { get; internal set; }
		public bool IsIncremental { get { return true; } }
		public int CurrentSteps { get; internal set; }
		public bool IsUnlocked { get; internal set; }
		public bool IsRevealed { get; internal set; } = true;
	}

	// The stand-in service needs no settings: the builder only hands back a configuration.
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public Builder EnableSavedGames() { return this; }
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}
