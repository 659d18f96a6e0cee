/*
 * Wraps the platform touch-screen keyboard for one text field. Open stores a completion handler
 * and starts a coroutine that opens the keyboard and polls each frame until it is done, then hands
 * its text to Close. While it is open, Update caps the length and shows a shortened preview. Close
 * cleans the text, writes it to InputText and the child TextMesh, and reports the result. A static
 * flag lets only one instance have a keyboard open at a time.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text.RegularExpressions;
using Core;

public class Keyboard : MonoBehaviour {
	public enum RESULT : int
	{
		SUCCESS	= 1,
		ERROR_SPACE_ONLY = -1,
		CANCELED = -2,
	}

	[Serializable]
	public class OpenInfo {
		public TouchScreenKeyboardType type;
		public bool	secure;
		/// <summary>
		/// Close cuts the final text to at most this many characters.
		/// </summary>
		public int 	text_length_max = 1;
		/// <summary>
		/// When positive and the text is longer, the display shows the first size minus one
		/// characters plus an ellipsis: with 5, "abcdefg" reads "abcd…".
		/// </summary>
		public int  text_trimming_size = 0;
	}

	private static bool 	s_opened = false;			// 同時に呼ばれるのを抑制するため

	[SerializeField]
	private KeyboardCloser	m_keyboardCloser;
	public OpenInfo		info;
	public string		InputText;
	private TouchScreenKeyboard m_key;
	private Action<RESULT, string> m_OnCompleteHandle;
	private TextMesh m_cachedTextMesh;
	
	public void Start () {
		m_cachedTextMesh = GetComponentInChildren<TextMesh> ();
	}
	
	private void Update()
	{
		if (m_key != null) {
			if (info.text_length_max > 0 && m_key.text.Length > info.text_length_max) {
				m_key.text = m_key.text.Substring (0, info.text_length_max);
			}

			if (info.text_trimming_size > 0 && info.text_trimming_size < m_key.text.Length) {
				// Secure input is masked with one asterisk per character before it is shortened.
				m_cachedTextMesh.SetText ((info.secure ? new string('*', m_key.text.Length) : m_key.text).Substring (0, info.text_trimming_size - 1) + "…");
			}
		}
	}

	public void Open(Action<RESULT, string> onCompleteHandle)
	{
		m_OnCompleteHandle = onCompleteHandle;
		StartCoroutine (InputInviteCode ());
	}
	
	private IEnumerator InputInviteCode()
	{
		// 同時に呼ばれるのを抑制する
		if (s_opened) {
			// Any Open while another instance's keyboard is up returns here without opening a
			// keyboard.
			yield break;
		}
		
		s_opened = true;
		
		if (m_keyboardCloser) {
			m_keyboardCloser.Open (this);
		}
		m_key = TouchScreenKeyboard.Open(InputText, info.type, false, false, info.secure);

		while(!m_key.done)
		{
			yield return new WaitForEndOfFrame();
		}
		
		Close(m_key.text);
		s_opened = false;
	}

	private string ReplaceSurrogateChar(string source, string newValue) {
		for (int i = 0; i < source.Length; i++) {
			// At the first surrogate it removes two chars as a pair, inserts the replacement and
			// rescans from the start, so with an empty replacement a pair between "a" and "b"
			// leaves "ab".
			if (Char.IsSurrogate(source, i)) {
				source = source.Remove(i, 2);
				source = source.Insert(i, newValue);
				return ReplaceSurrogateChar(source, newValue);
			}
		}
		
		return source;
	}

	public void RequestClose()
	{
		if (m_key != null) {
			m_key.active = false;
		}
	}

	public void Close(string text)
	{
		text = text.Trim();
		text = ReplaceSurrogateChar(text, string.Empty);
		
		text = text.Substring(0, Mathf.Min(text.Length, info.text_length_max));

		RESULT result = RESULT.SUCCESS;
		if (m_key != null) {
			// Without an open keyboard, as in a direct call, the result stays SUCCESS.
			result = m_key.wasCanceled ? RESULT.CANCELED : RESULT.SUCCESS;
		}
		InputText = text;
		if (m_cachedTextMesh != null) {
			m_cachedTextMesh.SetText(info.secure ? new string('*', text.Length) : InputText);
		}

		if (info.text_trimming_size > 0 && info.text_trimming_size < text.Length) {
			m_cachedTextMesh.SetText(m_cachedTextMesh.text.Substring (0, info.text_trimming_size - 1) + "…");
		}

		// The handler runs at most once per Open because it is cleared right after the call.
		if (m_OnCompleteHandle != null) {
			m_OnCompleteHandle(result, text);
			m_OnCompleteHandle = null;
		}
		
		m_key = null;

		if (m_keyboardCloser) {
			m_keyboardCloser.Close();
		}
	}
	
	public bool IsEmpty()
	{
		return		m_cachedTextMesh.text.Length == 0;
	}

	public bool IsCheckLength()
	{
		return		m_cachedTextMesh.text.Length == 0;
	}

	/// <summary>
	/// Returns true when the displayed length is outside min..max, with max defaulting to min;
	/// CheckLength(4) is true for every length except 4.
	/// </summary>
	public bool CheckLength(int min, int max = -1)
	{
		if (max == -1) {
			max = min;
		}

		return	!(min <= m_cachedTextMesh.text.Length && m_cachedTextMesh.text.Length <= max);
	}
	public bool CheckAlpabet()
	{
		// This checks the displayed text, so masked secure text that is not empty fails.
		return Regex.IsMatch(m_cachedTextMesh.text, @"^[a-zA-Z0-9_]*$");
	}

	public string GetText()
	{
		return InputText;
	}
	public void SetText(string text)
	{
		m_cachedTextMesh.SetText(text);
	}
	
	public void Clear()
	{
		TextMesh textMesh = GetComponentInChildren<TextMesh>();
		if(textMesh != null)
		{
			textMesh.SetText(string.Empty);
		}
		InputText = string.Empty;
	}

	// Activeでないときは、入力済みの場合、evetが飛んでこないので、閉じる
	void OnDisable()
	{
		// Clears the shared flag and closes the native keyboard without calling Close, so no
		// handler runs.
		if (m_key != null) {
			s_opened = false;
			m_key.active = false;
			m_key = null;
		}
	}
	
	void OnDestroy()
	{
		if (m_key != null) {
			s_opened = false;
			m_key.active = false;
			m_key = null;
		}
	}	
}
