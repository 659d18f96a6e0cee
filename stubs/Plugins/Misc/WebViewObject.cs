// Stands in for unity-webview's WebViewObject: keeps the page, margins, visibility, headers and cookies it is given; no page is shown or loaded.
// A message of the page (a tap on its link) comes as the phone's web view sends it, through CallFromJS.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	Action<string> m_callback;
	string m_url;
	bool m_visible;
	int m_left, m_top, m_right, m_bottom;
	readonly Dictionary<string, string> m_headers = new Dictionary<string, string>();
	readonly List<string> m_cookies = new List<string>();
	readonly List<string> m_scripts = new List<string>();
	string[] m_activity;

	/// <summary>
	/// cb hears the messages that the page sends (CallFromJS).
	/// </summary>
	public void Init(Action<string> cb = null)
	{
		m_callback = cb;
	}

	/// <summary>
	/// The page's message, as the native web view sends it to this object.
	/// </summary>
	public void CallFromJS(string message)
	{
		if (m_callback != null) m_callback(message);
	}

	public string url { get { return m_url; } }

	public void SetMargins(int left, int top, int right, int bottom)
	{
		m_left = left;
		m_top = top;
		m_right = right;
		m_bottom = bottom;
	}

	public void SetVisibility(bool v)
	{
		m_visible = v;
	}

	public void LoadURL(string url)
	{
		m_url = url;
	}

	public void EvaluateJS(string js)
	{
		m_scripts.Add(js);
	}

	public void AddHeader(string name, string value)
	{
		m_headers[name] = value;
	}

	public void SetCookie(string host, string name, string value)
	{
		m_cookies.Add(host + "\t" + name + "=" + value);
	}

	/// <summary>
	/// Names the URL scheme that opens the page in the given Android activity.
	/// </summary>
	public void SetWebViewActivivty(string scheme, string packageName, string activityName)
	{
		m_activity = new[] { scheme, packageName, activityName };
	}
}
