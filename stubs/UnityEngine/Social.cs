// Stand-in for the Unity engine's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms) and its Game Center
// platform: a plain in-memory service, with no Game Center behind it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	/// Forwards every call to the active platform.
	public static class Social
	{
		static Social() { Engine.OnReset += () => Active = null; }

		/// <summary>
		/// Starts null and Engine reset sets it back to null. Unity picks a default platform when
		/// none is set, but here every call through Social fails until the host assigns a platform.
		/// </summary>
		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { Active.LoadAchievementDescriptions(callback); }
		public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; set; }
		bool completed { get; }
		bool hidden { get; }
	}

	public interface IAchievementDescription
	{
		string id { get; }
	}
}

namespace UnityEngine.SocialPlatforms.Impl
{
	public class Achievement : IAchievement
	{
		public Achievement(string id, double percentCompleted) { this.id = id; this.percentCompleted = percentCompleted; }
		public string id { get; set; }
		public double percentCompleted { get; set; }
		public bool completed { get { return percentCompleted >= 100; } }
		public bool hidden { get { return false; } }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	/// Signs in when asked; keeps reported progress (highest) and scores (best per board) in memory while
	/// signed in; lists the achievement descriptions set by SetAchievementDescriptions. All cleared by Engine.Reset.
	public class GameCenterPlatform : ISocialPlatform
	{
		class User : ILocalUser
		{
			public bool authenticated { get { return sSignedIn; } }
			/// <summary>
			/// Always succeeds at once, with no Game Center sign-in behind it.
			/// </summary>
			public void Authenticate(Action<bool> callback) { sSignedIn = true; if (callback != null) callback(true); }
		}

		class Description : IAchievementDescription
		{
			public string id { get; set; }
		}

		static bool sSignedIn;
		static string[] sDescriptions = new string[0];
		static readonly Dictionary<string, double> sProgress = new Dictionary<string, double>();
		static readonly Dictionary<string, long> sScores = new Dictionary<string, long>();
		static readonly User sUser = new User();

		static GameCenterPlatform()
		{
			Engine.OnReset += () => { sSignedIn = false; sDescriptions = new string[0]; sProgress.Clear(); sScores.Clear(); };
		}

		/// For the host and tests: the achievements the service lists (as configured on the service).
		public static void SetAchievementDescriptions(params string[] ids) { sDescriptions = ids; }

		public static void ResetAllAchievements(Action<bool> callback)
		{
			sProgress.Clear();
			if (callback != null) callback(true);
		}

		/// <summary>
		/// Ignores the value and does nothing, where Unity sets whether the completion banner
		/// shows.
		/// </summary>
		public static void ShowDefaultAchievementCompletionBanner(bool value) { }

		public ILocalUser localUser { get { return sUser; } }

		public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
		{
			callback(sDescriptions.Select(id => (IAchievementDescription)new Description { id = id }).ToArray());
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback(sProgress.Select(p => (IAchievement)new Impl.Achievement(p.Key, p.Value)).ToArray());
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			double old;
			if (sSignedIn) sProgress[achievementID] = sProgress.TryGetValue(achievementID, out old) ? Math.Max(old, progress) : progress;
			if (callback != null) callback(sSignedIn);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			long old;
			if (sSignedIn) sScores[board] = sScores.TryGetValue(board, out old) ? Math.Max(old, score) : score;
			if (callback != null) callback(sSignedIn);
		}

		/// <summary>
		/// Prints to the console instead of opening the Game Center view.
		/// </summary>
		public void ShowAchievementsUI()
		{
			Console.WriteLine("[Game Center] achievements:");
			foreach (string id in sDescriptions)
			{
				double p;
				Console.WriteLine("  " + id + " " + (sProgress.TryGetValue(id, out p) ? p : 0) + "%");
			}
		}

		public void ShowLeaderboardUI()
		{
			Console.WriteLine("[Game Center] leaderboards:");
			foreach (var s in sScores) Console.WriteLine("  " + s.Key + " " + s.Value);
		}
	}
}
