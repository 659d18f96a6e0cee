using System.Collections;
using UnityEngine;

/// <summary>
/// A speech balloon that types its text out, a character every charInterval seconds. While it
/// types, isSpeech is true; SkipSpeech shows the rest at once. When done it shows its "next"
/// mark unless told not to wait, and its tail points to the side of the speaker.
/// </summary>
public class TextSpeechBox : MonoBehaviour
{
	[SerializeField]
	private TextMesh m_textMesh;

	[SerializeField]
	private GameObject m_nextMark;

	[SerializeField]
	private GameObject m_tailLeft;

	[SerializeField]
	private GameObject m_tailRight;

	[SerializeField]
	private float m_charInterval = 0.05f;

	private string m_text = string.Empty;
	private bool m_dontWait;

	public bool isSpeech { get; private set; }

	private TextMesh textMesh
	{
		get { return m_textMesh ?? (m_textMesh = GetComponentInChildren<TextMesh>()); }
	}

	public void SetText(string text, bool dontWait, bool isRight)
	{
		m_text = text ?? string.Empty;
		m_dontWait = dontWait;
		if (m_tailLeft != null) m_tailLeft.SetActive(!isRight);
		if (m_tailRight != null) m_tailRight.SetActive(isRight);
		if (m_nextMark != null) m_nextMark.SetActive(false);
		StopAllCoroutines();
		isSpeech = true;
		textMesh.SetText(string.Empty);
		if (isActiveAndEnabled)
		{
			StartCoroutine(Speak());
		}
		else
		{
			SkipSpeech();
		}
	}

	/// <summary>
	/// Types the text out, pointing left and waiting for a tap at the end.
	/// </summary>
	public void Setup(string text)
	{
		SetText(text, false, false);
	}

	public void SkipSpeech()
	{
		StopAllCoroutines();
		textMesh.SetText(m_text);
		EndSpeech();
	}

	/// <summary>
	/// Stops typing and empties the balloon.
	/// </summary>
	public void Clear()
	{
		StopAllCoroutines();
		m_text = string.Empty;
		textMesh.SetText(string.Empty);
		isSpeech = false;
		if (m_nextMark != null) m_nextMark.SetActive(false);
	}

	IEnumerator Speak()
	{
		for (var i = 1; i <= m_text.Length; i++)
		{
			textMesh.SetText(m_text.Substring(0, i));
			yield return new WaitForSeconds(m_charInterval);
		}
		EndSpeech();
	}

	void EndSpeech()
	{
		isSpeech = false;
		if (m_nextMark != null) m_nextMark.SetActive(!m_dontWait);
	}
}
