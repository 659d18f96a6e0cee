using System.Text.RegularExpressions;
using UnityEngine;

namespace President
{
	/// <summary>
	/// Emoticons in chat text. A tapped emoticon is sent as "&lt;emoticon name=NAME/&gt;"
	/// (FriendMessageLog); a text mesh shows it as an inline quad of the renderer's material named
	/// NAME, as tall as the text's font size times the scale.
	/// </summary>
	public static class EmoticonManager
	{
		private static readonly Regex s_tag = new Regex("<emoticon name=([^/>]*)/>");

		/// <summary>
		/// The text with each emoticon tag turned into the quad tag the text mesh draws. A tag whose
		/// material the renderer lacks stays as it is.
		/// </summary>
		public static string ConvertEmoticonText(TextMesh textMesh, string text, float scale)
		{
			if (string.IsNullOrEmpty(text))
				return text;

			var renderer = textMesh.GetComponent<Renderer>();
			var materials = renderer != null ? renderer.sharedMaterials : new Material[0];
			var size = (int)(textMesh.fontSize * scale);

			return s_tag.Replace(text, match =>
			{
				var index = System.Array.FindIndex(materials, m => m != null && m.name == match.Groups[1].Value);
				if (index < 0)
					return match.Value;
				return string.Format("<quad material={0} size={1} x=0 y=0 width=1 height=1/>", index, size);
			});
		}
	}
}
