/*
 * Implements INative on Android by forwarding each call to static Java methods on helper classes
 * named after the running app's package: NetworkHelper, AppHelper, InAppBillingHelper and
 * GooglePlayGamesPlugin. The package name is fetched from the current Unity activity and cached.
 * Each helper class handle is created fresh per call and disposed afterwards, mostly through
 * DisposingCallStatic, which logs and swallows Java exceptions and returns a default value.
 * Game-services calls go through a nested helper that puts the current activity first among the
 * Java arguments. Referrer data arrives as an ampersand-separated string and is parsed into
 * UserFromAttributeData.
 */
#define ERROR_LOG_ENABLED
#define LOG_ENABLED

using System;
using UnityEngine;
using President;
using President.Models;
using Facebook;

public class AndroidNative : INative {
	/// <summary>
	/// Sent unchanged as the only argument to NetworkHelper's getUniqueId.
	/// </summary>
	public const string UNIQUEDEVICE_NUM = "e87e03526ab";
	/// <summary>
	/// Filled on the first read of packageName; while it is null or empty the activity is asked
	/// again, so an empty answer is retried on every read.
	/// </summary>
	private static string s_cachedPackageName;
	
	private Logger logger = new Logger("native");
	
	public AndroidNative() {
	}
	
	public static string packageName {
		get {
			if(string.IsNullOrEmpty(s_cachedPackageName)) {
				using(var unityActivity = UnityActivity) {
					s_cachedPackageName = unityActivity.Call<string>("getPackageName");
				}
			}
			return s_cachedPackageName;
		}
	}
	
	/// <summary>
	/// Each read makes a new Java class handle owned by the caller; DisposingCallStatic disposes it
	/// after its single call, so the handle must not be cached or reused.
	/// </summary>
	private static AndroidJavaClass NetworkHelperClass {
		get {
			return new AndroidJavaClass(string.Format("{0}.NetworkHelper", packageName));
		}
	}
	
	private static AndroidJavaClass GooglePlayGamesPluginClass {
		get {
			return new AndroidJavaClass(string.Format("{0}.GooglePlayGamesPlugin", packageName));
		}
	}
	
	private static AndroidJavaClass InappBillingHelperClass {
		get {
			return new AndroidJavaClass(string.Format("{0}.InAppBillingHelper", packageName));
		}
	}
	
	/// <summary>
	/// Returns a new reference to the current activity, which the caller must dispose; only the
	/// UnityPlayer class handle is disposed here.
	/// </summary>
	private static AndroidJavaObject UnityActivity	{
		get {
			using(var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				return unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			}
		}
	}
	
	private AndroidJavaClass AppHelperClass {
		get {
			return new AndroidJavaClass(string.Format("{0}.AppHelper", packageName));
		}
	}
	
	public string getPackageName() {
		return packageName;
	}
	
	/// <summary>
	/// Returns null when the Java side gives null or empty text, which includes a Java exception
	/// swallowed by DisposingCallStatic; otherwise it returns the JSON's googleAccounts array,
	/// which may itself be null.
	/// </summary>
	public GoogleAccount[] getGoogleAccounts() {
		var deviceId = getUniqueDeviceId();
		var jsonStr = NetworkHelperClass.DisposingCallStatic<string>("getGoogleAccounts", deviceId);
		if(!string.IsNullOrEmpty(jsonStr)) {
			var googleAccounts = global::President.Serializer.jsonSerializer.Deserialize<GoogleAccounts>(jsonStr);
			return googleAccounts.googleAccounts;
		}
		return null;
	}
	
	public string getUniqueDeviceId() {
		// A null result, including one from a swallowed Java exception, becomes an empty string.
		return NetworkHelperClass.DisposingCallStatic<string>("getUniqueId", UNIQUEDEVICE_NUM) ?? string.Empty;
	}

	public int getNativeVersionCode() {
		// A Java exception yields 0 through DisposingCallStatic.
		return NetworkHelperClass.DisposingCallStatic<int>("getVersionCode");
	}

	public string getNativeVersionName() {
		return NetworkHelperClass.DisposingCallStatic<string>("getVersionName") ?? string.Empty;
	}

	public bool createRegistrationId() {
		// Starts at 1 so that a thrown exception ends as false; any other value from Java, such as
		// 0, gives true, while 1 gives false.
		var result = 1;
		try {
			using(var androidJavaClass = new AndroidJavaClass("jp.brarovik.gcm.RegistrarHelper")) {
				result = androidJavaClass.CallStatic<int>("CreateRegistrationId");
			}
		}
		catch(Exception ex) {
			ExceptionDebugger.DetectUnsupportedException(ex);
			logger.Error(ex.Message);
		}
		return result != 1;
	}
	
