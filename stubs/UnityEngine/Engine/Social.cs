// Stand-in for the Unity engine (social platforms and Game Center): the local user never signs in, and no achievement exists.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		private sealed class LocalUser : ILocalUser
		{
			public bool authenticated => false;
			/// <summary>
			/// Sign-in here always fails at once with false, whereas in Unity the result comes from
			/// the active social platform.
			/// </summary>
			public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
		}

		public static ILocalUser localUser { get; } = new LocalUser();

		public static void ShowAchievementsUI() { }
		public static void ShowLeaderboardUI() { }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }
		public static void LoadAchievements(Action<IAchievement[]> callback) { callback?.Invoke(new IAchievement[0]); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
	}

	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
		public static void ResetAllAchievements(Action<bool> callback) { callback?.Invoke(false); }
		public static void ShowDefaultAchievementCompletionBanner(bool value) { }
	}
}
