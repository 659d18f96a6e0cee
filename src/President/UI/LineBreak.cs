/*
 * Rewraps TextMesh markup text by inserting line-break tokens so that no line is wider than twice
 * maxTextWidth. Character widths come from the font, and each character also gets the width of the
 * rest of its word. Outside Japanese, whole words move to the next line; a word wider than a full
 * row at a line start is instead split per character. Each pass records the resulting width,
 * height and line count, and Update reruns it when the mesh text changes to something that is
 * neither the last input nor the last output.
 */
using System.Text;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Views;

namespace President.UI
{
    public class LineBreak : MonoBehaviour
    {
        private TextMesh m_textMesh;

        /// <summary>
        /// Used for the height calculation when the mesh reports a font size of 0.
        /// </summary>
        private int m_defaultFontSize = 64;
        /// <summary>
        /// Half the allowed row width; wrapping tests against maxTextWidth * 2.
        /// </summary>
        public float maxTextWidth = 0f;

        public float textWidth { get; private set; }
        public float textHeight { get; private set; }
        public int textLines { get; private set; }

        private string m_processedText;
        private string m_beforeText;

        /// <summary>
        /// Draws the row-limit box in the editor, offset by the anchor's horizontal and vertical
        /// parts so it covers the text area.
        /// </summary>
        void OnDrawGizmosSelected()
        {
            Gizmos.matrix = transform.localToWorldMatrix;
            Gizmos.color = Color.blue;
            var text = GetComponent<TextMesh>();
            if (text == null)
            {
                return;
            }

            // これらが逆になるかもしれませんので注意して下さい.
            var offset = Vector2.zero;
            if (text.anchor.ToString().EndsWith("Left"))
            {
                offset.x = 1f;
            }
            else if (text.anchor.ToString().EndsWith("Center"))
            {
                offset.x = 0f;
            }
            else if (text.anchor.ToString().EndsWith("Right"))
            {
                offset.x = -1f;
            }
            if (text.anchor.ToString().StartsWith("Upper"))
            {
                offset.y = -1f;
            }
            else if (text.anchor.ToString().StartsWith("Middle"))
            {
                offset.y = 0f;
            }
            else if (text.anchor.ToString().StartsWith("Bottom"))
            {
                offset.y = 1f;
            }

            // Processing here rewrites the mesh text while drawing, so textHeight matches the
            // current text.
            Process(text.text);

            Gizmos.DrawWireCube(
                Vector3.right * maxTextWidth * offset.x + Vector3.up * textHeight * offset.y / 2f,
                new Vector3(maxTextWidth * 2f, textHeight, 0f)
            );
        }

        protected TextMesh textMesh
        {
            get
            {
                if (!m_textMesh)
                {
                    m_textMesh = GetComponent<TextMesh>();
                }
                return m_textMesh;
            }
        }

        void Start()
        {
            m_beforeText = string.Empty;
        }

        /// <summary>
        /// True for any language other than Japanese, which turns on whole-word wrapping.
        /// </summary>
        bool prohibitionWords
        {
            get
            {
                return !(Singleton<LanguageManager>.Instance.currentLanguage == Language.ja);
            }
        }

