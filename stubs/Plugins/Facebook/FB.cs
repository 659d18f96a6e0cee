// Stands in for the Facebook SDK for Unity (FB, FBResult): a sign-in service that never signs in and answers as a user who declined.
using System.Collections.Generic;
using Facebook;
using UnityEngine;

public sealed class FB
{
	const string Declined = "{\"is_logged_in\":false,\"user_id\":\"\",\"access_token\":\"\",\"cancelled\":true}";

	public static bool IsInitialized { get; private set; }

	public static bool IsLoggedIn { get { return false; } }

	public static string UserId { get { return ""; } }

	public static string AppId { get { return ""; } }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
	{
		IsInitialized = true;
		if (onInitComplete != null)
			onInitComplete();
	}

	public static void ActivateApp()
	{
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		if (callback != null)
			callback(new FBResult(Declined));
	}

	public static void Logout()
	{
	}

	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null,
		int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		if (callback != null)
			callback(new FBResult("{\"cancelled\":true}"));
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
		string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "",
		Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
	{
		if (callback != null)
			callback(new FBResult("{\"cancelled\":true}"));
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		if (callback != null)
			callback(new FBResult("", "not logged in"));
	}

	/// <summary>
	/// Base of the loaders that name the platform class to load (CanvasFacebookLoader).
	/// </summary>
	public abstract class RemoteFacebookLoader : MonoBehaviour
	{
		protected abstract string className { get; }
	}
}

/// <summary>
/// What a Facebook call answers: the response text, and an error or null.
/// </summary>
public class FBResult
{
	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}

	public string Text { get; private set; }

	public string Error { get; private set; }
}
