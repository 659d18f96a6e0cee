/*
 * Static facade over whichever INative Native.Instance returns at each call, so the platform
 * choice is made outside this class. Most methods pass straight through; setHost builds its URLs
 * from saved preferences and credentials, and the achievement methods check the service before
 * acting.
 */
using UnityEngine;
using President;
using President.Grid;
using President.Networking;
using President.Models;

public static class NetworkNative {
	
	private static INative native {
		get { return Native.Instance; }
	}
	
	public static GoogleAccount[] getGoogleAccounts() {
		return native.getGoogleAccounts();
	}
	
	public static string getUniqueDeviceId() {
		return native.getUniqueDeviceId();
	}
	
	public static void setHost() {
		native.setHost("https://" + PlayerPrefsModel.Load().region + "." + SingletonBehaviour<Credentials>.Instance.apiHost, "https://" + SingletonBehaviour<Credentials>.Instance.assetHost);
	}
	
	public static void setSidToken(string token) {
		native.setSidToken(token);
	}
	
	public static bool createRegistrationId() {
		Debug.Log("Request Push Notification Token.");
		return native.createRegistrationId();
	}
	
	public static int getNativeVersionCode() {
		return native.getNativeVersionCode();
	}

	public static string getNativeVersionName() {
		return native.getNativeVersionName();
	}

	public static string getDefaultUserAgent() {
		return native.getDefaultUserAgent();
	}
	
	public static UserFromAttributeData getInstallReferrer() {
		return native.getInstallReferrer();
	}
	
	public static bool checkReferrerSendToAppBrowser() {
		return native.checkReferrerSendToAppBrowser();
	}
	
	public static bool publishInstallToFacebook() {
		return native.publishInstallToFacebook();
	}
	
	public static bool isAchievementServiceAvailable() {
		return native.isAchievementServiceAvailable();
	}

	public static bool isAchievementServiceConnected() {
		// Availability is checked first and short-circuits, so connection is only queried when the
		// service is available.
		return native.isAchievementServiceAvailable() && native.isAchievementServiceConnected();
	}

	public static void unlockAchievement(AchievementModel achievement) {
		// Only the connection is checked here, not availability; when the service is not
		// connected, the call is silently dropped.
		if(native.isAchievementServiceConnected()) {
			native.unlockAchievement(achievement);
		}
	}
	
	public static void showAchievementsList() {
		if(native.isAchievementServiceConnected()) {
			native.showAchievementsList();
		}
	}
	
	public static void authAchievementService() {
		native.authAchievementService();
	}
}
