/*
 * Shrinks a text object horizontally, every frame, so its widest line fits within twice
 * maxTextWidth. Awake picks a Unity TextMesh if present, otherwise a tk2dTextMesh, and Process
 * sends the work to the matching routine. Unity text is measured glyph by glyph from the font,
 * while tk2d text is estimated from a fixed per-character width. When text is too wide, x scale
 * becomes the fit ratio and y follows it unless Stretch is set.
 */
using System;
using System.Linq;

using UnityEngine;

namespace President.UI
{
	/// <summary>
	/// テキストメッシュを折り返し幅に収める
	/// </summary>
	public class LineScale : MonoBehaviour {
		
		/// <summary>
		/// This is half of the allowed width; every check compares against maxTextWidth * 2.
		/// </summary>
		public float maxTextWidth;		/// <!折り返し幅
		public bool  Stretch;			/// <! 横幅に拡大

		private float m_calcVariable = 10;
		private TextMesh textMesh;
		private tk2dTextMesh tk2dTextMesh;

		/// <summary>
		/// TextMesh上で折り返し幅を表示
		/// </summary>
		private void OnDrawGizmosSelected () { 
			// The gizmo matrix cancels the object's own scale, so the box shows the allowed width
			// regardless of the current shrink.
			Gizmos.matrix = transform.localToWorldMatrix * Matrix4x4.Scale(transform.localScale).inverse;
			Gizmos.color = Color.blue;

			var textMesh = GetComponent<TextMesh>();
			var tk2dTextMesh = GetComponent<tk2dTextMesh>();

			float variation = 0f;

			// A left anchor shifts the box right by maxTextWidth so it starts at the text origin,
			// and a right anchor shifts it left; Center or any other anchor leaves it centred.
			if ((textMesh != null && textMesh.anchor.ToString().EndsWith("Left")) || (tk2dTextMesh != null && tk2dTextMesh.anchor.ToString().EndsWith("Left"))) {
				variation = 1f;
			} else if ((textMesh != null && textMesh.anchor.ToString().EndsWith("Center")) || (tk2dTextMesh != null && tk2dTextMesh.anchor.ToString().EndsWith("Center"))) {
				variation = 0f;
			}

			if ((textMesh != null && textMesh.anchor.ToString().EndsWith("Right")) || (tk2dTextMesh != null && tk2dTextMesh.anchor.ToString().EndsWith("Right"))) {
				variation = -1f;
			}
			Gizmos.DrawWireCube(Vector3.right * maxTextWidth * variation, new Vector3(maxTextWidth * 2, 10, 0));
		}
		
		private void Awake() {
			textMesh = GetComponent<TextMesh>();
			if (textMesh == null){
				this.tk2dTextMesh = GetComponent<tk2dTextMesh>();
			}
		}
		/// <summary>
		/// TextMeshを折り返し幅に合わせて処理する
		/// </summary>
		private void ProcessTextMesh() {
			float maxWidth = 0;
			float width = 0;
			var text = new MarkupText(textMesh.text);

			foreach (var token in text.GetTokens()) {
				if (token.isLineBreak) {
					// Width restarts at each line break, so maxWidth ends as the widest single
					// line.
					width = 0;
					continue;
				}

				if (token.length <= 0) {
					continue;
				}

				CharacterInfo info;
				if (! textMesh.font.GetCharacterInfo(token.GetChar(), out info, textMesh.fontSize, textMesh.fontStyle)) {
					Logging.Debug("text.linebreak", string.Format("'{0}' is not contained in font texture.", token.GetChar()));
				}
				// A glyph missing from the font is only logged, and the width left in info is
				// still added.
				float charWidth = info.width * textMesh.characterSize / 10f;
				width += charWidth;

				if (width > maxWidth) {
					maxWidth = width;
				}
			}

			if (maxWidth > maxTextWidth * 2) {
				var scale = maxTextWidth * 2 / maxWidth;
				// Example: maxTextWidth 50 and a widest line of 125 give scale 100/125 = 0.8; y is
				// min(0.96, 1) = 0.96, or 1 with Stretch.
				transform.localScale = new Vector3(scale, Stretch ? 1.0f : Mathf.Min(scale * 1.2f, 1.0f), 1);
			} else {
				transform.localScale = new Vector3(1,1,1);
			}
		}
		/// <summary>
		/// Tk2dTextMeshを折り返し幅に合わせて処理する
		/// </summary>
		private void ProcessTk2dTextMesh() {
			var tk2dFontSize = 10;
			// With the fixed size 10 and m_calcVariable 10, this is 10 units per character.
			var charWidth = (tk2dFontSize / m_calcVariable) * 10f;

			var sw = new System.Text.StringBuilder();
			var markupText = new MarkupText(tk2dTextMesh.text);
			var tokens = markupText.GetTokens().Where((x) => { return x.length > 0; }).ToList();
			foreach (var token in tokens)
			{
				token.Emit(sw);
			}
			// Zero-length tokens are dropped before emitting, and the longest emitted line in
			// characters sets the width.
			var maxChars = sw.ToString().Split('\n').Select((x) => x.Length).MaxOrDefault((x) => x);
			// Example: 12 characters give width 120; with maxTextWidth 50 the limit is 100, so
			// scale is 100/120 ≈ 0.83.
			var width = charWidth * maxChars;

			if (width > maxTextWidth * 2)
			{
				var scale = maxTextWidth * 2 / width;
				transform.localScale = new Vector3(scale, Stretch ? 1.0f : Mathf.Min(scale * 1.2f, 1.0f), 1);
			}
			else
			{
				transform.localScale = new Vector3(1, 1, 1);
			}
		}

		public void Process()
		{
			if (textMesh != null)
			{
				ProcessTextMesh();
			}
			else if(tk2dTextMesh != null)
			{
				ProcessTk2dTextMesh();
			}
		}

		private void Update() {
			// If Awake found neither text component, nothing is scaled.
			if ((textMesh == null) && (tk2dTextMesh == null))
			{
				return;
			}
			Process();
		}
	}
}
