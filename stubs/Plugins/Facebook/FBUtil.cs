// Stands in for the Facebook SDK sample helper FBUtil: reads the Graph API answers for scores and pictures, and names a user's picture path.
using System.Collections.Generic;
using MiniJSON;

public static class FBUtil
{
	/// <summary>
	/// The entries under "data" of a scores answer ({"data":[{"score":..,"user":{..}},..]}), or none.
	/// </summary>
	public static List<object> DeserializeScores(string response)
	{
		var answer = Json.Deserialize(response) as Dictionary<string, object>;
		object data;
		if (answer != null && answer.TryGetValue("data", out data) && data is List<object>)
			return (List<object>)data;
		return new List<object>();
	}

	/// <summary>
	/// The Graph API path of a user's picture, to be asked through FB.API.
	/// </summary>
	public static string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null)
	{
		var query = new List<string>();
		if (width != null) query.Add("width=" + width);
		if (height != null) query.Add("height=" + height);
		if (type != null) query.Add("type=" + type);
		query.Add("redirect=false");
		return "/" + facebookID + "/picture?" + string.Join("&", query.ToArray());
	}

	/// <summary>
	/// The picture's address in a picture answer ({"data":{"url":..}}), or null.
	/// </summary>
	public static string DeserializePictureURLString(string response)
	{
		var answer = Json.Deserialize(response) as Dictionary<string, object>;
		object data;
		if (answer == null || !answer.TryGetValue("data", out data) || !(data is Dictionary<string, object>))
			return null;
		object url;
		return ((Dictionary<string, object>)data).TryGetValue("url", out url) ? url as string : null;
	}
}
