/*
 * Routes native platform calls for a Unity app. A static constructor picks an INative
 * implementation: AndroidNative when Property.useNative is set, otherwise PseudoNative. Most
 * public statics then forward to that implementation. Billing, market type, sound resume and URL
 * opening instead call Java helper classes directly, each found by appending a class name to
 * Property.BundleIdentifier. The market type is fetched once and cached in m_marketType, with -1
 * as the not-yet-fetched marker set in the constructor.
 */
using UnityEngine;

/// <summary> 
/// Native関係処理　呼び出し用クラス
///  </summary>
public static class Native
{
    /// <summary>
    /// Market identifiers; the fallback value 0 that GetMarketType starts from equals
    /// MARKET_TYPE_GOOGLE.
    /// </summary>
    public const int MARKET_TYPE_GOOGLE  = 0;
    public const int MARKET_TYPE_AMAZON  = 1;
    public const int MARKET_TYPE_AU      = 2;
    public const int MARKET_TYPE_APPLE   = 3;
    public const int MARKET_TYPE_TSTORE  = 4;
    public const int MARKET_TYPE_OZSTORE = 5;
    public const int MARKET_TYPE_OLLEH   = 6;

    // 実装部クラスへの参照
    private static readonly INative instance;
    static Native()
    {
        if (Property.useNative) {
            // If AndroidNative construction throws, the exception goes to ExceptionDebugger and
            // instance stays null, so the members that forward to instance then throw
            // NullReferenceException.
            try {
                instance = new AndroidNative();
            } catch(System.Exception e) {
                ExceptionDebugger.DetectUnsupportedException(e);
            }
        } else {
            instance = new PseudoNative();
        }
        // -1 marks the market type as not yet queried; GetMarketType replaces it on its first
        // call.
        m_marketType = -1;
    }

    /// <summary> 実装部クラスへの参照</summary>
    public static INative Instance { get { return instance; } }

    /// <summary>
    /// Returns true unconditionally, whatever Property.useNative says.
    /// </summary>
    public static bool isAndroid {
        get {
            return true;
        }
    }
    

    // ------------------------------------------------------ app
    /// <summary>
    /// アプリの課金API種別取得
    /// </summary>
    /// <returns>market type</returns>
    private static int m_marketType;
    public static int GetMarketType()
    {
        if (m_marketType != -1) {
            return m_marketType;
        }
        
        // Set to 0 before the Java call, so if getPurchaseType throws, 0 is already cached and
        // later calls return 0 without asking Java again.
        m_marketType = 0;
        
        // Androidでの処理
        
        AndroidJavaClass helper = new AndroidJavaClass(Property.BundleIdentifier + ".AppHelper");
        if (helper != null) {
            m_marketType = helper.CallStatic<int>("getPurchaseType");
        }

        return m_marketType;
    }
	
    // ------------------------------------------------------ billing
    /// <summary>
    /// アイテム購入処理依頼
    /// </summary>
    /// <param name="productName">課金対象の名称</param>
    /// <param name="productId">課金対象のID</param>
    /// <param name="currentUrl">処理完了後に帰ってくるURL</param>
    public static void RequestPurchase(string productName, string productId, string currentUrl)
    {
        // Any failure, such as the Java class being absent, is passed to ExceptionDebugger and
        // logged, and the caller gets no sign that the purchase request failed.
        try {
            AndroidJavaClass classy = new AndroidJavaClass(Property.BundleIdentifier + ".InAppBillingHelper");
            classy.CallStatic("requestMarket", productName, productId, currentUrl);
        } catch (System.Exception e) {
            ExceptionDebugger.DetectUnsupportedException(e);
            Debug.LogError(e);
        }
    }

    ///<summary> SNSへ投稿する </summary>
    ///<param name="packageName">投稿するSNSのパッケージ名</param>
    ///<param name="url">投稿内容＋URL</param>
    ///<param name="storeUrl">未インストール時にストア飛ばす先のURL</param>
    public static void PostSNS(string packageName, string url, string storeUrl)
    {
        // With PseudoNative or a failed construction the cast yields null and the store URL is
        // opened instead.
        AndroidNative androidNative = instance as AndroidNative;
        if (androidNative != null && androidNative.CheckInstallPackage(packageName))
            androidNative.OpenURL(url);
        else
            Application.OpenURL(storeUrl);
    }

