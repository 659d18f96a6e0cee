/*
 * Keeps a single line of text inside a width limit by shifting the object sideways instead of
 * wrapping. Each frame it measures the markup text on a TextMesh, or on a tk2dTextMesh with no
 * font, and compares the total with twice maxTextWidth. Left-anchored text moves left by the
 * overflow and right-anchored text moves right; otherwise, or when the text fits, it returns to
 * the position captured in Awake.
 */
using System.Linq;
using System.Text;
using UnityEngine;

namespace President.UI {
    public class LineMove : MonoBehaviour{
        /// <summary>
        /// Divisor for characterSize when scaling glyph widths.
        /// </summary>
        private float m_calcVariable = 10f;
        public float maxTextWidth = 0f;
        private TextAnchor m_anchor;
        /// <summary>
        /// Local position captured in Awake; every shift is measured from it, so offsets never pile
        /// up across frames.
        /// </summary>
        private Vector3 m_defaultPosition;
        private TextMesh textMesh;
        private tk2dTextMesh tk2dTextMesh;

        public bool isLeftAnchor
        {
            get
            {
                return m_anchor == TextAnchor.LowerLeft ||
                    m_anchor == TextAnchor.MiddleLeft ||
                    m_anchor == TextAnchor.UpperLeft;
            }
        }

        public bool isRightAnchor
        {
            get
            {
                return m_anchor == TextAnchor.LowerRight ||
                    m_anchor == TextAnchor.MiddleRight ||
                    m_anchor == TextAnchor.UpperRight;
            }
        }

        public bool isCenterAnchor
        {
            get
            {
                return !isLeftAnchor && !isRightAnchor;
            }
        }

        void OnDrawGizmosSelected()
        {
            // Local scale is divided out so the box is drawn in unscaled units.
            Gizmos.matrix = transform.localToWorldMatrix * Matrix4x4.Scale(transform.localScale).inverse;
            Gizmos.color = Color.blue;
            var text = GetComponent<TextMesh>();
            var tk2dtext = GetComponent<tk2dTextMesh>();

            var offsetX = 0f;
            if (text != null && text.anchor.ToString().EndsWith("Left") || (tk2dtext != null && tk2dtext.anchor.ToString().EndsWith("Left")))
            {
                offsetX = 1f;
            }
            else if (text != null && text.anchor.ToString().EndsWith("Center") || (tk2dtext != null && tk2dtext.anchor.ToString().EndsWith("Center")))
            {
                offsetX = 0f;
            }
            if ((text != null && text.anchor.ToString().EndsWith("Right")) || (tk2dtext != null && tk2dtext.anchor.ToString().EndsWith("Right")))
            {
                offsetX = -1f;
            }

            Gizmos.DrawWireCube(Vector3.right * maxTextWidth * offsetX, new Vector3(maxTextWidth * 2f, 10f, 0f));
        }

        // Use this for initialization
        void Awake()
        {
            textMesh = GetComponent<TextMesh>();
            m_defaultPosition = transform.localPosition;
            // With no TextMesh a tk2dTextMesh is required here, and its anchor is used instead.
            if (textMesh == null) {
                tk2dTextMesh = GetComponent<tk2dTextMesh>();
                m_anchor = tk2dTextMesh.anchor;
            } else {
                m_anchor = textMesh.anchor;
            }
        }

        public void Process()
        {
            // For a tk2dTextMesh fontSize is 10 and the scale is 10 / 10 = 1, so every character
            // counts as 10 units wide.
            int fontSize = textMesh != null ? textMesh.fontSize : 10;
            float width = 0f;
            CharacterInfo characterInfo;
            Font font = textMesh != null ? textMesh.font : null;
            var variable = (textMesh != null ? textMesh.characterSize : 10f) / m_calcVariable;

            var builder = new StringBuilder();
            var parser = new MarkupText(textMesh != null ? textMesh.text : tk2dTextMesh.text);
            var tokens = parser.GetTokens().Where(x => x.length > 0).ToList();
            foreach (var x in tokens)
            {
                // A tk2dTextMesh has no font to measure: each character counts as fontSize wide.
                if (font == null)
                {
                    // Example without a font: 12 characters give width 120; with maxTextWidth 50
                    // the limit is 100, so a left-anchored text moves 20 units left.
                    characterInfo = new CharacterInfo { width = fontSize };
                }
                else if (!font.GetCharacterInfo(x.GetChar(), out characterInfo, textMesh.fontSize, textMesh.fontStyle))
                {
                    Logging.Debug("text.lineMove", string.Format("'{0}' is not contained in font texture.", x.GetChar()));
                    textMesh.font.RequestCharactersInTexture(
                        parser.GetStringWithoutTag(),
                        textMesh.fontSize,
                        textMesh.fontStyle
                        );
                    textMesh.font.GetCharacterInfo(x.GetChar(), out characterInfo, textMesh.fontSize, textMesh.fontStyle);
                }
                width += characterInfo.width * variable;

                x.Emit(builder);
            }

            // 制限以上なら位置を移動する
            if (width > maxTextWidth * 2f)
            {
                var offset = width - maxTextWidth * 2f;
                if (isLeftAnchor)
                {
                    transform.localPosition = m_defaultPosition + Vector3.left * offset;
                }
                else if (isRightAnchor)
                {
                    transform.localPosition = m_defaultPosition + Vector3.right * offset;
                }
            }
            else
            {
                transform.localPosition = m_defaultPosition;
            }
        }

        void Update()
        {
            // Nothing is measured until Awake has found one of the two mesh types.
            if (textMesh == null && tk2dTextMesh == null)
            {
                return;
            }

            Process();
        }
    }
}
