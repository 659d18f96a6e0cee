/*
 * Describes each in-app web page that the settings and web view screens can open. Each page is a
 * small value type that supplies four things: the relative path appended to the regional API host,
 * the header title, the panel prefab to load, and whether the page goes through the native
 * activity instead of the embedded view. PanelPrefabNames holds the four prefab names these
 * structs return. Pages with a constructor let the caller override the path, and a
 * default-constructed one falls back to a fixed path because its m_path is null.
 */
using Core;

namespace Core
{
	/// <summary>
	/// News, Help and Banned use their own prefabs; every other page below returns DEFAULT_PREFAB.
	/// </summary>
	static class PanelPrefabNames
	{
		public static readonly string DEFAULT_PREFAB = "WebViewDefaultPanel";
		public static readonly string NEWS_PREFAB = "WebViewNewsPanel";
		public static readonly string HELP_PREFAB = "WebViewHelpPanel";
		public static readonly string BANNED_PREFAB = "WebViewBannedPanel";
	}
}

namespace President.Models.WebPage
{
public struct News : IWebPage
{
	/// <summary>
	/// Null when the struct is default-constructed, and path then falls back to the fixed route.
	/// </summary>
	string m_path;


	public News (string path)
	{
		m_path = path;
	}


	/// <summary>
	/// Example: new News("/news/12").path gives "/news/12", while default(News).path gives "/news".
	/// </summary>
	public string path { get { return m_path ?? "/news"; } }
	public string title { get { return "News"; } }
	public string panelPrefab { get { return PanelPrefabNames.NEWS_PREFAB; } }
	/// <summary>
	/// False means WebViewState loads the URL straight into the visible embedded view.
	/// </summary>
	public bool activity { get { return false; } }
}

public struct Help : IWebPage
{
	public string path { get { return "/help"; } }
	public string title { get { return "Help"; } }
	public string panelPrefab { get { return PanelPrefabNames.HELP_PREFAB; } }
	public bool activity { get { return false; } }
}

public struct HelpForTeamPvP : IWebPage
{
	string m_path;

	public HelpForTeamPvP (string path)
	{
		m_path = path;
	}

	public string path { get { return m_path ?? "/help"; } }
	/// <summary>
	/// This title is handed to the web view panel, so this page's header gets an empty string.
	/// </summary>
	public string title { get { return string.Empty; } }
	public string panelPrefab { get { return PanelPrefabNames.DEFAULT_PREFAB; } }
	public bool activity { get { return false; } }
}

public struct SerialCode : IWebPage
{
	public string path { get { return "/serial"; } }
	/// <summary>
	/// The title is resolved through GameString on every read rather than stored in the struct.
	/// </summary>
	public string title { get { return GameString.GetString(Message.Common_msg.SERIAL_CODE_TITLE); } }
	public string panelPrefab { get { return PanelPrefabNames.DEFAULT_PREFAB; } }
	/// <summary>
	/// This is the only page here with activity true, so WebViewState prefixes its URL with
	/// "activity:" and hides the embedded view.
	/// </summary>
	public bool activity { get { return true; } }
}

public struct TermsOfService : IWebPage
{
	public string path { get { return "/tos/terms"; } }
	public string title { get { return GameString.GetString(Message.Common_msg.TERMS_OF_SERVICE); } }
	public string panelPrefab { get { return PanelPrefabNames.DEFAULT_PREFAB; } }
	public bool activity { get { return false; } }
}

public struct PrivacyPolicy : IWebPage
{
	public string path { get { return "/tos/privacy"; } }
	public string title { get { return GameString.GetString(Message.Common_msg.PRIVACY_POLICY); } }
	public string panelPrefab { get { return PanelPrefabNames.DEFAULT_PREFAB; } }
	public bool activity { get { return false; } }
}
	
public struct GoldTOS : IWebPage
{
	/// <summary>
	/// Same path and title as TermsOfService, so the settings screen's two buttons open the same
	/// page and only the type differs.
	/// </summary>
	public string path { get { return "/tos/terms"; } }
	public string title { get { return GameString.GetString(Message.Common_msg.TERMS_OF_SERVICE); } }
	public string panelPrefab { get { return PanelPrefabNames.DEFAULT_PREFAB; } }
	public bool activity { get { return false; } }
}
	
public struct CommercialTransactions : IWebPage
{
	public string path { get { return "/tos/commercial"; } }
	public string title { get { return GameString.GetString(Message.Common_msg.COMMERCIAL_TRANSACTIONS); } }
	public string panelPrefab { get { return PanelPrefabNames.DEFAULT_PREFAB; } }
	public bool activity { get { return false; } }
}

public struct FundSettlement : IWebPage
{
	public string path { get { return "/tos/fund"; } }
	public string title { get { return GameString.GetString(Message.Common_msg.FUND_SETTLEMENT); } }
	public string panelPrefab { get { return PanelPrefabNames.DEFAULT_PREFAB; } }
	public bool activity { get { return false; } }
}

public struct License : IWebPage
{
	public string path { get { return "/tos/license"; } }
	public string title { get { return GameString.GetString(Message.Common_msg.LICENSE); } }
	public string panelPrefab { get { return PanelPrefabNames.DEFAULT_PREFAB; } }
	public bool activity { get { return false; } }
}

public struct Inquiry : IWebPage
{
	public string path { get { return "/information/inquiry"; } }
	public string title { get { return GameString.GetString(Message.Common_msg.INQUIRY); } }
	public string panelPrefab { get { return PanelPrefabNames.DEFAULT_PREFAB; } }
	public bool activity { get { return false; } }
}

public struct GoldSummary : IWebPage
{
	public string path { get { return "/information/gold-summary"; } }
	public string title { get { return GameString.GetString(Message.Common_msg.GOLD_SUMMARY); } }
	public string panelPrefab { get { return PanelPrefabNames.DEFAULT_PREFAB; } }
	public bool activity { get { return false; } }
}

public struct Banned : IWebPage
{
	public string path { get { return "/information/ban"; } }
	public string title { get { return string.Empty; } }
	/// <summary>
	/// The ban page uses its own prefab and an empty title.
	/// </summary>
	public string panelPrefab { get { return PanelPrefabNames.BANNED_PREFAB; } }
	public bool activity { get { return false; } }
}

}