	public void setSidToken(string token) {
		NetworkHelperClass.DisposingCallStatic("setSidToken", token);
	}
	
	public void setHost(string host, string imgHost) {
		NetworkHelperClass.DisposingCallStatic("setHost", host);
	}

	public void setRegion(string region) {
		NetworkHelperClass.DisposingCallStatic("setRegion", region);
	}

	public void setDbNo(string no) {
		NetworkHelperClass.DisposingCallStatic("setDbNo", no);
	}
	
	public void setAcv(int acv) {
		NetworkHelperClass.DisposingCallStatic("setAcv", acv);
	}
	
	public void setAcvMinor(int acvMinor) {
		NetworkHelperClass.DisposingCallStatic("setAcvMinor", acvMinor);
	}

	public void setAdv(int adv) {
		NetworkHelperClass.DisposingCallStatic("setAdv", adv);
	}

	/// <summary>
	/// Sends all five values in one Java call, in the order region, no, acv, minor, adv.
	/// </summary>
	public void setHeader(string region, string no, int acv, int minor, int adv) {
		NetworkHelperClass.DisposingCallStatic("setHeader", region, no, acv, minor ,adv);
	}

	public string getDefaultUserAgent() {
		return NetworkHelperClass.DisposingCallStatic<string>("getDefaultUserAgent") ?? string.Empty;
	}
	
	public void GetPurchaseData() {
		InappBillingHelperClass.DisposingCallStatic("getSkuDetails");
	}
	
	/// <summary>
	/// Parses text such as a=x&amp;p=y&amp;c=z into fromAffiliate x, fromParam y and fromCode z;
	/// unknown keys are ignored, and a later duplicate key overwrites an earlier one.
	/// </summary>
	public UserFromAttributeData getInstallReferrer() {
		try {
			UserFromAttributeData ret = new UserFromAttributeData();		
			string jsonStr = AppHelperClass.DisposingCallStatic<string>("GetInstallReferrerAtInstall");
			Debug.Log("Selected Referrer:" + jsonStr);
			// Text without an ampersand, even a lone c=z, returns an object with all three fields
			// null; null text throws here and ends in the catch.
			if(jsonStr.Contains("&")) {
				string[] pairs = jsonStr.Split('&');
				foreach (string _str in pairs) {
					if(_str.Contains("=")) {
						Debug.LogError(_str);
						string[] data = _str.Split('=');
						// A pair like a=b=c splits into three parts and is skipped.
						if(data.Length == 2) {
							if(data[0] == "a") {
								ret.fromAffiliate = data[1];
							}
							if(data[0] == "p") {
								ret.fromParam = data[1];
							}
							if(data[0] == "c") {
								ret.fromCode = data[1];
							}
						}
					}
				}
			}
			return ret;
		} catch (Exception _e) {
			ExceptionDebugger.DetectUnsupportedException(_e);
			Debug.LogError(_e);
		}
		// Reached only after an exception, so callers must handle null.
		return null;
	}
	
	public bool checkReferrerSendToAppBrowser() {
		return AppHelperClass.DisposingCallStatic<bool>("CheckReferrerSendToAppBrowser");
	}
	
	public bool isInstallPackage(string packageName) {
		// Java answers with an int; only 1 means installed, and a swallowed exception gives 0,
		// hence false.
		return AppHelperClass.DisposingCallStatic<int>("checkInstallPackage", packageName) == 1;
	}
	
	public bool publishInstallToFacebook() {
		Debug.Log("publishInstallToFacebook was called.");
		return AppHelperClass.DisposingCallStatic<bool>("publishInstallToFacebook");
	}
	
	public string getSystemLocale() {
		return AppHelperClass.DisposingCallStatic<string>("getSystemLocale");
	}
	
	public string getSystemLanguage() {
		return AppHelperClass.DisposingCallStatic<string>("getSystemLanguage");
	}
	
	public void makeLocalNotification(int notificationId, int notificationSecond, string subject, string message, string url) {
		AppHelperClass.DisposingCallStatic("setNotificationAlarm", notificationId, notificationSecond, subject, message, url);
	}
	
	public void cancelLocalNotification(int notificationId) {
		AppHelperClass.DisposingCallStatic("cancelNotificationAlarm", notificationId);
	}
	
	/// <summary>
	/// Same Java call and rule as isInstallPackage.
	/// </summary>
	public bool CheckInstallPackage(string packageName) {
		return AppHelperClass.DisposingCallStatic<int>("checkInstallPackage", packageName) == 1;
	}
	
	public void OpenURL(string url) {
		AppHelperClass.DisposingCallStatic("OpenURL", url);
	}
	
