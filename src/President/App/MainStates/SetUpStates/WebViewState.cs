/*
 * Hosts one in-app web page. A caller enters this state and calls Initialize with an IWebPage and
 * a close callback. EnterImpl then shows the page's panel prefab and, once the panel reports it is
 * shown, builds the web view with a version cookie, login headers and the regional URL. Messages
 * from the page come back through OnWebViewEvent, which closes the view, opens external links, or
 * maps goto: URIs onto other game states. While the state is active it also listens for native
 * purchase events to refresh gold, and LeaveImpl destroys the web view and removes that listener.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using Core;
using President.Models;
using President.Models.Apis;
using President.Models.Defs;
using President.Models.WebPage;
using President.Networking;
using President.ViewModels;

namespace President.App.MainStates.SetUpStates
{

public class WebViewState : Base
{
	/// <summary>
	/// Cookie name that carries the native app version.
	/// </summary>
	const string APV = "apv";

	PanelWebView m_panel;
	WebViewObject m_webViewObject;
	Action m_onClose;
	IWebPage m_pageInfo;

	protected override void EnterImpl ()
	{
		// Initialize must run before entry; without a page or a path the state calls the close
		// callback at once, so m_onClose must still be set.
		if (m_pageInfo == null || string.IsNullOrEmpty (m_pageInfo.path)) {
			m_onClose ();
			return;
		}

		var viewModel = new WebViewViewModel (m_pageInfo.title);
		viewModel.OnRequestClose += OnClose;
		viewModel.OnRequestBack += OnBack;
		m_panel = panels.Show<PanelWebView> (m_pageInfo.panelPrefab, viewModel);
		// Creating the web view is deferred until the panel raises PanelShowed.
		m_panel.PanelShowed += () => {
			m_webViewObject = WebViewSetUp (m_panel, m_pageInfo, OnWebViewEvent);
		};
		// Removed again in LeaveImpl so a purchase event does not reach a state that has been
		// left.
		SingletonBehaviour<NativeReceiver>.Instance.OnBuyItem += ResumeItem;
	}

	public override void OnBack ()
	{
		OnClose ();
	}

	public void Initialize (IWebPage page, Action onClose)
	{
		m_pageInfo = page;
		m_onClose = onClose;
	}

	void OnClose ()
	{
		DestroyWebview ();
		m_onClose ();
	}

	/// <summary>
	/// The JS appVersion variable and the apv cookie are set before the URL loads. The login
	/// headers are added only when prefs hold a non-empty token.
	/// </summary>
	public static WebViewObject WebViewSetUp (PanelWebView panel,  IWebPage page, Action<string> webevent)
	{
		var webViewObject = panel.InitWebView (webevent);
		webViewObject.SetWebViewActivivty ("activity:",
			AndroidNative.packageName,
			AndroidNative.packageName + ".WebViewActivity"
		);
		webViewObject.EvaluateJS ("var appVersion='" + NetworkNative.getNativeVersionName () + "';");
		webViewObject.SetCookie (SingletonBehaviour<Credentials>.Instance.apiHost, APV, NetworkNative.getNativeVersionName ());

		if (CookieManager.HasCookie ()) {
			webViewObject.SetCookie (SingletonBehaviour<Credentials>.Instance.apiHost, CookieManager.getPtCookieName (), CookieManager.GetPtCookieValue ());
		}

		if (!string.IsNullOrEmpty (SingletonBehaviour<Main>.Instance.playerPrefsModel.token)) {
			var prefs = SingletonBehaviour<Main>.Instance.playerPrefsModel;
			webViewObject.AddHeader ("X-BRAROVIK-BCITY-TOKEN", prefs.token);
			webViewObject.AddHeader ("X-BRAROVIK-BCITY-REGION", prefs.region);
			webViewObject.AddHeader ("X-BRAROVIK-BCITY-DBNO", prefs.dbno);
			webViewObject.AddHeader ("X-BRAROVIK-BCITY-BUNDLENAME", President.Networking.HTTPEntry.GetPackageName ());
			webViewObject.AddHeader ("X-BRAROVIK-BCITY-APV", NetworkNative.getNativeVersionName ());
			webViewObject.AddHeader ("X-BRAROVIK-BCITY-ACV", Env.compatibilityVersion.ToString ());
			webViewObject.AddHeader ("X-BRAROVIK-BCITY-AMV", Env.minorVersion.ToString ());
		}

		var url = "https://" + SingletonBehaviour<Main>.Instance.playerPrefsModel.region + "." + SingletonBehaviour<Credentials>.Instance.apiHost + page.path;
		// Activity pages load with the "activity:" prefix and leave the embedded view hidden,
		// handing display to the activity registered by SetWebViewActivivty above.
		if (page.activity)
		{
			webViewObject.LoadURL ("activity:" + url);
			webViewObject.SetVisibility (false);
		}
		else
		{
			webViewObject.LoadURL (url);
			webViewObject.SetVisibility (true);
		}

		return webViewObject;
	}

	void OnWebViewEvent (string msg)
	{
		// Prefixes are tested in order and the first match wins; unknown messages are ignored.
		if (string.IsNullOrEmpty (msg))
			return;
		if (msg.StartsWith ("unity:")) {
			// The "unity:" prefix is stripped and the rest is dispatched again, so "unity:close:"
			// ends in OnClose.
			OnWebViewEvent (msg.Substring ("unity:".Length));
		} else if (msg.StartsWith ("closewindow:") || msg.StartsWith ("close:")) {
			OnClose ();
		} else if (msg.StartsWith ("activity:")) {
			// The whole message, prefix included, is loaded back, which is the same form
			// WebViewSetUp uses for activity pages.
			m_webViewObject.LoadURL (msg);
		} else if (msg.StartsWith ("mailto:")) {
			Application.OpenURL (msg);
		} else if (msg.StartsWith ("browser:")) {
			string uri = msg.Substring ("browser:".Length);
			Application.OpenURL (uri);
		} else if (msg.StartsWith ("goto:")) {
			string param = msg.Substring ("goto:".Length);
			GoTo (param);
		} else if (msg.StartsWith ("checkPurchase:")) {
			string errorGold = msg.Replace ("checkPurchase:", string.Empty);
			// Only the exact payload "1" counts as an error; anything else, including an empty
			// payload, gives false.
			bool isError = errorGold.Equals ("1");
			GoToPaymentConsume (isError);
		} else if (msg.StartsWith ("postSNS:")) {
			string jsonString = msg.Replace ("postSNS:", string.Empty);
			// The payload after the prefix is JSON that PostSNSModel maps to its package, url and
			// storeUrl values.
			var jsonDic = Json.Deserialize (jsonString);
			var model = ObjSerializer.Deserialize<PostSNSModel> (jsonDic);
			Native.PostSNS (model.package, model.url, model.storeUrl);
		}
	}

	void GoTo (string param)
	{
		// param must parse as an absolute URI, because the Uri constructor throws otherwise.
		Uri uri = new Uri (param);

		string query = uri.Query.TrimStart ('?');
		Dictionary<string,string> dic = new Dictionary<string,string> ();
		// A bare key becomes "true", key=value is stored as written without decoding, items with
		// more than one '=' are skipped, and a later duplicate overwrites an earlier one. For
		// example, "id=3&official" gives id→"3" and official→"true".
		foreach (var item in query.Split('&')) {
			var keyValue = item.Split ('=');
			if (keyValue.Length == 1)
			{
				if (!string.IsNullOrEmpty(keyValue[0])) dic[keyValue[0]] = "true";
			}
			else if (keyValue.Length == 2)
			{
				dic[keyValue[0]] = keyValue[1];
			}
		}

		// The scheme picks the destination; an unlisted scheme does nothing and the web view stays
		// open.
		switch (uri.Scheme) {
		case "shop":
			GoToShop (uri.LocalPath, dic);
			break;
		case "pvp":
			GoToPvP (uri.LocalPath, dic);
			break;
		case "social":
			GoToSocial (uri.LocalPath, dic);
			break;
		case "serial":
			GoToSerial (uri.LocalPath, dic);
			break;
		case "visit":
			GoToOfficialCity (uri.LocalPath, dic);
			break;
		case "advance":
			GoToAdvanceLoginSetting ();
			break;
		case "ranking-reward":
			GoToRankingReward ();
			break;
		}
	}

	void GoToAdvanceLoginSetting()
	{
		this.Enter<AccountMenuState> ();
	}

	void GoToPaymentConsume (bool error)
	{
		// Reloads prefs and passes the saved token and host to the native layer before it restores
		// purchases.
		var prefs = PlayerPrefsModel.Load();
		NetworkNative.setSidToken(prefs.token);
		NetworkNative.setHost();
		Native.restorePurchasedItem (error);
	}

	void ResumeItem (string productItem)
	{
		var api = new CurrentGold ();
		// Any purchase event refreshes the gold total from the server; a failed request leaves the
		// balance unchanged.
		api.Request ((x, y) => {
			if (!x.hasError) facade.loginUser.SetGold ((int)y);
		});
	}

	void GoToShop (string path, Dictionary<string, string> param)
	{
		// "gold" goes in-game and opens cash exchange. "category", "building" and "index" need a
		// numeric id and otherwise do nothing. "gacha" falls back to id 0. In each of these cases
		// the target is scheduled on GameUI before ShopState is entered.
		if (path == "gold") {
			this.Enter<InGameState>();
			GameUI.Instance.ShowExchangeCash ();
		} else if (path == "category") {
			string idStr;
			int id;
			if (param.TryGetValue("id", out idStr) && int.TryParse(idStr, out id))
			{
				var def = StoreCategoryGroupDef.Get (id);
				GameUI.Instance.ScheduleStoreCategory(def);
				this.Enter<ShopState>();
			}
		} else if (path == "building") {
			string idStr;
			int id;
			if (param.TryGetValue("id", out idStr) && int.TryParse(idStr, out id))
			{
				var def = BuildingDef.Get (id);
				GameUI.Instance.ScheduleShowBuilding(def);
				this.Enter<ShopState>();
			}
		} else if (path == "gacha") {
			int id;
			string idStr;
			if (!param.TryGetValue("id", out idStr)) idStr = "0";
			if (!int.TryParse(idStr, out id)) id = 0;
			GameUI.Instance.ScheduleShowGacha(id);
			this.Enter<ShopState>();
		} else if (path == "index") {
			string idStr;
			int id;
			if (param.TryGetValue("id", out idStr) && int.TryParse(idStr, out id))
			{
				GameUI.Instance.ScheduleShowIndex(id);
				this.Enter<ShopState>();
			}
		}
	}

	void GoToPvP (string path, Dictionary<string, string> param)
	{
		this.Enter<MatchingState>();
	}

	void GoToSocial (string path, Dictionary<string, string> param)
	{
		this.Enter<FriendSelectState>();
	}

	void GoToOfficialCity (string path, Dictionary<string, string> param)
	{
		var user = new LogUserModel();
		string s;
		int i;
		// A missing or non-numeric id leaves user.id at its default. official defaults to true,
		// but an unparsable value turns it false because bool.TryParse writes false on failure.
		if (param.TryGetValue("id", out s) && int.TryParse(s, out i))
			user.id = i;
		if (param.TryGetValue("region", out s))
			user.region = s;

		bool isOfficial = true;
		if (param.TryGetValue("official", out s))
			bool.TryParse(s, out isOfficial);

		this.Enter<VisitFriendConnectionState>(state => {
			state.SetUserModel(user, isOfficial, false);
		});
	}

	void GoToSerial (string path, Dictionary<string, string> param)
	{
		// Reopens this state with the serial page. On close it goes to InGameState rather than
		// back to settings, and it refreshes the present count.
		this.Enter<WebViewState> (state => {
			state.Initialize (new SerialCode (), delegate {
				this.Enter<InGameState>();

				new PresentCount().RequestWithRetry(delegate(Error error, NoticeModel model) {
					if (!error.hasError)
					{
						manager.loginUserModel.notice = model.notice;
					}
				});
			});
		});
	}

	void GoToRankingReward()
	{
		this.Enter<PlayerRankingRewardState>();
	}

	void DestroyWebview ()
	{
		// The null check matters because OnClose and LeaveImpl can both run, and EnterImpl may
		// return before any panel exists.
		if (m_panel != null) m_panel.DestroyWebView ();
	}
	
	protected override void LeaveImpl ()
	{
		DestroyWebview ();
		SingletonBehaviour<NativeReceiver>.Instance.OnBuyItem -= ResumeItem;
	}
	
}

}