        public string GetProcessedText(string present, string referenceText = "", int maxLine = int.MaxValue)
        {
            int fontSize = textMesh.fontSize;
            if (fontSize == 0)
            {
                fontSize = m_defaultFontSize;
            }

            var parsed = new MarkupText(present);
            var presentTokens = parsed.GetTokens().ToArray();

            // The reference replaces present when it is empty or shorter, so the width tables come
            // from a text at least as long as present; they are indexed by present's token
            // positions.
            if (string.IsNullOrEmpty(referenceText) || referenceText.Length < present.Length)
            {
                referenceText = present;
            }
            var parsedReference = new MarkupText(referenceText);
            var tokens = parsedReference.GetTokens().ToArray();

            // 出力される文字の幅を取ってきます.
            var charachterWidths = tokens
                .Select(token =>
                        {
                            if (token.isLineBreak || token.length == 0)
                            {
                                return 0f;
                            }

                            CharacterInfo characterInfo;
                            if (!textMesh.font.GetCharacterInfo(token.GetChar(), out characterInfo, textMesh.fontSize, textMesh.fontStyle))
                            {
                                Logging.Debug("text.linebreak", string.Format("'{0}' is not contained in font texture.", token.GetChar()));
                                textMesh.font.RequestCharactersInTexture(
                                    parsed.GetStringWithoutTag(),
                                    textMesh.fontSize,
                                    textMesh.fontStyle
                                );
                                textMesh.font.GetCharacterInfo(token.GetChar(), out characterInfo, textMesh.fontSize, textMesh.fontStyle);
                            }
                            // Example: a glyph 20 wide with characterSize 1 counts as 2 units.
                            return characterInfo.width * textMesh.characterSize / 10f; // width may be changed if clientSize is changed.
                        }).ToArray();

            // 英語と仮定して空白を調べて、単語の長さを計算してテーブルに記憶します.
            var wordWidths = new float[tokens.Length];
            float wordWidth = 0f;
            // Walking backwards, each entry holds the width from that token to the end of its
            // word, and spaces and line breaks reset it to 0. For "ab cd" with widths of 2 the
            // table is 4, 2, 0, 4, 2, so a word's first letter carries the whole word's width.
            for (int i = tokens.Length - 1; i >= 0; i--)
            {
                var token = tokens[i];
                if (token.isLineBreak || token.isSpace)
                {
                    wordWidth = 0f;
                }
                else
                {
                    wordWidth += charachterWidths[i];
                }
                wordWidths[i] = wordWidth;
            }

            // 実際の処理です.
            int invokeTimes = 0;
            var builder = new List<MarkupText.Token>();
            float width = 0f;

            float maximumWidth = 0f;
            bool isLongerthanRowLimit = false;
            for (int i = 0; i < presentTokens.Length; i++)
            {
                //プロセスが終わっていた場合,処理を終わる
                if (invokeTimes > maxLine)
                {
                    break;
                }

                var token = presentTokens[i];
                var w = wordWidths[i];
                var c = charachterWidths[i];

                if (!token.isLineBreak)
                {
                    // A word wider than a whole row at the start of a line can never fit, so it is
                    // marked to be split per character.
                    if (prohibitionWords && width == 0f && w > maxTextWidth * 2f)
                    {
                        isLongerthanRowLimit = true; // recognized as CONTINUOUS_TEXT
                    }

                    var length = prohibitionWords ? w : c;
                    if (isLongerthanRowLimit)
                    {
                        length = c; // handling for CONTINUOUS_TEXT
                    }
                    // if text is end of max row.
                    if (width + length > maxTextWidth * 2f)
                    {
                        invokeTimes += 1;
                        builder.Add(MarkupText.GetLineBreakToken());
                        width = 0f;
                        isLongerthanRowLimit = false;
                        builder.Add(token);
                        continue;
                    }

                    width += c;
                    if (maximumWidth < width)
                    {
                        maximumWidth = width;
                    }
                }
                else
                {
                    invokeTimes += 1;
                    width = 0f;
                    isLongerthanRowLimit = false;
                }

                builder.Add(token);
            }

            var newBuilder = new StringBuilder();
            builder.ForEach(x => x.Emit(newBuilder));
            m_processedText = newBuilder.ToString();
            // Saving both input and output lets Update tell a new text from this method's own
            // result.
            m_beforeText = present;

            textWidth = maximumWidth;
            textLines = invokeTimes + 1;

            {
                // Example: characterSize 1, fontSize 64, lineSpacing 1 and 2 breaks gives h = 6.4
                // and height 6.4 + 6.4 * 2 * 2 = 32.
                var h = textMesh.characterSize * fontSize / 10f;
                textHeight = h + (h * textMesh.lineSpacing * 2f * invokeTimes);
            }

            return m_processedText;
        }

        public void Process(string present)
        {
            textMesh.text = GetProcessedText(present);
        }

        void Update()
        {
            var now = textMesh.text;
            // Reprocessing only when the text matches neither the last input nor the last output
            // stops the wrapped result from being wrapped again every frame.
            if (m_beforeText != now && m_processedText != now)
            {
                Process(now);
            }
        }
    }
}
