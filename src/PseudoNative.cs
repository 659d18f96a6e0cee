/*
 * Implements INative with fixed answers and no device calls: seven made-up Google accounts, a
 * fixed device id and version, false for every yes-or-no check, and empty bodies for setters,
 * notifications, tracking and sharing. Two methods answer through NativeReceiver instead: price
 * data comes back as one fixed JSON item, and achievement sign-in reports a failure. Locale and
 * language follow Unity's system language.
 */
using System;
using System.Collections.Generic;
using President;

public class PseudoNative : INative {
	
	private Logger logger = new Logger("native");
	
	public PseudoNative() {
	}
	
	public string getPackageName() {
		return "jp.selrovio.scs";
	}
	
	public GoogleAccount[] getGoogleAccounts() {
		// Keys run from key_0 to key_6 in list order, matching the number in each name; the last
		// name is much longer than the rest.
		var accounts = new List<GoogleAccount>();

		var account = new GoogleAccount();
		account.name = "test_0@gmail.com";
		account.key = "key_0";
		accounts.Add(account);

		account = new GoogleAccount();
		account.name = "test_1@gmail.com";
		account.key = "key_1";
		accounts.Add(account);

		account = new GoogleAccount();
		account.name = "test_2@gmail.com";
		account.key = "key_2";
		accounts.Add(account);

		account = new GoogleAccount();
		account.name = "test_3@gmail.com";
		account.key = "key_3";
		accounts.Add(account);

		account = new GoogleAccount();
		account.name = "test_4@gmail.com";
		account.key = "key_4";
		accounts.Add(account);

		account = new GoogleAccount();
		account.name = "test_5@gmail.com";
		account.key = "key_5";
		accounts.Add(account);

		account = new GoogleAccount();
		account.name = "test_6_89012345678901234567890@gmail.com";
		account.key = "key_6";
		accounts.Add(account);
		
		return accounts.ToArray();
	}
	
	public string getUniqueDeviceId() {
		// A constant id, so every run looks like the same device.
		return "TestDevice";
	}

	public int getNativeVersionCode() {
		return 1;
	}

	public string getNativeVersionName() {
		return "1.0.0";
	}

	/// <summary>
	/// false is also what AndroidNative returns when Java answers 1 or throws.
	/// </summary>
	public bool createRegistrationId() {
		return false;
	}
	
	public void setSidToken(string token) {}
	
	public void setHost(string host, string imgHost) {}

	public void setRegion(string region) {}

	public void setDbNo(string no) {}
	
	public void setAcv(int acv) {}
	
	public void setAcvMinor(int minor) {}
	
	public void setAdv(int adv) {}

	public void setHeader(string region, string no, int acv, int mainor, int adv) {}

	public void GetPurchaseData() {
		// Delivers one fixed item straight to NativeReceiver before this call returns.
		NativeReceiver.Instance.ReceiveItemPriceData("{\"ItemList\" : [{ \"sku\" : \"jp.selrovio.scs.diamond10\",\"price\" : \"￥100\" ,\"title\" : \"アイテム名\", \"description\" :  \"アイテムの説明\",\"currency_code\":\"JPY\"}]}");
	}
	
	public string getDefaultUserAgent() {
		// A fixed user agent string, returned unchanged on every call.
		return "Mozilla/5.0 (Linux; U; Android 4.2.2; ja-jp; blb0f25263 Build/3.0.C.0.80) AppleWebKit/533.1 (KHTML, like Gecko) Version/4.0 Mobile Safari/533.1";
	}
	
	public UserFromAttributeData getInstallReferrer() {
		// The fields are empty strings, whereas AndroidNative leaves unmatched fields null.
		var ret = new UserFromAttributeData();
		ret.fromAffiliate = string.Empty;
		ret.fromCode = string.Empty;
		ret.fromParam = string.Empty;
		return ret;
	}
	
	public bool checkReferrerSendToAppBrowser() {
		return false;
	}
	
	public bool publishInstallToFacebook() {
		return false;
	}
	
	public string getSystemLocale() {
		string ret = "ja_JP";
		// Korean maps to ko_KR, Chinese to zh_CN and English to en_US; every other language,
		// Japanese included, maps to ja_JP.
		switch(UnityEngine.Application.systemLanguage) {
		case UnityEngine.SystemLanguage.Korean:		ret = "ko_KR";		break;
		case UnityEngine.SystemLanguage.Chinese:	ret = "zh_CN";		break;
		case UnityEngine.SystemLanguage.English:	ret = "en_US";		break;
		case UnityEngine.SystemLanguage.Japanese:
		default:
			ret = "ja_JP";
			break;
		}
		return ret;
	}
	
	public string getSystemLanguage() {
		// Returns the Unity enum name, such as Japanese or English, not a locale code.
		return UnityEngine.Application.systemLanguage.ToString();
	}
	
	public void makeLocalNotification(int notificationId, int notificationSecond, string subject, string message, string url) {}
	
	public void cancelLocalNotification(int notificationId) {}
	
	// Achievement Service
	public bool isAchievementServiceAvailable() {
		return false;
	}

	/// <summary>
	/// Because this is false, NetworkNative's achievement wrappers skip every unlock and list call.
	/// </summary>
	public bool isAchievementServiceConnected() {
		return false;
	}

	public void unlockAchievement(AchievementModel achievement) {}

	public void showAchievementsList() {}

	public void authAchievementService() {
		// Reports a failed sign-in through NativeReceiver immediately.
		NativeReceiver.Instance.AchievementServiceSingIn(false);
	}
	
	// Facebook
	
	public void shareFacebook(string text, byte[] pngData) { }
	
	public void shareTwitter(string text, byte[] pngData) { }
	
	// Install
	
	public bool isInstallPackage(string packageName) {
		// No package ever counts as installed.
		return false;
	}
	
	// Adjust
	
	public void trackAdjustRegistrationEvent(string customParameterJson) {}
	
	public void trackAdjustSessionStartEvent() {}
	
	public void trackAdjustRevenueEvent(double val, string currency) {}
	
	public void trackAdjustCompletionMileStoneLevel(int level) {}
	
	public void trackAdjustInAppPurchase(string itemId) {}
	
	public void trackAdjustAttackOtherCities() {}
	
	public void trackAdjustHelpOtherCities() {}
	
	public void trackAdjustShowdown() {}

	public void trackAdjustRouletteSpin() {}
	
	public void trackAdjustFollow() {}
	
	public void print(string str) {}
}
