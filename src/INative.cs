/// <summary>
/// Bridge to the native platform layer. The game calls it for package, device, version, locale and
/// Google account details, and for install-referrer data. It also sets request header values,
/// either one at a time or all together through setHeader, which takes region, database number and
/// version numbers in one call. Local notifications are made and cancelled by the same integer id.
/// The interface also covers achievements, sharing text with PNG bytes to Facebook or Twitter,
/// purchase data, checks for installed packages, Adjust event tracking and native printing.
/// </summary>
public interface INative
{
	string getPackageName();
	GoogleAccount[] getGoogleAccounts();
	string getUniqueDeviceId();
	int getNativeVersionCode();
	string getNativeVersionName();
	bool createRegistrationId();
	void setSidToken(string token);
	void setHost(string host, string imgHost);
	void setRegion(string region);
	void setDbNo(string no);
	void setAcv(int acv);
	void setAcvMinor(int minor);
	void setAdv(int adv);
	void setHeader(string region, string no, int acv, int acvMinor, int adv);
	string getDefaultUserAgent();
	UserFromAttributeData getInstallReferrer();
	bool checkReferrerSendToAppBrowser();
	bool publishInstallToFacebook();
	string getSystemLocale();
	string getSystemLanguage();
	void makeLocalNotification(int notificationId, int notificationSecond, string subject, string message, string url);
	void cancelLocalNotification(int notificationId);
	bool isAchievementServiceAvailable();
	bool isAchievementServiceConnected();
	void unlockAchievement(AchievementModel achievement);
	void showAchievementsList();
	void authAchievementService();
	void shareFacebook(string text, byte[] pngData);
	void shareTwitter(string text, byte[] pngData);
	void GetPurchaseData();
	bool isInstallPackage(string packageName);
	void trackAdjustRegistrationEvent(string customParameterJson);
	void trackAdjustSessionStartEvent();
	void trackAdjustRevenueEvent(double val, string currency);
	void trackAdjustCompletionMileStoneLevel(int level);
	void trackAdjustInAppPurchase(string itemId);
	void trackAdjustAttackOtherCities();
	void trackAdjustHelpOtherCities();
	void trackAdjustShowdown();
	void trackAdjustRouletteSpin();
	void trackAdjustFollow();
	void print(string text);
}
