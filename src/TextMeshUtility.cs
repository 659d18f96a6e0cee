using UnityEngine;

/// <summary>
/// Puts a text on a text mesh (Unity's or 2D Toolkit's), with a suffix after it.
/// </summary>
public static class TextMeshUtility
{
	public static void SetText(this TextMesh textMesh, string text, string suffix = "")
	{
		textMesh.text = text + suffix;
	}

	public static void SetText(this tk2dTextMesh textMesh, string text, string suffix = "")
	{
		textMesh.text = text + suffix;
	}
}