    public static int getSoundResume()
    {
        // Outside release builds the Java helper is skipped and 0 is returned.
        if (!Property.release)
        {
            return 0;
        }

        AndroidJavaClass helper = new AndroidJavaClass(Property.BundleIdentifier + ".AppHelper");
        if (helper != null)
        {
            return helper.CallStatic<int>("getSoundResume");
        }

        return 0;
    }

    /// <summary>
    /// ブラウザを起動する
    /// </summary>
    /// <param name="url">ブラウザで開く URL</param>
    public static void OpenURL(string url)
    {
        // Outside release builds this does nothing, with no fallback to Application.OpenURL.
        if (!Property.release)
        {
            return;
        }

        AndroidJavaClass helper = new AndroidJavaClass(Property.BundleIdentifier + ".KumaApiHelper");
        if (helper != null)
        {
            helper.CallStatic("OpenURL", url);
        }
    }

    /// <summary>
    /// 言語コード取得
    /// </summary>
    /// <summary> ja-JP </summary>
    public static string GetSystemLocale()
    {
        // Like the other forwarding members below, this needs the static constructor to have
        // produced a non-null instance.
        return instance.getSystemLocale();
    }
	/// <summary> ja </summary>
    public static string GetSystemLanguage()
    {
        return instance.getSystemLanguage();
    }
	
	// ------------------------------------------ localnotification
	///<summary> ローカルプッシュ通知を開始する </summary>
	///<param name="notificationId">通知のID</param>
	///<param name="notificationSecond">通知までの秒</param>
	///<param name="subject">通知時のタイトル</param>
	///<param name="message">通知時のメッセージ</param>
	///<param name="url">対応アプリを実行するURIスキーム</param>
	public static void MakeLocalNotification(int notificationId, int notificationSecond, string subject, string message, string url)
	{
        // The arguments, including the delay in seconds, are passed unchanged to the
        // implementation.
        instance.makeLocalNotification(notificationId, notificationSecond, subject, message, url);
	}
	///<summary> ローカルプッシュ通知を消す </summary>
	///<param name="notificationId">通知のID</param>
	public static void CancelLocalNotification(int notificationId)
	{
        instance.cancelLocalNotification(notificationId);
	}

    /// <summary>
    /// ネイティブ側で保持しているパッケージ名を取得する
    /// </summary>
    /// <returns>The package name.</returns>
    public static string getPackageName()
    {
        return instance.getPackageName();
    }

    public static void restorePurchasedItem(bool showErrorDialog) {
        // Unlike RequestPurchase there is no try/catch, so a missing Java class or a failed call
        // throws to the caller.
        AndroidJavaClass classy = new AndroidJavaClass(Property.BundleIdentifier + ".InAppBillingHelper");
        classy.CallStatic("restorePurchasedItem" , showErrorDialog);
    }

    #region Adjust系イベント送信
    /// <summary>
    /// Each Adjust method hands its arguments unchanged to the matching INative method and does no
    /// checks of its own.
    /// </summary>
    public static void TrackAdjustRegistrationEvent(string customParameterJson)
    {
        instance.trackAdjustRegistrationEvent(customParameterJson);
    }

    public static void TrackAdjustSessionStartEvent()
    {
        instance.trackAdjustSessionStartEvent();
    }

    public static void TrackAdjustRevenueEvent(double val, string currency)
    {
        instance.trackAdjustRevenueEvent(val, currency);
    }
	
	public static void TrackAdjustCompletionMileStoneLevel(int level)
	{
		instance.trackAdjustCompletionMileStoneLevel(level);
	}
	
	public static void TrackAdjustInAppPurchase(string itemId)
	{
		instance.trackAdjustInAppPurchase(itemId);
	}
	
	public static void TrackAdjustAttackOtherCities()
	{
		instance.trackAdjustAttackOtherCities();
	}

	public static void TrackAdjustHelpOtherCities()
	{
		instance.trackAdjustHelpOtherCities();
	}

	public static void TrackAdjustShowdown()
	{
		instance.trackAdjustShowdown();
	}

	public static void TrackAdjustRouletteSpin()
	{
		instance.trackAdjustRouletteSpin();
	}

	public static void TrackAdjustFollow()
	{
		instance.trackAdjustFollow();
	}
	#endregion // adjust

    /// <summary> とりあえずPlatformとは無関係にprintしたい場合に利用 </summary>
    public static void Print(string param)
    {
        instance.print(param);
    }
}
