// Stands in for 2D Toolkit's text mesh (tk2dTextMesh): keeps the text it shows, its colours and anchor, and draws nothing.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	[SerializeField] string _text = "";
	[SerializeField] Color _color = Color.white;
	[SerializeField] Color _color2 = Color.white;
	[SerializeField] TextAnchor _anchor = TextAnchor.LowerLeft;

	/// <summary>
	/// The text shown.
	/// </summary>
	public string text
	{
		get { return _text; }
		set { _text = value; }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	/// <summary>
	/// The second colour of a gradient.
	/// </summary>
	public Color color2
	{
		get { return _color2; }
		set { _color2 = value; }
	}

	/// <summary>
	/// Where the text sits against its position.
	/// </summary>
	public TextAnchor anchor
	{
		get { return _anchor; }
		set { _anchor = value; }
	}

	/// <summary>
	/// Brings the mesh up to date with the values set; there is no mesh here.
	/// </summary>
	public void Commit()
	{
	}
}
