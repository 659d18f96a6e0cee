using UnityEngine;

/// <summary>
/// Sits by a TextMesh and draws an outline or a shadow behind it (through TextMeshOutline) that
/// follows its text and colour.
/// </summary>
[RequireComponent(typeof(TextMesh))]
public class TextMeshHelper : MonoBehaviour
{
	public enum Effect
	{
		NONE,
		SHADOW,
		OUTLINE,
	}

	[SerializeField]
	private Effect m_textEffect = Effect.NONE;

	[SerializeField]
	private Color m_outlineColor = Color.black;

	[SerializeField]
	private float m_outlineAmount = 0.02f;

	private TextMesh m_textMesh;
	private TextMeshOutline m_outline;
	private string m_orgText;

	public Effect textEffect { get { return m_textEffect; } }

	public TextMesh textMesh { get { return m_textMesh ?? (m_textMesh = GetComponent<TextMesh>()); } }

	/// <summary>
	/// The text as the mesh shows it.
	/// </summary>
	public string text { get { return textMesh.text; } }

	/// <summary>
	/// The text last given to SetText.
	/// </summary>
	public string orgText { get { return m_orgText; } }

	/// <summary>
	/// Kept until the next SetColor, which paints the outline with it.
	/// </summary>
	public Color outlineColor
	{
		get { return m_outlineColor; }
		set { m_outlineColor = value; }
	}

	private TextMeshOutline outline
	{
		get
		{
			if (m_outline == null && m_textEffect != Effect.NONE)
			{
				m_outline = GetComponent<TextMeshOutline>() ?? gameObject.AddComponent<TextMeshOutline>();
				m_outline.Setup(this);
				m_outline.SetAmount(m_outlineAmount);
			}
			return m_outline;
		}
	}

	private void Awake()
	{
		m_orgText = textMesh.text;
	}

	public void SetText(string text, string suffix)
	{
		m_orgText = text;
		textMesh.SetText(text, suffix);
		if (outline != null)
		{
			outline.SetText(textMesh.text);
		}
	}

	public void SetColor(Color color)
	{
		textMesh.color = color;
		if (outline != null)
		{
			outline.SetColor(m_outlineColor);
		}
	}
}