	// Achievement Service
	//=============================

	public bool isAchievementServiceAvailable() {
		return GooglePlayGamesPlugin.isServicesAvailable();
	}
	
	public bool isAchievementServiceConnected() {
		return GooglePlayGamesPlugin.isConnected();
	}
	
	/// <summary>
	/// Only the key reaches Java; a null achievement throws here.
	/// </summary>
	public void unlockAchievement(AchievementModel achievement) {
		GooglePlayGamesPlugin.unlockAchievement(achievement.key);
	}
	
	public void showAchievementsList() {
		GooglePlayGamesPlugin.showAchievementsList();
	}
	
	public void authAchievementService() {
		GooglePlayGamesPlugin.signin();
	}
	
	// Adjust
	//==============================
	
	public void trackAdjustRegistrationEvent(string customParameterJson) {
		AppHelperClass.DisposingCallStatic("TrackAdjustRegistrationEvent", customParameterJson);
	}
	
	public void trackAdjustSessionStartEvent() {
		AppHelperClass.DisposingCallStatic("TrackAdjustSessionStartEvent");
	}
	
	public void trackAdjustRevenueEvent(double val, string currency) {
		AppHelperClass.DisposingCallStatic("TrackAdjustRevenueEvent", val, currency);
	}
	
	public void trackAdjustCompletionMileStoneLevel(int level) {
		AppHelperClass.DisposingCallStatic("TrackAdjustCompletionMileStoneLevel", level);
	}
	
	public void trackAdjustInAppPurchase(string itemId) {
		AppHelperClass.DisposingCallStatic("TrackAdjustInAppPurchase", itemId);
	}
	
	public void trackAdjustAttackOtherCities() {
		AppHelperClass.DisposingCallStatic("TrackAdjustAttackOtherCities");
	}
	
	public void trackAdjustHelpOtherCities() {
		AppHelperClass.DisposingCallStatic("TrackAdjustHelpOtherCities");
	}
	
	public void trackAdjustShowdown() {
		AppHelperClass.DisposingCallStatic("TrackAdjustShowdown");
	}
	
	public void trackAdjustRouletteSpin() {
		AppHelperClass.DisposingCallStatic("TrackAdjustRouletteSpin");
	}
	
	public void trackAdjustFollow() {
		AppHelperClass.DisposingCallStatic("TrackAdjustFollow");
	}
	
	public void print(string str) {}
	
	public void shareFacebook(string text, byte[] pngData) {		
		// The image crosses to Java as a Base64 string; a null pngData throws to the caller before
		// the Java call is made.
		AppHelperClass.DisposingCallStatic("shareFacebook", text, Convert.ToBase64String(pngData));
	}
	
	public void shareTwitter(string text, byte[] pngData) {
		AppHelperClass.DisposingCallStatic("shareTwitter", text, Convert.ToBase64String(pngData));
	}
	
	/// <summary>
	/// Opens a new plugin class handle and activity handle for each call, passes the activity as
	/// the first Java argument and disposes both; unlike DisposingCallStatic, exceptions are not
	/// caught here and reach the caller.
	/// </summary>
	private static class GooglePlayGamesPlugin {
		
		private static T CallStatic<T>(string methodName) {
			T ret = default(T);
			using(var c = GooglePlayGamesPluginClass)
			using(var unityActivity = UnityActivity) {
				ret = c.CallStatic<T>(methodName, unityActivity);
			}
			return ret;
		}
		
		private static void CallStatic(string methodName, object arg) {
			using(var c = GooglePlayGamesPluginClass)
			using(var unityActivity = UnityActivity) {
				c.CallStatic(methodName, unityActivity, arg);
			}
		}
		
		[Obsolete]
		private static void CallStatic(string methodName, params object[] args) {
			using(var c = GooglePlayGamesPluginClass)
			using(var unityActivity = UnityActivity) {
				c.CallStatic(methodName, unityActivity, args);
			}
		}
		
		private static void CallStatic(string methodName) {
			using(var c = GooglePlayGamesPluginClass)
			using(var unityActivity = UnityActivity) {
				c.CallStatic(methodName, unityActivity);
			}
		}
	
		public static bool isServicesAvailable() {
			return CallStatic<bool>("isGooglePlayServicesAvailable");
		}

		public static bool isConnected() {
			return CallStatic<bool>("isConnected");
		}

		public static void unlockAchievement(string key) {
			// The cast to object picks the single-argument overload rather than the obsolete
			// params one.
			CallStatic("unlockAchievement", (object)key);
		}

		public static void showAchievementsList() {
			CallStatic("showAchievementsList");
		}
	
		public static void signin() {
			CallStatic("signin");
		}
	}
}
