// Stand-in for the Unity engine (UnityEngine.Application): paths under the player's folder, a desktop platform, level loading, log callbacks.
using System;
using System.Globalization;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
	}

	public static class Application
	{
		static string s_home = Path.Combine(Path.GetTempPath(), "unity-player");
		static string s_data = "data";

		// The player stand-in gives the folder that holds the saved files, and the data folder (Resources under it).
		public static void SetFolders(string home, string data)
		{
			s_home = Path.GetFullPath(home);
			if (data != null) s_data = Path.GetFullPath(data);
			Directory.CreateDirectory(persistentDataPath);
			Directory.CreateDirectory(temporaryCachePath);
		}

		public static string persistentDataPath { get { return Path.Combine(s_home, "persistent"); } }
		public static string temporaryCachePath { get { return Path.Combine(s_home, "cache"); } }
		public static string dataPath { get { return Path.GetFullPath(s_data); } }

		// A desktop player: not the editor, not a phone.
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; } = -1;
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static SystemLanguage systemLanguage { get; set; } = LanguageOf(CultureInfo.CurrentUICulture);
		static SystemLanguage LanguageOf(CultureInfo c)
		{
			switch (c.TwoLetterISOLanguageName)
			{
				case "ja": return SystemLanguage.Japanese;
				case "en": return SystemLanguage.English;
				case "ko": return SystemLanguage.Korean;
				case "zh": return SystemLanguage.Chinese;
				default: return SystemLanguage.Unknown;
			}
		}

		// --- levels (scenes are registered by the player; see SceneManager.Register) ---
		public static string loadedLevelName { get { return SceneManager.GetActiveScene().name; } }
		public static void LoadLevel(string name) { SceneManager.Load(name, false); }
		public static void LoadLevelAdditive(string name) { SceneManager.Load(name, true); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return SceneManager.Load(name, true); }

		// --- the rest ---
		public static bool isQuitting { get; private set; }
		public static void Quit()
		{
			if (isQuitting) return;
			isQuitting = true;
			// Latest first: the scripts that use the early ones (the singletons, which forget themselves on quit) hear first.
			PlayerLoop.SendToAll("OnApplicationQuit", null, true);
			PlayerPrefs.Save();
		}

		// Opens nothing; says what would be opened.
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		static LogCallback s_logCallback;
		public static void RegisterLogCallback(LogCallback handler) { s_logCallback = handler; }
		[ThreadStatic] static bool s_inCallback;
		// The callback hears the main thread's messages only, once (not those they write themselves). Its own
		// exception is logged, as the engine does, and goes no further than the log.
		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			if (s_inCallback || !PlayerLoop.IsMainThread) return;
			s_inCallback = true;
			try
			{
				s_logCallback?.Invoke(condition, stackTrace, type);
			}
			catch (Exception e) { Debug.LogException(e); }
			finally { s_inCallback = false; }
		}
	}
}
