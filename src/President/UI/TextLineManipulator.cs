/*
 * Wraps a TextMesh's text by inserting line breaks once an estimated line width passes twice
 * maxTextWidth. Every character counts as the same width, derived from font size and character
 * size. Update rewraps only when the text differs from both the last input and the last output, so
 * the wrapped result it wrote itself is not processed again.
 */
using UnityEngine;

namespace President.UI
{
	public class TextLineManipulator : MonoBehaviour
	{
		protected TextMesh textMesh
		{
			get
			{
				// The TextMesh is looked up on first use and cached.
				if (!m_textMesh)
				{
					m_textMesh = GetComponent<TextMesh>();
				}
				return m_textMesh;
			}
		}

		private TextMesh m_textMesh;

		public float maxTextWidth; //!< 折り返し幅

		/// <summary>
		/// TextMesh上で折り返し幅を表示
		/// </summary>
		private void OnDrawGizmosSelected()
		{
			Gizmos.matrix = transform.localToWorldMatrix;
			Gizmos.color = Color.blue;

			var tm = GetComponent<TextMesh>();

			float variation = 0f;

			if (tm.anchor.ToString().EndsWith("Left"))
			{
				variation = 1f;
			}
			else if (tm.anchor.ToString().EndsWith("Center"))
			{
				variation = 0f;
			}

			if (tm.anchor.ToString().EndsWith("Right"))
			{
				variation = -1f;
			}
			// Besides drawing the box, selecting the object in the editor joins the current lines
			// and rewraps the text.
			Process(string.Join(string.Empty, tm.text.Split('\n')));
			Gizmos.DrawWireCube(Vector3.right * maxTextWidth * variation, new Vector3(maxTextWidth * 2, 10, 0));
		}

		private string m_processedText;
		private string m_beforeText;
		private float m_calcVariable = 10;

		private void Start()
		{
			m_beforeText = string.Empty;
		}

		public string GetProcessedText(string present)
		{
			var stringBuilder = string.Empty;
			var fontSize = textMesh.fontSize;
			// Example: font size 20 and character size 1 give 2 units per character.
			var charWidth = (fontSize / m_calcVariable) * textMesh.characterSize;
			var maxIndex = present.Length;
			var chars = present.ToCharArray();
			var width = 0f;

			for (int i = 0; i < maxIndex; ++i)
			{
				// The check runs before each character is added, so a break comes only after the
				// width has passed the limit; the new line starts with that character's width.
				if (width > maxTextWidth * 2f)
				{
					stringBuilder += "\n" + chars[i];
					width = charWidth;
				}
				else
				{	
					stringBuilder += chars[i];
					width += charWidth;
				}
			}

			m_processedText = stringBuilder;
			m_beforeText = present;
			return stringBuilder;
		}

		public void Process(string present)
		{
			textMesh.text = GetProcessedText(present);
		}

		private void Update()
		{
			var current = textMesh.text;
			if (m_beforeText != current)
			{
				if (m_processedText != current)
				{
					Process(current);
				}
			}
		}
	}
}
